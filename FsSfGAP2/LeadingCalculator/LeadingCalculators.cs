using System;
using System.Collections.Generic;
using WelviTro.FsFsdb;

namespace WelviTro.FsSfGAP2.LeadingCalculator
{
    /// <summary>Classic leading coefficient: the area under the pilot's distance left to ESS over time (km·h).</summary>
    public class LeadingCalculatorClassic : Gap.ILeadingCalculator
    {
        public double LeadingCoefficient(IList<double[]> samples, ScoreFormulaParameter sfg)
        {
            double lc = 0;
            for (int i = 1; i < samples.Count; i++) lc += (samples[i][0] - samples[i - 1][0]) * samples[i - 1][1];
            return lc;
        }
    }

    /// <summary>
    /// PWC 2012 leading coefficient: the distance left to ESS squared where the formula says so; with the PWCA 2019
    /// rule only progress counts (the least distance left so far); with the leading time ratio it is taken per km of the speed section (hours per km).
    /// </summary>
    public class LeadingCalculatorPwc2012 : Gap.ILeadingCalculator
    {
        public double LeadingCoefficient(IList<double[]> samples, ScoreFormulaParameter sfg)
        {
            double lc = 0, least = double.MaxValue;
            for (int i = 1; i < samples.Count; i++)
            {
                least = Math.Min(least, samples[i - 1][1]);
                double d = sfg.Use_PWCA2019_for_LC ? least : samples[i - 1][1];
                lc += (samples[i][0] - samples[i - 1][0]) * (sfg.Use_distance_squared_for_LC ? d * d : d);
            }
            double speed_section = samples.Count > 0 ? samples[0][1] : 0;
            return sfg.Use_leading_time_ratio && speed_section > 0 ? lc / speed_section : lc;
        }
    }
}
