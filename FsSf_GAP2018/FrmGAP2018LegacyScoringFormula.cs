/*
 * Scoring-formula form whose Advanced button opens the legacy 2018 advanced dialog; all other
 * behaviour comes from the 2020 legacy base form.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2020;

namespace WelviTro.FsSf_GAP2018
{
	public class FrmGAP2018LegacyScoringFormula : FrmGAP2020LegacyScoringFormula
	{
		public FrmGAP2018LegacyScoringFormula(GAP2018LegacyScoringFormulaParameter sfg, String version, bool is_pg_comp,
			bool use_nom_launch = true, bool use_2011_quality_devaluation_factors = false)
			: base(sfg, version, is_pg_comp, use_nom_launch, use_2011_quality_devaluation_factors) { }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
		{
			// Runs before the dialog opens. The cast below throws InvalidCastException unless _sfg
			// is a GAP2018LegacyScoringFormulaParameter.
			SetFsScoreFormula();
			FrmGAP2018LegacyAdvancedSettings f = new FrmGAP2018LegacyAdvancedSettings((GAP2018LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
			// Parameters and UI are reloaded only on OK; any other result skips the refresh.
			if (f.ShowDialog() == DialogResult.OK)
			{
				InitParameter();
				InitUI(false);
			}
		}
	}
}
