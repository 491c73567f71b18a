/*
 * Tests the track check of the scoring plug-ins. Most tests copy the sample .fsdb, edit one
 * attribute in that file, run the host's check for one task and participant through FlightData,
 * and compare the FsFlightData attributes written back. Edits stay in the copied file, so each
 * later run in a test sees every earlier edit. One test calls ISf.CheckTracklog on an in-memory
 * document instead. The last test runs the leading calculators directly on a short list of
 * samples.
 */
using System.IO;
using System.Linq;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2.LeadingCalculator;
using WelviTro.IfSfInterface;
using Xunit;

namespace Tests
{
    public class CheckTests
    {
        /// <summary>
        /// Full type name of the plug-in class that the host and Sample.Plugin load; some tests
        /// pass another name to compare formulas on the same file.
        /// </summary>
        const string Gap2023 = "WelviTro.FsSf_GAP2023.Gap2023ScoringFormula";

        /// <summary>
        /// Runs the host's check on the file, then loads the file again, so the returned element
        /// holds what that run wrote. It is null if the participant has no FsFlightData in that
        /// task.
        /// </summary>
        static XmlElement FlightData(string fsdb, int task, int pid, string plugin = Gap2023)
        {
            Sample.Host(fsdb, plugin, "check", task.ToString(), pid.ToString());
            return (XmlElement)Fsdb.Load(fsdb).GetTask(task).SelectSingleNode("FsParticipants/FsParticipant[@id='" + pid + "']/FsFlightData");
        }

        /// <summary>
        /// Sets an attribute of the competition's FsScoreFormula in the file itself, so it takes
        /// effect on the next FlightData run and stays for the rest of the test.
        /// </summary>
        static void SetFormula(string fsdb, string name, string value)
        {
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsCompetition/FsScoreFormula")).SetAttribute(name, value));
        }

        [Fact]
        public void CheckWritesTheFlightDataThroughISf()
        {
            Fsdb fsdb = Fsdb.Load(Sample.Copy());
            XmlElement xe_task = fsdb.GetTask(1);
            ISf sf = Sample.Plugin(fsdb, Gap2023);
            // The assertions below read xe_task without reloading anything, so they expect
            // CheckTracklog to write into the document it was given.
            Assert.True(sf.CheckTracklog(1, fsdb, new FsTaskDefinition((XmlElement)xe_task.SelectSingleNode("FsTaskDefinition")), new FsTaskState((XmlElement)xe_task.SelectSingleNode("FsTaskState")), 1, "checked"));
            XmlElement pfd = (XmlElement)xe_task.SelectSingleNode("FsParticipants/FsParticipant[@id='1']/FsFlightData");
            // Equal distances mean the flown distance is the whole task.
            Assert.Equal(pfd.GetAttribute("task_distance"), pfd.GetAttribute("distance"));
            Assert.InRange(Sample.Number(pfd.GetAttribute("task_distance")), 24, 26.5);
            // StartsWith compares only the date and time, so the offset the plug-in writes is not
            // checked.
            Assert.StartsWith("2026-07-15T12:03:00", pfd.GetAttribute("started_ss"));
            Assert.StartsWith("2026-07-15T13:09:00", pfd.GetAttribute("finished_ss"));
            Assert.StartsWith("2026-07-15T13:15:00", pfd.GetAttribute("finished_task"));
            Assert.True(Sample.Number(pfd.GetAttribute("leading_coefficient")) > 0);
            Assert.Equal("checked", pfd.GetAttribute("participant_note"));
        }

        [Fact]
        public void MissingTracklogOrNoFixInTheTaskTimeWritesNothing()
        {
            string fsdb = Sample.Copy();
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsTask[@id='1']//FsParticipant[@id='1']/FsFlightData")).SetAttribute("tracklog_file", "none.igc"));
            Assert.Equal(1, FsHost.Program.Run(new[] { fsdb, Gap2023, "check", "1", "1" }, new StringWriter()));
            // Opening the start gate at 14:00 +02:00 on the next day leaves pilot 2 no fix after
            // the start.
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsTask[@id='1']//FsStartGate")).SetAttribute("open", "2026-07-16T14:00:00+02:00"));
            Assert.Equal(1, FsHost.Program.Run(new[] { fsdb, Gap2023, "check", "1", "2" }, new StringWriter()));
            // At most one attribute may remain on pilot 2's flight data, so the failed check wrote
            // nothing to it.
            Assert.False(Fsdb.Load(fsdb).GetTask(1).SelectSingleNode("FsParticipants/FsParticipant[@id='2']/FsFlightData").Attributes.Count > 1);
        }

