/*
 * Scoring formula dialog for the 2011 formula, built on the legacy 2013 dialog. Only the advanced
 * button changes: it opens the 2011 advanced settings dialog on this form's parameter object.
 */
using System;
using System.Windows.Forms;

namespace WelviTro.FsSf_GAP2011 {
  /// <summary>
  /// Dialog for GAP2011.
  /// </summary>
  class FrmGAP2011ScoringFormula : FsSf_GAP2013.FrmGAP2013LegacyScoringFormula {

    #region Constructor
    public FrmGAP2011ScoringFormula(FsSf_GAP2013.GAP2013LegacyScoringFormulaParameter sfg, String version, bool is_pg_comp)
     : base(sfg, version, is_pg_comp) {
    }
    #endregion Constructor


    #region Event Handler
    protected override void ctr_advanced_Click(object sender, EventArgs e) {
      SetFsScoreFormula();
      // The advanced dialog gets the same _sfg, version and PG flag that this form holds.
      FrmGAP2011AdvancedSettings frm = new FrmGAP2011AdvancedSettings((FsSf_GAP2013.GAP2013LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
      if (frm.ShowDialog() == DialogResult.OK) {
        // Only on OK are the parameters and UI reloaded. Any other result leaves this form as it
        // was.
        InitParameter();
        InitUI(false); //update heading but does not reset scoring formula !!
      }
    }
    #endregion Event Handler
  }
}
