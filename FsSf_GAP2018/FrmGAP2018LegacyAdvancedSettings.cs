/*
 * Advanced-settings dialog that reuses the base GAP form but hides the turnpoint-radius
 * error-margin and minimum-absolute-tolerance controls, pinning them to fixed values. The base
 * constructor gets false as its fourth argument. After each preset button handler runs, the error
 * margin is set back to .5, so the hidden value stays fixed whatever the base preset wrote.
 */
using System;
using System.Windows.Forms;

namespace WelviTro.FsSf_GAP2018
{
	public class FrmGAP2018LegacyAdvancedSettings : FsSfGAP2.FrmGAPAdvancedSettings
	{
		public FrmGAP2018LegacyAdvancedSettings(GAP2018LegacyScoringFormulaParameter sfg, String version, Boolean is_pg_comp)
			: base(sfg, version, is_pg_comp, false) { }

		protected override void InitControls()
		{
			base.InitControls();
			ctr_TpRadiusErrorMargin_lbl2.Visible = false;			//we don't support this parameter yet
			ctr_TpRadiusErrorMargin_lbl1.Visible = false;
			ctr_TpRadiusErrorMargin.Visible = false;
			// The values are set even though the controls are hidden, so the form still carries .5
			// and 0.
			ctr_TpRadiusErrorMargin.Value = .5M;
			ctr_TpRadiusMinAbsTolerance_lbl1.Visible = false;		//we don't support this parameter yet
			ctr_TpRadiusMinAbsTolerance_lbl2.Visible = false;
			ctr_TpRadiusMinAbsTolerance.Visible = false;
			ctr_TpRadiusMinAbsTolerance.Value = 0;
		}
		protected override void ctr_gap_official_btn_Click(object sender, EventArgs e)
		{
			// The base preset runs first, then the hidden margin is forced back to .5.
			base.ctr_gap_official_btn_Click(sender, e);
			ctr_TpRadiusErrorMargin.Value = .5M;
		}
		protected override void ctr_paragliding_settings_Click(object sender, EventArgs e)
		{
			base.ctr_paragliding_settings_Click(sender, e);
			ctr_TpRadiusErrorMargin.Value = .5M;
		}
		protected override void ctr_hanggliding_settings_Click(object sender, EventArgs e)
		{
			base.ctr_hanggliding_settings_Click(sender, e);
			ctr_TpRadiusErrorMargin.Value = .5M;
		}
	}
}
