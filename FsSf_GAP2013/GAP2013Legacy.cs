/*
 * Scorer that passes all its options and a 2013 legacy parameter set unchanged to the 2014 legacy
 * scorer, adding no behaviour of its own.
 */
namespace WelviTro.FsSf_GAP2013
{
    public class GAP2013Legacy : WelviTro.FsSf_GAP2014.GAP2014Legacy
    {
        public GAP2013Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile, GAP2013LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }
}
