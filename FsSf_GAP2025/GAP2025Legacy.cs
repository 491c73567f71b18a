/*
 * Declares the GAP2025 legacy plug-in directly on the shared Gap scorer and ScoreFormulaParameter,
 * not on an earlier year's types. Its parameter is built from the formula XML element alone. Both
 * dialogs take the discipline from that parameter's IsPgComp rather than from a separate argument,
 * so the parameter must exist before either dialog is made.
 */
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;

namespace WelviTro.FsSf_GAP2025
{
    public class GAP2025Legacy : Gap
    {
        public GAP2025Legacy(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, GAP2025LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }

    public class GAP2025LegacyScoringFormulaParameter : ScoreFormulaParameter
    {
        public GAP2025LegacyScoringFormulaParameter(XmlElement xe_t)
            : base(xe_t)
        {
        }
    }

    public class FrmGAP2025LegacyScoringFormula : FrmGAPScoringFormula
    {
        /// <summary>
        /// Unless the caller says otherwise, nominal launch is used and the 2011 quality
        /// devaluation factors are not.
        /// </summary>
        public FrmGAP2025LegacyScoringFormula(GAP2025LegacyScoringFormulaParameter sfg, string version, bool use_nom_launch = true, bool use_2011_quality_devaluation_factors = false)
            : base(sfg, version, sfg.IsPgComp, use_nom_launch, use_2011_quality_devaluation_factors)
        {
        }
    }

    public class FrmGAP2025LegacyAdvancedSettings : FrmGAPAdvancedSettings
    {
        public FrmGAP2025LegacyAdvancedSettings(GAP2025LegacyScoringFormulaParameter sfg, string version)
            : base(sfg, version, sfg.IsPgComp, true)
        {
        }
    }
}
