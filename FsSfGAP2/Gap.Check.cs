using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;

namespace WelviTro.FsSfGAP2
{
    public partial class Gap
    {
        const double EarthRadius = 6371.0; // km, the FAI sphere

        #region Geometry on the FAI sphere

        static double Rad(double deg) { return deg * Math.PI / 180; }

        public static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double dlat = Rad(lat2 - lat1), dlon = Rad(lon2 - lon1);
            double a = Math.Sin(dlat / 2) * Math.Sin(dlat / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(dlon / 2) * Math.Sin(dlon / 2);
            return 2 * EarthRadius * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        static double Bearing(double lat1, double lon1, double lat2, double lon2)
        {
            double y = Math.Sin(Rad(lon2 - lon1)) * Math.Cos(Rad(lat2));
            double x = Math.Cos(Rad(lat1)) * Math.Sin(Rad(lat2)) - Math.Sin(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Cos(Rad(lon2 - lon1));
            return Math.Atan2(y, x);
        }

        static double[] Destination(double lat, double lon, double bearing, double km)
        {
            double d = km / EarthRadius, la = Rad(lat);
            double lat2 = Math.Asin(Math.Sin(la) * Math.Cos(d) + Math.Cos(la) * Math.Sin(d) * Math.Cos(bearing));
            double lon2 = Rad(lon) + Math.Atan2(Math.Sin(bearing) * Math.Sin(d) * Math.Cos(la), Math.Cos(d) - Math.Sin(la) * Math.Sin(lat2));
            return new[] { lat2 * 180 / Math.PI, lon2 * 180 / Math.PI };
        }

        /// <summary>
        /// Shortest route from a point (or from the first turnpoint's centre where from is null) through the boundaries
        /// of the turnpoints from (0-based) first up to last (exclusive); a goal line is reached at its centre.
        /// </summary>
        public static double RouteDistance(FsTaskDefinition td, double[] from, int first, int last)
        {
            List<FsTaskDefinition.Turnpoint> tps = td.Turnpoints;
            if (from == null)
            {
                if (first >= last) return 0;
                from = new[] { tps[first].Lat, tps[first].Lon };
                first++;
            }
            int n = last - first;
            if (n <= 0) return 0;
            double[][] pts = new double[n][];
            for (int i = 0; i < n; i++) pts[i] = new[] { tps[first + i].Lat, tps[first + i].Lon };
            for (int sweep = 0; sweep < 6; sweep++)
            {
                for (int i = 0; i < n; i++)
                {
                    FsTaskDefinition.Turnpoint tp = tps[first + i];
                    bool line_goal = td.GoalIsLine && first + i == tps.Count - 1;
                    if (tp.Radius <= 0 || line_goal) continue;
                    double[] prev = i == 0 ? from : pts[i - 1];
                    double[] next = i + 1 < n ? pts[i + 1] : null;
                    double best = double.MaxValue, best_b = 0;
                    for (double span = Math.PI, centre = 0; span > 0.001; span /= 6)
                    {
                        for (int s = -6; s <= 6; s++)
                        {
                            double b = centre + span * s / 6;
                            double[] q = Destination(tp.Lat, tp.Lon, b, tp.Radius / 1000);
                            double len = Distance(prev[0], prev[1], q[0], q[1]) + (next == null ? 0 : Distance(q[0], q[1], next[0], next[1]));
                            if (len < best) { best = len; best_b = b; }
                        }
                        centre = best_b;
                    }
                    // Already inside the cylinder: it is reached where the pilot is.
                    pts[i] = Distance(prev[0], prev[1], tp.Lat, tp.Lon) <= tp.Radius / 1000 && i == 0 ? prev : Destination(tp.Lat, tp.Lon, best_b, tp.Radius / 1000);
                }
            }
            double sum = Distance(from[0], from[1], pts[0][0], pts[0][1]);
            for (int i = 1; i < n; i++) sum += Distance(pts[i - 1][0], pts[i - 1][1], pts[i][0], pts[i][1]);
            return sum;
        }

        #endregion

        /// <summary>
        /// Writes the pilot's FsFlightData for the task from the IGC tracklog its FsFlightData names: the distance,
        /// start and end of the speed section, goal, landing, the stopped-task fields and the leading coefficient.
        /// Returns false, writing nothing, when the tracklog is missing or has no fix in the task's time.
        /// </summary>
        public bool CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            XmlElement xe_pfd = (XmlElement)fsdb.GetTask(task_id)?.SelectSingleNode("FsParticipants/FsParticipant[@id='" + participantId + "']/FsFlightData");
            List<Fsdb.Fix> fixes = fsdb.ReadTracklog(xe_pfd?.GetAttribute("tracklog_file"));
            if (fixes == null || td.Turnpoints.Count < 2) return false;
            ScoreFormulaParameter sfg = _scoreFormulaParameter ?? new ScoreFormulaParameter(fsdb.ScoreFormula);
            // The task's time: the day of its first start gate, up to its deadline.
            Time day = td.StartGates.Length > 0 ? td.StartGates[0] : td.Deadline;
            fixes = fixes.Where(f => (day == null || f.Time.Value.UtcDateTime.Date == day.Value.UtcDateTime.Date) && (td.Deadline == null || f.Time.CompareTo(td.Deadline) <= 0)).ToList();
            if (_useTracklogFilter)
            {
                fixes = FilterJumps(fixes);
            }
            if (fixes.Count == 0) return false;

            int landing = fixes.Count - 1;
            if (!_useLegacyLandingDetection)
            {
                // Landed at the first fix after which the pilot stays within 50 m.
                Fsdb.Fix last = fixes[landing];
                while (landing > 0 && Distance(fixes[landing - 1].Lat, fixes[landing - 1].Lon, last.Lat, last.Lon) < 0.05) landing--;
            }
            Time scored_until = ts.ScoredUntil;
            List<FsTaskDefinition.Turnpoint> tps = td.Turnpoints;
            int n = tps.Count, ss = td.SsTpNo - 1, es = td.EsTpNo - 1;
            double tol = (double)sfg.GetTurnpointRadiusTolerance(fsdb.FaiSanctioning);
            _min_abs_tolerance = (double)sfg.Turnpoint_radius_min_abs_tolerance;
            _ess_cone = sfg.Use_CESS || sfg.Final_glide_decelerator == "cess" ? (double)sfg.ESS_incline_ratio : 0;
            double task_distance = RouteDistance(td, null, 0, n);
            FsTaskDefinition.Turnpoint goal = tps[n - 1];
            Func<Fsdb.Fix, double> alt = f => sfg.Scoring_altitude == "QNH" ? f.AltBaro : f.AltGps;

            int target = _ignoreMissingTracklogpointsInsideFirstTurnpoint ? 1 : 0;
            double best = 0;
            Fsdb.Fix started = null, ess = null, in_goal = null, last_before_stop = null;
            List<double[]> lc = new List<double[]>();
            StringBuilder graph = new StringBuilder();
            for (int i = 0; i <= landing; i++)
            {
                Fsdb.Fix f = fixes[i];
                bool after_stop = scored_until != null && f.Time.CompareTo(scored_until) > 0;
                if (after_stop && !(_allow_goal_if_ess_in_stopped_task && ess != null && in_goal == null)) break;
                if (!after_stop) last_before_stop = f;
                // The start: the last crossing of the start cylinder in its direction before the next turnpoint.
                if (i > 0 && target > ss && target <= ss + 1 && !after_stop)
                {
                    bool was_in = Inside(fixes[i - 1], tps[ss], tol), is_in = Inside(f, tps[ss], tol);
                    if (td.SsEnter ? !was_in && is_in : was_in && !is_in) { started = f; lc.Clear(); }
                }
                while (target < n && Reached(td, target, fixes, i, tol, sfg.Use_semi_circle_control_zone_for_goal_line, target == es ? alt(f) - goal.Altitude : 0) && (!after_stop || target == n - 1))
                {
                    if (target == ss) started = f;
                    if (target == es && started != null) ess = f;
                    if (target == n - 1) in_goal = f;
                    target++;
                }
                if (after_stop) continue;
                double to_goal = target < n ? RouteDistance(td, new[] { f.Lat, f.Lon }, target, n) : 0;
                best = Math.Max(best, target > 0 ? task_distance - to_goal : 0);
                graph.Append(graph.Length == 0 ? "[" : ",").Append("{\"time\":\"").Append(f.Time).Append("\",\"distance\":").Append(Util.Format(to_goal)).Append('}');
                if (started != null && ess == null)
                {
                    lc.Add(new[] { f.Time.Hours(started.Time), target <= es ? RouteDistance(td, new[] { f.Lat, f.Lon }, target, es + 1) : 0 });
                }
            }

            foreach (XmlAttribute xa in xe_pfd.Attributes.Cast<XmlAttribute>().ToList())
            {
                if (xa.Name != "tracklog_file") xe_pfd.RemoveAttributeNode(xa);
            }
            Action<string, object> set = (name, v) => { if (v != null) xe_pfd.SetAttribute(name, Util.Format(v)); };
            if (started != null && ess == null && lc.Count > 0 && (scored_until ?? td.Deadline) != null)
            {
                // Short of ESS, the pilot stays where the flight ended until the task ends.
                lc.Add(new[] { (scored_until ?? td.Deadline).Hours(started.Time), lc[lc.Count - 1][1] });
            }
            set("distance", in_goal != null ? task_distance : best);
            set("task_distance", task_distance);
            set("started_ss", started?.Time);
            set("finished_ss", ess?.Time);
            set("finished_task", in_goal?.Time);
            set("altitude_above_goal_at_ess", ess == null ? (object)null : (int)(alt(ess) - goal.Altitude));
            set("landed", fixes[landing].Time);
            set("leading_coefficient", started == null ? (object)null : GetLeadingCalculator().LeadingCoefficient(lc, sfg));
            if (ts.IsStopped && last_before_stop != null)
            {
                double to_goal = target < n ? RouteDistance(td, new[] { last_before_stop.Lat, last_before_stop.Lon }, Math.Min(target, n - 1), n) : 0;
                int above_goal = (int)(alt(last_before_stop) - goal.Altitude);
                set("landed_before_deadline", scored_until != null && fixes[landing].Time.CompareTo(scored_until) <= 0);
                set("last_tracklog_point_distance", task_distance - to_goal);
                set("bonus_last_tracklog_point_distance", Math.Max(best, task_distance - Math.Max(0, to_goal - Math.Max(0, above_goal) * (double)sfg.Bonus_GR / 1000)));
                set("last_tracklog_point_alt", above_goal);
            }
            set("participant_note", participantNote);
            if (_writeTimeDistanceGraphToFile)
            {
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(fsdb.FileName), "task" + task_id + "_pilot" + participantId + "_time_distance.json"), graph.Append(']').ToString());
            }
            return true;
        }

