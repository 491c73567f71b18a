/*
 * Scoring parameters read from XML like their 2013 parent, differing only in one default.
 */
using System.Xml;
using WelviTro.FsSf_PWC2013;

namespace WelviTro.FsSf_PWC2012
{
    public class PWC2012LegacyScoringFormulaParameter : PWC2013LegacyScoringFormulaParameter
    {
        public PWC2012LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true)
            : base(xe_t, is_pg_comp)
        {
        }

        protected override void InitDefaults()
        {
            base.InitDefaults();
            
            // Set after the base defaults so this value replaces the inherited one.
            Nom_launch = 1.00M;
        }
    }
}
