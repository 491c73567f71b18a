/*
 * Provides the 2014 legacy scoring-formula dialog. It reuses the 2015 legacy form, switches off
 * four of its options after the base sets them, and opens the 2014 legacy advanced dialog instead
 * of the base one.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2015;
using WelviTro.FsSfGAP2;
using WelviTro.FsUtil;


namespace WelviTro.FsSf_GAP2014
{
    public class FrmGAP2014LegacyScoringFormula : FrmGAP2015LegacyScoringFormula
    {

        public FrmGAP2014LegacyScoringFormula(GAP2014LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp, false, true)
		{
		}

        protected override void InitParameter()
        {
            base.InitParameter();
            _show_fgd = false;
            _require_fgd = false;
            _show_score_back = false;
            _show_min_time_selection = false;
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            // Calls SetFsScoreFormula before the advanced dialog edits the same _sfg object. On
            // OK, InitParameter and InitUI run again, which re-clears the four flags and refreshes
            // this form with what the advanced dialog changed.
            SetFsScoreFormula();
            FrmGAP2014LegacyAdvancedSettings frm = new FrmGAP2014LegacyAdvancedSettings((GAP2014LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                InitParameter();
                InitUI();
            }
        }
    }
}
