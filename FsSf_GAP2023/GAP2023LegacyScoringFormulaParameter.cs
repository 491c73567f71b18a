/*
 * Sets the GAP2023 legacy defaults by applying the GAP2025 legacy defaults and then overriding a
 * few of them.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2025;
using System.Xml;

namespace WelviTro.FsSf_GAP2023
{
  public class GAP2023LegacyScoringFormulaParameter : GAP2025LegacyScoringFormulaParameter
  {
    public GAP2023LegacyScoringFormulaParameter(XmlElement xe_t)
      : base(xe_t)
    {
    }

    protected override void InitDefaults()
    {
      // The base call comes first so the assignments below override the GAP2025 values.
      base.InitDefaults();
      this._use_leading_time_ratio = false;
      this._scoring_altitude = "QNH";
      // Paragliding competitions get constant leading weight; all others get arrival position
      // points.
      if (this._is_pg_comp)
      {
        this._use_constant_leading_weight = true;
      }
      else
      {
        this._use_arrival_position_points = true;
      }
    }
  }
}
