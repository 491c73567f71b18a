/*
 * Advanced settings dialog for the 2013 legacy formula. It takes the 2013 legacy parameter type,
 * hides the jump-the-gun factor and maximum controls with their labels, and sets both values to
 * zero when hang gliding settings are chosen.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsSf_GAP2014;

namespace WelviTro.FsSf_GAP2013
{
    public class FrmGAP2013LegacyAdvancedSettings : WelviTro.FsSf_GAP2014.FrmGAP2014LegacyAdvancedSettings
    {
        public FrmGAP2013LegacyAdvancedSettings(GAP2013LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
           
        }

        protected override void InitControls()
        {
            // The base sets up the controls first, so the hiding below comes after, and wins over,
            // whatever visibility the base gives them.
            base.InitControls();
            ctr_Task_jump_the_gun_factor.Visible = false; //not supported in 2013
            ctr_Task_jump_the_gun_max.Visible = false;    //not supported in 2013
            ctr_Task_jump_the_gun_factor_lbl.Visible = false; //not supported in 2013
            ctr_Task_jump_the_gun_max_lbl.Visible = false;    //not supported in 2013

        }


        protected override void ctr_paragliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_paragliding_settings_Click(sender, e);
        }

        protected override void ctr_hanggliding_settings_Click(object sender, EventArgs e)
        {

            base.ctr_hanggliding_settings_Click(sender, e);
            // The base applies its hang gliding settings first; the two hidden jump-the-gun values
            // are then set back to zero.
            ctr_Task_jump_the_gun_factor.Value = 0;
            ctr_Task_jump_the_gun_max.Value = 0;
        }
    }
}
