/*
 * Parameter set for the legacy 2018 formula: it passes 0 as the base's second argument and fixes
 * the turnpoint radius tolerance at .005.
 */
using System;
using System.Xml;
using WelviTro.FsSf_GAP2020;

namespace WelviTro.FsSf_GAP2018
{
	public class GAP2018LegacyScoringFormulaParameter : GAP2020LegacyScoringFormulaParameter
	{
		public GAP2018LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true)
			: base(xe_t, 0, is_pg_comp) { }

		protected override void InitDefaults()
		{
			base.InitDefaults();
			Turnpoint_radius_tolerance = .005M;
			// The semi-circle goal control zone is on for paragliding and off otherwise.
			if (_is_pg_comp)
			{
				_use_semi_circle_control_zone_for_goal_line = true;
			}
			else
			{
				_use_semi_circle_control_zone_for_goal_line = false;
			}
		}

		/// <summary>
		/// Returns .005 for any sanctioning level.
		/// </summary>
		public override Decimal GetTurnpointRadiusTolerance(int fai_sanctioning)
		{
            return .005M;
		}
	}
}