        [Fact]
        public void GoalLineWithOrWithoutSemicircleAndGoalCylinder()
        {
            // Goal moved 280 m south and 390 m west of Anna's goal fix: she crosses the line but never enters the semicircle.
            string fsdb = Sample.Copy();
            // //FsTurnpoint[5] matches the fifth turnpoint of every task in the file, not only of
            // task 1.
            Sample.Edit(fsdb, d => { foreach (XmlElement tp in d.SelectNodes("//FsTurnpoint[5]")) { tp.SetAttribute("lat", "46.0975"); tp.SetAttribute("lon", "8.195"); } });
            Assert.Equal("", FlightData(fsdb, 1, 1).GetAttribute("finished_task"));
            SetFormula(fsdb, "use_semi_circle_control_zone_for_goal_line", "0");
            // The setting stays off for the next run, so there only the goal cylinder decides.
            Assert.NotEqual("", FlightData(fsdb, 1, 1).GetAttribute("finished_task"));
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsTask[@id='1']/FsTaskDefinition")).SetAttribute("goal", "CIRCLE"));
            Assert.Equal("", FlightData(fsdb, 1, 1).GetAttribute("finished_task"));
        }

        [Fact]
        public void StoppedTaskFieldsAndGoalAfterEss()
        {
            string fsdb = Sample.Copy();
            XmlElement ben = FlightData(fsdb, 2, 2), eve = FlightData(fsdb, 2, 5);
            Assert.Equal("0", ben.GetAttribute("landed_before_deadline"));
            Assert.Equal("1", eve.GetAttribute("landed_before_deadline"));
            int above_goal = int.Parse(ben.GetAttribute("last_tracklog_point_alt"));
            // The bonus distance adds the height above goal times 4, over 1000: 500 m above goal
            // gives 500 * 4 / 1000 = 2 on top of the last point's distance, compared to 5
            // decimals.
            Assert.Equal(Sample.Number(ben.GetAttribute("last_tracklog_point_distance")) + above_goal * 4 / 1000.0, Sample.Number(ben.GetAttribute("bonus_last_tracklog_point_distance")), 5);
            // Stopped at 13:12 (UTC): Anna reached ESS at 13:09, goal at 13:15.
            Sample.Edit(fsdb, d => { XmlElement ts = (XmlElement)d.SelectSingleNode("//FsTask[@id='2']/FsTaskState"); ts.SetAttribute("stop_time", "2026-07-15T15:12:00+02:00"); ts.SetAttribute("score_back_time", "0"); });
            Assert.NotEqual("", FlightData(fsdb, 2, 1).GetAttribute("finished_task"));
            // On the same stopped task, GAP2023 still scores Anna's goal reached after the stop,
            // because she reached ESS before it; GAP2013 does not.
            Assert.Equal("", FlightData(fsdb, 2, 1, "WelviTro.FsSf_GAP2013.Sf").GetAttribute("finished_task"));
        }

        [Fact]
        public void ConicalEssIsReachedEarlierFromHigh()
        {
            string fsdb = Sample.Copy();
            string cylinder = FlightData(fsdb, 1, 1).GetAttribute("finished_ss");
            SetFormula(fsdb, "final_glide_decelerator", "cess");
            // Both values are timestamps in the same format from the same flight, so an ordinal
            // comparison orders them by time.
            Assert.True(string.CompareOrdinal(FlightData(fsdb, 1, 1).GetAttribute("finished_ss"), cylinder) < 0);
        }

        [Fact]
        public void NoFixInTheFirstTurnpointCountsOnlyWhereIgnored()
        {
            string fsdb = Sample.Copy();
            // Moves task 1's first turnpoint south, so pilot 1 has no fix inside it.
            Sample.Edit(fsdb, d => ((XmlElement)d.SelectSingleNode("//FsTask[@id='1']//FsTurnpoint[1]")).SetAttribute("lat", "45.95"));
            Assert.Equal("0", FlightData(fsdb, 1, 1).GetAttribute("distance"));
            // This setting belongs to the competition, not to the formula, so it is set on
            // FsCompetition.
            Sample.Edit(fsdb, d => d.DocumentElement["FsCompetition"].SetAttribute("ignore_missing_tracklogpoints_inside_first_turnpoint", "1"));
            Assert.NotEqual("", FlightData(fsdb, 1, 1).GetAttribute("finished_task"));
        }

