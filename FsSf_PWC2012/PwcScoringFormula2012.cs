/*
 * Scoring formula that serves the ISf interface by passing each interface call to the inherited
 * PWC2013Legacy method, while overriding how a pilot's distance points are worked out. The
 * override pairs a linear share of the best distance with a percentage interpolated from a table
 * holding one entry per 100 m; stopped tasks use the linear share alone. A static constructor sets
 * the version text, and the edit dialog builds its form from parameters read from a cloned XML
 * element.
 */
using System.Collections.Generic;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_PWC2013;
using WelviTro.FsUtil;
using System.Windows.Forms;

namespace WelviTro.FsSf_PWC2012
{
    public class PwcScoringFormula2012 : PWC2013Legacy, IfSfInterface.ISf
    {
        static PwcScoringFormula2012()
        {
            // Runs once, before the first instance of this class is built, so the version text is
            // in place for EditScoreFormula.
            C_Version = "2012";
        }

        /// <summary>
        /// A null XML element gives the base a null parameter set instead of constructing one from
        /// it.
        /// </summary>
        public PwcScoringFormula2012(
            bool useTracklogFilter,
            bool useLegacyLandingDetection,
            bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile,
            XmlElement xe_SfScoringFormula,
            int fai_sanctioning,
            bool is_pg_comp) : base(
                useTracklogFilter,
                useLegacyLandingDetection,
                ignoreMissingTracklogpointsInsideFirstTurnpoint,
                writeTimeDistanceGraphToFile,
                xe_SfScoringFormula == null ? null : new PWC2013LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp)
                )
        {
        }

        protected override DistancePoints calculateDistancePointsPerPilot(
            ref WelviTro.FsFsdb.FsTaskState task_state,
            double dist,
            double best_dist,
            double available_points_distance,
            bool use_difficulty,
            ref Gap.DistanceScoreData100m[] dsd100ms)
        {
            // Half the linear share of the best distance, e.g. dist 40 and best 50 give 0.4;
            // stopped tasks double it below.
            var distance_relative = dist / 2.0 / best_dist;

            // Each table entry covers 100 m, so distance times ten, truncated, is the slot: 12.34
            // gives 123. The slot must lie inside the array, or the lookup throws.
            var index_100m = (int)(dist * 10d);
            var score_percent = dsd100ms[index_100m]._score_percent;
            // Interpolates toward the next slot only when that slot exists and holds a higher
            // value; e.g. 0.20 and 0.30 with fraction 0.4 give 0.24. An equal or lower next value
            // keeps the slot's own percentage.
            if (dsd100ms.Length > index_100m + 1 && dsd100ms[index_100m + 1]._score_percent > score_percent)
                score_percent += (dsd100ms[index_100m + 1]._score_percent - score_percent) * (dist * 10d - index_100m);

            // For a stopped task the linear share becomes the full dist over best, and the table
            // percentage is zeroed.
            if (task_state.IsStopped)
            {
                distance_relative *= 2.0;
                score_percent = 0;
            }

            // The linear share and the table percentage are passed separately, together with the
            // points available for distance.
            return DistancePoints.Fractioned(distance_relative, score_percent, available_points_distance);
        }

        /// <summary>
        /// Declared with new, so it hides the inherited method and runs only when called through
        /// this type. It returns true only when the dialog closes with OK.
        /// </summary>
        new public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            FrmPWCA2012ScoringFormula frm = new FrmPWCA2012ScoringFormula(new PWC2013LegacyScoringFormulaParameter(xe_sf_clone, is_pg_comp), C_Version);
            if (frm.ShowDialog() != DialogResult.OK)
                return false;

            return true;
        }

        #region ISF members

        /// <summary>
        /// Each explicit ISf member below calls the inherited method with identical arguments.
        /// </summary>
        bool IfSfInterface.ISf.CheckTracklog(
            int task_id,
            Fsdb fsdb,
            FsTaskDefinition td,
            FsTaskState ts,
            int participantId,
            string participantNote)
        {
            return base.CheckTracklog(
                task_id,
                fsdb,
                td,
                ts,
                participantId,
                participantNote);
        }

        /// <summary>
        /// msg is filled by the inherited ScoreTask.
        /// </summary>
        bool IfSfInterface.ISf.ScoreTask(
            Fsdb fsdb,
            XmlElement xe_task_clone,
            out string msg,
            FsUtil.ProgressBar progressBar)
        {
            return base.ScoreTask(
                fsdb,
                xe_task_clone,
                out msg,
                progressBar);
        }

        void IfSfInterface.ISf.CreateTaskResults(
            Fsdb fsdb,
            int task_id,
            List<int> filter,
            string resultId,
            string category_name)
        {
            base.CreateTaskResults(
                fsdb,
                task_id,
                filter,
                resultId,
                category_name);
        }

        void IfSfInterface.ISf.CreateCompetitionResults(
            Fsdb fsdb,
            int[] task_ids,
            string taskList,
            List<int> filter,
            string resultId,
            string category_name,
            int top,
            bool normalize_1000,
            decimal discard_factor)
        {
            base.CreateCompetitionResults(
                fsdb,
                task_ids,
                taskList,
                filter,
                resultId,
                category_name,
                top,
                normalize_1000,
                discard_factor);
        }

        void IfSfInterface.ISf.CreateTeamResults(
            Fsdb fsdb,
            bool task_only,
            int[] task_ids,
            string taskList,
            CompTeamDefinition teamDef,
            bool ommit_attribute_name)
        {
            base.CreateTeamResults(
                fsdb,
                task_only,
                task_ids,
                taskList,
                teamDef,
                ommit_attribute_name);
        }

        ScoreFormulaParameter IfSfInterface.ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }

        #endregion
    }
}
