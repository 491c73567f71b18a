/*
 * Dialog for editing 2016 formula parameters, handing them and a version string to the shared PWCA
 * form with its flag fixed true.
 */
using WelviTro.FsFsdb;
using WelviTro.IfSfInterface;
using WelviTro.FsSfPWCA;
using WelviTro.FsSf_PWC2017;
using WelviTro.FsUtil;

namespace WelviTro.FsSf_PWC2016
{
    class FrmPWCA2016ScoringFormula : FrmPWCAScoringFormula
    {
        public FrmPWCA2016ScoringFormula(PWC2017LegacyScoringFormulaParameter sfg, string version)
            : base(sfg, version, true)
        {
        }
    }
}
