/*
 * Provides the 2020 variants of GAP scoring: Windows Forms dialogs for editing formula parameters,
 * a legacy scorer, a parameter class with its own defaults, and an adapter that exposes scoring
 * through ISf. ScoringFormulaAdapter builds a GAP2021LegacyScoringFormulaParameter from an XML
 * element and passes it to its GAP2021Legacy base. EditScoreFormula opens
 * FrmGAP2020ScoringFormula, whose advanced button writes the form into the shared parameter object
 * before opening the advanced dialog, then reloads it on OK. The legacy form adds a minimum-time
 * radio group that is written to Min_time_for_valid_task and stored in SetFsScoreFormula.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2021;
using WelviTro.IfSfInterface;
using WelviTro.FsUtil;

namespace WelviTro.FsSf_GAP2020
{
    public class FrmGAP2020LegacyScoringFormula : FsSfGAP2.FrmGAPScoringFormula
    {
        /// <summary>
        /// Shown only when _show_min_time_selection is true; InitUI toggles its visibility.
        /// </summary>
        protected System.Windows.Forms.GroupBox ctr_grp_min_time;
        private System.Windows.Forms.RadioButton ctr_rb_min_60;
        private System.Windows.Forms.RadioButton ctr_rb_min_90;

        /// <summary>
        /// The base controls are built first, then the group is added. SetChildIndex with 0 brings
        /// it to the front of the z-order. Layout stays suspended until every property is set.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            //
            // ctr_grp_min_time
            // 
            ctr_grp_min_time = new System.Windows.Forms.GroupBox();
            this.ctr_rb_min_90 = new System.Windows.Forms.RadioButton();
            this.ctr_rb_min_60 = new System.Windows.Forms.RadioButton();
            this.ctr_grp_min_time.SuspendLayout();
            this.SuspendLayout();
            ctr_grp_min_time.Controls.Add(this.ctr_rb_min_90);
            ctr_grp_min_time.Controls.Add(this.ctr_rb_min_60);
            ctr_grp_min_time.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            ctr_grp_min_time.Location = new System.Drawing.Point(7, 151);
            ctr_grp_min_time.Margin = new System.Windows.Forms.Padding(2);
            ctr_grp_min_time.Name = "ctr_grp_min_time";
            ctr_grp_min_time.Padding = new System.Windows.Forms.Padding(2);
            ctr_grp_min_time.Size = new System.Drawing.Size(397, 48);
            ctr_grp_min_time.TabIndex = 30;
            ctr_grp_min_time.TabStop = false;
            ctr_grp_min_time.Text = "Minimum time for valid tasks";
            //
            // ctr_rb_min_90
            // 
            this.ctr_rb_min_90.AutoSize = true;
            this.ctr_rb_min_90.Location = new System.Drawing.Point(226, 16);
            this.ctr_rb_min_90.Margin = new System.Windows.Forms.Padding(2);
            this.ctr_rb_min_90.Name = "ctr_rb_min_90";
            this.ctr_rb_min_90.Size = new System.Drawing.Size(157, 17);
            this.ctr_rb_min_90.TabIndex = 1;
            this.ctr_rb_min_90.TabStop = true;
            this.ctr_rb_min_90.Text = "90 minutes (FAI Cat. 1 male)";
            this.ctr_rb_min_90.UseVisualStyleBackColor = true;
            this.ctr_rb_min_90.CheckedChanged += new System.EventHandler(this.ctr_rb_min_90_CheckedChanged);
            // 
            // ctr_rb_min_60
            // 
            this.ctr_rb_min_60.AutoSize = true;
            this.ctr_rb_min_60.Location = new System.Drawing.Point(6, 16);
            this.ctr_rb_min_60.Margin = new System.Windows.Forms.Padding(2);
            this.ctr_rb_min_60.Name = "ctr_rb_min_60";
            this.ctr_rb_min_60.Size = new System.Drawing.Size(222, 17);
            this.ctr_rb_min_60.TabIndex = 0;
            this.ctr_rb_min_60.TabStop = true;
            this.ctr_rb_min_60.Text = "60 minutes (FAI Cat. 2, FAI Cat. 1 Female)";
            this.ctr_rb_min_60.UseVisualStyleBackColor = true;
            this.ctr_rb_min_60.CheckedChanged += new System.EventHandler(this.ctr_rb_min_60_CheckedChanged);

            this.Controls.Add(ctr_grp_min_time);
            this.Controls.SetChildIndex(ctr_grp_min_time, 0);

            this.ctr_grp_min_time.ResumeLayout(false);
            this.ctr_grp_min_time.PerformLayout();

            this.ResumeLayout(false);
        }
        public FrmGAP2020LegacyScoringFormula(GAP2020LegacyScoringFormulaParameter sfg, String version, bool is_pg_comp, bool use_nom_launch = true, bool use_2011_quality_devaluation_factors = false) : 
            base(sfg, version, is_pg_comp, use_nom_launch, use_2011_quality_devaluation_factors)
        {

        }

        protected override void InitParameter() {
            base.InitParameter();

            // Runs after the base call, so for paragliding competitions this value overrides
            // whatever the base set.
            if (_is_pg_comp == true)
            {
                _show_fgd = true;
            }
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            // The current form values are saved into _sfg first because the dialog receives that
            // same object. The cast throws if _sfg is not a GAP2020LegacyScoringFormulaParameter.
            this.SetFsScoreFormula();
            FrmGAP2020LegacyAdvancedSettings f = new FrmGAP2020LegacyAdvancedSettings((GAP2020LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // On OK, the parameters and the UI are reloaded so the dialog's changes appear in
                // this form.
                this.InitParameter();
                this.InitUI();
            }
        }

        protected override void InitUI(bool adjust_height = false) {
            base.InitUI(adjust_height);

            // The radios mirror the stored value: 90 checks the 90-minute button, and any other
            // value, such as 60 or 75, checks the 60-minute button.
            if (_show_min_time_selection == true)
            {
                ctr_grp_min_time.Visible = true;
                if (_sfg.Min_time_for_valid_task == 90)
                {
                    ctr_rb_min_60.Checked = false;
                    ctr_rb_min_90.Checked = true;
                }
                else
                {
                    ctr_rb_min_60.Checked = true;
                    ctr_rb_min_90.Checked = false;
                }
                if (adjust_height == true)
                {
                    // Adds 48 pixels, the height of the group box, so the form has room for it.
                    this.Height = this.Height + 48;
                }
            }
            else
            {
                // When the group is hidden, both buttons are cleared, so neither choice shows as
                // selected.
                ctr_grp_min_time.Visible = false;
                ctr_rb_min_60.Checked = false;
                ctr_rb_min_90.Checked = false;
            }
        }



        protected override void SetFsScoreFormula()
        {
            base.SetFsScoreFormula();
            // The value is recomputed from the radio state, whatever the CheckedChanged handlers
            // wrote earlier. A hidden group always yields 60, even if 90 was stored before.
            if (_show_min_time_selection == true && ctr_rb_min_90.Checked)
            {
                _sfg.Min_time_for_valid_task = 90;
            }
            else
            {
                _sfg.Min_time_for_valid_task = 60;

            }
            // Persists the parameter after both the base fields and the minimum time are set.
            _sfg.Store();
        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, so this handler runs in either
        /// case; SetFsScoreFormula later sets the final value.
        /// </summary>
        private void ctr_rb_min_60_CheckedChanged(object sender, EventArgs e)
        {
            _sfg.Min_time_for_valid_task = 60;
        }

        private void ctr_rb_min_90_CheckedChanged(object sender, EventArgs e)
        {
            _sfg.Min_time_for_valid_task = 90;
        }
    }

    /// <summary>
    /// Reuses the 2021 legacy form with nominal launch on and the 2011 quality devaluation factors
    /// off, and replaces only the advanced settings dialog.
    /// </summary>
    class FrmGAP2020ScoringFormula : FrmGAP2021LegacyScoringFormula
    {
        public FrmGAP2020ScoringFormula(GAP2021LegacyScoringFormulaParameter sfg, String version, bool is_pg_comp) :
            base(sfg, version, is_pg_comp, true, false)
        {
        }

        protected override void ctr_advanced_Click(object sender, EventArgs e)
        {
            this.SetFsScoreFormula();
            // Same save-then-edit order as the legacy form, but with the
            // GAP2021LegacyScoringFormulaParameter type.
            FrmGAP2020AdvancedSettings f = new FrmGAP2020AdvancedSettings((GAP2021LegacyScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (f.ShowDialog() == DialogResult.OK)
            {
                this.InitParameter();
                this.InitUI();
            }
        }
    }

    class FrmGAP2020AdvancedSettings : FrmGAP2021LegacyAdvancedSettings
    {
        public FrmGAP2020AdvancedSettings(GAP2021LegacyScoringFormulaParameter sfg, String version, bool is_pg_comp) : base(sfg, version, is_pg_comp)
        {

        }
    }

    public class FrmGAP2020LegacyAdvancedSettings : FrmGAP2021LegacyAdvancedSettings
    {
        public FrmGAP2020LegacyAdvancedSettings(GAP2020LegacyScoringFormulaParameter sfg, String version, bool is_pg_comp) : base(sfg, version, is_pg_comp)
        {

        }

        /// <summary>
        /// The turnpoint radius tolerance controls are hidden after the base setup, and their
        /// values are fixed at a 0.5 margin and a 0 minimum absolute tolerance, so the user cannot
        /// change them here.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();
            ctr_TpRadiusErrorMargin_lbl2.Visible = false;
            ctr_TpRadiusErrorMargin_lbl1.Visible = false;
            ctr_TpRadiusErrorMargin.Visible = false;
            ctr_TpRadiusErrorMargin.Value = .5M;

            ctr_TpRadiusMinAbsTolerance_lbl1.Visible = false;
            ctr_TpRadiusMinAbsTolerance_lbl2.Visible = false;
            ctr_TpRadiusMinAbsTolerance.Visible = false;
            ctr_TpRadiusMinAbsTolerance.Value = 0;
        }

        /// <summary>
        /// The margin is reassigned after the base preset runs, so it stays at 0.5 whatever the
        /// preset wrote.
        /// </summary>
        protected override void ctr_gap_official_btn_Click(object sender, EventArgs e)
        {
            base.ctr_gap_official_btn_Click(sender, e);
            ctr_TpRadiusErrorMargin.Value = .5M;
        }

        protected override void ctr_paragliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_paragliding_settings_Click(sender, e);
            ctr_TpRadiusErrorMargin.Value = .5M;
        }

        protected override void ctr_hanggliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_hanggliding_settings_Click(sender, e);
            ctr_TpRadiusErrorMargin.Value = .5M;
        }

    }

    public class ScoringFormulaAdapter : GAP2021Legacy, ISf
    {
        /// <summary>
        /// Version label that EditScoreFormula passes to the form.
        /// </summary>
        private static String C_Version = "2020";

        /// <summary>
        /// A null XML element gives the base a null parameter instead of one parsed from XML.
        /// </summary>
        public ScoringFormulaAdapter(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp) :
            base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula == null ? null : new GAP2021LegacyScoringFormulaParameter(xe_SfScoringFormula, fai_sanctioning, is_pg_comp))
        {
            
        }

        public bool EditScoreFormula(XmlElement xml, int fai_sanctioning, bool is_pg_comp)
        {
            // Returns true only when the dialog closes with OK; any other result returns false.
            FrmGAP2020ScoringFormula f = new FrmGAP2020ScoringFormula(new GAP2021LegacyScoringFormulaParameter(xml, fai_sanctioning, is_pg_comp), C_Version, is_pg_comp);
            if (f.ShowDialog() != DialogResult.OK) return false;
            return true;
        }

        #region ISf

        /// <summary>
        /// The ISf members are implemented explicitly and each one forwards to the inherited
        /// GAP2021Legacy method, so they can only be reached through an ISf reference.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, String participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }

        bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar)
        {
            return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
        }

        void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, String resultId, String category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }

        void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, String taskList, List<int> filter, String resultId, String category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
        }

        void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, String taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
        }

        ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }
        #endregion ISf

    }

    public class GAP2020Legacy : GAP2021Legacy
    {
        public GAP2020Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2020LegacyScoringFormulaParameter sfg) :
            base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {

        }

        /// <summary>
        /// Created on first call and cached in _leadingCalculator; later calls return the same
        /// LeadingCalculatorPwc2012 instance.
        /// </summary>
        public override ILeadingCalculator GetLeadingCalculator()
        {
            if (_leadingCalculator == null)
            {
                _leadingCalculator = new FsSfGAP2.LeadingCalculator.LeadingCalculatorPwc2012();
            }
            return _leadingCalculator;
        }
    }

    public class GAP2020LegacyScoringFormulaParameter : GAP2021LegacyScoringFormulaParameter
    {
        public GAP2020LegacyScoringFormulaParameter(System.Xml.XmlElement xe_t, int fai_sanctioning = 0, bool is_pg_comp = true) : base(xe_t, fai_sanctioning, is_pg_comp)
        {
        }

        /// <summary>
        /// Runs after the base defaults, so these values override them. Task and competition
        /// results get 0 decimals, which means whole-number scores.
        /// </summary>
        protected override void InitDefaults()
        {
            base.InitDefaults();
            _number_of_decimals_task_results = 0;
            _number_of_decimals_competition_results = 0;
            _redistribute_removed_time_points_as_distance_points = false;
            _use_best_score_for_ftv_validity = false;
            _use_constant_leading_weight = false;
            _use_flat_decline_of_timepoints = false;
            // Set through the property, unlike the fields above.
            Use_proportional_leading_weight_if_nobody_in_goal = true;
        }
    }
}
