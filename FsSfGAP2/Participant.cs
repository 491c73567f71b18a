using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;

namespace WelviTro.FsSfGAP2
{
    /// <summary>A pilot of the task being scored, read from the task's FsParticipant and its FsFlightData.</summary>
    public class Participant
    {
        public XmlElement Xe;
        public bool Flying;
        public bool Goal;
        public Time Started;
        public double LeadingCoefficient;
        public bool Landed_before_stop { get; set; }
        public double RealDistance { get; set; }
        public double Distance { get; set; }
        public int Altitude_above_goal_at_stop { get; set; }
        public double Altitude_above_goal_at_ESS { get; set; }
        public Fsdb.FsResult Result { get; } = new Fsdb.FsResult();

        /// <summary>Reached the end of the speed section with a valid start.</summary>
        public bool Ess { get { return Result.Started_ss != null && Result.Finished_ss != null; } }
    }

    /// <summary>The task's statistics, validities, weights and available points, written as FsTaskScoreParams.</summary>
    public class FsTaskScoreParams
    {
        public int no_of_pilots_in_competition, no_of_pilots_present, no_of_pilots_flying, no_of_pilots_reaching_es,
            no_of_pilots_reaching_goal, no_of_pilots_reaching_nom_dist, no_of_pilots_landed_before_stop;
        /// <summary>Times in hours, distances in km.</summary>
        public double best_time, worst_time, best_dist, task_distance, launch_to_ess_distance, sum_flown_distance;
        public double Launch_validity { get; set; }
        public double Distance_validity { get; set; }
        public double Time_validity { get; set; }
        public double Stop_validity { get; set; }
        public double Day_quality { get; set; }
        public double Distance_weight { get; set; }
        public double Time_weight { get; set; }
        public double Leading_weight { get; set; }
        public double Arrival_weight { get; set; }
        public double Departure_weight { get; set; }
        public double Available_points_distance { get; set; }
        public double Available_points_time { get; set; }
        public double Available_points_leading { get; set; }
        public double Available_points_arrival { get; set; }
        public double Available_points_departure { get; set; }
    }

    /// <summary>Distance points of one pilot: the linear part and the difficulty part, both fractions of the available points.</summary>
    public class DistancePoints
    {
        public double Points;

        public static DistancePoints Fractioned(double distance_relative, double score_percent, double available_points_distance)
        {
            return new DistancePoints { Points = (distance_relative + score_percent) * available_points_distance };
        }
    }
}
