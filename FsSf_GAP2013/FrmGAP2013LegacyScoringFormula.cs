/*
 * Scoring formula form for the 2013 legacy formula that opens the 2013 legacy advanced settings
 * dialog in place of the 2014 one.
 */
using System;
using WelviTro.FsSf_GAP2014;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_GAP2013
{
    public class FrmGAP2013LegacyScoringFormula : WelviTro.FsSf_GAP2014.FrmGAP2014LegacyScoringFormula
    {
        public FrmGAP2013LegacyScoringFormula(GAP2013LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
        }

        protected override void ctr_advanced_Click(object sender, System.EventArgs e)
        {
            this.SetFsScoreFormula();
            // The cast throws InvalidCastException unless _sfg really holds a
            // GAP2013LegacyScoringFormulaParameter.
            FrmGAP2013LegacyAdvancedSettings f = new FrmGAP2013LegacyAdvancedSettings((GAP2013LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The form's parameters and controls are reloaded only when the dialog returns OK;
                // on any other result nothing is refreshed.
                this.InitParameter();
                this.InitUI(false);
            }

        }
 
    }
}
