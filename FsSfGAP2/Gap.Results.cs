/*
 * Builds ranked result lists as FsResultLine elements under a list that fsdb.NewResultList
 * creates. Each public method first reads the per-task points stored in FsResult elements through
 * TaskPoints. It then combines them into Line objects: per task, per pilot over the competition
 * with optional discarding, or per team. WriteLines sorts, rounds, ranks and writes these lines.
 * The number of decimals comes from the engine's _scoreFormulaParameter, so that field must be set
 * before these methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;

namespace WelviTro.FsSfGAP2
{
    public partial class Gap
    {
        /// <summary>One line of a result list.</summary>
        class Line
        {
            /// <summary>
            /// Participant id. WriteLines leaves out the id attribute when it is 0 or less, which
            /// applies to team lines because they never set it.
            /// </summary>
            public int Id;
            public string Name;
            public double Points;
            public int Rank;
        }

        /// <summary>
        /// Orders by points, highest first, and uses id only to order equal points. Each value is
        /// rounded before it is compared with the line above, so points that differ only beyond the
        /// decimals share a rank. For example, with 0 decimals, 512.4 and 511.6 both become 512 and
        /// share rank 1, and the next line gets rank 3.
        /// </summary>
        static void WriteLines(XmlElement xe_list, IEnumerable<Line> lines, int decimals)
        {
            List<Line> ranked = lines.OrderByDescending(l => l.Points).ThenBy(l => l.Id).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                Line l = ranked[i];
                l.Points = Math.Round(l.Points, decimals);
                l.Rank = i > 0 && l.Points == ranked[i - 1].Points ? ranked[i - 1].Rank : i + 1;
                XmlElement xe = (XmlElement)xe_list.AppendChild(xe_list.OwnerDocument.CreateElement("FsResultLine"));
                xe.SetAttribute("rank", l.Rank.ToString());
                if (l.Id > 0) xe.SetAttribute("id", l.Id.ToString());
                xe.SetAttribute("name", l.Name);
                xe.SetAttribute("points", Util.Format(l.Points));
            }
        }

        /// <summary>Points of each pilot with a result in the task, by participant id.</summary>
        static Dictionary<int, double> TaskPoints(Fsdb fsdb, int task_id)
        {
            Dictionary<int, double> points = new Dictionary<int, double>();
            XmlElement xe_task = fsdb.GetTask(task_id);
            // An unknown task id throws instead of returning an empty dictionary; participants
            // without an FsResult are not included.
            if (xe_task == null) throw new ArgumentException("no task " + task_id);
            foreach (XmlElement xe in xe_task.SelectNodes("FsParticipants/FsParticipant[FsResult]"))
            {
                Util.ParseDouble(((XmlElement)xe.SelectSingleNode("FsResult")).GetAttribute("points"), out double p);
                // A participant listed twice keeps the points of its last entry.
                points[int.Parse(xe.GetAttribute("id"))] = p;
            }
            return points;
        }

        string Name(Fsdb fsdb, int id)
        {
            // Falls back to the id as text only when GetParticipant returns null.
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so a
            // participant without a name attribute gets an empty name.
            return fsdb.GetParticipant(id)?.GetAttribute("name") ?? id.ToString();
        }

        /// <summary>The scored task's results of the pilots in filter (all where empty), ranked anew.</summary>
        public void CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name)
        {
            XmlElement xe_list = fsdb.NewResultList(resultId, "task");
            xe_list.SetAttribute("title", category_name);
            xe_list.SetAttribute("tasks", task_id.ToString());
            // A null or empty filter keeps every pilot who has a result.
            WriteLines(xe_list, TaskPoints(fsdb, task_id).Where(kv => filter == null || filter.Count == 0 || filter.Contains(kv.Key))
                .Select(kv => new Line { Id = kv.Key, Name = Name(fsdb, kv.Key), Points = kv.Value }), _scoreFormulaParameter.Number_of_decimals_task_results);
        }

        /// <summary>
        /// Each pilot's total over the tasks. discard_factor applies GAP's fixed total validity: a pilot's best
        /// performances count up to (1 - discard_factor) of the summed task validities, the last one in part.
        /// </summary>
        public void CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            // Example: validities 1.0, 0.8 and 0.5 with discard_factor 0.25 give ftv = 0.75 × 2.3
            // = 1.725. Take a pilot with 900, 600 and 300 points. Points per validity are 900, 750
            // and 600, which is the order the tasks are taken in. The first task counts in full,
            // leaving 0.725. The second counts with share 0.725 / 0.8 = 0.906, adding 543.75 and
            // leaving 0. The loop then stops, for a total of 1443.75.
            List<Dictionary<int, double>> tasks = task_ids.Select(id => TaskPoints(fsdb, id)).ToList();
            double[] validity = new double[task_ids.Length];
            for (int i = 0; i < task_ids.Length; i++)
            {
                // A task's validity: its day quality, or the winner's score per 1000 where the formula uses the best score.
                XmlAttribute xa_dq = fsdb.GetTask(task_ids[i]).SelectSingleNode("FsTaskScoreParams/@day_quality") as XmlAttribute;
                Util.ParseDouble(xa_dq?.Value, out validity[i]);
                // This replaces the day quality: a winner with 850 points gives 0.85, and a task
                // with no results gives 0.
                if (_scoreFormulaParameter.Use_best_score_for_ftv_validity)
                    validity[i] = tasks[i].Values.DefaultIfEmpty(0).Max() / 1000;
            }
            double ftv = (1 - (double)discard_factor) * validity.Sum();
            List<Line> lines = new List<Line>();
            foreach (int id in tasks.SelectMany(t => t.Keys).Distinct().Where(id => filter == null || filter.Count == 0 || filter.Contains(id)))
            {
                double total = 0;
                // With no discarding, every task is summed, and a task where the pilot has no
                // result counts 0.
                if (discard_factor <= 0)
                {
                    total = tasks.Sum(t => t.TryGetValue(id, out double p) ? p : 0);
                }
                else
                {
                    double left = ftv;
                    // Tasks with zero validity are left out of the ordering, which divides by the
                    // validity.
                    foreach (int i in Enumerable.Range(0, tasks.Count).Where(i => validity[i] > 0)
                        .OrderByDescending(i => (tasks[i].TryGetValue(id, out double p) ? p : 0) / validity[i]))
                    {
                        double share = Math.Min(1, left / validity[i]);
                        if (share <= 0) break;
                        total += share * (tasks[i].TryGetValue(id, out double p) ? p : 0);
                        left -= share * validity[i];
                    }
                }
                lines.Add(new Line { Id = id, Name = Name(fsdb, id), Points = total });
            }
            // Scales so the best total becomes 1000; with a best of 1443.75 every total is
            // multiplied by about 0.6926. The scaling is skipped when no line has positive points.
            double max = lines.Select(l => l.Points).DefaultIfEmpty(0).Max();
            if (normalize_1000 && max > 0)
            {
                lines.ForEach(l => l.Points *= 1000 / max);
            }
            XmlElement xe_list = fsdb.NewResultList(resultId, "competition");
            xe_list.SetAttribute("title", category_name);
            xe_list.SetAttribute("tasks", taskList);
            WriteLines(xe_list, lines, _scoreFormulaParameter.Number_of_decimals_competition_results);
            // Keeps the first top lines in document order, which WriteLines made the ranking
            // order.
            if (top > 0)
            {
                foreach (XmlElement xe in xe_list.SelectNodes("FsResultLine[position() > " + top + "]")) xe_list.RemoveChild(xe);
            }
        }

        /// <summary>
        /// Teams by the participant attribute of the team definition: each team's best pilots count, per task
        /// (task_only) or by their totals over the tasks. ommit_attribute_name leaves the attribute's name off the list.
        /// </summary>
        public void CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            // A team is a group of competition participants who share a non-empty value of
            // teamDef.Attribute and number at least TeamSize. With task_only, each task's best
            // PilotsToCount scores are summed, so different pilots can count on different tasks.
            // Otherwise each member's total is taken first, and the best PilotsToCount totals are
            // summed. Example with 2 pilots counting and members A (100, 0), B (50, 90), C (80,
            // 80): per task gives 180 + 170 = 350, and by totals gives 160 + 140 = 300.
            List<Dictionary<int, double>> tasks = task_ids.Select(id => TaskPoints(fsdb, id)).ToList();
            List<Line> lines = new List<Line>();
            foreach (IGrouping<string, XmlElement> team in fsdb.Competition.SelectNodes("FsParticipants/FsParticipant").Cast<XmlElement>()
                .GroupBy(xe => xe.GetAttribute(teamDef.Attribute)).Where(g => g.Key != "" && g.Count() >= teamDef.TeamSize))
            {
                int[] ids = team.Select(xe => int.Parse(xe.GetAttribute("id"))).ToArray();
                Func<IEnumerable<double>, double> best = ps => ps.OrderByDescending(p => p).Take(teamDef.PilotsToCount).Sum();
                double points = task_only
                    ? tasks.Sum(t => best(ids.Select(id => t.TryGetValue(id, out double p) ? p : 0)))
                    : best(ids.Select(id => tasks.Sum(t => t.TryGetValue(id, out double p) ? p : 0)));
                // Team lines keep Id 0, so the id tie break does nothing and equal teams stay in
                // group order, because LINQ ordering is stable.
                lines.Add(new Line { Name = team.Key, Points = points });
            }
            // The list id is built from the task ids, so tasks 1 and 3 give "team_task_1_3" or
            // "team_1_3".
            XmlElement xe_list = fsdb.NewResultList("team" + (task_only ? "_task_" : "_") + string.Join("_", task_ids), "team");
            xe_list.SetAttribute("tasks", taskList);
            if (!ommit_attribute_name) xe_list.SetAttribute("attribute", teamDef.Attribute);
            WriteLines(xe_list, lines, _scoreFormulaParameter.Number_of_decimals_competition_results);
        }
    }
}
