/*
 * Scoring plugin for the 2013 formula, built on the 2014 legacy scorer. The constructor parses the
 * formula XML into a 2014 legacy parameter set, EditScoreFormula shows the 2013 scoring formula
 * form, and each ISf member forwards to the base method of the same name.
 */
using System;
using System.Collections.Generic;
using WelviTro.IfSfInterface;
using WelviTro.FsUtil;
using WelviTro.FsFsdb;
using System.Xml;
using WelviTro.FsSf_GAP2014;



/* This class is for backward compatible use of the original (2013-2014) GAP 2013 scoring. Not recommended for new competitions!
 * 
 */
namespace WelviTro.FsSf_GAP2013
{
    public class Sf : WelviTro.FsSf_GAP2014.GAP2014Legacy, ISf
    {
        /// <summary>
        /// Version string handed to the scoring formula form.
        /// </summary>
        private static string C_Version = "2013";

        /// <summary>
        /// When xe_SfScoringFormula is null, the base receives a null parameter set in place of a
        /// parsed one.
        /// </summary>
        public Sf(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool
            writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, 
            (xe_SfScoringFormula != null ? new WelviTro.FsSf_GAP2014.GAP2014LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null))
        {
        }



        /// <summary>
        /// Returns true only when the form closes with DialogResult.OK; any other result, including
        /// cancel, gives false.
        /// </summary>
        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            // The parameter set is built from the cloned element.
            FrmGAP2013ScoringFormula f = new FrmGAP2013ScoringFormula(new WelviTro.FsSf_GAP2014.GAP2014LegacyScoringFormulaParameter(xe_sf_clone, is_pg_comp), C_Version, is_pg_comp);

            System.Windows.Forms.DialogResult dr = f.ShowDialog();
            // The form is disposed before the result is checked; dr already holds that result, so
            // the check still works.
            f.Dispose();
            if (dr != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }
            return true;
        }


        #region IMPLEMENTATION of ISf

        /// <summary>
        /// ISf members are implemented explicitly, so these forwarders can be called only through
        /// an ISf reference; each passes every argument unchanged to the base.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }
        
        bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, ProgressBar progressBar)
        {
            return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
        }

        void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }

        void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<Int32> filter, string resultId,
            string category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
        }

        void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
        }

        /// <summary>
        /// Returns whatever parameter set the base holds, which is null if the constructor got no
        /// formula XML.
        /// </summary>
        WelviTro.FsFsdb.ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }
        #endregion

    }
}
