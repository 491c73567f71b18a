/*
 * Provides the non-legacy 2014 dialogs. The scoring-formula form is the 2015 legacy form built
 * with the opposite pair of boolean flags from the legacy 2014 form, and it works on a
 * GAP2015LegacyScoringFormulaParameter. Its advanced button opens FrmGAP2014AdvancedSettings,
 * which declares only a constructor and so behaves like its 2015 base.
 */
using System;
using System.Windows.Forms;
using WelviTro.FsUtil;
using WelviTro.FsSf_GAP2015;
using WelviTro.FsSfGAP2;

namespace WelviTro.FsSf_GAP2014
{
	internal class FrmGAP2014ScoringFormula : FrmGAP2015LegacyScoringFormula
	{

        public FrmGAP2014ScoringFormula(GAP2015LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp, true, false)
		{
		}

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            // Uses the same sequence as the legacy form: push the form values, edit in the
            // advanced dialog, then reload parameters and UI only on OK.
            SetFsScoreFormula();
            FrmGAP2014AdvancedSettings frm = new FrmGAP2014AdvancedSettings((GAP2015LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                InitParameter();
                InitUI();
            }
        }

    }

    internal class FrmGAP2014AdvancedSettings : FrmGAP2015LegacyAdvancedSettings
    {
        public FrmGAP2014AdvancedSettings(GAP2015LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
        }
    }

}
