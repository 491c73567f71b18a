/*
 * Scores the sample tasks through the host with different formula classes and checks the
 * attributes of the stored FsResult. Most tests start from CheckedCopy, so the tracklogs were
 * checked by GAP2023 whatever formula scores afterwards. Scored runs the score command and returns
 * the path, so calls chain. Between two scorings of one file, Edit changes FsScoreFormula or
 * flight data, and the test compares the values each scoring writes. A later scoring of the same
 * file overwrites the earlier results.
 */
using System;
using System.Linq;
using System.Xml;
using Xunit;

namespace Tests
{
    public class ScoreTests
    {
        const string Gap2023 = "WelviTro.FsSf_GAP2023.Gap2023ScoringFormula";

        /// <summary>
        /// Scores task 1 unless told otherwise. Host throws if the command fails.
        /// </summary>
        static string Scored(string fsdb, string plugin, int task = 1)
        {
            Sample.Host(fsdb, plugin, "score", task.ToString());
            return fsdb;
        }

        /// <summary>
        /// Reads the day quality the formula wrote. The task must already be scored, or the
        /// attribute is missing and Value throws.
        /// </summary>
        static double DayQuality(string fsdb, int task)
        {
            return Sample.Number(WelviTro.FsFsdb.Fsdb.Load(fsdb).GetTask(task).SelectSingleNode("FsTaskScoreParams/@day_quality").Value);
        }

        [Theory]
        [MemberData(nameof(Sample.Plugins), MemberType = typeof(Sample))]
        public void EachPluginRanksThePilotsByTheirFlights(string plugin)
        {
            // Runs once per class in Sample.Classes, every time on a copy checked by GAP2023.
            string fsdb = Scored(Sample.CheckedCopy(), plugin);
            // Anna is fastest in goal, Eve landed first; Ben is in goal but slower than Anna and penalised.
            Assert.Equal("1", Sample.Result(fsdb, 1, 1).GetAttribute("rank"));
            Assert.Equal("5", Sample.Result(fsdb, 1, 5).GetAttribute("rank"));
            // Holds the points of participants 1 to 5, where index 0 is participant 1.
            double[] points = Enumerable.Range(1, 5).Select(p => Sample.Points(fsdb, 1, p)).ToArray();
            Assert.True(points[0] > points[1] && points[3] > points[4] && points[4] > 0, string.Join(" ", points));
            // Participant 6 gets no FsResult in task 1 of this sample.
            Assert.Null(Sample.Result(fsdb, 1, 6));
        }

        [Fact]
        public void FormulasOfOtherRulesGiveOtherPoints()
        {
            string[] plugins = { Gap2023, "WelviTro.FsSf_GAP2013.Sf", "WelviTro.FsSf_LINEAR.LinearScoring", "WelviTro.FsSf_PWC2008.PwcScoringFormula" };
            // Each formula scores its own fresh checked copy, so earlier scorings cannot affect
            // Ben's points.
            double[] ben = plugins.Select(p => Sample.Points(Scored(Sample.CheckedCopy(), p), 1, 2)).ToArray();
            // Holds only if all four formulas give Ben different points.
            Assert.Equal(ben.Length, ben.Distinct().Count());
        }

        [Fact]
        public void PenaltiesTakeAShareAndPoints()
        {
            string fsdb = Scored(Sample.CheckedCopy(), Gap2023);
            XmlElement ben = Sample.Result(fsdb, 1, 2), eve = Sample.Result(fsdb, 1, 5);
            // Adds the four point parts, before any penalty.
            Func<XmlElement, double> sum = r => new[] { "distance_points", "time_points", "leading_points", "arrival_points" }.Sum(a => Sample.Number(r.GetAttribute(a)));
            // Ben keeps 90% of his parts, a share penalty. Eve loses 20 points outright.
            Assert.Equal(sum(ben) * 0.9, Sample.Number(ben.GetAttribute("points")), 6);
            Assert.Equal(sum(eve) - 20, Sample.Number(eve.GetAttribute("points")), 6);
        }

