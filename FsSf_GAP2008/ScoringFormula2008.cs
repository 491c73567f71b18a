/*
 * Provides the 2008 variant of the GAP scoring formula by reusing the 2013 legacy scoring, its
 * settings dialogs and its parameter object, and changing only what differs. The parameter class
 * fixes the no-pilots-in-goal and task-stopped factors and the task bonus glide ratio to neutral
 * defaults, and the advanced dialog hides those controls. ScoringFormula2008 builds a parameter
 * from the stored XML and forwards every ISf call to the legacy base. EditScoreFormula opens the
 * main dialog on a cloned element, and that dialog opens the advanced one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using System.Xml;
using WelviTro.FsSf_GAP2013;
using WelviTro.FsUtil;
using WelviTro.IfSfInterface;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_GAP2014;

namespace WelviTro.FsSf_GAP2008
{
    class FrmGAP2008AdvancedSettings : FrmGAP2013LegacyAdvancedSettings
    {
        public FrmGAP2008AdvancedSettings(GAP2008ScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
        }

        /// <summary>
        /// Hides the factor and bonus controls and their labels after the base has built them, so
        /// users cannot edit values this formula keeps fixed.
        /// </summary>
        override protected void InitControls()
        {
            base.InitControls();

            ctr_no_pilots_in_goal_factor.Visible = false;
            ctr_task_stopped_factor.Visible = false;
            label3.Visible = false;
            label4.Visible = false;
            label5.Visible = false;
            label6.Visible = false;

            ctr_task_bonus_gr.Visible = false;
            label1.Visible = false;
            label2.Visible = false;
        }

        /// <summary>
        /// The base preset may load values for the hidden controls. These are then reset to fixed
        /// values, so applying a preset cannot change settings the user cannot see.
        /// </summary>
        override protected void ctr_paragliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_paragliding_settings_Click(sender, e);

            ctr_no_pilots_in_goal_factor.Value = 100;
            ctr_task_stopped_factor.Value = 100;

            ctr_task_bonus_gr.Value = 0;
        }

        override protected void ctr_hanggliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_hanggliding_settings_Click(sender, e);
       }

    }    

    class FrmGAP2008ScoringFormula : FrmGAP2013LegacyScoringFormula
    {
        public FrmGAP2008ScoringFormula(GAP2008ScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
            // This is assigned after the base constructor has run, so any base constructor code
            // reads the field's earlier value.
            _use_2011_quality_devaluation_factors = false;
        }
        

        override protected void ctr_advanced_Click(object sender, EventArgs e)
        {
            // SetFsScoreFormula is called before the advanced dialog is built from the shared
            // _sfg. After OK, InitParameter and then InitUI reload the main form from it. On
            // cancel the main form is not refreshed.
            SetFsScoreFormula();
            FrmGAP2008AdvancedSettings frm = new FrmGAP2008AdvancedSettings((GAP2008ScoringFormulaParameter)_sfg, _version, _is_pg_comp);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                InitParameter();
                InitUI(false);
            }
            frm.Dispose();
        }

    }
 
    public class ScoringFormula2008 : GAP2013Legacy, ISf
    {
        /// <summary>
        /// A null XML element passes a null parameter to the base instead of a parameter built from
        /// nothing.
        /// </summary>
        public ScoringFormula2008(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula != null ? new GAP2008ScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null)
        {
        }

        internal static string C_Version = "2008";

        /// <summary>
        /// Edits go into the caller's clone through the parameter object. The method returns true
        /// only when the dialog closes with OK, so the caller decides whether to keep the clone.
        /// </summary>
        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {

            FrmGAP2008ScoringFormula frm = new FrmGAP2008ScoringFormula(new GAP2008ScoringFormulaParameter(xe_sf_clone, is_pg_comp), C_Version, is_pg_comp);

            // The result is stored before Dispose, so checking it afterwards does not touch the
            // disposed form.
            DialogResult dr = frm.ShowDialog();
            frm.Dispose();
            if (dr != DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each ISf member is an explicit implementation that forwards its arguments unchanged to
        /// the GAP2013Legacy method with the same name.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }

        bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar)
        {
            return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
        }

        void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }


        void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
        }

        void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
        }

        ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }

    }

    public class GAP2008ScoringFormulaParameter : GAP2013LegacyScoringFormulaParameter
    {
        public GAP2008ScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true)
            :base(xe_t,is_pg_comp)          
        {

        }

        /// <summary>
        /// Runs the base defaults first, then overrides the three values this formula keeps fixed.
        /// </summary>
        protected override void InitDefaults()
        {
            base.InitDefaults();

            this.Bonus_GR = 0;
            this.No_pilots_in_goal_factor = 1;
            this.Task_stopped_factor = 1;
        }
    }

}
