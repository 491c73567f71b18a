/*
 * Builds result lists from scored sample tasks and reads them back from the competition document.
 * ScoredBoth makes a checked copy and scores tasks 1 and 2 through the host, so every list built
 * later draws on stored FsResult points. Each test then loads the file, calls the formula's result
 * methods in memory on that Fsdb object, and reads the new FsResultList back with Lines. The
 * checks compare those lists with per-task points read from the saved file. The last two tests
 * call the host directly, for sanction and score-back output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.IfSfInterface;
using Xunit;

namespace Tests
{
    public class ResultsTests
    {
        /// <summary>
        /// Class name passed both to the host and to Sample.Plugin, so one formula scores the tasks
        /// and builds the lists.
        /// </summary>
        const string Gap2023 = "WelviTro.FsSf_GAP2023.Gap2023ScoringFormula";

        /// <summary>
        /// Scores task 1 and then task 2 on one copy, so the saved file holds both tasks' FsResult
        /// points for the competition and team lists.
        /// </summary>
        static string ScoredBoth()
        {
            string fsdb = Sample.CheckedCopy();
            Sample.Host(fsdb, Gap2023, "score", "1");
            Sample.Host(fsdb, Gap2023, "score", "2");
            return fsdb;
        }

        /// <summary>
        /// Maps each line's name attribute to its points. A missing points attribute reads as 0
        /// through Sample.Number. ToDictionary throws if two lines share a name.
        /// </summary>
        static Dictionary<string, double> Lines(Fsdb fsdb, string id)
        {
            return fsdb.Competition.SelectNodes("FsResultLists/FsResultList[@id='" + id + "']/FsResultLine").Cast<XmlElement>()
                .ToDictionary(xe => xe.GetAttribute("name"), xe => Sample.Number(xe.GetAttribute("points")));
        }

        [Fact]
        public void TaskResultsOfAFilterAreRankedAnew()
        {
            string file = ScoredBoth();
            Fsdb fsdb = Fsdb.Load(file);
            // Filters the task to participants 5 and 3. The ranks are worked out again among just
            // these two, so 3 comes first although it is listed second.
            Sample.Plugin(fsdb, Gap2023).CreateTaskResults(fsdb, 1, new List<int> { 5, 3 }, "t1", "Women");
            XmlElement list = (XmlElement)fsdb.Competition.SelectSingleNode("FsResultLists/FsResultList[@id='t1']");
            Assert.Equal("Women", list.GetAttribute("title"));
            Assert.Equal(new[] { "1:3", "2:5" }, list.SelectNodes("FsResultLine").Cast<XmlElement>().Select(x => x.GetAttribute("rank") + ":" + x.GetAttribute("id")));
            // Filtering keeps a pilot's points and changes only the rank: Carla's line equals
            // participant 3's stored task points.
            Assert.Equal(Sample.Points(file, 1, 3), Lines(fsdb, "t1")["Carla"]);
        }

        [Fact]
        public void CompetitionTotalsTopNormalizeAndFixedTotalValidity()
        {
            string file = ScoredBoth();
            Fsdb fsdb = Fsdb.Load(file);
            ISf sf = Sample.Plugin(fsdb, Gap2023);
            // Expected totals are plain sums of the two stored task scores of participants 1 and
            // 2.
            double anna = Sample.Points(file, 1, 1) + Sample.Points(file, 2, 1), ben = Sample.Points(file, 1, 2) + Sample.Points(file, 2, 2);
            // With a count of 0, no normalising and a validity of 0, the list is the plain sum,
            // with one line for each of the five scored pilots.
            sf.CreateCompetitionResults(fsdb, new[] { 1, 2 }, "1,2", new List<int>(), "all", "Overall", 0, false, 0);
            Assert.Equal(anna, Lines(fsdb, "all")["Anna"], 1);
            Assert.Equal(5, Lines(fsdb, "all").Count);
            // Keeps the top 2 and normalises so the winner has 1000. Others scale by 1000/winner:
            // with Anna at 1800 and Ben at 1500, Ben gets 833.3.
            sf.CreateCompetitionResults(fsdb, new[] { 1, 2 }, "1,2", new List<int>(), "top", "Overall", 2, true, 0);
            Assert.Equal(new[] { "Anna", "Ben" }, Lines(fsdb, "top").Keys);
            Assert.Equal(1000, Lines(fsdb, "top")["Anna"]);
            Assert.Equal(1000 * ben / anna, Lines(fsdb, "top")["Ben"], 1);
            // Anna won both tasks: her best performances fill half the total validity, half her points.
            sf.CreateCompetitionResults(fsdb, new[] { 1, 2 }, "1,2", new List<int>(), "ftv", "Overall", 0, false, 0.5M);
            Assert.Equal(anna / 2, Lines(fsdb, "ftv")["Anna"], 1);
            // The 0.1 tolerance allows for rounding in the stored points.
            Assert.True(Lines(fsdb, "ftv")["Eve"] >= Lines(fsdb, "all")["Eve"] / 2 - 0.1); // her better task counts first
        }

        [Fact]
        public void TeamsCountTheirBestPilots()
        {
            string file = ScoredBoth();
            Fsdb fsdb = Fsdb.Load(file);
            ISf sf = Sample.Plugin(fsdb, Gap2023);
            // With one pilot counted, a team's total is the sum of its best pilot's task points.
            // The list is read back under the id team_1_2.
            sf.CreateTeamResults(fsdb, false, new[] { 1, 2 }, "1,2", new CompTeamDefinition { PilotsToCount = 1 }, false);
            Dictionary<string, double> teams = Lines(fsdb, "team_1_2");
            Assert.Equal(Sample.Points(file, 1, 1) + Sample.Points(file, 2, 1), teams["Alpha"], 1);
            Assert.Equal(Sample.Points(file, 1, 5) + Sample.Points(file, 2, 5), teams["Charlie"], 1);
            // Builds a list for task 1 alone with two pilots counted, read back as team_task_1.
            // The test then checks that its attribute attribute is empty.
            sf.CreateTeamResults(fsdb, true, new[] { 1 }, "1", new CompTeamDefinition { PilotsToCount = 2 }, true);
            Assert.Equal(Sample.Points(file, 1, 3) + Sample.Points(file, 1, 4), Lines(fsdb, "team_task_1")["Bravo"], 1);
            Assert.Equal("", ((XmlElement)fsdb.Competition.SelectSingleNode("FsResultLists/FsResultList[@id='team_task_1']")).GetAttribute("attribute"));
        }

        [Fact]
        public void SanctioningSetsTheFormulasTurnpointTolerance()
        {
            // Uses an unchecked copy, since sanctioning needs no tracklog results.
            string file = Sample.Copy();
            Sample.Edit(file, d => ((XmlElement)d.SelectSingleNode("//FsCompetition/FsScoreFormula")).SetAttribute("turnpoint_radius_tolerance", "0.002"));
            Assert.Contains("turnpoint_radius_tolerance=0.002", Sample.Host(file, Gap2023, "sanction", "2")); // the formula's own
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under this culture a decimal would format as 0,001, so the checks below show the
            // host writes the value with a decimal point.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a decimal comma
            try
            {
                // Each round runs on the same file, so GAP2023's value is checked again after
                // another formula has sanctioned it with its own.
                foreach (string sf in new[] { "WelviTro.FsSf_GAP2016.Sf", "WelviTro.FsSf_LINEAR.LinearScoring", "WelviTro.FsSf_PWC2008.PwcScoringFormula" })
                {
                    Assert.Contains("turnpoint_radius_tolerance=0.001", Sample.Host(file, Gap2023, "sanction", "1"));
                    Assert.Contains("turnpoint_radius_tolerance=0.005", Sample.Host(file, sf, "sanction", "1"));
                }
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void ScoreBackTimeFromGatesAndDiscipline()
        {
            // The two gate times go after the command as extra host arguments.
            string[] gates = { "2026-07-15T14:00:00+02:00", "2026-07-15T14:15:00+02:00" };
            // The host prints a single number. Trim drops the line ending before comparing.
            Assert.Equal("15", Sample.Host(new[] { Sample.Copy("hg.fsdb"), Gap2023, "score-back" }.Concat(gates).ToArray()).Trim());
            Assert.Equal("5", Sample.Host(new[] { Sample.Copy(), Gap2023, "score-back" }.Concat(gates).ToArray()).Trim());
            Assert.Equal("0", Sample.Host(new[] { Sample.Copy("hg.fsdb"), "WelviTro.FsSf_GAP2013.Sf", "score-back" }.Concat(gates).ToArray()).Trim());
        }
    }
}
