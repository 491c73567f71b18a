/*
 * Legacy 2018 scoring engine built on GAP2020Legacy, differing only in how a change of FAI
 * sanctioning is applied.
 */
using System;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2020;

namespace WelviTro.FsSf_GAP2018
{
	public class GAP2018Legacy : GAP2020Legacy
	{
		public GAP2018Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2018LegacyScoringFormulaParameter sfg)
			: base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg) { }

		public override void ChangeFaiSanctioning(XmlElement xe_sf, int fai_sanctioning)
		{
			Decimal new_tolerance = .005M;
			// fai_sanctioning is ignored: every turnpoint_radius_tolerance attribute in the whole
			// owning document, not only under xe_sf, becomes .005, formatted with NFI.
			foreach (XmlNode xa in xe_sf.OwnerDocument.SelectNodes("//@turnpoint_radius_tolerance"))
			{
				xa.Value = new_tolerance.ToString(NFI);
			}
		}
	}
}
