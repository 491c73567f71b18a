/*
 * Connects the 2014 formula to the ISf interface on top of PWC2015Legacy. The constructor builds a
 * parameter set from the scoring-formula XML only when that element is present and passes null
 * otherwise. Every explicit ISf method forwards its arguments unchanged to the base
 * implementation. EditScoreFormula opens the 2014 dialog over a parameter set built from the clone
 * element.
 */
using WelviTro.FsFsdb;
using WelviTro.FsSf_PWC2015;
using WelviTro.FsUtil;
using WelviTro.IfSfInterface;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace WelviTro.FsSf_PWC2014 {
    public class Sf : PWC2015Legacy, ISf {
		/// <summary>
		/// Version label handed to the dialog.
		/// </summary>
		private static string C_Version = "2014";

		//コンストラクタ
		public Sf(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile
			, XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp) : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile
			, (xe_SfScoringFormula != null) ? new PWC2015LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null) { }

		public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp) {
			FrmPWCA2014ScoringFormula f = new FrmPWCA2014ScoringFormula(new PWC2015LegacyScoringFormulaParameter(xe_sf_clone, is_pg_comp), C_Version);
			// Only an OK result reports success; Cancel or closing the window returns false.
			if (f.ShowDialog() != DialogResult.OK) return false;
			return true;
		}

		/// <summary>
		/// These explicit implementations are reachable only through an ISf reference, and each one
		/// returns or does exactly what the base call does.
		/// </summary>
		bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote) {
			return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
		}

		bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar) {
			return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
		}

		void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name) {
			base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
		}

		void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor) {
			base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
		}

		void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name) {
			base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
		}

		ScoreFormulaParameter ISf.GetScoreFormulaParameter() {
			return base.GetScoreFormulaParameter();
		}
	}
}
