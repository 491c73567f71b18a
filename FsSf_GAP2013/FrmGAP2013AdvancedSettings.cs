/*
 * Dialog for the 2013 advanced settings that adds nothing to the 2014 legacy advanced settings
 * dialog, passing its arguments straight through.
 */
using System.Windows.Forms;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_GAP2013
{
    class FrmGAP2013AdvancedSettings : WelviTro.FsSf_GAP2014.FrmGAP2014LegacyAdvancedSettings
    {
        public FrmGAP2013AdvancedSettings(WelviTro.FsSf_GAP2014.GAP2014LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
            
        }

    }
}