        [Fact]
        public void JumpingTheGunCostsPointsPerSecondOrTheStart()
        {
            string fsdb = Scored(Sample.CheckedCopy("hg.fsdb"), Gap2023);
            Assert.Equal(40, Sample.Points(fsdb, 1, 6, "penalty_points")); // 20 s early, 2 points a second
            Assert.True(Sample.Points(fsdb, 1, 6, "time_points") > 0);
            // Rescoring the same file with GAP2011 overwrites participant 6's result.
            Scored(fsdb, "WelviTro.FsSf_GAP2011.Gap2011ScoringFormula"); // GAP2011: jumping the gun is not allowed
            Assert.Equal(0, Sample.Points(fsdb, 1, 6, "time_points"));
            Assert.Equal("", Sample.Result(fsdb, 1, 6).GetAttribute("started_ss"));
        }

        [Fact]
        public void HangGlidingArrivalByPositionAndDifficulty()
        {
            string fsdb = Scored(Sample.CheckedCopy("hg.fsdb"), Gap2023);
            // Expects arrival points to fall strictly in the order of participants 1, 6, 2 and 3,
            // and all to be above 0.
            double[] arrival = new[] { 1, 6, 2, 3 }.Select(p => Sample.Points(fsdb, 1, p, "arrival_points")).ToArray();
            Assert.True(arrival[0] > arrival[1] && arrival[1] > arrival[2] && arrival[2] > arrival[3] && arrival[3] > 0, string.Join(" ", arrival));
            // The paragliding sample gives Anna no arrival points under the same formula.
            Assert.Equal(0, Sample.Points(Scored(Sample.CheckedCopy(), Gap2023), 1, 1, "arrival_points"));
            double dan = Sample.Points(fsdb, 1, 4, "distance_points");
            // Turning off difficulty for distance must change the distance points of Dan,
            // participant 4.
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsCompetition/FsScoreFormula")).SetAttribute("use_difficulty_for_distance_points", "0"));
            Assert.NotEqual(dan, Sample.Points(Scored(fsdb, Gap2023), 1, 4, "distance_points"));
        }

        [Fact]
        public void ArrivalAltitudeTimeBonusShortensTheSpeedSection()
        {
            string fsdb = Scored(Sample.CheckedCopy(), Gap2023);
            // Ben's speed-section time in decimal hours, before the decelerator is set.
            double hours = Sample.Points(fsdb, 1, 2, "ss_time_dec_hours");
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsCompetition/FsScoreFormula")).SetAttribute("final_glide_decelerator", "aatb"));
            double above_goal = Sample.Number(((XmlElement)WelviTro.FsFsdb.Fsdb.Load(fsdb).GetTask(1).SelectSingleNode("FsParticipants/FsParticipant[@id='2']/FsFlightData")).GetAttribute("altitude_above_goal_at_ess"));
            // A pilot 100 m above goal at ESS has 100/3600 ≈ 0.0278 h taken off the time.
            Assert.Equal(hours - above_goal / 3600, Sample.Points(Scored(fsdb, Gap2023), 1, 2, "ss_time_dec_hours"), 4); // 1 s a metre
        }

        [Fact]
        public void StoppedTaskScoresBonusDistanceOfPilotsStillFlying()
        {
            // Scores task 2, whose data this test reads.
            string fsdb = Scored(Sample.CheckedCopy(), Gap2023, 2);
            XmlElement ben = (XmlElement)WelviTro.FsFsdb.Fsdb.Load(fsdb).GetTask(2).SelectSingleNode("FsParticipants/FsParticipant[@id='2']/FsFlightData");
            // Ben had not landed by the deadline, so the scored distance goes beyond the distance
            // he flew.
            Assert.Equal("0", ben.GetAttribute("landed_before_deadline"));
            Assert.True(Sample.Points(fsdb, 2, 2, "distance") > Sample.Number(ben.GetAttribute("distance")));
            Assert.True(Sample.Number(ben.GetAttribute("distance")) > 0);
            Assert.Equal("1", Sample.Result(fsdb, 2, 1).GetAttribute("rank"));
        }

