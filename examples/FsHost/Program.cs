// Stand-in for FS, the host program: loads an .fsdb, creates the chosen plug-in through its public constructor
// (arguments by parameter name from the competition), calls it through ISf as FS does, saves and prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsUtil;
using WelviTro.IfSfInterface;

namespace FsHost
{
    public static class Program
    {
        /// <summary>
        /// Printed when fewer than three arguments are given or the command is unknown; both cases
        /// exit with 2.
        /// </summary>
        const string Usage = "usage: FsHost <fsdb> <plug-in class> edit | params | check <task> <participant> | score <task>"
            + " | task-results <task> <result id> [category] [ids] | comp-results <tasks> <result id> [category] [top] [normalize 0|1] [discard factor]"
            + " | team-results <tasks> [task only 0|1] [pilots to count] [team attribute] | sanction <level> | score-back <gate times...>";

        /// <summary>
        /// Windows Forms controls, such as the ListBox built for score-back, expect a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Run writes to any TextWriter, so its output can be captured; Main only passes on
            // Run's exit code.
            return Run(args, Console.Out);
        }

        /// <summary>Creates the plug-in class by its full name, filling each constructor argument by its name.</summary>
        public static ISf CreatePlugin(Fsdb fsdb, string class_name)
        {
            // Only the assembly that holds Gap is searched, so the name must be full, e.g.
            // WelviTro.FsSf_GAP2025.GAP2025Legacy.
            Type type = typeof(Gap).Assembly.GetType(class_name);
            if (type == null || !typeof(ISf).IsAssignableFrom(type)) throw new ArgumentException("no plug-in class " + class_name);
            // The constructor with the most parameters wins; for PWC2023Legacy that is the
            // five-parameter one that includes useLegacyLandingDetection.
            ConstructorInfo ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            XmlElement comp = fsdb.Competition;
            object[] args = ctor.GetParameters().Select(p =>
            {
                switch (p.Name)
                {
                    case "xe_SfScoringFormula": return fsdb.ScoreFormula;
                    case "fai_sanctioning": return fsdb.FaiSanctioning;
                    case "is_pg_comp": return (object)fsdb.IsPgComp;
                    default:
                        // useTracklogFilter -> use_tracklog_filter="1"
                        string attr = string.Concat(p.Name.Select(c => char.IsUpper(c) ? "_" + char.ToLower(c) : c.ToString()));
                        // Only exactly "1" gives true; a missing attribute reads as an empty
                        // string and gives false.
                        return comp.GetAttribute(attr) == "1";
                }
            }).ToArray();
            // An exception thrown inside the constructor arrives wrapped in
            // TargetInvocationException, which the filter in Run does not catch.
            return (ISf)ctor.Invoke(args);
        }

        static int Int(string s, string what)
        {
            // Failing with ArgumentException lets Run report the bad value and exit with 2.
            if (!int.TryParse(s, out int i)) throw new ArgumentException("not a " + what + ": " + s);
            return i;
        }

        static string Arg(string[] a, int i, string otherwise) { return a.Length > i ? a[i] : otherwise; }

