/*
 * Scoring-formula form that hides the altitude group and its three radio buttons and shrinks the
 * window by 44. Its Advanced button opens the 2016 legacy settings dialog on the same parameter
 * object.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsSf_GAP2018;

namespace WelviTro.FsSf_GAP2016
{
    public class FrmGAP2016LegacyScoringFormula : FrmGAP2018LegacyScoringFormula
    {
        public FrmGAP2016LegacyScoringFormula(GAP2016LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp, bool use_nom_launch = true, bool use_2011_quality_devaluation_factors = false) :
            base(sfg, version, is_pg_comp, use_nom_launch, use_2011_quality_devaluation_factors)
        {
            ctr_grp_alt.Visible = false;
            rb_gps.Visible = false;
            rb_qnh.Visible = false;
            rb_ta.Visible = false;
            Height -= 44;
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            SetFsScoreFormula();
            // The cast throws InvalidCastException if _sfg is not a
            // GAP2016LegacyScoringFormulaParameter, which the constructor here always supplies.
            FrmGAP2016LegacyAdvancedSettings f = new FrmGAP2016LegacyAdvancedSettings((GAP2016LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // On OK the form re-reads its parameters and UI; on cancel nothing is reloaded,
                // and the dialog is disposed either way.
                InitParameter();
                InitUI(false);
            }
            f.Dispose();
        }
    }
}
