/*
 * Legacy scoring class and parameter set for the 2016 version, built on the 2018 legacy ones. The
 * scoring class only forwards its constructor arguments, while the parameter set overrides the
 * defaults.
 */
using System.Xml;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;
using WelviTro.FsSf_GAP2018;

namespace WelviTro.FsSf_GAP2016
{
    public class GAP2016Legacy : GAP2018Legacy
    {
        public GAP2016Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2016LegacyScoringFormulaParameter sfg) :
            base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {}
    }

    public class GAP2016LegacyScoringFormulaParameter : GAP2018LegacyScoringFormulaParameter
    {
        public GAP2016LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true) : base(xe_t, is_pg_comp)
        { }

        protected override void InitDefaults()
        {
            // Base defaults run first, then these fixed values replace them. Jump_the_gun_factor
            // becomes 3 only when is_pg_comp is false; otherwise it keeps the base value.
            base.InitDefaults();
            _scoring_altitude = "GPS";
            Use_proportional_leading_weight_if_nobody_in_goal = false;
            Leading_weight_factor = 1M;
            if (!_is_pg_comp) Jump_the_gun_factor = 3;
        }
    }
}
