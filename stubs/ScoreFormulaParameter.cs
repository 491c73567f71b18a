// Stand-in for the FS host's FsFsdb.ScoreFormulaParameter: every scoring parameter the plug-ins use, with the
// defaults of the current GAP, read from the FsScoreFormula element and stored back into it.
using System;
using System.Globalization;
using System.Reflection;
using System.Xml;
using WelviTro.FsUtil;

namespace WelviTro.FsFsdb
{
    public class ScoreFormulaParameter
    {
        public static NumberFormatInfo NFI = CultureInfo.InvariantCulture.NumberFormat;
        public static readonly string FGD_NOT_SET = "";

        public enum LC_calculation { PWC2008 }

        protected XmlElement _xe_FsScoreFormulas;
        protected XmlElement _xe_sf_clone;
        protected bool _is_pg_comp;

        // The parameters: each is stored as the attribute named like the field without its '_'.
        protected decimal _min_dist, _nom_dist, _nom_time, _nom_goal, _nom_launch, _bonus_gr;
        protected int _jump_the_gun_factor, _jump_the_gun_max, _min_time_for_valid_task, _score_back_time;
        protected bool _use_arrival_position_points, _use_arrival_time_points, _use_arrival_altitude_points;
        protected bool _use_difficulty_for_distance_points, _use_semi_circle_control_zone_for_goal_line;
        protected bool _use_cess;
        protected decimal _ess_incline_ratio, _aatb_factor, _leading_weight_factor, _turnpoint_radius_tolerance, _turnpoint_radius_min_abs_tolerance;
        protected bool _use_proportional_leading_weight_if_nobody_in_goal, _use_distance_squared_for_lc, _use_pwca2019_for_lc;
        protected string _final_glide_decelerator, _final_glide_decelerator_reason, _scoring_altitude;
        protected int _number_of_decimals_task_results, _number_of_decimals_competition_results;
        protected bool _redistribute_removed_time_points_as_distance_points, _use_best_score_for_ftv_validity;
        protected bool _use_constant_leading_weight, _use_flat_decline_of_timepoints, _use_leading_time_ratio;

        /// <summary>is_pg_comp is taken from the competition of the document that owns xe_t.</summary>
        public ScoreFormulaParameter(XmlElement xe_t)
            : this(xe_t, 0, Fsdb.IsPg(xe_t?.OwnerDocument))
        {
        }

        public ScoreFormulaParameter(XmlElement xe_t, int fai_sanctioning, bool is_pg_comp)
        {
            _xe_FsScoreFormulas = xe_t;
            _xe_sf_clone = xe_t;
            _is_pg_comp = is_pg_comp;
            InitDefaults();
            Init();
        }

        protected virtual void InitDefaults()
        {
            _min_dist = 5;
            _nom_dist = _is_pg_comp ? 35 : 60;
            _nom_time = _is_pg_comp ? 1.5M : 2;
            _nom_goal = _is_pg_comp ? .3M : .2M;
            _nom_launch = .96M;
            _bonus_gr = _is_pg_comp ? 4 : 5;
            _jump_the_gun_factor = _is_pg_comp ? 0 : 2;
            _jump_the_gun_max = 300;
            _min_time_for_valid_task = 60;
            _score_back_time = 5;
            _use_arrival_position_points = !_is_pg_comp;
            _use_difficulty_for_distance_points = !_is_pg_comp;
            _use_semi_circle_control_zone_for_goal_line = true;
            _leading_weight_factor = 1;
            _turnpoint_radius_tolerance = .001M;
            _use_proportional_leading_weight_if_nobody_in_goal = true;
            _use_distance_squared_for_lc = true;
            _use_pwca2019_for_lc = true;
            _ess_incline_ratio = 5;
            _aatb_factor = 1;
            _final_glide_decelerator = "none";
            _final_glide_decelerator_reason = "";
            _scoring_altitude = "GPS";
            _number_of_decimals_task_results = 1;
            _number_of_decimals_competition_results = 1;
            _redistribute_removed_time_points_as_distance_points = true;
            _use_best_score_for_ftv_validity = true;
            _use_constant_leading_weight = _is_pg_comp;
            _use_flat_decline_of_timepoints = true;
            _use_leading_time_ratio = true;
        }

        static FieldInfo[] Parameters()
        {
            return Array.FindAll(typeof(ScoreFormulaParameter).GetFields(BindingFlags.NonPublic | BindingFlags.Instance),
                f => !f.Name.StartsWith("_xe_") && f.Name != "_is_pg_comp");
        }

        protected virtual void Init()
        {
            if (_xe_FsScoreFormulas == null) return;
            foreach (FieldInfo f in Parameters())
            {
                string s = GetScoreFormulaAttribute(_xe_FsScoreFormulas, f.Name.Substring(1));
                if (f.FieldType == typeof(string)) { if (_xe_FsScoreFormulas.HasAttribute(f.Name.Substring(1))) f.SetValue(this, s); }
                else if (f.FieldType == typeof(bool)) { if (Util.ParseBool(s, out bool b)) f.SetValue(this, b); }
                else if (f.FieldType == typeof(int)) { if (Util.ParseInt(s, out int i)) f.SetValue(this, i); }
                else if (Util.ParseDouble(s, out double d)) f.SetValue(this, (decimal)d);
            }
        }

