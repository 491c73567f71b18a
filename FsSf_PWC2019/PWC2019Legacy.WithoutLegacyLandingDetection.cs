/*
 * Defines a PWC2019Legacy constructor that takes the three tracklog flags and a
 * PWC2019LegacyScoringFormulaParameter, then hands them all unchanged to PWC2023Legacy without
 * adding behaviour of its own.
 */
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsSfPWCA;
using WelviTro.IfSfInterface;
using WelviTro.FsSf_PWC2023;

namespace WelviTro.FsSf_PWC2019
{
    public partial class PWC2019Legacy : PWC2023Legacy
    {
        public PWC2019Legacy(
        bool useTracklogFilter,
        bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile,
        PWC2019LegacyScoringFormulaParameter sfg)
            : base(useTracklogFilter, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, sfg)
        {
        }
    }
}
