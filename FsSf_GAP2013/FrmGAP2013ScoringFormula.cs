/*
 * Scoring formula form whose advanced button opens FrmGAP2013AdvancedSettings, which keeps the
 * jump-the-gun controls of the 2014 legacy dialog.
 */
using System;

namespace WelviTro.FsSf_GAP2013
{
    class FrmGAP2013ScoringFormula : WelviTro.FsSf_GAP2014.FrmGAP2014LegacyScoringFormula
    {
        public FrmGAP2013ScoringFormula(WelviTro.FsSf_GAP2014.GAP2014LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
        }

        protected override void ctr_advanced_Click(object sender, System.EventArgs e)
        {
            this.SetFsScoreFormula();
            // Here the parameter only needs to be the 2014 legacy type, unlike the 2013 legacy
            // form.
            FrmGAP2013AdvancedSettings f = new FrmGAP2013AdvancedSettings((WelviTro.FsSf_GAP2014.GAP2014LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only an OK result reloads the parameters and redraws the form.
                this.InitParameter();
                this.InitUI(false);
            }

        }

    }
}
