/*
 * Serves as the ISf plug-in entry for the non-legacy 2014 formula. Sf derives from GAP2015Legacy
 * and is given a GAP2015LegacyScoringFormulaParameter, so it scores with the 2015 legacy rules and
 * not with GAP2014Legacy's overrides. Its explicit ISf members forward straight to the same-named
 * inherited methods. EditScoreFormula opens FrmGAP2014ScoringFormula on a new parameter object
 * built from the given element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using WelviTro.IfSfInterface;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_GAP2015;
using WelviTro.FsUtil;

namespace WelviTro.FsSf_GAP2014
{
    public class Sf : GAP2015Legacy, ISf
    {
        /// <summary>
        /// This string is passed to the scoring-formula dialog as its version.
        /// </summary>
        private static string C_Version = "2014";

        /// <summary>
        /// A null formula element leads to a null parameter object being handed to the base engine.
        /// </summary>
        public Sf(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp)
            :
            base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula != null ? new GAP2015LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null)
        {
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK. The parameter object is created here
        /// from xml and is not kept by Sf afterwards.
        /// </summary>
        public bool EditScoreFormula(XmlElement xml, int fai_sanctioning, bool is_pg_comp)
        {
            FrmGAP2014ScoringFormula frm = new FrmGAP2014ScoringFormula(new GAP2015LegacyScoringFormulaParameter(xml, is_pg_comp), C_Version, is_pg_comp);
            if (frm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Implemented explicitly so that calls made through ISf reach the inherited GAP2015Legacy
        /// logic unchanged; the other ISf members below follow the same pattern.
        /// </summary>
        bool WelviTro.IfSfInterface.ISf.CheckTracklog(int task_id, WelviTro.FsFsdb.Fsdb fsdb, WelviTro.FsFsdb.FsTaskDefinition td, WelviTro.FsFsdb.FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }

        bool WelviTro.IfSfInterface.ISf.ScoreTask(WelviTro.FsFsdb.Fsdb fsdb, XmlElement xe_task_clone, out string msg, WelviTro.FsUtil.ProgressBar progressBar)
        {
            return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
        }

        void WelviTro.IfSfInterface.ISf.CreateTaskResults(WelviTro.FsFsdb.Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }

        void WelviTro.IfSfInterface.ISf.CreateCompetitionResults(WelviTro.FsFsdb.Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
        }

        void WelviTro.IfSfInterface.ISf.CreateTeamResults(WelviTro.FsFsdb.Fsdb fsdb, bool task_only, int[] task_ids, string taskList, WelviTro.FsFsdb.CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
        }

        /// <summary>
        /// Returns the parameter object the base received in the constructor, which is null when no
        /// formula element was given.
        /// </summary>
        ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }

    }
}
