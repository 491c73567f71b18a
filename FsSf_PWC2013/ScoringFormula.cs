/*
 * Exposes the 2013 scoring formula through the ISf interface by reusing the 2014 legacy
 * implementation. Construction turns the formula XML into a parameter object, each ISf member
 * forwards to the matching base method, and EditScoreFormula shows an editing form over a cloned
 * formula element.
 */
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSf_PWC2014;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_PWC2013
{
    public class ScoringFormula : PWC2014Legacy, ISf
    {
        /// <summary>
        /// C_Version is static, so it is set once for the type before first use; EditScoreFormula
        /// later passes it to the form.
        /// </summary>
        static ScoringFormula()
        {
            C_Version = "2013";
        }

        /// <summary>
        /// A null element passes null to the base; otherwise the element is wrapped in a 2014
        /// legacy parameter object.
        /// </summary>
        public ScoringFormula(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula) : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula!=null? new PWC2014LegacyScoringFormulaParameter(xe_SfScoringFormula):null) 
        {
            
        }


        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            PWC2014LegacyScoringFormulaParameter sfg = new PWC2014LegacyScoringFormulaParameter(xe_sf_clone);
            FrmPWCA2013ScoringFormula f_sf = new FrmPWCA2013ScoringFormula(sfg, C_Version);
            // Any result other than OK, such as Cancel or closing the window, makes the method
            // return false.
            if (f_sf.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Explicit ISf members are reachable only through an ISf reference; each forwards its
        /// arguments unchanged to the base method and returns its result.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }

        bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, WelviTro.FsUtil.ProgressBar progressBar)
        {
            return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
        }

        void ISf.CreateTaskResults(Fsdb fsdb, int task_id, System.Collections.Generic.List<int> filter, string resultId, string category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }

        void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, System.Collections.Generic.List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
        }

        void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            base.CreateTeamResults(fsdb, task_only, task_ids, taskList,teamDef,ommit_attribute_name);
        }

        ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }
    }
}
