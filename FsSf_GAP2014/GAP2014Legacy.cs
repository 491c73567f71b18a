/*
 * Implements the 2014 legacy scoring rules on top of the 2015 legacy engine, together with the
 * parameter set that feeds them. GAP2014Legacy overrides single steps: launch validity, stop
 * validity, the time-validity reference pilot, the no-goal day-quality reduction, leading
 * calculation and stopped-task bonus distance. It reads its extra settings by casting the given
 * ScoreFormulaParameter to GAP2014LegacyScoringFormulaParameter, so those casts fail for any other
 * parameter type. The parameter class sets defaults, overrides them from the score-formula XML in
 * Init, and writes them back to the cloned element in Store.
 */
using System;
using System.Linq;
using WelviTro.FsSfGAP2;
using WelviTro.FsUtil;
using WelviTro.FsSf_GAP2015;
using System.Windows.Forms;
using WelviTro.FsFsdb;

namespace WelviTro.FsSf_GAP2014
{
    public class GAP2014Legacy : GAP2015Legacy
    {

        public GAP2014Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2014LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
            _allow_goal_if_ess_in_stopped_task = false;
        }

        public override ILeadingCalculator GetLeadingCalculator()
        {
            // Created on first use and returned unchanged on every later call.
            if (_leadingCalculator == null)
            {
                _leadingCalculator = new FsSfGAP2.LeadingCalculator.LeadingCalculatorClassic();
            }
            return _leadingCalculator;
        }

        protected override double CalcLaunchValidity(int no_of_pilots_flying, int no_of_pilots_present, ScoreFormulaParameter sfg)
        {

            // f is the ratio of pilots flying to pilots present, capped at 1. For example, 45 of
            // 50 gives f = 0.9, so v = 0.0252 + 2.36277 - 1.417176 ≈ 0.971.
            double f = Math.Min(1d, (double)no_of_pilots_flying / (double)no_of_pilots_present);
            double v = 0.028 * f + 2.917 * Math.Pow(f, 2) - 1.944 * Math.Pow(f, 3);
            // The clamp matters at the top end: f = 1 gives 0.028 + 2.917 - 1.944 = 1.001, which
            // is cut back to 1.
            return Math.Max(0, Math.Min(1, v));
        }

        protected override double CalcStopValidity(ScoreFormulaParameter sfg, Time last_ss_start, Time stop_time, double best_dist, double launch_to_ess_dist, double avg_distance, double stdev_distance, int no_of_pilots_landed_before_stop, int no_of_pilots_flying, int no_of_pilots_reaching_goal, bool stopped)
        {
            // Only the stopped state and goal count are used; the time and distance arguments are
            // ignored. The result is 1 unless the task was stopped with nobody in goal, in which
            // case it is the stopped factor, for example 0.7 with the paragliding defaults.
            double v = 1.0;
            if (no_of_pilots_reaching_goal == 0 && stopped)
            {
                v = (double)((GAP2014LegacyScoringFormulaParameter)sfg).Task_stopped_factor;
            }
            return v;
        }

        protected override int getReferenceOffsetForTimeValidity()
        {
            // Converts the 1-based pilot number into a 0-based offset, so the default of 1 gives
            // offset 0.
            return ((GAP2014LegacyScoringFormulaParameter)_scoreFormulaParameter).Time_validity_based_on_pilot_no - 1;
        }

        protected override double AdjustDayQualityIfNoPilotsInGoal(double day_quality, ScoreFormulaParameter sfg)
        {
            // Scales day quality by the stored fraction; with the paragliding default, 0.9 becomes
            // 0.9 × 0.8 = 0.72.
            return day_quality * (double)((GAP2014LegacyScoringFormulaParameter)sfg).No_pilots_in_goal_factor;
        }

        public override int GetForcedScoreBackTime(bool is_pg_comp, ListBox.ObjectCollection start_gates)
        {
            return 0;
        }

