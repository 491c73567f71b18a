/*
 * Advanced-settings dialog that hides the leading-weight controls and pins their values whenever
 * one of the preset buttons is clicked. Each override calls the base first and then overwrites, so
 * the values set here win over whatever the base preset assigned.
 */
using System;
using WelviTro.FsSf_GAP2018;

namespace WelviTro.FsSf_GAP2016
{
    public class FrmGAP2016LegacyAdvancedSettings : FrmGAP2018LegacyAdvancedSettings
    {
        public FrmGAP2016LegacyAdvancedSettings(GAP2016LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {}

        protected override void InitControls()
        {
            // The base runs first, so these Visible settings are applied after whatever the base
            // set up.
            base.InitControls();
            lbl_leading_weight_factor.Visible = false;
            ctr_leading_weight_factor.Visible = false;
            ctr_use_proportional_lp_weight_if_nobody_in_goal.Visible = false;
        }
        protected override void ctr_gap_official_btn_Click(object sender, EventArgs e)
        {
            base.ctr_gap_official_btn_Click(sender, e);
            // Hidden controls still hold values, so they are reset here to 1 and unchecked rather
            // than left at the base preset.
            ctr_leading_weight_factor.Value = 1;
            ctr_use_proportional_lp_weight_if_nobody_in_goal.Checked = false;
        }
        protected override void ctr_paragliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_paragliding_settings_Click(sender, e);
            ctr_leading_weight_factor.Value = 1;
            ctr_use_proportional_lp_weight_if_nobody_in_goal.Checked = false;
        }
        protected override void ctr_hanggliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_hanggliding_settings_Click(sender, e);
            // Only the hang-gliding preset changes the jump-the-gun value to 3; the leading-weight
            // controls keep what the base preset set.
            ctr_Task_jump_the_gun_factor.Value = 3;
        }
    }
}
