/*
 * Exposes the 2017 legacy scoring engine as the 2016 formula. A static constructor sets the
 * version to "2016", and the constructor wraps the formula XML in a parameter object. Each ISf
 * member is implemented explicitly and forwards its arguments unchanged to the inherited method.
 * EditScoreFormula opens the edit dialog on a caller-supplied clone.
 */
using WelviTro.FsFsdb;
using WelviTro.IfSfInterface;
using WelviTro.FsSfPWCA;
using WelviTro.FsSf_PWC2017;
using WelviTro.FsUtil;

using System;
using System.Collections.Generic;
using System.Xml;

namespace WelviTro.FsSf_PWC2016
{
    public class PWC2016Scoring : PWC2017Legacy, ISf
    {
        /// <summary>
        /// The static constructor runs once before the type is first used, so the version string is
        /// ready when EditScoreFormula passes it to the dialog.
        /// </summary>
        static PWC2016Scoring() { PWC2016Scoring.C_Version = "2016"; }

        /// <summary>
        /// When no formula XML is given, the base receives null instead of a parameter object.
        /// </summary>
        public PWC2016Scoring(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula != null ? new PWC2017LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null)
        {
        }

        /// <summary>
        /// Works on the clone the caller supplies, not on this scorer's own parameters. It returns
        /// true only when the dialog closes with OK, and false for any other result.
        /// </summary>
        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            PWC2017LegacyScoringFormulaParameter sfg_clone = new PWC2017LegacyScoringFormulaParameter(xe_sf_clone, is_pg_comp);
            FrmPWCA2016ScoringFormula f = new FrmPWCA2016ScoringFormula(sfg_clone, C_Version);
            if (f.ShowDialog() != System.Windows.Forms.DialogResult.OK) return false;
            return true;
        }
        /// <summary>
        /// These explicit implementations can be reached only through an ISf reference, and each
        /// one simply calls the inherited method.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }
        /// <summary>
        /// The base method fills msg, so the out value passes through to the caller unchanged.
        /// </summary>
        bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, ProgressBar progressBar)
        {
            return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
        }
        void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }
        void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, Decimal discard_factor)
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
