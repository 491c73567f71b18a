/*
 * Supplies GAP2023 scoring-formula and advanced-settings dialogs that reuse the GAP2025 legacy
 * forms. The scoring form's advanced button calls SetFsScoreFormula, then opens the GAP2023
 * advanced dialog on the same parameter object, and refreshes the parameter and UI only after OK.
 * FrmGAP2023LegacyAdvancedSettings takes the GAP2023 legacy parameter type and is the dialog
 * opened by FrmGAP2023LegacyScoringFormula.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2025;
using WelviTro.IfSfInterface;
using System;

namespace WelviTro.FsSf_GAP2023
{
  // Provide GAP2023 version of ScoringFormulaSetting
  class FrmGAP2023ScoringFormula : FrmGAP2025LegacyScoringFormula
  {
    public FrmGAP2023ScoringFormula(GAP2025LegacyScoringFormulaParameter sfg, string version)
      : base(sfg, version)
    {
    }

    protected override void ctr_advanced_Click(object sender, EventArgs e)
    {
      SetFsScoreFormula();
      // Both dialogs share one parameter instance, so any values the advanced dialog writes are
      // already in _sfg when InitParameter reads it.
      FrmGAP2023AdvancedSettings frm = new FrmGAP2023AdvancedSettings((GAP2025LegacyScoringFormulaParameter)_sfg, _version);
      if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // Refresh accepted values
        InitParameter();
        InitUI(false);
      }
    }
  }
  // Provide GAP2023 version of FrmGAP2025LegacyAdvancedSettings
  class FrmGAP2023AdvancedSettings : FrmGAP2025LegacyAdvancedSettings
  {
    public FrmGAP2023AdvancedSettings(GAP2025LegacyScoringFormulaParameter sfg, string version)
      : base(sfg, version)
    {
    }
  }

  public class FrmGAP2023LegacyAdvancedSettings : FrmGAP2025LegacyAdvancedSettings
  {
    public FrmGAP2023LegacyAdvancedSettings(GAP2023LegacyScoringFormulaParameter sfg, string version)
      : base(sfg, version)
    {
    }
  }

}
