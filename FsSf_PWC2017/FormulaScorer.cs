/*
 * Adapts the PWC 2017 legacy scorer to the ISf interface. The constructor wraps the
 * scoring-formula XML element in a PWC2017 parameter object, or passes null when no element is
 * given. Each ISf member forwards unchanged to the inherited implementation. EditScoreFormula
 * shows a modal settings dialog built on a clone of the formula XML.
 */
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using static WelviTro.FsSfGAP2.Gap;
using WelviTro.IfSfInterface;
using WelviTro.FsSfPWCA;
using WelviTro.FsSf_PWC2019;
using WelviTro.FsUtil;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelviTro.FsSf_PWC2017
{
    public class FormulaScorer : PWC2017Legacy, ISf
    {
        /// <summary>
        /// Runs once before the type is first used, so C_Version already holds "2017" when
        /// EditScoreFormula passes it to the dialog.
        /// </summary>
        static FormulaScorer()
        {
            C_Version = "2017";
        }

        /// <summary>
        /// A null formula element gives the base a null parameter object instead of failing while
        /// parsing here.
        /// </summary>
        public FormulaScorer(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile,
                  (xe_SfScoringFormula == null ? null : new PWC2017LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp)))
        {
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK; any other result, such as closing the
        /// window, returns false.
        /// </summary>
        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            PWC2017LegacyScoringFormulaParameter sfg = new PWC2017LegacyScoringFormulaParameter(xe_sf_clone, is_pg_comp);
            FrmPWCA2017ScoringFormula f = new FrmPWCA2017ScoringFormula(sfg, C_Version);
            DialogResult dr = f.ShowDialog();
            // The form is disposed before the result is checked, because only the DialogResult it
            // returned is needed afterwards.
            f.Dispose();
            if (dr != DialogResult.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The ISf members are implemented explicitly. Each passes its arguments and result
        /// straight to the inherited method, so callers holding the object as ISf get the
        /// PWC2017Legacy behaviour.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }

        bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, WelviTro.FsUtil.ProgressBar progressBar)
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

    /// <summary>
    /// Dialog used by EditScoreFormula. It takes the 2019 parameter type, from which the 2017
    /// parameter derives, and passes true as the base's third argument.
    /// </summary>
    internal class FrmPWCA2017ScoringFormula : FrmPWCAScoringFormula
    {
        public FrmPWCA2017ScoringFormula(PWC2019LegacyScoringFormulaParameter sfg, string version)
            : base(sfg, version, true)
        {
        }
    }
}
