/*
 * Advanced-settings dialog for the 2015 formula that reuses the 2016 legacy dialog unchanged,
 * passing every constructor argument straight through.
 */
using System.Windows.Forms;

using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_GAP2016;

namespace WelviTro.FsSf_GAP2015
{
    internal class FrmGAP2015AdvancedSettings : FrmGAP2016LegacyAdvancedSettings {
        public FrmGAP2015AdvancedSettings(GAP2016LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp) : base(sfg, version, is_pg_comp) {
        }
    }
}
