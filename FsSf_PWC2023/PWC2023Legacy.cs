/*
 * Declares the PWC2023 legacy scorer on the shared Gap base, with two constructors that differ
 * only in whether a landing detection choice is passed. Its formula parameter passes the
 * sanctioning level and discipline on to ScoreFormulaParameter.
 */
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;

namespace WelviTro.FsSf_PWC2023
{
    public class PWC2023Legacy : Gap
    {
        /// <summary>The formula's version shown in its dialog; each PWC plug-in sets it.</summary>
        protected static string C_Version;

        public PWC2023Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, PWC2023LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }

        /// <summary>
        /// Without the landing detection flag, this overload defers to Gap's matching four-flag
        /// constructor; FsHost's CreatePlugin never picks it, because it takes the constructor with
        /// the most parameters.
        /// </summary>
        public PWC2023Legacy(bool useTracklogFilter, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, PWC2023LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }

    public class PWC2023LegacyScoringFormulaParameter : ScoreFormulaParameter
    {
        public PWC2023LegacyScoringFormulaParameter(XmlElement xe_t, int fai_sanctioning, bool is_pg_comp)
            : base(xe_t, fai_sanctioning, is_pg_comp)
        {
        }
    }
}
