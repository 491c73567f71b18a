/*
 * Holds the 2009 formula's parameters, loaded from XML as the 2012 legacy parameters are, with
 * arrival-time points on and the GR bonus at zero by default.
 */
using System.Xml;
using System.Windows.Forms;

using WelviTro.FsUtil;
using WelviTro.FsSfGAP2;
using WelviTro.FsSf_PWC2012;

namespace WelviTro.FsSf_PWC2009
{
    public class PWC2009ScoringFormulaParameter : 
        PWC2012LegacyScoringFormulaParameter
    {
        public PWC2009ScoringFormulaParameter(XmlElement xe_t) : base(xe_t)
        {
        }

        protected override void InitDefaults()
        {
            base.InitDefaults();

            Use_arrival_time_points = true;
            Bonus_GR = 0M;
        }
    }
}
