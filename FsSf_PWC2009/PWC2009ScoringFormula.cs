/*
 * Scores a task with the 2012 legacy engine, but with stop and launch validity fixed at 1.0. When
 * the task clone's FsScoreFormula day_quality attribute is 0, a day quality is then derived from
 * the rank-1 pilot's points, and the task is either rescored with it or has all points zeroed. The
 * attribute is written temporarily for that pass and set back to 0 afterwards. Every ISf member
 * forwards to the base class, except ScoreTask, which goes through the class's own ScoreTask so
 * the day-quality pass runs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

using WelviTro.FsFsdb;
using WelviTro.FsUtil;
using WelviTro.FsUtil.Progress;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_PWC2012;

using WelviTro.IfSfInterface;
using WelviTro.FsSfPWCA;

namespace WelviTro.FsSf_PWC2009
{
    public class PWC2009ScoringFormula : PWC2012Legacy, ISf
    {
        private static string    C_Version = "2009";
        private static double    C_FixedStopValidity = 1.0;
        private static double    C_FixedLaunchValidity = 1.0;

        /// <summary>
        /// The base receives a parameter object only when a formula element is given, otherwise
        /// null.
        /// </summary>
        public PWC2009ScoringFormula(bool useTracklogFilter, bool useLegacyLandingDetection,
            bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula) :
            base(
            useTracklogFilter,
            useLegacyLandingDetection,
            ignoreMissingTracklogpointsInsideFirstTurnpoint,
            writeTimeDistanceGraphToFile,
            xe_SfScoringFormula != null ?
                new PWC2009ScoringFormulaParameter(xe_SfScoringFormula) : null)
        {
        }

        protected override double CalcStopValidity(
            ScoreFormulaParameter sfg,
            Time last_ss_start, Time stop_time, double best_dist, double launch_to_ess_dist,
            double avg_distance, double stdev_distance,
            int no_of_pilots_landed_before_stop, int no_of_pilots_flying, int no_of_pilots_reaching_goal,
            bool stopped)
        {
            // stop validity is always 1.0
            return C_FixedStopValidity;

        }

        protected override double CalcLaunchValidity(
            int no_of_pilots_flying, int no_of_pilots_present,
            ScoreFormulaParameter sfg)
        {
            // launch validity is always 1.0
            return C_FixedLaunchValidity;

        }

        public new bool ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg)
        {
            // First pass, with no progress bar; its success decides whether the day-quality pass
            // may run.
            bool ret = base.ScoreTask(fsdb, xe_task_clone, out msg, null);

            // ok, the stingy ones!
            // if winner gets less than 700 points, the day quality is reduced;
            // below 200 points the pilots get zero points

            string xpath = "FsScoreFormula";
            XmlElement xe_FsScoreFormula = xe_task_clone.SelectSingleNode(xpath) as XmlElement;
            double day_quality = 0;
            Util.ParseDouble(xe_FsScoreFormula.GetAttribute("day_quality"), out day_quality);
            // only act if it's 0 and the task was scored.
            if (ret && day_quality == 0D)
            {
                // winners points
                double winner_points = 0;
                // Takes the points of the first FsResult ranked '1'; with no such result
                // winner_points stays 0, which leads to a zero day quality and every pilot's
                // points being zeroed.
                xpath = "FsParticipants/FsParticipant/FsResult[@rank='1']/@points";
                XmlAttribute xa_winner_points =
                    xe_task_clone.SelectSingleNode(xpath) as XmlAttribute;
                if (xa_winner_points != null)
                {
                    Util.ParseDouble(xa_winner_points.Value, out winner_points);
                }


                double new_day_quality = 0D;
                if (winner_points >= 700D)
                {
                    new_day_quality = 1D;
                }
                else if (winner_points >= 200D)
                {
                    // A curve that is 0 at 200 points and 1 at 700, so it joins both neighbouring
                    // branches; e.g. 450 points gives 250 * 750 / 250000 = 0.75.
                    new_day_quality =
                        (winner_points - 200D) * (1200D - winner_points) /
                        Math.Pow(500D, 2);
                }

                xpath = "FsScoreFormula";
                xe_FsScoreFormula = xe_task_clone.SelectSingleNode(xpath) as XmlElement;

                // Written with Gap.NFI so the base scoring pass below reads this quality instead
                // of 0.
                xe_FsScoreFormula.SetAttribute("day_quality",
                    new_day_quality.ToString(Gap.NFI));

                if (new_day_quality > 0D)
                {
                    // Second full pass with the derived quality; its result and msg replace those
                    // of the first pass.
                    ret = base.ScoreTask(fsdb, xe_task_clone, out msg, null);
                }
                else
                {
                    xpath = "FsParticipants/FsParticipant/FsResult/@points";
                    // With a zero quality no rescoring happens; every result's points attribute is
                    // overwritten with "0".
                    foreach (XmlAttribute xa in xe_task_clone.SelectNodes(xpath))
                    {
                        xa.Value = "0";
                    }
                    ret = true; // because no error
                }

                // reset day quality back to 0
                xe_FsScoreFormula.SetAttribute("day_quality", 0.ToString(Gap.NFI));
            }

            return ret;
        }

        /// <summary>
        /// Returns true only when the dialog is closed with OK; fai_sanctioning and is_pg_comp are
        /// not used here.
        /// </summary>
        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            FrmPWCA2009ScoringFormula frmSf =
                new FrmPWCA2009ScoringFormula(
                    new PWC2009ScoringFormulaParameter(xe_sf_clone),
                    C_Version);

            DialogResult dr = frmSf.ShowDialog();
            // The dialog is disposed before its result is checked, which is safe because dr
            // already holds the value.
            frmSf.Dispose();

            if (dr != DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        #region ISf Members

        /// <summary>
        /// The ISf members are explicit, so they are reachable only through an ISf reference.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb,
            FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts,
                participantId, participantNote);
        }

        bool ISf.ScoreTask(Fsdb fsdb,
            XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar)
        {
            // The progress bar argument is dropped and the day-quality ScoreTask above runs, not
            // the base version.
            return ScoreTask(fsdb, xe_task_clone, out msg);
        }

        void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter,
            string resultId, string category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }

        void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter,
                    string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId,
                    category_name, top, normalize_1000, discard_factor);
        }

        void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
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
