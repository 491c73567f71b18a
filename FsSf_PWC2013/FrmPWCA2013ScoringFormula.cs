/*
 * 2013 variant of the PWCA scoring-formula editing form.
 */
namespace WelviTro.FsSf_PWC2013
{
    using System.Runtime.CompilerServices;
    using WelviTro.FsSf_PWC2014;
    using WelviTro.FsSfPWCA;

    internal class FrmPWCA2013ScoringFormula : FrmPWCAScoringFormula
    {
        /// <summary>
        /// Forwards both arguments and passes true as the base's third argument.
        /// </summary>
        public FrmPWCA2013ScoringFormula(PWC2014LegacyScoringFormulaParameter sfg, string version) : base(sfg,version,true)
        {
        }
    }
}