        public static int Run(string[] a, TextWriter o)
        {
            // The .fsdb path, the class name and the command are all required before anything is
            // loaded.
            if (a.Length < 3) { o.WriteLine(Usage); return 2; }
            try
            {
                Fsdb fsdb = Fsdb.Load(a[0]);
                ISf sf = CreatePlugin(fsdb, a[1]);
                switch (a[2])
                {
                    case "edit":
                    {
                        // The dialog edits a deep copy, so cancelling leaves the document and file
                        // untouched. The copy replaces the original and is saved only on OK, and
                        // "changed" is worked out before that swap by comparing the XML text of
                        // the two.
                        XmlElement xe_sf = fsdb.ScoreFormula;
                        XmlElement clone = (XmlElement)xe_sf.CloneNode(true);
                        bool ok = sf.EditScoreFormula(clone, fsdb.FaiSanctioning, fsdb.IsPgComp);
                        bool changed = ok && clone.OuterXml != xe_sf.OuterXml;
                        if (ok) { xe_sf.ParentNode.ReplaceChild(clone, xe_sf); fsdb.Save(); }
                        o.WriteLine(ok ? (changed ? "changed: " + clone.OuterXml : "unchanged") : "cancelled");
                        return 0;
                    }
                    case "params":
                    {
                        ScoreFormulaParameter sfg = sf.GetScoreFormulaParameter();
                        // Store is called first, then every attribute of the parameter's Element
                        // is printed as name=value.
                        sfg.Store();
                        foreach (XmlAttribute xa in sfg.Element.Attributes) o.WriteLine(xa.Name + "=" + xa.Value);
                        return 0;
                    }
                    case "check":
                    {
                        // Both ids are required; a missing argument becomes "" and Int rejects it.
                        int task_id = Int(Arg(a, 3, ""), "task id"), pid = Int(Arg(a, 4, ""), "participant id");
                        XmlElement xe_task = fsdb.GetTask(task_id) ?? throw new ArgumentException("no task " + task_id);
                        XmlElement xe_pfd = (XmlElement)xe_task.SelectSingleNode("FsParticipants/FsParticipant[@id='" + pid + "']/FsFlightData") ?? throw new ArgumentException("no participant " + pid + " with a tracklog in task " + task_id);
                        FsTaskDefinition td = new FsTaskDefinition((XmlElement)xe_task.SelectSingleNode("FsTaskDefinition"));
                        FsTaskState ts = new FsTaskState((XmlElement)xe_task.SelectSingleNode("FsTaskState"));
                        // The optional sixth argument is passed as the last argument; on rejection
                        // the command exits with 1 without saving.
                        if (!sf.CheckTracklog(task_id, fsdb, td, ts, pid, Arg(a, 5, ""))) { o.WriteLine("tracklog not accepted"); return 1; }
                        fsdb.Save();
                        // xe_pfd was selected before the check, so this prints that same node as
                        // it stands afterwards.
                        o.WriteLine(xe_pfd.OuterXml);
                        return 0;
                    }
                    case "score":
                    {
                        int task_id = Int(Arg(a, 3, ""), "task id");
                        XmlElement xe_task = fsdb.GetTask(task_id) ?? throw new ArgumentException("no task " + task_id);
                        // Scoring runs on a copy of the task whose own FsScoreFormula is replaced
                        // by the competition's, put first. On failure the original task and the
                        // file stay as they were.
                        XmlElement clone = (XmlElement)xe_task.CloneNode(true);
                        XmlNode old_sf = clone.SelectSingleNode("FsScoreFormula");
                        if (old_sf != null) clone.RemoveChild(old_sf);
                        clone.PrependChild(fsdb.ScoreFormula.CloneNode(true));
                        if (!sf.ScoreTask(fsdb, clone, out string msg, new WelviTro.FsUtil.ProgressBar())) { o.WriteLine(msg); return 1; }
                        xe_task.ParentNode.ReplaceChild(clone, xe_task);
                        fsdb.Save();
                        // Lines are ordered by rank parsed as an integer; an id with no matching
                        // participant prints an empty name.
                        foreach (XmlElement xe_r in clone.SelectNodes("FsParticipants/FsParticipant/FsResult").Cast<XmlElement>().OrderBy(x => int.Parse(x.GetAttribute("rank"))))
                            o.WriteLine(xe_r.GetAttribute("rank") + "\t" + xe_r.GetAttribute("id") + "\t" + fsdb.GetParticipant(int.Parse(xe_r.GetAttribute("id")))?.GetAttribute("name") + "\t" + xe_r.GetAttribute("points"));
                        return 0;
                    }
                    case "task-results":
                    {
                        // The optional seventh argument is a comma list with empty entries
                        // dropped, e.g. "3,,7" gives [3, 7] and no argument gives an empty list.
                        List<int> ids = Arg(a, 6, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Int(s, "participant id")).ToList();
                        sf.CreateTaskResults(fsdb, Int(Arg(a, 3, ""), "task id"), ids, Arg(a, 4, "task"), Arg(a, 5, "Overall"));
                        return PrintList(fsdb, o);
                    }
                    case "comp-results":
                    {
                        // No empty entries are dropped here, so "1,,2" is rejected while "1,2,4"
                        // gives three tasks; the raw text is also passed on as the task list
                        // string.
                        int[] tasks = Arg(a, 3, "").Split(',').Select(s => Int(s, "task id")).ToArray();
                        Util.ParseDouble(Arg(a, 8, "0"), out double discard);
                        // top defaults to 0, normalize is on only for "1", and the discard factor
                        // defaults to "0".
                        sf.CreateCompetitionResults(fsdb, tasks, Arg(a, 3, ""), new List<int>(), Arg(a, 4, "comp"), Arg(a, 5, "Overall"), Int(Arg(a, 6, "0"), "top"), Arg(a, 7, "0") == "1", (decimal)discard);
                        return PrintList(fsdb, o);
                    }
                    case "team-results":
                    {
                        int[] tasks = Arg(a, 3, "").Split(',').Select(s => Int(s, "task id")).ToArray();
                        // Unless given, two pilots count per team and the team is read from the
                        // "team" attribute.
                        CompTeamDefinition team = new CompTeamDefinition { PilotsToCount = Int(Arg(a, 5, "2"), "number of pilots"), Attribute = Arg(a, 6, "team") };
                        sf.CreateTeamResults(fsdb, Arg(a, 4, "0") == "1", tasks, Arg(a, 3, ""), team, false);
                        return PrintList(fsdb, o);
                    }
                    case "sanction":
                    {
                        int level = Int(Arg(a, 3, ""), "sanctioning level");
                        // The level is stored on the competition first, then the plug-in adjusts
                        // the formula element, and the tolerance printed is read back after that
                        // change.
                        fsdb.Competition.SetAttribute("fai_sanctioning", level.ToString());
                        sf.ChangeFaiSanctioning(fsdb.ScoreFormula, level);
                        fsdb.Save();
                        o.WriteLine("turnpoint_radius_tolerance=" + fsdb.ScoreFormula.GetAttribute("turnpoint_radius_tolerance"));
                        return 0;
                    }
                    case "score-back":
                    {
                        // The ListBox serves only as the Items collection GetForcedScoreBackTime
                        // takes.
                        ListBox gates = new ListBox();
                        foreach (string g in a.Skip(3))
                        {
                            // Any unparsable gate time aborts before the plug-in is called.
                            if (!Time.ParseTime(g, false, out Time t)) throw new ArgumentException("not a time: " + g);
                            gates.Items.Add(t);
                        }
                        o.WriteLine(sf.GetForcedScoreBackTime(fsdb.IsPgComp, gates.Items));
                        return 0;
                    }
                    default:
                        o.WriteLine(Usage);
                        return 2;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is XmlException)
            {
                o.WriteLine("error: " + e.Message);
                return 2;
            }
        }

        /// <summary>Saves and prints the result list made last.</summary>
        static int PrintList(Fsdb fsdb, TextWriter o)
        {
            // The document is saved before the list is read back and printed.
            fsdb.Save();
            // The last FsResultList in document order is taken as the one just made.
            XmlElement xe_list = (XmlElement)fsdb.Competition.SelectSingleNode("FsResultLists/FsResultList[last()]");
            o.WriteLine(xe_list.GetAttribute("type") + " results " + xe_list.GetAttribute("id") + " " + xe_list.GetAttribute("title"));
            foreach (XmlElement xe in xe_list.SelectNodes("FsResultLine"))
                o.WriteLine(xe.GetAttribute("rank") + "\t" + xe.GetAttribute("id") + "\t" + xe.GetAttribute("name") + "\t" + xe.GetAttribute("points"));
            return 0;
        }
    }
}
