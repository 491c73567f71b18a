/*
 * Dialog for the 2009 formula's parameters, reusing the shared PWCA form with the given version
 * text and false as its third argument.
 */
using System.Windows.Forms;

using WelviTro.FsFsdb;
using WelviTro.FsUtil;
using WelviTro.IfSfInterface;
using WelviTro.FsSfPWCA;

namespace WelviTro.FsSf_PWC2009
{
    internal class FrmPWCA2009ScoringFormula : FrmPWCAScoringFormula
    {
        public FrmPWCA2009ScoringFormula(PWC2009ScoringFormulaParameter sfg, string version) :
            base(sfg, version, false)
        {
        }
    }
}
