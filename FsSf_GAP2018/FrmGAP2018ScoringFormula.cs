/*
 * Scoring-formula form for the 2018 formula. The constructor fixes the two optional base arguments
 * to true and false, and the Advanced button opens FrmGAP2018AdvancedSettings.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsSf_GAP2020;

namespace WelviTro.FsSf_GAP2018
{
    internal class FrmGAP2018ScoringFormula : FrmGAP2020LegacyScoringFormula
    {
        public FrmGAP2018ScoringFormula(GAP2020LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
          : base(sfg, version, is_pg_comp, true, false)
        {
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            SetFsScoreFormula();
            // The cast throws unless _sfg is a GAP2020LegacyScoringFormulaParameter; on OK the
            // form reloads its parameters and UI.
            FrmGAP2018AdvancedSettings f = new FrmGAP2018AdvancedSettings((GAP2020LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (f.ShowDialog() == DialogResult.OK)
            {
                InitParameter();
                InitUI(false);
            }
        }
    }
}
