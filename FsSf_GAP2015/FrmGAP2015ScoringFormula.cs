/*
 * Scoring-formula dialog for the 2015 formula on 2016 legacy parameters, always with nominal
 * launch on and the 2011 quality devaluation factors off.
 */
using System;
using System.Windows.Forms;

using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_GAP2016;
using WelviTro.FsUtil;

namespace WelviTro.FsSf_GAP2015 {
    internal class FrmGAP2015ScoringFormula : FrmGAP2016LegacyScoringFormula {
        public FrmGAP2015ScoringFormula(GAP2016LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
        : base(sfg, version, is_pg_comp, true, false) {
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e) {
            SetFsScoreFormula();
            // The parameter stays the 2016 legacy type, matching what the constructor takes.
            FrmGAP2015AdvancedSettings f = new FrmGAP2015AdvancedSettings((GAP2016LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);                
            if (f.ShowDialog() == DialogResult.OK) {
                InitParameter();
                // Re-running InitParameter before InitUI shows the values the advanced dialog
                // changed.
                InitUI(false); // Refresh previous and back
           }        
        }
    }
}
