/*
 * Overrides bonus-distance handling for the 2014 formula. A pilot whose flight element does not
 * mark a landing before the deadline may have Distance raised to the bonus distance at the last
 * tracklog point, and gets the altitude recorded there. Any other pilot is only flagged as landed
 * before the stop.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_PWC2015;
using WelviTro.FsSfGAP2;
using WelviTro.FsSfPWCA;
using WelviTro.FsUtil;
using System.Xml;

namespace WelviTro.FsSf_PWC2014 {
	public class PWC2014Legacy : PWC2015Legacy {
		//コンストラクタ
		public PWC2014Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, PWC2014LegacyScoringFormulaParameter sfg)
			: base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg) { }

		protected override void CalculateBonusDistance(FsTaskDefinition task_definition, XmlElement xe_pfd, Participant p) {
			// Cleared first so the flag is true only when the attribute says "1".
			p.Landed_before_stop = false;
			if (xe_pfd.GetAttribute("landed_before_deadline") != "1") {
				// If the bonus distance is missing or unparsable, Distance and altitude stay
				// unchanged. Otherwise, with RealDistance 40000 and d 42000, Distance becomes
				// 42000; with d 38000 it keeps its earlier value.
				if (Util.ParseDouble(xe_pfd.GetAttribute("bonus_last_tracklog_point_distance"), out double d)) {
					if (d > p.RealDistance) {//到達距離が最後のトラックログ位置の時のボーナスの距離より大きい場合は、無効となるので場合分けが必要。
						p.Distance = d;
					}
					if (Util.ParseShort(xe_pfd.GetAttribute("last_tracklog_point_alt"), out short alt)) {
						p.Altitude_above_goal_at_stop = alt;
					}
				}
			} else {
				p.Landed_before_stop = true;
			}
		}
	}
}
