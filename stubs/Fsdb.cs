// Stand-in for the FS host's FsFsdb library: the .fsdb competition file (XML), its task definition and
// state, team definitions, IGC tracklogs and the per-pilot result.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using WelviTro.FsUtil;

namespace WelviTro.FsFsdb
{
    public class Fsdb
    {
        public XmlDocument Doc = new XmlDocument();
        public string FileName;

        public static Fsdb Load(string file_name)
        {
            Fsdb fsdb = new Fsdb { FileName = Path.GetFullPath(file_name) };
            fsdb.Doc.Load(fsdb.FileName);
            return fsdb;
        }

        public void Save() { Doc.Save(FileName); }

        public XmlElement Competition { get { return (XmlElement)Doc.SelectSingleNode("/Fs/FsCompetition"); } }
        public XmlElement ScoreFormula { get { return (XmlElement)Competition.SelectSingleNode("FsScoreFormula"); } }
        public bool IsPgComp { get { return IsPg(Doc); } }
        public int FaiSanctioning { get { Util.ParseInt(Competition.GetAttribute("fai_sanctioning"), out int i); return i; } }

        /// <summary>True unless the competition of the document says discipline="hg".</summary>
        public static bool IsPg(XmlDocument doc)
        {
            return (doc?.SelectSingleNode("/Fs/FsCompetition/@discipline")?.Value ?? "pg") != "hg";
        }

        public XmlElement GetTask(int task_id)
        {
            return (XmlElement)Competition.SelectSingleNode("FsTasks/FsTask[@id='" + task_id + "']");
        }

        public XmlElement GetParticipant(int id)
        {
            return (XmlElement)Competition.SelectSingleNode("FsParticipants/FsParticipant[@id='" + id + "']");
        }

        /// <summary>The list element for a result list, made anew under FsCompetition/FsResultLists.</summary>
        public XmlElement NewResultList(string resultId, string type)
        {
            XmlElement lists = (XmlElement)Competition.SelectSingleNode("FsResultLists") ?? (XmlElement)Competition.AppendChild(Doc.CreateElement("FsResultLists"));
            XmlNode old = lists.SelectSingleNode("FsResultList[@id='" + resultId + "']");
            if (old != null) lists.RemoveChild(old);
            XmlElement xe = (XmlElement)lists.AppendChild(Doc.CreateElement("FsResultList"));
            xe.SetAttribute("id", resultId);
            xe.SetAttribute("type", type);
            return xe;
        }

        public class Fix
        {
            public Time Time;
            public double Lat, Lon;
            public int AltBaro, AltGps;
        }

        /// <summary>The B records of an IGC file (path relative to the .fsdb); null if the file is missing.</summary>
        public List<Fix> ReadTracklog(string igc_file)
        {
            string path = Path.Combine(Path.GetDirectoryName(FileName), igc_file ?? "");
            if (string.IsNullOrEmpty(igc_file) || !File.Exists(path)) return null;
            DateTime date = DateTime.MinValue;
            List<Fix> fixes = new List<Fix>();
            foreach (string l in File.ReadAllLines(path))
            {
                if (l.StartsWith("HFDTE"))
                {
                    string d = new string(l.Substring(5).Where(char.IsDigit).Take(6).ToArray());
                    date = DateTime.ParseExact(d, "ddMMyy", CultureInfo.InvariantCulture);
                }
                else if (l.StartsWith("B") && l.Length >= 35)
                {
                    Time t = new Time(new DateTimeOffset(date.Add(TimeSpan.ParseExact(l.Substring(1, 6), "hhmmss", CultureInfo.InvariantCulture)), TimeSpan.Zero));
                    if (fixes.Count > 0 && t.CompareTo(fixes[fixes.Count - 1].Time) < 0) { date = date.AddDays(1); t = t.AddSeconds(86400); }
                    double lat = int.Parse(l.Substring(7, 2)) + int.Parse(l.Substring(9, 5)) / 60000.0;
                    double lon = int.Parse(l.Substring(15, 3)) + int.Parse(l.Substring(18, 5)) / 60000.0;
                    fixes.Add(new Fix
                    {
                        Time = t,
                        Lat = l[14] == 'S' ? -lat : lat,
                        Lon = l[23] == 'W' ? -lon : lon,
                        AltBaro = int.Parse(l.Substring(25, 5)),
                        AltGps = int.Parse(l.Substring(30, 5)),
                    });
                }
            }
            return fixes;
        }

        /// <summary>The task's start gates, ordered.</summary>
        public static Time[] StartGates(XmlElement xe_task)
        {
            List<Time> gates = new List<Time>();
            foreach (XmlAttribute xa in xe_task.SelectNodes("FsTaskDefinition/FsStartGate/@open"))
                if (Time.ParseTime(xa.Value, false, out Time t)) gates.Add(t);
            gates.Sort();
            return gates.ToArray();
        }

