/*
 * Reuses the shared scoring-parameter form for 2019, passing true as the base constructor's third
 * argument.
 */
using WelviTro.FsSf_PWC2023;
using WelviTro.FsSfPWCA;

namespace WelviTro.FsSf_PWC2019
{
    class FrmPWCA2019ScoringFormula : FrmPWCAScoringFormula
    {
        public FrmPWCA2019ScoringFormula(PWC2023LegacyScoringFormulaParameter sfg, string version) : base(sfg, version, true) 
        {
        }
    }
}
