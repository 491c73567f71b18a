/*
 * Form for editing scoring parameters; it hands the parameter set and version text to its base
 * form, with true added.
 */
using WelviTro.FsSf_PWC2013;
using WelviTro.FsSfPWCA;

namespace WelviTro.FsSf_PWC2012
{
    class FrmPWCA2012ScoringFormula : FrmPWCAScoringFormula
    {
        public FrmPWCA2012ScoringFormula(PWC2013LegacyScoringFormulaParameter sfg, string version)
            : base(sfg, version, true)
        {
        }
    }
}