        /// <summary>
        /// As GAP: the speed section counts from the last gate opened before the pilot's start (from the start
        /// itself without gates). A start before the first gate jumps the gun: it counts from the first gate where
        /// jump_the_gun_factor allows it, and is no valid start otherwise. The end is kept.
        /// </summary>
        public static void GetCalculatedSsAndEs(Time started_ss, Time finished_ss, Time[] start_gates, int jump_the_gun_factor, out Time calculated_ss, out Time calculated_es)
        {
            calculated_es = finished_ss;
            calculated_ss = started_ss;
            if (started_ss == null || start_gates == null || start_gates.Length == 0) return;
            calculated_ss = start_gates.LastOrDefault(g => g.CompareTo(started_ss) <= 0);
            if (calculated_ss == null && jump_the_gun_factor > 0) calculated_ss = start_gates[0];
        }

        public class FsResult
        {
            public int id;
            public int Rank { get; set; }
            public double Points { get { return (Distance_points + Time_points + Leading_points + Arrival_points + Departure_points) * (1 - Penalty) - Penalty_points; } }
            public double Distance { get; set; }
            public double Distance_points { get; set; }
            public double Time_points { get; set; }
            public double Leading_points { get; set; }
            public double Arrival_points { get; set; }
            public double Departure_points { get; set; }
            public double Penalty { get; set; }
            public double Penalty_points { get; set; }
            public string Penalty_reason { get; set; }
            public Time Started_ss { get; set; }
            public Time Finished_ss { get; set; }
            public TimeSpan Ss_Time { get { return Started_ss == null || Finished_ss == null ? TimeSpan.Zero : Finished_ss.Value - Started_ss.Value; } }
            public double Ss_Time_Dec_Hours { get { return Ss_Time.TotalHours; } }

            /// <summary>Best first; equal points by id.</summary>
            public class ComparePoints : IComparer<FsResult>
            {
                public int Compare(FsResult a, FsResult b)
                {
                    int c = b.Points.CompareTo(a.Points);
                    return c != 0 ? c : a.id.CompareTo(b.id);
                }
            }
        }
    }

    public class FsTaskDefinition
    {
        public class Turnpoint
        {
            public double Lat, Lon, Radius, Altitude;
        }

        public List<Turnpoint> Turnpoints = new List<Turnpoint>();
        public int SsTpNo, EsTpNo;
        public bool GoalIsLine;
        /// <summary>True where the speed section starts by entering the SSS cylinder (sss="ENTER"), else by leaving it.</summary>
        public bool SsEnter;
        public Time[] StartGates;
        public Time Deadline;

        public FsTaskDefinition(XmlElement xe_td)
        {
            foreach (XmlElement xe in xe_td.SelectNodes("FsTurnpoint"))
            {
                Util.ParseDouble(xe.GetAttribute("lat"), out double lat);
                Util.ParseDouble(xe.GetAttribute("lon"), out double lon);
                Util.ParseDouble(xe.GetAttribute("radius"), out double r);
                Util.ParseDouble(xe.GetAttribute("altitude"), out double alt);
                Turnpoints.Add(new Turnpoint { Lat = lat, Lon = lon, Radius = r, Altitude = alt });
            }
            if (!Util.ParseInt(xe_td.GetAttribute("ss"), out SsTpNo)) SsTpNo = 1;
            if (!Util.ParseInt(xe_td.GetAttribute("es"), out EsTpNo)) EsTpNo = Turnpoints.Count;
            GoalIsLine = xe_td.GetAttribute("goal") == "LINE";
            SsEnter = xe_td.GetAttribute("sss") == "ENTER";
            StartGates = Fsdb.StartGates((XmlElement)xe_td.ParentNode);
            Time.ParseTime(xe_td.GetAttribute("deadline"), true, out Deadline);
        }
    }

    public class FsTaskState
    {
        public string State;
        public Time StopTime;
        public int ScoreBackTime;

        public FsTaskState(XmlElement xe_ts)
        {
            State = xe_ts?.GetAttribute("task_state") ?? "";
            if (State == "") State = "REGULAR";
            Time.ParseTime(xe_ts?.GetAttribute("stop_time"), true, out StopTime);
            Util.ParseInt(xe_ts?.GetAttribute("score_back_time"), out ScoreBackTime);
        }

        public bool IsStopped { get { return State == "STOPPED"; } }

        /// <summary>The time up to which a stopped task is scored: the stop less the score-back time (minutes).</summary>
        public Time ScoredUntil { get { return IsStopped && StopTime != null ? StopTime.AddSeconds(-60 * ScoreBackTime) : null; } }
    }

    public class CompTeamDefinition
    {
        /// <summary>The participant attribute that names a pilot's team.</summary>
        public string Attribute = "team";
        /// <summary>How many of a team's best pilots count.</summary>
        public int PilotsToCount = 2;
        /// <summary>A team with fewer pilots than this is not ranked.</summary>
        public int TeamSize = 1;
    }
}
