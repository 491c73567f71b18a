/*
 * Advanced settings dialog for the 2011 formula. It reuses the legacy 2013 dialog, except that its
 * hang gliding preset also sets two factors to 100.
 */
using System;
using System.Windows.Forms;

namespace WelviTro.FsSf_GAP2011 {
  class FrmGAP2011AdvancedSettings : FsSf_GAP2013.FrmGAP2013LegacyAdvancedSettings {

    #region Constructor
    public FrmGAP2011AdvancedSettings(FsSf_GAP2013.GAP2013LegacyScoringFormulaParameter sfg, String version, bool is_pg_comp)
     : base(sfg, version, is_pg_comp) {
    }
    #endregion Constructor


    #region Event Handler
    /// <summary>
    /// Predefined setting for hang gliding.
    /// </summary>
    protected override void ctr_hanggliding_settings_Click(object sender, EventArgs e) {
      // The base preset runs first, so the two assignments below override whatever it put in those
      // controls.
      base.ctr_hanggliding_settings_Click(sender, e);
      ctr_no_pilots_in_goal_factor.Value = 100;
      ctr_task_stopped_factor.Value = 100;
    }
    #endregion Event Handler
  }
}