        public virtual void Store()
        {
            foreach (FieldInfo f in Parameters())
                _xe_sf_clone.SetAttribute(f.Name.Substring(1), Util.Format(f.GetValue(this)));
        }

        protected string GetScoreFormulaAttribute(XmlElement xe_sf, string name)
        {
            return xe_sf == null ? "" : xe_sf.GetAttribute(name);
        }

        /// <summary>The turnpoint radius tolerance (fraction of the radius): 0.1 % in an FAI category 1 event, else the formula's.</summary>
        public virtual decimal GetTurnpointRadiusTolerance(int fai_sanctioning)
        {
            return fai_sanctioning == 1 ? .001M : _turnpoint_radius_tolerance;
        }

        public bool IsPgComp { get { return _is_pg_comp; } }
        public XmlElement Element { get { return _xe_sf_clone; } }
        public virtual bool Use_arrival_points { get { return _use_arrival_position_points || _use_arrival_time_points; } }

        public decimal Min_dist { get => _min_dist; set => _min_dist = value; }
        public decimal Nom_dist { get => _nom_dist; set => _nom_dist = value; }
        public decimal Nom_time { get => _nom_time; set => _nom_time = value; }
        public decimal Nom_goal { get => _nom_goal; set => _nom_goal = value; }
        public decimal Nom_launch { get => _nom_launch; set => _nom_launch = value; }
        public decimal Bonus_GR { get => _bonus_gr; set => _bonus_gr = value; }
        public int Jump_the_gun_factor { get => _jump_the_gun_factor; set => _jump_the_gun_factor = value; }
        public int Jump_the_gun_max { get => _jump_the_gun_max; set => _jump_the_gun_max = value; }
        public int Min_time_for_valid_task { get => _min_time_for_valid_task; set => _min_time_for_valid_task = value; }
        public int Score_back_time { get => _score_back_time; set => _score_back_time = value; }
        public bool Use_arrival_position_points { get => _use_arrival_position_points; set => _use_arrival_position_points = value; }
        public bool Use_arrival_time_points { get => _use_arrival_time_points; set => _use_arrival_time_points = value; }
        public bool Use_difficulty_for_distance_points { get => _use_difficulty_for_distance_points; set => _use_difficulty_for_distance_points = value; }
        public bool Use_semi_circle_control_zone_for_goal_line { get => _use_semi_circle_control_zone_for_goal_line; set => _use_semi_circle_control_zone_for_goal_line = value; }
        public bool Use_CESS { get => _use_cess; set => _use_cess = value; }
        public decimal ESS_incline_ratio { get => _ess_incline_ratio; set => _ess_incline_ratio = value; }
        public decimal AATB_factor { get => _aatb_factor; set => _aatb_factor = value; }
        public decimal Leading_weight_factor { get => _leading_weight_factor; set => _leading_weight_factor = value; }
        public decimal Turnpoint_radius_tolerance { get => _turnpoint_radius_tolerance; set => _turnpoint_radius_tolerance = value; }
        /// <summary>Metres a turnpoint's radius tolerance is at least.</summary>
        public decimal Turnpoint_radius_min_abs_tolerance { get => _turnpoint_radius_min_abs_tolerance; set => _turnpoint_radius_min_abs_tolerance = value; }
        public bool Use_proportional_leading_weight_if_nobody_in_goal { get => _use_proportional_leading_weight_if_nobody_in_goal; set => _use_proportional_leading_weight_if_nobody_in_goal = value; }
        public bool Use_distance_squared_for_LC { get => _use_distance_squared_for_lc; set => _use_distance_squared_for_lc = value; }
        public bool Use_PWCA2019_for_LC { get => _use_pwca2019_for_lc; set => _use_pwca2019_for_lc = value; }
        public string Final_glide_decelerator { get => _final_glide_decelerator; set => _final_glide_decelerator = value; }
        public string Final_glide_decelerator_reason { get => _final_glide_decelerator_reason; set => _final_glide_decelerator_reason = value; }
        public string Scoring_altitude { get => _scoring_altitude; set => _scoring_altitude = value; }
        public int Number_of_decimals_task_results { get => _number_of_decimals_task_results; set => _number_of_decimals_task_results = value; }
        public int Number_of_decimals_competition_results { get => _number_of_decimals_competition_results; set => _number_of_decimals_competition_results = value; }
        public bool Redistribute_removed_time_points_as_distance_points { get => _redistribute_removed_time_points_as_distance_points; set => _redistribute_removed_time_points_as_distance_points = value; }
        public bool Use_best_score_for_ftv_validity { get => _use_best_score_for_ftv_validity; set => _use_best_score_for_ftv_validity = value; }
        public bool Use_constant_leading_weight { get => _use_constant_leading_weight; set => _use_constant_leading_weight = value; }
        public bool Use_flat_decline_of_timepoints { get => _use_flat_decline_of_timepoints; set => _use_flat_decline_of_timepoints = value; }
        public bool Use_leading_time_ratio { get => _use_leading_time_ratio; set => _use_leading_time_ratio = value; }
    }
}
