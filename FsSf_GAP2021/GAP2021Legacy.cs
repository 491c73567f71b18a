/*
 * Declares the GAP2021 legacy plug-in as a thin layer over the GAP2023 legacy types. The scorer,
 * its formula parameter and the two dialogs pass their arguments straight to their GAP2023 or
 * shared GAP bases. The only added behaviour is in the parameter constructor, which lets the
 * caller's discipline replace the one the base read from the XML and then initializes again.
 */
using System.Xml;
using WelviTro.FsSf_GAP2023;
using WelviTro.FsSfGAP2;

namespace WelviTro.FsSf_GAP2021
{
    public class GAP2021Legacy : GAP2023Legacy
    {
        public GAP2021Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2021LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }

    public class GAP2021LegacyScoringFormulaParameter : GAP2023LegacyScoringFormulaParameter
    {
        public GAP2021LegacyScoringFormulaParameter(XmlElement xe_t, int fai_sanctioning = 0, bool is_pg_comp = true)
            : base(xe_t)
        {
            // When the caller's flag equals the one the base read, nothing is redone, so the
            // base's initialization stands as it is.
            if (_is_pg_comp != is_pg_comp)
            {
                // The base took the discipline from the document; the caller's stands.
                _is_pg_comp = is_pg_comp;
                // Defaults are rebuilt for the changed discipline first, and only then does Init
                // run again on top of them.
                InitDefaults();
                Init();
            }
        }
    }

    public class FrmGAP2021LegacyScoringFormula : FrmGAPScoringFormula
    {
        public FrmGAP2021LegacyScoringFormula(GAP2021LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp, bool use_nom_launch, bool use_2011_quality_devaluation_factors)
            : base(sfg, version, is_pg_comp, use_nom_launch, use_2011_quality_devaluation_factors)
        {
        }
    }

    public class FrmGAP2021LegacyAdvancedSettings : FrmGAPAdvancedSettings
    {
        public FrmGAP2021LegacyAdvancedSettings(GAP2021LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp, true)
        {
        }
    }
}