        [Fact]
        public void AltitudesAsTheScoringAltitudeSays()
        {
            string fsdb = Sample.Copy();
            int gps = int.Parse(FlightData(fsdb, 1, 2).GetAttribute("altitude_above_goal_at_ess"));
            SetFormula(fsdb, "scoring_altitude", "QNH");
            Assert.Equal(gps - 30, int.Parse(FlightData(fsdb, 1, 2).GetAttribute("altitude_above_goal_at_ess"))); // the sample's pressure altitude is 30 m lower
        }

        [Fact]
        public void LandingIsWhereThePilotStaysStillOrTheLastFix()
        {
            string fsdb = Sample.Copy();
            // 13:20 is where the pilot stays still; the legacy detection takes the last fix
            // instead, at 13:25.
            Assert.StartsWith("2026-07-15T13:20:00", FlightData(fsdb, 1, 1).GetAttribute("landed"));
            Sample.Edit(fsdb, d => d.DocumentElement["FsCompetition"].SetAttribute("use_legacy_landing_detection", "1"));
            Assert.StartsWith("2026-07-15T13:25:00", FlightData(fsdb, 1, 1).GetAttribute("landed"));
        }

        [Fact]
        public void FilterDropsAnImpossibleJumpFromTheTimeDistanceGraph()
        {
            string fsdb = Sample.Copy();
            Sample.Edit(fsdb, d => d.DocumentElement["FsCompetition"].SetAttribute("write_time_distance_graph_to_file", "1"));
            // Both runs write the graph to the same file next to the .fsdb, so it is read again
            // after each run.
            string graph = Path.Combine(Path.GetDirectoryName(fsdb), "task1_pilot4_time_distance.json");
            FlightData(fsdb, 1, 4);
            string filtered = File.ReadAllText(graph);
            Sample.Edit(fsdb, d => d.DocumentElement["FsCompetition"].SetAttribute("use_tracklog_filter", "0"));
            FlightData(fsdb, 1, 4);
            string unfiltered = File.ReadAllText(graph);
            // Split gives one more part than there are '{' characters, so the unfiltered graph
            // holds exactly one more object: the fix the filter dropped.
            Assert.Equal(filtered.Split('{').Length + 1, unfiltered.Split('{').Length);
        }

        [Fact]
        public void LeadingCalculatorsWeighTheDistanceLeftDifferently()
        {
            // Four samples at times 0 to 3 with distances 10, 5, 8 and 0; the 8 rises again after
            // the 5.
            double[][] samples = { new[] { 0d, 10 }, new[] { 1d, 5 }, new[] { 2d, 8 }, new[] { 3d, 0 } };
            // With a null element only the defaults apply, and the three flags the calculators
            // read are set explicitly.
            ScoreFormulaParameter sfg = new ScoreFormulaParameter(null, 0, true) { Use_distance_squared_for_LC = true, Use_PWCA2019_for_LC = false, Use_leading_time_ratio = false };
            // Classic sums the distances: 10 + 5 + 8 = 23.
            Assert.Equal(10 + 5 + 8, new LeadingCalculatorClassic().LeadingCoefficient(samples, sfg));
            // With squaring: 100 + 25 + 64 = 189.
            Assert.Equal(100 + 25 + 64, new LeadingCalculatorPwc2012().LeadingCoefficient(samples, sfg));
            sfg.Use_PWCA2019_for_LC = true; // only progress counts
            // The third sample's 8 is replaced by the best so far, 5, giving 100 + 25 + 25 = 150.
            Assert.Equal(100 + 25 + 25, new LeadingCalculatorPwc2012().LeadingCoefficient(samples, sfg));
            sfg.Use_leading_time_ratio = true; // per km of the speed section
            // Divided by the first distance, 10: 150 / 10 = 15.
            Assert.Equal(15, new LeadingCalculatorPwc2012().LeadingCoefficient(samples, sfg));
            sfg.Use_distance_squared_for_LC = false;
            // Unsquared: (10 + 5 + 5) / 10 = 2.
            Assert.Equal(2, new LeadingCalculatorPwc2012().LeadingCoefficient(samples, sfg));
        }
    }
}
