/*
 * Parameters for the 2016 legacy formula, read from the same XML as the 2017 set; the only change
 * here is switching off the flat decline of time points.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_PWC2017;
using WelviTro.FsUtil;
using System.Xml;

namespace WelviTro.FsSf_PWC2016
{
    public class PWC2016LegacyScoringFormulaParameter : PWC2017LegacyScoringFormulaParameter
    {
        public PWC2016LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true)
            : base(xe_t, is_pg_comp)
        {

        }

        protected override void InitDefaults()
        {
            base.InitDefaults();
        }

        protected override void Init()
        {
            base.Init();

            // This is set after base.Init so that it overrides whatever value the 2017 setup
            // assigned.
            _use_flat_decline_of_timepoints = false;           
        }
    }
}
