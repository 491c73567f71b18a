/*
 * Keeps the 2014 legacy scoring parameters but changes one default for 2013.
 */
using System.Xml;
using WelviTro.FsSf_PWC2014;
using WelviTro.FsFsdb;
using System.Windows.Forms;
using WelviTro.FsUtil.Math;
using WelviTro.FsSfGAP2;

namespace WelviTro.FsSf_PWC2013
{
    public class PWC2013LegacyScoringFormulaParameter : PWC2014LegacyScoringFormulaParameter
    {

        public PWC2013LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true)    
                :base(                   
                   xe_t, is_pg_comp
                )
        {
        }

        protected override void InitDefaults()
        {
            // Runs first so the inherited defaults are set before the 2013 value overrides
            // Bonus_GR; reversing the order would lose that override.
            base.InitDefaults();
            Bonus_GR = 2;
        }
    }




}
