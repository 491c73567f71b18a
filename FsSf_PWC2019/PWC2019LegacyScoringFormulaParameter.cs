/*
 * Supplies the 2019 formula parameters by reusing the 2023 legacy parameters and changing two
 * defaults used in the LC calculation.
 */
using System.Xml;
using WelviTro.FsSf_PWC2023;

namespace WelviTro.FsSf_PWC2019
{
    public class PWC2019LegacyScoringFormulaParameter : PWC2023LegacyScoringFormulaParameter
    {
        public PWC2019LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true)
            :base(xe_t, 0, is_pg_comp)
        {
        }
        protected override void InitDefaults()
        {
            base.InitDefaults();
            // These are set after the base defaults, so they replace whatever base.InitDefaults
            // assigned.
            Use_distance_squared_for_LC = true;
            Use_PWCA2019_for_LC = false;
        }

        protected override void Init()
        {
            base.Init();
        }
    }
}
