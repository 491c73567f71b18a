/*
 * Scoring-formula form that fixes use_nom_launch to true and use_2011_quality_devaluation_factors
 * to false. Its Advanced button opens the FrmGAP2016AdvancedSettings dialog and reloads the form
 * only when that dialog returns OK.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsSf_GAP2018;

namespace WelviTro.FsSf_GAP2016
{
    class FrmGAP2016ScoringFormula : FrmGAP2018LegacyScoringFormula
    {
        public FrmGAP2016ScoringFormula(GAP2018LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp) :
            base(sfg, version, is_pg_comp, true, false)
        { }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            SetFsScoreFormula();
            FrmGAP2016AdvancedSettings f = new FrmGAP2016AdvancedSettings((GAP2018LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (f.ShowDialog() == DialogResult.OK)
            {
                InitParameter();
                InitUI(false);
            }
        }
    }
}
