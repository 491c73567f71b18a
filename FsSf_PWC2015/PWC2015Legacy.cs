/*
 * Declares the PWC2015 legacy plug-in as the PWC2016 legacy scorer and parameter under new names,
 * with every constructor argument passed through unchanged.
 */
using System.Xml;
using WelviTro.FsSf_PWC2016;

namespace WelviTro.FsSf_PWC2015
{
    public class PWC2015Legacy : PWC2016Legacy
    {
        public PWC2015Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, PWC2015LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }

    public class PWC2015LegacyScoringFormulaParameter : PWC2016LegacyScoringFormulaParameter
    {
        /// <summary>
        /// The discipline comes from the caller and is passed on to the base.
        /// </summary>
        public PWC2015LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp)
            : base(xe_t, is_pg_comp)
        {
        }
    }
}