        protected override void CalculateBonusDistance(FsTaskDefinition task_definition, System.Xml.XmlElement xe_pfd, FsSfGAP2.Participant p)
        {
            // Reset on every call so a value left from earlier processing of this participant does
            // not carry over.
            p.Landed_before_stop = false;

            // Only the exact value "1" counts as landed. Any other value, including a missing
            // attribute (which GetAttribute returns as an empty string), is handled as still
            // flying.
            if (xe_pfd.GetAttribute("landed_before_deadline") != "1")
            {
                double bonus_d;
                if (Util.ParseDouble(xe_pfd.GetAttribute("bonus_last_tracklog_point_distance"), out bonus_d))
                {
                    // The bonus distance replaces Distance only when it is larger than
                    // RealDistance. For example, a real distance of 42.0 with a bonus of 45.3
                    // gives 45.3; otherwise Distance is left unchanged.
                    if (bonus_d > p.RealDistance)
                        p.Distance = bonus_d;

                    short alt;
                    // Altitude is read only when the bonus distance parsed. If either parse fails,
                    // Altitude_above_goal_at_stop keeps its earlier value.
                    if (Util.ParseShort(xe_pfd.GetAttribute("last_tracklog_point_alt"), out alt))
                    {
                        p.Altitude_above_goal_at_stop = alt;
                    }
                }
            }
            else
            {
                p.Landed_before_stop = true;
            }
        }
    }


    public class GAP2014LegacyScoringFormulaParameter : GAP2015LegacyScoringFormulaParameter
    {

        /// <summary>
        /// Both factors are held as fractions from 0 to 1 and multiply the results of stop validity
        /// and day quality.
        /// </summary>
        private decimal _task_stopped_factor;
        private decimal _no_pilots_in_goal_factor;
        /// <summary>
        /// Holds a 1-based pilot number; getReferenceOffsetForTimeValidity subtracts 1 from it.
        /// </summary>
        private int _time_validity_based_on_pilot_no;


        public GAP2014LegacyScoringFormulaParameter(System.Xml.XmlElement xe_t, bool is_pg_comp = true)
            : base(xe_t, is_pg_comp)
        {
        }

        protected override void InitDefaults()
        {
            base.InitDefaults();
            // Paragliding defaults are 0.7, 0.8 and bonus glide ratio 2. Otherwise both factors
            // are 1, which leaves results unscaled, and Bonus_GR is 0.
            if (this._is_pg_comp)
            {
                this._task_stopped_factor = 0.7m;
                this._no_pilots_in_goal_factor = 0.8m;
                this.Bonus_GR = 2;
            }
            else
            {
                this._task_stopped_factor = 1;
                this._no_pilots_in_goal_factor = 1;
                this.Bonus_GR = 0;
            }
            this._time_validity_based_on_pilot_no = 1;
            this.Use_arrival_position_points = true;
            this.Use_difficulty_for_distance_points = true;
            this.Use_semi_circle_control_zone_for_goal_line = false;
            this.Nom_launch = 1;
            this.Use_CESS = false;
            this.ESS_incline_ratio = 0;
            this.AATB_factor = 0;
            this.Score_back_time = 0;
        }

        protected override void Init()
        {
            base.Init();
            // Without a formula element, the values set by InitDefaults stay in place.
            if (_xe_FsScoreFormulas == null) { return; }

            double d = 0;
            int i = 0;

            if (Util.ParseDouble(GetScoreFormulaAttribute(_xe_FsScoreFormulas, "task_stopped_factor"), out d))
            {
                _task_stopped_factor = (decimal)d;
                // Values above 1 are treated as percent, so 70 becomes 0.7. A value of 1 or less
                // is kept as is, so 1 means 100%.
                if (_task_stopped_factor > 1) { _task_stopped_factor /= 100; }
            }

            if (Util.ParseDouble(GetScoreFormulaAttribute(_xe_FsScoreFormulas, "no_pilots_in_goal_factor"), out d))
            {
                _no_pilots_in_goal_factor = (decimal)d;
                if (_no_pilots_in_goal_factor > 1) { _no_pilots_in_goal_factor /= 100; }
            }

            if (Util.ParseInt(GetScoreFormulaAttribute(_xe_FsScoreFormulas, "time_validity_based_on_pilot_no"), out i))
            {
                _time_validity_based_on_pilot_no = i;
            }
        }

        public override void Store()
        {
            base.Store();
            // The factors are written as fractions, and since values of 1 or less are not
            // rescaled, reloading through Init reads them back unchanged.
            this._xe_sf_clone.SetAttribute("task_stopped_factor", this._task_stopped_factor.ToString(ScoreFormulaParameter.NFI));
            this._xe_sf_clone.SetAttribute("no_pilots_in_goal_factor", this._no_pilots_in_goal_factor.ToString(ScoreFormulaParameter.NFI));
            this._xe_sf_clone.SetAttribute("time_validity_based_on_pilot_no", this._time_validity_based_on_pilot_no.ToString(ScoreFormulaParameter.NFI));
        }

        public decimal Task_stopped_factor
        {
            get
            {
                return this._task_stopped_factor;
            }
            set
            {
                this._task_stopped_factor = value;
                // Applies the same percent rule as Init, so the dialog can pass 70 and get 0.7
                // stored.
                if (this._task_stopped_factor > 1)
                {
                    this._task_stopped_factor /= 100;
                }
            }
        }

        public decimal No_pilots_in_goal_factor
        {
            get
            {
                return this._no_pilots_in_goal_factor;
            }

            set
            {
                this._no_pilots_in_goal_factor = value;
                if (this._no_pilots_in_goal_factor > 1)
                {
                    this._no_pilots_in_goal_factor /= 100;
                }
            }
        }


        public int Time_validity_based_on_pilot_no
        {

            get
            {
                return this._time_validity_based_on_pilot_no;
            }

            set
            {
                this._time_validity_based_on_pilot_no = value;
            }
        }
    }


}
