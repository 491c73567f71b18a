/*
 * Scores a GAP task in two passes over an XML task clone. ScoreTask(fsdb, xe_task_clone, ...)
 * reads each FsParticipant's FsFlightData into Participant objects, applying stopped-task bonus
 * distance, jump the gun, the arrival altitude time bonus and minimum distance. It then counts the
 * task statistics into FsTaskScoreParams, writes them, and calls the virtual
 * ScoreTask(xe_task_clone, out msg). That second pass works on the state left in _task: it
 * computes the validities, day quality, weights and available points, then each pilot's points,
 * and finally rounds, ranks and writes FsResult elements. Subclasses change the rules through the
 * protected virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;

namespace WelviTro.FsSfGAP2
{
    /// <summary>
    /// The GAP scoring engine that every formula of the family extends: tracklog check, task scoring,
    /// result lists. The year classes change its rules through the virtual hooks.
    /// </summary>
    public partial class Gap
    {
        /// <summary>
        /// Invariant number format, so written values use a dot as decimal separator whatever the
        /// machine's culture.
        /// </summary>
        public static NumberFormatInfo NFI = CultureInfo.InvariantCulture.NumberFormat;

        /// <summary>Computes a pilot's leading coefficient from (hours since the start, km left to ESS) samples.</summary>
        public interface ILeadingCalculator
        {
            /// <summary>
            /// Each sample is {hours since the pilot's start, km left to ESS}, as CheckTracklog
            /// collects them.
            /// </summary>
            double LeadingCoefficient(IList<double[]> samples, ScoreFormulaParameter sfg);
        }

        /// <summary>Share of the distance difficulty points reached at each 100 m of the task.</summary>
        public class DistanceScoreData100m
        {
            /// <summary>
            /// Cumulative share from 0 to 0.5 at index i, where i is the distance in tenths of a
            /// km.
            /// </summary>
            public double _score_percent;
        }

        /// <summary>The task being scored.</summary>
        public class Task
        {
            /// <summary>
            /// Shared between the two ScoreTask passes through _task. Sp collects the first pass's
            /// statistics and the second pass's validities and points.
            /// </summary>
            public FsTaskDefinition Definition;
            public FsTaskState State;
            public ScoreFormulaParameter Sfg;
            public Participant[] Participants;
            public FsTaskScoreParams Sp;
        }

        protected ScoreFormulaParameter _scoreFormulaParameter;
        protected ILeadingCalculator _leadingCalculator;
        /// <summary>
        /// In a stopped task, lets CheckTracklog still count goal from fixes after the scored time
        /// for a pilot already past ESS.
        /// </summary>
        protected bool _allow_goal_if_ess_in_stopped_task = true;
        protected bool _useTracklogFilter, _useLegacyLandingDetection, _ignoreMissingTracklogpointsInsideFirstTurnpoint, _writeTimeDistanceGraphToFile;
        /// <summary>
        /// Set by the first ScoreTask pass and read by the second pass and by
        /// CalculateBonusDistance, so an instance scores one task at a time.
        /// </summary>
        protected Task _task;

        public Gap(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, ScoreFormulaParameter sfg)
        {
            _useTracklogFilter = useTracklogFilter;
            _useLegacyLandingDetection = useLegacyLandingDetection;
            _ignoreMissingTracklogpointsInsideFirstTurnpoint = ignoreMissingTracklogpointsInsideFirstTurnpoint;
            _writeTimeDistanceGraphToFile = writeTimeDistanceGraphToFile;
            _scoreFormulaParameter = sfg;
        }

        /// <summary>
        /// Keeps the legacy landing detection off.
        /// </summary>
        public Gap(bool useTracklogFilter, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, ScoreFormulaParameter sfg)
            : this(useTracklogFilter, false, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }

        public ScoreFormulaParameter GetScoreFormulaParameter()
        {
            return _scoreFormulaParameter;
        }

        /// <summary>
        /// Created on first use and then reused; subclasses override this to supply another
        /// calculator.
        /// </summary>
        public virtual ILeadingCalculator GetLeadingCalculator()
        {
            if (_leadingCalculator == null)
            {
                _leadingCalculator = new LeadingCalculator.LeadingCalculatorPwc2012();
            }
            return _leadingCalculator;
        }

        /// <summary>Sets each turnpoint radius tolerance of the document to the formula's tolerance for the sanctioning.</summary>
        public virtual void ChangeFaiSanctioning(XmlElement xe_sf, int fai_sanctioning)
        {
            // Formatting with NFI writes 0.005 rather than 0,005.
            string tolerance = _scoreFormulaParameter.GetTurnpointRadiusTolerance(fai_sanctioning).ToString(NFI);
            xe_sf.SetAttribute("turnpoint_radius_tolerance", tolerance);
            // Rewrites every turnpoint_radius_tolerance attribute in the whole document, not only
            // the one under xe_sf.
            foreach (XmlNode xa in xe_sf.OwnerDocument.SelectNodes("//@turnpoint_radius_tolerance"))
            {
                xa.Value = tolerance;
            }
        }

        /// <summary>
        /// The score-back time (minutes) forced for a stopped task: with several start gates in a hang gliding
        /// competition it is the interval between the gates, else the formula's score-back time.
        /// </summary>
        public virtual int GetForcedScoreBackTime(bool is_pg_comp, ListBox.ObjectCollection start_gates)
        {
            // Entries that do not parse as a time are skipped. After sorting, the two earliest
            // gates give the interval, so gates at 13:00 and 13:20 give 20. With fewer than two
            // gates, or in a paragliding competition, the formula's Score_back_time is returned.
            List<Time> gates = new List<Time>();
            foreach (object o in start_gates)
            {
                if (Time.ParseTime(o?.ToString(), false, out Time t)) gates.Add(t);
            }
            gates.Sort();
            if (!is_pg_comp && gates.Count > 1)
            {
                return (int)Math.Round(gates[1].Hours(gates[0]) * 60);
            }
            return _scoreFormulaParameter.Score_back_time;
        }

        #region ScoreTask

        /// <summary>Reads the task and its pilots, writes the task statistics (FsTaskScoreParams) and scores it by ScoreTask(xe_task_clone, out msg).</summary>
        public bool ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar)
        {
            msg = "";
            XmlElement xe_td = (XmlElement)xe_task_clone.SelectSingleNode("FsTaskDefinition");
            if (xe_td == null)
            {
                msg = "ScoreTask: no FsTaskDefinition in task";
                return false;
            }
            // The engine's own parameters take precedence; the task's FsScoreFormula is read only
            // when the engine has none.
            ScoreFormulaParameter sfg = _scoreFormulaParameter ?? new ScoreFormulaParameter((XmlElement)xe_task_clone.SelectSingleNode("FsScoreFormula"));
            FsTaskDefinition td = new FsTaskDefinition(xe_td);
            FsTaskState ts = new FsTaskState((XmlElement)xe_task_clone.SelectSingleNode("FsTaskState"));
            // The hook may replace sfg and td before they are stored in _task, so every later step
            // sees the changed values.
            cb_modScoreFormulaParameters(ref sfg, ref td);
            Task t = _task = new Task { Definition = td, State = ts, Sfg = sfg, Sp = new FsTaskScoreParams() };
            List<Participant> ps = new List<Participant>();
            foreach (XmlElement xe_p in xe_task_clone.SelectNodes("FsParticipants/FsParticipant"))
            {
                ps.Add(ReadParticipant(t, xe_p));
            }
            t.Participants = ps.ToArray();
            // Only participants whose FsFlightData has a distance that parses count as flying;
            // with none, the task is not scored.
            Participant[] flying = ps.Where(p => p.Flying).ToArray();
            if (flying.Length == 0)
            {
                msg = "ScoreTask: no pilots flying in task";
                return false;
            }
            progressBar?.Report(30);

            FsTaskScoreParams sp = t.Sp;
            // Speed-section times of pilots who reached ESS, in ascending order, so index 0 is the
            // fastest.
            double[] times = flying.Where(p => p.Ess).Select(p => p.Result.Ss_Time_Dec_Hours).OrderBy(h => h).ToArray();
            // Counts every participant of the competition from the document root, not only the
            // participants of this task.
            sp.no_of_pilots_in_competition = xe_task_clone.OwnerDocument.SelectNodes("/Fs/FsCompetition/FsParticipants/FsParticipant").Count;
            sp.no_of_pilots_present = ps.Count;
            sp.no_of_pilots_flying = flying.Length;
            sp.no_of_pilots_reaching_es = times.Length;
            sp.no_of_pilots_reaching_goal = flying.Count(p => p.Goal);
            // Distance here has already been raised to at least Min_dist by ReadParticipant.
            sp.no_of_pilots_reaching_nom_dist = flying.Count(p => p.Distance >= (double)sfg.Nom_dist);
            sp.no_of_pilots_landed_before_stop = flying.Count(p => p.Landed_before_stop);
            sp.best_time = times.Length > 0 ? times[0] : 0;
            sp.worst_time = times.Length > 0 ? times[times.Length - 1] : 0;
            sp.best_dist = flying.Max(p => p.Distance);
            sp.task_distance = RouteDistance(td, null, 0, td.Turnpoints.Count);
            // EsTpNo is 1-based and the end index is exclusive, so this route ends at the ESS
            // turnpoint.
            sp.launch_to_ess_distance = RouteDistance(td, null, 0, td.EsTpNo);
            // Only the distance beyond the minimum counts: with Min_dist 5, a pilot who flew 23 km
            // adds 18.
            sp.sum_flown_distance = flying.Sum(p => Math.Max(0, p.Distance - (double)sfg.Min_dist));
            // Written before the second pass, which writes sp again once the validities and points
            // are filled in.
            WriteScoreParams(xe_task_clone, sp);
            bool ok = ScoreTask(xe_task_clone, out msg);
            progressBar?.Report(100);
            return ok;
        }

        /// <summary>
        /// Penalties are read even for pilots without flight data; such pilots return with Flying
        /// false. For flying pilots the order matters. Bonus distance comes first and may raise
        /// Distance. Jump the gun may then set Distance to 0. The Min_dist floor comes last, so a
        /// pilot whose start was dropped still scores Min_dist.
        /// </summary>
        Participant ReadParticipant(Task t, XmlElement xe_p)
        {
            Participant p = new Participant { Xe = xe_p };
            Util.ParseInt(xe_p.GetAttribute("id"), out p.Result.id);
            XmlElement xe_pfd = (XmlElement)xe_p.SelectSingleNode("FsFlightData");
            XmlElement xe_pen = (XmlElement)xe_p.SelectSingleNode("FsResultPenalty");
            if (xe_pen != null)
            {
                Util.ParseDouble(xe_pen.GetAttribute("penalty"), out double penalty);
                Util.ParseDouble(xe_pen.GetAttribute("penalty_points"), out double penalty_points);
                p.Result.Penalty = penalty;
                p.Result.Penalty_points = penalty_points;
                p.Result.Penalty_reason = xe_pen.GetAttribute("penalty_reason");
            }
            if (xe_pfd == null || !Util.ParseDouble(xe_pfd.GetAttribute("distance"), out double d))
            {
                return p;
            }
            ScoreFormulaParameter sfg = t.Sfg;
            p.Flying = true;
            p.RealDistance = p.Distance = d;
            // Any non-empty finished_task attribute counts as goal.
            p.Goal = xe_pfd.GetAttribute("finished_task") != "";
            Time.ParseTime(xe_pfd.GetAttribute("started_ss"), true, out p.Started);
            Time.ParseTime(xe_pfd.GetAttribute("finished_ss"), true, out Time finished);
            Util.ParseDouble(xe_pfd.GetAttribute("leading_coefficient"), out p.LeadingCoefficient);
            Util.ParseDouble(xe_pfd.GetAttribute("altitude_above_goal_at_ess"), out double alt);
            p.Altitude_above_goal_at_ESS = alt;
            if (t.State.IsStopped)
            {
                CalculateBonusDistance(t.Definition, xe_pfd, p);
            }
            Fsdb.GetCalculatedSsAndEs(p.Started, finished, t.Definition.StartGates, sfg.Jump_the_gun_factor, out Time ss, out Time es);
            // Altitude below goal is clamped to 0. AATB_factor 2 with 150 m above goal moves the
            // end 300 s earlier.
            if (es != null && sfg.Final_glide_decelerator == "aatb")
            {
                // Arrival altitude time bonus: AATB_factor seconds off the speed section time per metre above goal at ESS.
                es = es.AddSeconds(-(double)sfg.AATB_factor * Math.Max(0, alt));
            }
            p.Result.Started_ss = ss;
            p.Result.Finished_ss = es;
            // Early means started before the first gate, and that gate is used even when there are
            // several. Example: a start at 12:59:30 with a gate at 13:00 is 30 s early. With
            // factor 2 and a maximum of 300, that adds 60 penalty points; with a maximum of 20,
            // the start is dropped instead.
            if (p.Started != null && t.Definition.StartGates.Length > 0 && p.Started.CompareTo(t.Definition.StartGates[0]) < 0 && ss != null)
            {
                // Jump the gun: each second early costs jump_the_gun_factor points; beyond jump_the_gun_max seconds the start is not valid.
                double early = -p.Started.Hours(t.Definition.StartGates[0]) * 3600;
                if (early > sfg.Jump_the_gun_max)
                {
                    p.Result.Started_ss = null;
                    p.Distance = 0;
                }
                else
                {
                    p.Result.Penalty_points += early * sfg.Jump_the_gun_factor;
                }
            }
            // Floor at the minimum distance: 3 km flown with Min_dist 5 scores 5.
            p.Distance = Math.Max(p.Distance, (double)sfg.Min_dist);
            p.Result.Distance = p.Distance;
            return p;
        }

        /// <summary>
        /// Replaces any earlier FsTaskScoreParams with sp serialised through Util.XmlElement.
        /// </summary>
        static void WriteScoreParams(XmlElement xe_task_clone, FsTaskScoreParams sp)
        {
            XmlNode old = xe_task_clone.SelectSingleNode("FsTaskScoreParams");
            if (old != null) xe_task_clone.RemoveChild(old);
            XmlDocumentFragment xdf = xe_task_clone.OwnerDocument.CreateDocumentFragment();
            xdf.InnerXml = Util.XmlElement(sp, null);
            xe_task_clone.AppendChild(xdf);
        }

        /// <summary>GAP points of the task read by ScoreTask(fsdb, ...): validities, weights, each pilot's points, ranking.</summary>
        public virtual bool ScoreTask(XmlElement xe_task_clone, out string msg)
        {
            msg = "";
            // Requires _task from the first pass. Only flying pilots get points and an FsResult.
            Task t = _task;
            ScoreFormulaParameter sfg = t.Sfg;
            FsTaskScoreParams sp = t.Sp;
            FsTaskState ts = t.State;
            Participant[] flying = t.Participants.Where(p => p.Flying).ToArray();
            double min_dist = (double)sfg.Min_dist, nom_dist = (double)sfg.Nom_dist, nom_goal = (double)sfg.Nom_goal;

            sp.Launch_validity = CalcLaunchValidity(sp.no_of_pilots_flying, sp.no_of_pilots_present, sfg);
            // Example: nom_goal 0.2, nom_dist 70, min_dist 5 and best 100 give area = (1.2 × 65 +
            // 0.2 × 30) / 2 = 42. Twenty pilots with 600 km summed above the minimum then give 600
            // / (20 × 42) ≈ 0.714.
            double area = ((nom_goal + 1) * (nom_dist - min_dist) + Math.Max(0, nom_goal * (sp.best_dist - nom_dist))) / 2;
            // An area of 0 or below gives a validity of 1 instead of dividing by zero.
            sp.Distance_validity = area <= 0 ? 1 : Math.Min(1, sp.sum_flown_distance / (sp.no_of_pilots_flying * area));
            double[] times = flying.Where(p => p.Ess).Select(p => p.Result.Ss_Time_Dec_Hours).OrderBy(h => h).ToArray();
            // A negative offset from the hook counts as 0. With too few ESS pilots, best distance
            // over nominal distance is used instead.
            int k = Math.Max(0, getReferenceOffsetForTimeValidity());
            double x = times.Length > k ? times[k] / (double)sfg.Nom_time : sp.best_dist / nom_dist;
            x = Math.Min(1, x);
            // The cubic gives 1.0 at x = 1 and about 0.718 at x = 0.5.
            sp.Time_validity = Math.Max(0, Math.Min(1, -0.271 + 2.912 * x - 2.098 * x * x + 0.457 * x * x * x));
            double avg = flying.Average(p => p.Distance);
            double stdev = Math.Sqrt(flying.Average(p => (p.Distance - avg) * (p.Distance - avg)));
            // The latest scored start; when nobody has one, the last start gate, which is the
            // default value when there are no gates.
            Time last_ss_start = flying.Where(p => p.Result.Started_ss != null).Select(p => p.Result.Started_ss).DefaultIfEmpty(t.Definition.StartGates.LastOrDefault()).Max();
            sp.Stop_validity = CalcStopValidity(sfg, last_ss_start, ts.StopTime, sp.best_dist, sp.launch_to_ess_distance, avg, stdev,
                sp.no_of_pilots_landed_before_stop, sp.no_of_pilots_flying, sp.no_of_pilots_reaching_goal, ts.IsStopped);
            // The product of the four validities, so any validity of zero zeroes the day.
            double dq = sp.Launch_validity * sp.Distance_validity * sp.Time_validity * sp.Stop_validity;
            if (sp.no_of_pilots_reaching_goal == 0)
            {
                dq = AdjustDayQualityIfNoPilotsInGoal(dq, sfg);
            }
            // A day_quality in the task's formula devalues the day by that factor (0 = none).
            Util.ParseDouble(xe_task_clone.SelectSingleNode("FsScoreFormula/@day_quality")?.Value, out double dq_factor);
            // For example, dq 0.8 with a day_quality of 0.5 in the task's formula gives 0.4; a
            // factor of 0 leaves 0.8.
            sp.Day_quality = dq_factor > 0 ? dq * dq_factor : dq;

            CalculateWeights(sp, sfg);
            // Must follow CalculateWeights, which fills the weights this step multiplies.
            sp = CalculateAvailablePoints(sp);

            bool use_difficulty = sfg.Use_difficulty_for_distance_points;
            DistanceScoreData100m[] dsd100ms = DistanceDifficulty(flying, sp.best_dist);
            // The smallest positive coefficient among started pilots; it is 0 when there is none,
            // and then nobody gets leading points.
            double lc_min = flying.Where(p => p.Result.Started_ss != null && p.LeadingCoefficient > 0).Select(p => p.LeadingCoefficient).DefaultIfEmpty(0).Min();
            foreach (Participant p in flying)
            {
                p.Result.Distance_points = calculateDistancePointsPerPilot(ref ts, p.Distance, sp.best_dist, sp.Available_points_distance, use_difficulty, ref dsd100ms).Points;
                if (p.Ess && sp.best_time > 0)
                {
                    // Example: with a best time of 1.0 h and a pilot at 1.25 h, rel = 0.25 and sf
                    // = 1 − 0.25^(5/6) ≈ 0.685; a flat decline gives 0.75.
                    double rel = (p.Result.Ss_Time_Dec_Hours - sp.best_time) / Math.Sqrt(sp.best_time);
                    // Flat decline: the speed fraction falls linearly rather than by the power 5/6.
                    double sf = sfg.Use_flat_decline_of_timepoints ? 1 - (p.Result.Ss_Time_Dec_Hours - sp.best_time) / sp.best_time : 1 - Math.Pow(rel, 5d / 6d);
                    p.Result.Time_points = sp.Available_points_time * Math.Max(0, sf);
                }
                if (p.Result.Started_ss != null && lc_min > 0 && p.LeadingCoefficient > 0)
                {
                    // Example: lc_min 1.0 and a pilot at 1.5 give lf = 1 − 0.5^(2/3) ≈ 0.370.
                    double lf = 1 - Math.Pow((p.LeadingCoefficient - lc_min) / Math.Sqrt(lc_min), 2d / 3d);
                    p.Result.Leading_points = sp.Available_points_leading * Math.Max(0, lf);
                }
            }
            CalculateArrivalPoints(ref t, ref sp, sfg, flying);

            int decimals = sfg.Number_of_decimals_task_results;
            foreach (Participant p in flying)
            {
                Fsdb.FsResult r = p.Result;
                // Each point component is rounded to the task's decimals before ranking and
                // writing.
                r.Distance_points = Math.Round(r.Distance_points, decimals);
                r.Time_points = Math.Round(r.Time_points, decimals);
                r.Leading_points = Math.Round(r.Leading_points, decimals);
                r.Arrival_points = Math.Round(r.Arrival_points, decimals);
                r.Penalty_points = Math.Round(r.Penalty_points, decimals);
            }
            Rank(flying.Select(p => p.Result).ToArray());
            WriteScoreParams(xe_task_clone, sp);
            // Each flying pilot's old FsResult is replaced; pilots who are not flying keep
            // whatever FsResult they already had.
            foreach (Participant p in flying)
            {
                XmlNode old = p.Xe.SelectSingleNode("FsResult");
                if (old != null) p.Xe.RemoveChild(old);
                XmlDocumentFragment xdf = xe_task_clone.OwnerDocument.CreateDocumentFragment();
                xdf.InnerXml = Util.XmlElement(p.Result, null);
                p.Xe.AppendChild(xdf);
            }
            return true;
        }

        /// <summary>Sorts best first and ranks; equal points share a rank.</summary>
        static void Rank(Fsdb.FsResult[] results)
        {
            Array.Sort(results, new Fsdb.FsResult.ComparePoints());
            for (int i = 0; i < results.Length; i++)
            {
                // Equal points take the rank of the line above, so ranks run 1, 2, 2, 4.
                results[i].Rank = i > 0 && results[i].Points == results[i - 1].Points ? results[i - 1].Rank : i + 1;
            }
        }

        /// <summary>
        /// Weights from the goal ratio. Hang gliding gets arrival points where the formula uses them; leading weight
        /// is constant, proportional to the best distance if nobody is in goal, or a share of the non-distance weight.
        /// </summary>
        void CalculateWeights(FsTaskScoreParams sp, ScoreFormulaParameter sfg)
        {
            // The first pass guarantees at least one pilot flying. Example: with g = 0.2, dw ≈
            // 0.631. A paragliding leading weight is then 0.369 × 0.35 ≈ 0.129, and without
            // arrival points tw ≈ 0.240.
            double g = (double)sp.no_of_pilots_reaching_goal / sp.no_of_pilots_flying;
            double dw = 0.9 - 1.665 * g + 1.713 * g * g - 0.587 * g * g * g;
            double aw = sfg.Use_arrival_points ? (1 - dw) / 8 : 0;
            double lw = sfg.Use_constant_leading_weight ? 0.1 : (1 - dw) * (sfg.IsPgComp ? 0.35 : 1.4 / 8);
            if (sp.no_of_pilots_reaching_goal == 0 && sfg.Use_proportional_leading_weight_if_nobody_in_goal && sp.task_distance > 0)
            {
                // Replaces the leading weight before Leading_weight_factor scales it: a best of 60
                // km on a 100 km task gives 0.06.
                lw = 0.1 * sp.best_dist / sp.task_distance;
            }
            lw *= (double)sfg.Leading_weight_factor;
            // Clamped at 0 when leading and arrival weights take more than distance leaves.
            double tw = Math.Max(0, 1 - dw - lw - aw);
            if (sp.no_of_pilots_reaching_es == 0)
            {
                // Nobody to give time points to: they go to distance points where the formula says so.
                if (sfg.Redistribute_removed_time_points_as_distance_points) dw += tw;
                tw = 0;
            }
            sp.Distance_weight = dw;
            sp.Leading_weight = lw;
            sp.Arrival_weight = aw;
            sp.Time_weight = tw;
            sp.Departure_weight = 0;
        }

        /// <summary>Difficulty (HG): for each 100 m, the share of pilots landing within the next kilometre, summed up to half the points.</summary>
        static DistanceScoreData100m[] DistanceDifficulty(Participant[] flying, double best_dist)
        {
            // Index i stands for i × 100 m, and n covers the best distance plus two slots. A pilot
            // outside goal at 3.45 km adds 1 to slots 24 to 34, the kilometre up to the landing.
            // When nobody landed out, the share instead rises linearly from 0 to 0.5.
            int n = (int)(best_dist * 10) + 2;
            double[] landed = new double[n];
            foreach (Participant p in flying.Where(p => !p.Goal))
            {
                for (int i = Math.Max(0, (int)(p.Distance * 10) - 10); i <= (int)(p.Distance * 10) && i < n; i++) landed[i] += 1;
            }
            double total = landed.Sum();
            DistanceScoreData100m[] dsd = new DistanceScoreData100m[n];
            double sum = 0;
            for (int i = 0; i < n; i++)
            {
                sum += landed[i];
                dsd[i] = new DistanceScoreData100m { _score_percent = total > 0 ? 0.5 * sum / total : 0.5 * i / (n - 1) };
            }
            return dsd;
        }

        #endregion

        #region Hooks the year classes override

        protected virtual double CalcLaunchValidity(int no_of_pilots_flying, int no_of_pilots_present, ScoreFormulaParameter sfg)
        {
            // Example: 30 of 40 present with Nom_launch 0.96 gives x ≈ 0.781 and a validity of
            // about 0.874; x = 1 gives exactly 1.
            double x = Math.Min(1, no_of_pilots_flying / (no_of_pilots_present * (double)sfg.Nom_launch));
            return Math.Max(0, Math.Min(1, 0.027 * x + 2.917 * x * x - 1.944 * x * x * x));
        }

        /// <summary>1 unless stopped before anyone reached goal; 0 where the stop came sooner than the minimum time for a valid task after the last start.</summary>
        protected virtual double CalcStopValidity(ScoreFormulaParameter sfg, Time last_ss_start, Time stop_time, double best_dist, double launch_to_ess_dist, double avg_distance, double stdev_distance, int no_of_pilots_landed_before_stop, int no_of_pilots_flying, int no_of_pilots_reaching_goal, bool stopped)
        {
            if (!stopped) return 1;
            // A stop less than Min_time_for_valid_task minutes after the last start gives 0.
            if (stop_time != null && last_ss_start != null && stop_time.Hours(last_ss_start) * 60 < sfg.Min_time_for_valid_task) return 0;
            if (no_of_pilots_reaching_goal > 0) return 1;
            double a = Math.Sqrt(Math.Max(0, (best_dist - avg_distance) / (launch_to_ess_dist - best_dist + 1) * Math.Sqrt(stdev_distance / 5)));
            // The cube of the share of pilots who landed before the stop: half landed gives 0.125.
            double b = Math.Pow((double)no_of_pilots_landed_before_stop / no_of_pilots_flying, 3);
            return Math.Min(1, a + b);
        }

        /// <summary>The time validity uses the time of the pilot at this offset in the speed ranking (0 = the fastest).</summary>
        protected virtual int getReferenceOffsetForTimeValidity()
        {
            return 0;
        }

        protected virtual double AdjustDayQualityIfNoPilotsInGoal(double day_quality, ScoreFormulaParameter sfg)
        {
            // The default keeps the value unchanged.
            return day_quality;
        }

        /// <summary>Stopped task: a pilot still flying at the stop gets the distance of the last fix moved on by its altitude above goal times Bonus_GR.</summary>
        protected virtual void CalculateBonusDistance(FsTaskDefinition task_definition, XmlElement xe_pfd, Participant p)
        {
            // Only the value "1" counts as landed before the stop.
            p.Landed_before_stop = xe_pfd.GetAttribute("landed_before_deadline") == "1";
            if (p.Landed_before_stop) return;
            if (Util.ParseDouble(xe_pfd.GetAttribute("last_tracklog_point_distance"), out double d) && Util.ParseInt(xe_pfd.GetAttribute("last_tracklog_point_alt"), out int alt))
            {
                p.Altitude_above_goal_at_stop = alt;
                // Example: last fix at 40 km, 500 m above goal and Bonus_GR 5 give 42.5 km. The
                // result is capped by the task distance when that is known and is never below the
                // real distance.
                double bonus = d + Math.Max(0, alt) * (double)_task.Sfg.Bonus_GR / 1000;
                Util.ParseDouble(xe_pfd.GetAttribute("task_distance"), out double task_distance);
                p.Distance = Math.Max(p.RealDistance, task_distance > 0 ? Math.Min(bonus, task_distance) : bonus);
            }
        }

        protected virtual DistancePoints calculateDistancePointsPerPilot(ref FsTaskState task_state, double dist, double best_dist, double available_points_distance, bool use_difficulty, ref DistanceScoreData100m[] dsd100ms)
        {
            if (!use_difficulty)
            {
                // Passes the linear share, such as 0.5 for 30 of 60 km, and 0 as the difficulty
                // share.
                return DistancePoints.Fractioned(dist / best_dist, 0, available_points_distance);
            }
            // Passes half the linear share and the difficulty share at slot (int)(dist × 10),
            // clamped to the last slot.
            return DistancePoints.Fractioned(dist / best_dist / 2, dsd100ms[Math.Min(dsd100ms.Length - 1, (int)(dist * 10))]._score_percent, available_points_distance);
        }

        /// <summary>HG arrival points by the position of arrival at ESS (or by time where the formula says so).</summary>
        protected virtual void CalculateArrivalPoints(ref Task t, ref FsTaskScoreParams sp, ScoreFormulaParameter sfg, Participant[] ps)
        {
            // In position mode, four arrivals get ac values of 1, 0.75, 0.5 and 0.25. In time
            // mode, ac falls with the lag behind the first arrival relative to the best time,
            // using at least one minute as the divisor. The cubic maps ac 1 to the full arrival
            // points and ac 0 to 0.2 of them.
            Participant[] ess = ps.Where(p => p.Ess).OrderBy(p => p.Result.Finished_ss).ToArray();
            for (int i = 0; i < ess.Length; i++)
            {
                double ac = sfg.Use_arrival_position_points ? 1 - (double)i / ess.Length
                    : Math.Max(0, 1 - ess[i].Result.Finished_ss.Hours(ess[0].Result.Finished_ss) / Math.Max(sp.best_time, 1d / 60));
                ess[i].Result.Arrival_points = sp.Available_points_arrival * (0.2 + 0.037 * ac + 0.13 * ac * ac + 0.633 * ac * ac * ac);
            }
        }

        /// <summary>
        /// Does nothing here; subclasses may replace sfg or td before scoring.
        /// </summary>
        protected virtual void cb_modScoreFormulaParameters(ref ScoreFormulaParameter sfg, ref FsTaskDefinition task_definition)
        {
        }

        protected virtual FsTaskScoreParams CalculateAvailablePoints(FsTaskScoreParams sp)
        {
            // Each pool is 1000 × day quality × its weight. CalculateWeights sets the departure
            // weight to 0, so there are no departure points.
            sp.Available_points_distance = 1000 * sp.Day_quality * sp.Distance_weight;
            sp.Available_points_time = 1000 * sp.Day_quality * sp.Time_weight;
            sp.Available_points_leading = 1000 * sp.Day_quality * sp.Leading_weight;
            sp.Available_points_arrival = 1000 * sp.Day_quality * sp.Arrival_weight;
            sp.Available_points_departure = 1000 * sp.Day_quality * sp.Departure_weight;
            return sp;
        }

        #endregion
    }
}
