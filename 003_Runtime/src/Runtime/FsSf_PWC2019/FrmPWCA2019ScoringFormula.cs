using WelviTro.FsSfPWCA;
using WelviTro.FsSf_PWC2023;

namespace WelviTro.FsSf_PWC2019
{
    partial class FrmPWCA2019ScoringFormula : FrmPWCAScoringFormula
    {
    }
}
