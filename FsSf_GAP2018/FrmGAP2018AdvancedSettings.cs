/*
 * Advanced-settings dialog with no behaviour of its own: the constructor passes its three
 * arguments straight to the base form.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsSf_GAP2020;

namespace WelviTro.FsSf_GAP2018
{
    internal class FrmGAP2018AdvancedSettings : FrmGAP2020LegacyAdvancedSettings
    {
        public FrmGAP2018AdvancedSettings(GAP2020LegacyScoringFormulaParameter sfg, string version, Boolean is_pg_comp)
            : base(sfg, version, is_pg_comp) { }
    }
}
