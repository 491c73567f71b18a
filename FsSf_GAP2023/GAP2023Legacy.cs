/*
 * Exposes GAP2023 scoring through ISf by running the GAP2025 legacy engine unchanged.
 * Gap2023ScoringFormula builds a GAP2025LegacyScoringFormulaParameter from the given XML element,
 * or passes null when no element is supplied. EditScoreFormula opens FrmGAP2023ScoringFormula with
 * version "2023". GAP2023Legacy takes an already-built parameter object instead of XML.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2025;
using WelviTro.IfSfInterface;
using System.Windows.Forms;
using System.Xml;

namespace WelviTro.FsSf_GAP2023
{
  public class Gap2023ScoringFormula : GAP2025Legacy, ISf
  {
    /// <summary>
    /// Passed to the editing form as its version string.
    /// </summary>
    private static string C_Version = "2023";

    public Gap2023ScoringFormula(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula)
      : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, ((xe_SfScoringFormula != null) ? new GAP2025LegacyScoringFormulaParameter(xe_SfScoringFormula) : null))
    {
    }

    /// <summary>
    /// Returns true only when the dialog closes with OK.
    /// </summary>
    public bool EditScoreFormula(XmlElement xml, int fai_sanctioning, bool is_pg_comp)
    {
      FrmGAP2023ScoringFormula frm = new FrmGAP2023ScoringFormula(new GAP2025LegacyScoringFormulaParameter(xml), C_Version);
      DialogResult dr = frm.ShowDialog();
      // Dispose runs before the result check, so the form is released whether or not the edit was
      // accepted.
      frm.Dispose();
      if (dr != DialogResult.OK)
      {
        return false;
      }
      return true;
    }
  }

  public class GAP2023Legacy : GAP2025Legacy
  {
    public GAP2023Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2025LegacyScoringFormulaParameter sfg) : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
    {
    }
  }
}