        /// <summary>Tolerance in metres: the formula's fraction of the radius, at least its minimum absolute tolerance.</summary>
        double _min_abs_tolerance;

        /// <summary>Metres the ESS cylinder grows per metre above goal: a cone (CESS), where the formula uses it.</summary>
        double _ess_cone;

        bool Inside(Fsdb.Fix f, FsTaskDefinition.Turnpoint tp, double tol, double cone_height = 0)
        {
            return Distance(f.Lat, f.Lon, tp.Lat, tp.Lon) * 1000 <= tp.Radius + Math.Max(tp.Radius * tol, _min_abs_tolerance) + Math.Max(0, cone_height) * _ess_cone;
        }

        /// <summary>
        /// A turnpoint is reached inside its cylinder; the start cylinder by the crossing in its direction; a goal line
        /// by a fix past the line within its half length, or inside the semicircle behind it where the formula uses that control zone.
        /// </summary>
        bool Reached(FsTaskDefinition td, int target, List<Fsdb.Fix> fixes, int i, double tol, bool semi_circle, double above_goal)
        {
            FsTaskDefinition.Turnpoint tp = td.Turnpoints[target];
            Fsdb.Fix f = fixes[i];
            if (target == td.SsTpNo - 1 && target > 0)
            {
                bool was_in = i > 0 && Inside(fixes[i - 1], tp, tol), is_in = Inside(f, tp, tol);
                return td.SsEnter ? !was_in && is_in : was_in && !is_in;
            }
            if (!(td.GoalIsLine && target == td.Turnpoints.Count - 1 && target > 0)) return Inside(f, tp, tol, above_goal);
            FsTaskDefinition.Turnpoint prev = td.Turnpoints[target - 1];
            double d = Distance(tp.Lat, tp.Lon, f.Lat, f.Lon);
            double angle = Bearing(tp.Lat, tp.Lon, f.Lat, f.Lon) - Bearing(prev.Lat, prev.Lon, tp.Lat, tp.Lon);
            double along = d * Math.Cos(angle), across = Math.Abs(d * Math.Sin(angle));
            double half = tp.Radius / 1000 * (1 + tol);
            return along >= 0 && (semi_circle ? d <= half : across <= half);
        }

        /// <summary>Drops fixes that could only be reached faster than 300 km/h from the fix before.</summary>
        static List<Fsdb.Fix> FilterJumps(List<Fsdb.Fix> fixes)
        {
            List<Fsdb.Fix> kept = new List<Fsdb.Fix>();
            foreach (Fsdb.Fix f in fixes)
            {
                Fsdb.Fix p = kept.LastOrDefault();
                double h = p == null ? 1 : f.Time.Hours(p.Time);
                if (p == null || (h > 0 && Distance(p.Lat, p.Lon, f.Lat, f.Lon) / h <= 300)) kept.Add(f);
            }
            return kept;
        }
    }
}
