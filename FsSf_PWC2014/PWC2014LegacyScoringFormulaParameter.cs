/*
 * Adds one setting, time_validity_based_on_pilot_no, to the 2015 parameter set. InitDefaults sets
 * it to 1, Init reads it from the score-formula XML, and Store writes it back to the clone
 * element. The defaults also turn difficulty-based distance points on and the semicircle goal-line
 * zone off.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_PWC2015;
using WelviTro.FsUtil;
using System.Xml;

namespace WelviTro.FsSf_PWC2014 {
	public class PWC2014LegacyScoringFormulaParameter : PWC2015LegacyScoringFormulaParameter {
		private int _time_validity_based_on_pilot_no;

		//コンストラクタ
		public PWC2014LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true) : base(xe_t, is_pg_comp) { }

		//初期化
		protected override void InitDefaults() {
			base.InitDefaults();
			_time_validity_based_on_pilot_no = 1;
			Use_difficulty_for_distance_points = true;
			Use_semi_circle_control_zone_for_goal_line = false;
		}

		//for XmlElement
		protected override void Init() {
			base.Init();
			// With no score-formula element, or an attribute that does not parse as an int, the
			// default of 1 set in InitDefaults is kept.
			if (_xe_FsScoreFormulas == null) return;
			if (Util.ParseInt(GetScoreFormulaAttribute(_xe_FsScoreFormulas, "time_validity_based_on_pilot_no"), out int i)) {
				_time_validity_based_on_pilot_no = i;
			}
		}

		//保存用
		public override void Store() {
			base.Store();
			// NFI fixes the number format, so the attribute reads back the same way in Init.
			_xe_sf_clone.SetAttribute("time_validity_based_on_pilot_no", _time_validity_based_on_pilot_no.ToString(NFI));
		}

		public int Time_validity_based_on_pilot_no {
			get {
				return _time_validity_based_on_pilot_no;
			}
			set {
				_time_validity_based_on_pilot_no = value;
			}
		}
	}
}
