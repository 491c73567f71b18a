/*
 * Parameter set for the 2013 legacy formula: it reads XML as the 2014 legacy base does but
 * defaults both jump-the-gun values to zero.
 */
using System.Xml;

namespace WelviTro.FsSf_GAP2013
{
    public class GAP2013LegacyScoringFormulaParameter : WelviTro.FsSf_GAP2014.GAP2014LegacyScoringFormulaParameter
    {

        public GAP2013LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true)
            : base(xe_t, is_pg_comp)
        {

        }

        //not supported in 2013
        protected override void InitDefaults()
        {
            // Base defaults run first, so these two zeros replace the base's jump-the-gun
            // defaults.
            base.InitDefaults();
            this.Jump_the_gun_factor = 0;
            this.Jump_the_gun_max = 0;
        }

        
    }
}
