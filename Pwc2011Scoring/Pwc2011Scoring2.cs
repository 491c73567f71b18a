/*
 * Adapts the PWC2012 legacy scoring engine to the ISf interface under the version "2011". The
 * constructor turns an optional scoring-formula XML element into a legacy parameter object, or
 * passes null when no element is given. Editing the formula opens a dialog built from a clone
 * element and reports whether it was confirmed. Every ISf member is implemented explicitly and
 * hands its arguments straight to the matching base method.
 */
using System.Collections.Generic;
using WelviTro.FsFsdb;
using WelviTro.FsSfPWCA;
using WelviTro.FsSf_PWC2012;
using WelviTro.IfSfInterface;
using System.Xml;
using System.Windows.Forms;
using WelviTro.FsUtil;

namespace WelviTro.Pwc2011Scoring
{
    /// <summary>
    /// Some often used algorithm of PWC 2011
    /// </summary>
    public class Pwc2011Scoring2 : PWC2012Legacy, ISf //Anm: PWC2011
    {
        static Pwc2011Scoring2()
        {
            // The static constructor runs before the first instance is created, so C_Version
            // already holds "2011" when EditScoreFormula passes it to the dialog.
            C_Version = "2011"; //Set version
        }

        /// <summary>
        /// is_pg_comp reaches the base only through the parameter object, so it has no effect when
        /// xe_SfScoringFormula is null.
        /// </summary>
        public Pwc2011Scoring2(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula != null ? new PWC2012LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null)
        {
        }

        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            FrmPWCA2011ScoringFormula frm = new FrmPWCA2011ScoringFormula(new PWC2012LegacyScoringFormulaParameter(xe_sf_clone, is_pg_comp), C_Version);
            // Returns true only when the dialog closes with OK; any other result, such as Cancel,
            // gives false.
            if (frm.ShowDialog() != DialogResult.OK)
                return false;
            return true;
        }

        #region ISf Members    
        
        /// <summary>
        /// These members are reachable only through an ISf reference, and the base calls keep them
        /// from calling back into the interface implementations.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id , fsdb, td, ts, participantId, participantNote );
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

        void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int [] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
        }

        ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }

        #endregion
    }
}
