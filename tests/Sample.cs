/*
 * Gives each test its own copy of the example data folder and runs the host's commands on it
 * in-process. CheckedCopy keeps one tracklog-checked template for each file name: the costly check
 * of every participant runs once per test run, and each later copy gets the template's .fsdb
 * written over its own. Result, Points and Number read FsResult values back, parsing them in the
 * invariant culture and reading missing ones as 0. Edit loads a file, lets a test change its XML
 * and saves it.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.IfSfInterface;

namespace Tests
{
    /// <summary>A fresh copy of examples/data for each test, and FS's steps on it through FsHost.</summary>
    static class Sample
    {
        /// <summary>
        /// Every formula class the theory tests run; each entry becomes one theory case through
        /// Plugins.
        /// </summary>
        public static readonly string[] Classes =
        {
            "WelviTro.Pwc2011Scoring.Pwc2011Scoring2", "WelviTro.FsSf_PWC2016.PWC2016Scoring", "WelviTro.FsSf_PWC2019.ScoringFormula",
            "WelviTro.FsSf_PWC2019.ScoringFormula2019", "WelviTro.FsSf_GAP2008.ScoringFormula2008", "WelviTro.FsSf_GAP2011.Gap2011ScoringFormula",
            "WelviTro.FsSf_GAP2013.Sf", "WelviTro.FsSf_GAP2014.Sf", "WelviTro.FsSf_GAP2015.Sf", "WelviTro.FsSf_GAP2016.Sf",
            "WelviTro.FsSf_GAP2018.Gap2018Scoring", "WelviTro.FsSf_GAP2020.ScoringFormulaAdapter", "WelviTro.FsSf_GAP2023.Gap2023ScoringFormula",
            "WelviTro.FsSf_LINEAR.LinearScoring", "WelviTro.FsSf_PWC2008.PwcScoringFormula", "WelviTro.FsSf_PWC2009.PWC2009ScoringFormula",
            "WelviTro.FsSf_PWC2012.PwcScoringFormula2012", "WelviTro.FsSf_PWC2013.ScoringFormula", "WelviTro.FsSf_PWC2014.Sf",
            "WelviTro.FsSf_PWC2017.FormulaScorer",
        };

        /// <summary>
        /// Builds new theory data on each read, which MemberData uses to feed ScoreTests.
        /// </summary>
        public static TheoryDataOf Plugins => new TheoryDataOf(Classes);

        /// <summary>Copies examples/data to a new folder; returns the path of the named .fsdb in it.</summary>
        public static string Copy(string fsdb = "pg.fsdb")
        {
            // Climbs four folders up from the test output folder to the examples; this relies on
            // the build output layout.
            string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/data");
            // A new GUID-named folder for each call, so tests never share or overwrite one
            // another's files.
            string dir = Path.Combine(Path.GetTempPath(), "fssf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Copies only the folder's top-level files, and does not check that the named .fsdb
            // exists.
            foreach (string f in Directory.GetFiles(src)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            return Path.Combine(dir, fsdb);
        }

        public static string Host(params string[] args)
        {
            StringWriter o = new StringWriter();
            // Runs the host in the same process and captures its output. A nonzero exit code
            // throws with the arguments and output, so tests that expect a failure call Run
            // themselves.
            int rc = FsHost.Program.Run(args, o);
            if (rc != 0) throw new InvalidOperationException("FsHost " + string.Join(" ", args) + ": " + o);
            return o.ToString();
        }

        /// <summary>
        /// Maps an .fsdb file name to the path of its checked template.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string> checked_copies = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>A copy of the sample whose tasks 1 and 2 are checked (by GAP2023), made once per run.</summary>
        public static string CheckedCopy(string fsdb = "pg.fsdb")
        {
            // The first call for a name makes a copy and checks task 1 and then task 2 on it. That
            // copy stays the template for the rest of the run.
            if (!checked_copies.TryGetValue(fsdb, out string template))
                checked_copies[fsdb] = template = Checked(Checked(Copy(fsdb), 1), 2);
            // A full new folder, whose .fsdb is replaced by the template, so each test can change
            // its copy without touching the template.
            string copy = Copy(fsdb);
            File.Copy(template, copy, true);
            return copy;
        }

        /// <summary>Checks every pilot's tracklog of the task with the plug-in.</summary>
        public static string Checked(string fsdb_file, int task_id, string plugin = "WelviTro.FsSf_GAP2023.Gap2023ScoringFormula")
        {
            // Runs one check command for each participant of the task. Host throws on the first
            // failure, so the file is left partly checked.
            foreach (XmlElement xe in Fsdb.Load(fsdb_file).GetTask(task_id).SelectNodes("FsParticipants/FsParticipant"))
                Host(fsdb_file, plugin, "check", task_id.ToString(), xe.GetAttribute("id"));
            return fsdb_file;
        }

        public static ISf Plugin(Fsdb fsdb, string name) { return FsHost.Program.CreatePlugin(fsdb, name); }

        /// <summary>The FsResult of each pilot of the task, by participant id.</summary>
        public static XmlElement Result(string fsdb_file, int task_id, int pid)
        {
            // Null when the participant has no FsResult, as for a pilot who was not scored.
            return (XmlElement)Fsdb.Load(fsdb_file).GetTask(task_id).SelectSingleNode("FsParticipants/FsParticipant[@id='" + pid + "']/FsResult");
        }

        public static double Points(string fsdb_file, int task_id, int pid, string attribute = "points")
        {
            // A missing result or attribute both reach Number as null or empty and read as 0.
            return Number(Result(fsdb_file, task_id, pid)?.GetAttribute(attribute));
        }

        public static double Number(string s)
        {
            // Invariant culture, so that "12.5" parses as 12.5 even while a test has switched the
            // thread culture.
            return double.Parse(string.IsNullOrEmpty(s) ? "0" : s, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Changes the .fsdb file: edit gets its document.</summary>
        public static void Edit(string fsdb_file, Action<XmlDocument> edit)
        {
            // Changes the loaded document in memory and saves it back to the same file.
            Fsdb fsdb = Fsdb.Load(fsdb_file);
            edit(fsdb.Doc);
            fsdb.Save();
        }
    }

    public class TheoryDataOf : Xunit.TheoryData<string>
    {
        /// <summary>
        /// Adds each class name as one theory row.
        /// </summary>
        public TheoryDataOf(string[] values) { foreach (string v in values) Add(v); }
    }
}
