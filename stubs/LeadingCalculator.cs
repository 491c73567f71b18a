// Stand-in for the FS host's FsTaskFlight.LeadingCalculator: the host's own calculator, by formula class.
using WelviTro.FsFsdb;

namespace WelviTro.FsTaskFlight
{
    public class LeadingCalculator
    {
        public ScoreFormulaParameter.LC_calculation Calculation;

        public LeadingCalculator(ScoreFormulaParameter.LC_calculation calculation)
        {
            Calculation = calculation;
        }
    }
}
