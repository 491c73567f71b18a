/*
 * Parameters for the 2015 legacy formula, the same as the 2016 legacy ones except the paraglider
 * default for the final glide decelerator.
 */
using System.Xml;

using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2016;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_GAP2015
{
    public class GAP2015LegacyScoringFormulaParameter : GAP2016LegacyScoringFormulaParameter {
		#region Initialization

		public GAP2015LegacyScoringFormulaParameter(XmlElement xe_t, bool is_pg_comp = true) : base(xe_t, is_pg_comp) {
		}

		protected override void InitDefaults() {
            base.InitDefaults();    
		    // Paraglider defaults mark the decelerator FGD_NOT_SET after the base defaults,
		    // matching the dialog's demand that it be filled in.
		    if (_is_pg_comp) {
		        _final_glide_decelerator = FGD_NOT_SET;
		    }
		}
      #endregion // Initialization    
    }
}
