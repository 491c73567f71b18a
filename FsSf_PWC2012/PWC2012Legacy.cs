/*
 * Scoring class that only narrows the constructor's parameter type to
 * PWC2012LegacyScoringFormulaParameter and passes every flag unchanged to PWC2013Legacy, so all
 * scoring behaviour is inherited.
 */
using WelviTro.FsSf_PWC2013;

namespace WelviTro.FsSf_PWC2012
{
    public class PWC2012Legacy : PWC2013Legacy
    {
        public PWC2012Legacy(
            bool useTracklogFilter,
            bool useLegacyLandingDetection,
            bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile,
            PWC2012LegacyScoringFormulaParameter sfg)
            : base(
                useTracklogFilter,
                useLegacyLandingDetection,
                ignoreMissingTracklogpointsInsideFirstTurnpoint,
                writeTimeDistanceGraphToFile,
                sfg)
        {
        }
    }
}
