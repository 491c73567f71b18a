/*
 * Scoring-formula dialog for the 2015 legacy formula, built on the 2016 legacy dialog. For
 * paraglider competitions it makes the final glide decelerator, and a reason for leaving it out,
 * mandatory. Its advanced button opens the 2015 legacy settings on the same parameter object, then
 * reloads the form.
 */
using System;
using System.Windows.Forms;

using WelviTro.FsSfGAP2;
using WelviTro.FsSf_GAP2016;

namespace WelviTro.FsSf_GAP2015 {
    public class FrmGAP2015LegacyScoringFormula : FrmGAP2016LegacyScoringFormula {
        public FrmGAP2015LegacyScoringFormula(GAP2015LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp, bool use_nom_launch = true, bool use_2011_quality_devaluation_factors = false) : base(sfg, version, is_pg_comp, use_nom_launch, use_2011_quality_devaluation_factors) {
        }

        #region Form handlers

        /// <summary>
        /// Sets default parameters.
        /// </summary>
        protected override void InitParameter() {
            base.InitParameter();

            // Both flags follow the paraglider flag, so other competitions need neither, and
            // setting them after the base call lets them win over anything it set.
            _require_fgd = _is_pg_comp;
            _require_reason_for_no_fgd = _is_pg_comp;                        
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e) {
            // Form values are stored into _sfg before the advanced dialog opens, so that dialog
            // starts from the current edits.
            SetFsScoreFormula();
            // The cast throws if _sfg is not a GAP2015LegacyScoringFormulaParameter.
            FrmGAP2015LegacyAdvancedSettings f = new FrmGAP2015LegacyAdvancedSettings((GAP2015LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);                
            if (f.ShowDialog() == DialogResult.OK) {
                // Only on OK are parameters and UI reloaded, which also reapplies the requirement
                // flags above; cancelling leaves the form untouched.
                InitParameter();
                InitUI(false); // Refresh previous and back
           }        
        }
        #endregion // Form handlers
    }
}
