/*
 * Scoring engine for the 2015 legacy formula that acts like the 2016 legacy engine except for
 * choosing the leading-points calculator.
 */
using System.Windows.Forms;

using WelviTro.FsFsdb;
using WelviTro.FsUtil;
using WelviTro.FsSf_GAP2016;
using WelviTro.FsSfGAP2.LeadingCalculator;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_GAP2015
{
    public class GAP2015Legacy : GAP2016Legacy {
        #region Initilization

        public GAP2015Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2015LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter,
                   useLegacyLandingDetection,
                   ignoreMissingTracklogpointsInsideFirstTurnpoint,
                   writeTimeDistanceGraphToFile,
                   sfg) {
        }

        #endregion // Initialization

        public override ILeadingCalculator GetLeadingCalculator() {
            // The calculator is built once and cached in _leadingCalculator, so the paraglider
            // flag is read only on the first call and later calls return that same instance.
            if (_leadingCalculator == null) {
                // Paraglider competitions get the PWC 2012 leading calculator, all others the
                // classic one.
                if (_scoreFormulaParameter.IsPgComp) {
                    _leadingCalculator = new LeadingCalculatorPwc2012();
                } else {
                    _leadingCalculator = new LeadingCalculatorClassic();
                }
            }

            return _leadingCalculator;
        }
    }
}
