/*
 * Declares the 2013 legacy scoring type, which adds nothing to the 2014 behaviour it inherits.
 */
namespace WelviTro.FsSf_PWC2013
{
    using WelviTro.FsSf_PWC2014;
    using System.Runtime.CompilerServices;

    public class PWC2013Legacy : PWC2014Legacy
    {
        /// <summary>
        /// Every argument passes straight through; sfg is typed as the 2013 parameter subclass.
        /// </summary>
        public PWC2013Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, PWC2013LegacyScoringFormulaParameter sfg) : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }
}
