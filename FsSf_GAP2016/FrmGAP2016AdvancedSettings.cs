/*
 * Advanced-settings dialog that adds nothing to its base form; the constructor passes the
 * parameter object, version text and is_pg_comp flag straight through.
 */
using System.Windows.Forms;
using WelviTro.FsSf_GAP2018;

namespace WelviTro.FsSf_GAP2016
{
    class FrmGAP2016AdvancedSettings : FrmGAP2018LegacyAdvancedSettings
    {
        public FrmGAP2016AdvancedSettings(GAP2018LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
        }

    }
}
