/*
 * Advanced-settings dialog for 2015 legacy parameters; it adds nothing to the 2016 legacy dialog
 * and forwards all arguments to it unchanged.
 */
using System.Windows.Forms;

using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_GAP2016;

namespace WelviTro.FsSf_GAP2015 {
    public class FrmGAP2015LegacyAdvancedSettings : FrmGAP2016LegacyAdvancedSettings {
        public FrmGAP2015LegacyAdvancedSettings(GAP2015LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp) : base(sfg, version, is_pg_comp) {
        }
    }
}
