/*
 * Plug-in entry point for the 2016 formula. It builds a GAP2018LegacyScoringFormulaParameter from
 * the formula XML and hands scoring to the 2018 legacy engine. Each ISf member is implemented
 * explicitly and forwards to the base method of the same name, so callers reach them only through
 * the interface. EditScoreFormula opens the 2016 scoring-formula form on a fresh parameter object
 * built from the given XML.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2018;
using WelviTro.FsUtil;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_GAP2016
{
    public class Sf : GAP2018Legacy, ISf
    {
        /// <summary>
        /// Version text passed to the formula form as its version argument.
        /// </summary>
        private static string C_Version = "2016";

        /// <summary>
        /// A null formula element hands null to the base instead of a parameter object.
        /// </summary>
        public Sf(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp) :
            base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula != null ?
            new GAP2018LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null)
        {}

        public bool EditScoreFormula(XmlElement xml, int fai_sanctioning, bool is_pg_comp)
        {
            FrmGAP2016ScoringFormula f = new FrmGAP2016ScoringFormula(new GAP2018LegacyScoringFormulaParameter(xml, is_pg_comp), C_Version, is_pg_comp);
            // Returns true only when the form closes with OK; any other result, such as Cancel,
            // returns false.
            if (f.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            return true;
        }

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
}
