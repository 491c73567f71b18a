/*
 * Changes the 2019 legacy scoring for PWC 2017 in three places: points available per component,
 * arrival points computed from altitude above goal at ESS, and switching those arrival points on
 * only when the end of speed section is the last turnpoint. The matching parameter class reads and
 * writes the use_arrival_altitude_points flag in the formula XML. It also folds that flag into
 * Use_arrival_points.
 */
using System;
using System.Xml;
using WelviTro.FsFsdb;
using static WelviTro.FsSfGAP2.Gap;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_PWC2019;
using WelviTro.FsUtil;

namespace WelviTro.FsSf_PWC2017
{
    public class PWC2017Legacy : PWC2019Legacy
    {
        public PWC2017Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, PWC2017LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }

        protected override void CalculateArrivalPoints(ref Task t, ref FsTaskScoreParams sp, ScoreFormulaParameter sfg, Participant[] ps)
        {
            // When no arrival points are available, every participant's arrival points are set to
            // 0. Otherwise only participants with a positive altitude above goal at ESS get a
            // value set here.
            if (sp.Available_points_arrival > 0)
            {
                foreach (Participant p in ps)
                {
                    if (p.Altitude_above_goal_at_ESS > 0)
                    {
                        double a = 6d; // constant in PWC 2017
                        double alt_max = 1500d; // constant in PWC2017
                        // coefficient = 6 * sqrt(1500), about 232.4. c scales the curve so that an
                        // altitude of 1500 earns exactly the available arrival points.
                        double coefficient = a * Math.Sqrt(alt_max);
                        double c = sp.Available_points_arrival / AltitudeArrivalPointsFormula(alt_max, coefficient);
                        // Example: at altitude 232.4 the curve gives 1 - 1/e, about 0.632, so with
                        // 100 available points the pilot gets about 63.3. At 1500 the curve is
                        // about 0.9984 and c is about 100.16, which gives 100.
                        p.Result.Arrival_points = c * AltitudeArrivalPointsFormula(p.Altitude_above_goal_at_ESS, (coefficient));
                    }
                }
            }
            else
            {
                foreach (Participant p in ps)
                {
                    p.Result.Arrival_points = 0;
                }
            }
        }

        private static double AltitudeArrivalPointsFormula(double altitude, double coefficient)
        {
            // Rises from 0 at altitude 0 toward 1, so each added unit of altitude is worth less
            // than the one before.
            return 1 - 1 / Math.Pow(Math.E, (altitude / coefficient));
        }

        protected override void cb_modScoreFormulaParameters(ref ScoreFormulaParameter sfg, ref FsTaskDefinition task_definition)
        {
            // An ESS number equal to the turnpoint count means ESS is the final turnpoint. Only
            // then are altitude arrival points switched on; in every other case they are switched
            // off.
            if (task_definition.EsTpNo == task_definition.Turnpoints.Count) // if goal
            {
                ((PWC2017LegacyScoringFormulaParameter)sfg).Use_arrival_altitude_points = true;
            }
            else
            {
                ((PWC2017LegacyScoringFormulaParameter)sfg).Use_arrival_altitude_points = false;
            }
        }

        protected override FsTaskScoreParams CalculateAvailablePoints(FsTaskScoreParams sp)
        {
            sp.Available_points_distance = Math.Round(1000d * sp.Day_quality * sp.Distance_weight, 1);
            sp.Available_points_arrival = Math.Round(1000d * sp.Day_quality * sp.Arrival_weight, 1);
            sp.Available_points_departure = Math.Round(1000d * sp.Day_quality * sp.Departure_weight, 1);
            sp.Available_points_leading = Math.Round(1000d * sp.Day_quality * sp.Leading_weight, 1);
            // Time points take whatever remains after the other rounded components, so the
            // components always add up to the rounded total. Example: day quality 0.8 with weights
            // distance 0.5, arrival 0.1, departure 0 and leading 0.15 gives 400, 80, 0 and 120,
            // leaving time 800 - 600 = 200.
            sp.Available_points_time = Math.Round(1000d * sp.Day_quality, 1) - sp.Available_points_distance - sp.Available_points_arrival - sp.Available_points_departure - sp.Available_points_leading;
            return sp;
        }
    }

    public class PWC2017LegacyScoringFormulaParameter : PWC2019LegacyScoringFormulaParameter
			{
				public PWC2017LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true) : base(xe_t, is_pg_comp)
				{
				}

				protected override void InitDefaults()
				{
					base.InitDefaults();
					// default settings for score formula, if not found in FSDB
					Use_arrival_altitude_points = false;
				}

				protected override void Init()
				{
					base.Init();
					bool b;
					// If the attribute is missing or cannot be parsed as a bool, the flag falls
					// back to false.
					if (Util.ParseBool(GetScoreFormulaAttribute(_xe_FsScoreFormulas, "use_arrival_altitude_points"),  out b)) { _use_arrival_altitude_points = b; } else { _use_arrival_altitude_points = false; }
				}

				public override void Store()
				{
					base.Store();
					// Stored on the clone as "1" or "0", after whatever the base Store writes.
					_xe_sf_clone.SetAttribute("use_arrival_altitude_points", _use_arrival_altitude_points ? "1" : "0");
				}

				public bool Use_arrival_altitude_points
				{
					get { return _use_arrival_altitude_points; }
					set { _use_arrival_altitude_points = value; }
				}

				public override bool Use_arrival_points
				{
					// Arrival points count as in use when either the inherited setting or the
					// altitude flag is on. There is no setter here, so the flag is changed through
					// Use_arrival_altitude_points.
					get { return base.Use_arrival_points || _use_arrival_altitude_points; }
				}
			}
}
