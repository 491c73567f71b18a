/*
 * Reuses the PWCA scoring-formula dialog, passing the parameter object and version to its base
 * with a fixed true flag.
 */
using System.Windows.Forms;
using WelviTro.FsSfPWCA;
using WelviTro.FsSf_PWC2012;

namespace WelviTro.Pwc2011Scoring
{
    internal class FrmPWCA2011ScoringFormula : FrmPWCAScoringFormula
    {
        public FrmPWCA2011ScoringFormula(PWC2012LegacyScoringFormulaParameter sfg, string version)
            : base(sfg, version, true)
        {
        }
    }
}
