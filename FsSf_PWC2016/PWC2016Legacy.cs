/*
 * Legacy 2016 scorer with no behaviour of its own, passing its tracklog, landing and graph options
 * and 2016 parameters straight to the 2017 legacy scorer.
 */
using WelviTro.FsSf_PWC2017;

namespace WelviTro.FsSf_PWC2016
{
    public class PWC2016Legacy : PWC2017Legacy
    {
        public PWC2016Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, PWC2016LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }
}
