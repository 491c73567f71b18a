/*
 * Edits GAP2023 legacy scoring parameters by reusing the GAP2025 legacy form and replacing only
 * its advanced-settings step. A click on the advanced button calls SetFsScoreFormula, opens
 * FrmGAP2023LegacyAdvancedSettings on the same _sfg object, and reloads parameter and UI only when
 * that dialog returns OK.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2025;
using System;

namespace WelviTro.FsSf_GAP2023
{
    public class FrmGAP2023LegacyScoringFormula : FrmGAP2025LegacyScoringFormula
    {
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            ResumeLayout(false);
        }

        public FrmGAP2023LegacyScoringFormula(GAP2023LegacyScoringFormulaParameter sfg, string version, bool use_nom_launch = true, bool use_2011_quality_devaluation_factors = false)
            : base(sfg, version, use_nom_launch, use_2011_quality_devaluation_factors)
        {
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            SetFsScoreFormula();
            // The cast expects _sfg to still hold the GAP2023LegacyScoringFormulaParameter passed
            // to the constructor.
            FrmGAP2023LegacyAdvancedSettings frm = new FrmGAP2023LegacyAdvancedSettings((GAP2023LegacyScoringFormulaParameter)_sfg, _version);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Refresh accepted values
                InitParameter();
                // InitUI(false) runs after InitParameter so the controls show the accepted values;
                // on Cancel neither is called.
                InitUI(false);
            }
        }
    }
}