        [Fact]
        public void NobodyInGoalDevaluesTheDayInGap2013()
        {
            string fsdb = Sample.CheckedCopy();
            // Removing every finished_task attribute leaves nobody in goal.
            Sample.Edit(fsdb, d => { foreach (XmlElement xe in d.SelectNodes("//FsFlightData[@finished_task]")) xe.RemoveAttribute("finished_task"); });
            // Both formulas score the same file in turn, and each day quality is read before the
            // next scoring.
            double gap2014 = DayQuality(Scored(fsdb, "WelviTro.FsSf_GAP2014.Sf"), 1);
            double gap2013 = DayQuality(Scored(fsdb, "WelviTro.FsSf_GAP2013.Sf"), 1);
            Assert.Equal(0.8 * gap2014, gap2013, 5); // no_pilots_in_goal_factor of PG
        }

        [Fact]
        public void Pwc2009DevaluesTheDayOfALowWinnerScore()
        {
            const string pwc2009 = "WelviTro.FsSf_PWC2009.PWC2009ScoringFormula";
            string fsdb = Sample.CheckedCopy();
            Sample.Edit(fsdb, d => { XmlElement sf = (XmlElement)d.SelectSingleNode("//FsCompetition/FsScoreFormula"); sf.SetAttribute("nom_time", "5"); sf.SetAttribute("day_quality", "1"); });
            double winner = Sample.Points(Scored(fsdb, pwc2009), 1, 1); // a day quality set: the rule stays out
            // The factor below is only checked within this range. It is 0 at 200 and 1 at 700.
            Assert.InRange(winner, 200, 700);
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsCompetition/FsScoreFormula")).RemoveAttribute("day_quality"));
            // With a winner at 450, the factor is 250·750/250000 = 0.75, so the winner drops to
            // 337.5 when the day quality is left to the formula.
            double factor = (winner - 200) * (1200 - winner) / 250000;
            Assert.InRange(Sample.Points(Scored(fsdb, pwc2009), 1, 1), winner * factor - 0.5, winner * factor + 0.5);
            System.IO.StringWriter o = new System.IO.StringWriter();
            Assert.Equal(1, FsHost.Program.Run(new[] { Sample.Copy(), pwc2009, "score", "1" }, o)); // no tracklog checked: the failure stays one
            Assert.Contains("no pilots flying", o.ToString());
        }

        [Fact]
        public void Pwc2008DistanceExponentFallsWithTheGoalRatio()
        {
            string fsdb = Scored(Sample.CheckedCopy(), "WelviTro.FsSf_PWC2008.PwcScoringFormula");
            // Dan and Eve landed out: their distance points differ by the ratio of their distances to the power 1.5 - goal / (2 * pilots)
            double exponent = Math.Log(Sample.Points(fsdb, 1, 4, "distance_points") / Sample.Points(fsdb, 1, 5, "distance_points"))
                / Math.Log(Sample.Points(fsdb, 1, 4, "distance") / Sample.Points(fsdb, 1, 5, "distance"));
            Assert.Equal(1.5 - 2.0 / (2 * 6), exponent, 4); // 2 of the 6 pilots in goal
        }

        [Fact]
        public void Pwc2017GivesArrivalPointsByAltitudeWhereEssIsGoal()
        {
            const string pwc2017 = "WelviTro.FsSf_PWC2017.FormulaScorer";
            // Scored as it is in the sample, task 1 gives Anna no arrival points under this
            // formula.
            Assert.Equal(0, Sample.Points(Scored(Sample.CheckedCopy(), pwc2017), 1, 1, "arrival_points"));
            string fsdb = Sample.Copy();
            // Sets task 1's es attribute to 5 on an unchecked copy, so this formula checks the
            // tracklogs itself on the next line.
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsTask[@id='1']/FsTaskDefinition")).SetAttribute("es", "5"));
            // Checked returns the path, so the checking and the scoring chain on the same file.
            Scored(Sample.Checked(fsdb, 1, pwc2017), pwc2017);
            double anna = Sample.Points(fsdb, 1, 1, "arrival_points"), ben = Sample.Points(fsdb, 1, 2, "arrival_points");
            Assert.True(anna > ben && ben > 0, anna + " " + ben); // Anna arrived 200 m above goal, Ben 100 m
        }
    }
}
