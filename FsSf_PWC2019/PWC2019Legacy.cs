/*
 * Builds a 2019-named scorer on top of the 2023 legacy scorer, with a constructor that forwards
 * all four flags and the parameter object unchanged.
 */
using System.Xml;
using WelviTro.FsSf_PWC2023;
using WelviTro.FsFsdb;

namespace WelviTro.FsSf_PWC2019
{
    public partial class PWC2019Legacy : PWC2023Legacy
    {
        /// <summary>
        /// The 2019 parameter type goes where the base constructor expects its parameter, so the
        /// base must accept it.
        /// </summary>
        public PWC2019Legacy(
            bool useTracklogFilter,
            bool useLegacyLandingDetection,
            bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile,
            PWC2019LegacyScoringFormulaParameter sfg)
            :
                base(
                     useTracklogFilter,
                      useLegacyLandingDetection,
                      ignoreMissingTracklogpointsInsideFirstTurnpoint,
                      writeTimeDistanceGraphToFile,
                      sfg)
        {
        }
    }
}
