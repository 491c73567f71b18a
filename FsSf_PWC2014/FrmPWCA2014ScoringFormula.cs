/*
 * Scoring-formula dialog for the 2014 formula: it hands the parameter set and version to the
 * shared form with legacyPWC2011Y set to true.
 */
using WelviTro.FsSfPWCA;
using WelviTro.FsSf_PWC2015;

namespace WelviTro.FsSf_PWC2014 {
    class FrmPWCA2014ScoringFormula : FrmPWCAScoringFormula {
        //コンストラクタ
        public FrmPWCA2014ScoringFormula(PWC2015LegacyScoringFormulaParameter sfg, string version) : base(sfg, version, legacyPWC2011Y: true) {
        }
    }
}
