/*
 * Entry point for the 2018 scoring formula through the ISf interface. It inherits the
 * GAP2020Legacy engine and implements each ISf member explicitly, handing every call unchanged to
 * the same-named base method, so interface behaviour is the base behaviour. The constructor always
 * passes false as the base's second argument and builds its parameter with 0 and true; a null XML
 * element gives a null parameter. EditScoreFormula opens FrmGAP2018ScoringFormula and reports
 * whether the user confirmed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsSf_GAP2020;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_GAP2018
{
    public class Gap2018Scoring : GAP2020Legacy, ISf
	{
		/// <summary>
		/// Version text handed to the edit form.
		/// </summary>
		private static String C_Version = "2018";

		public Gap2018Scoring(bool useTracklogFilter, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, Boolean writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula)
			: base(useTracklogFilter, false, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula == null ? null : new GAP2020LegacyScoringFormulaParameter(xe_SfScoringFormula, 0, true))
		{ }

		public Boolean EditScoreFormula(XmlElement xml, int fai_sanctioning, bool is_pg_comp)
		{
			// A fresh parameter object is built from xml on each call; the method reads nothing
			// back from the form and returns true only when the dialog returns OK.
			FrmGAP2018ScoringFormula f = new FrmGAP2018ScoringFormula(new GAP2020LegacyScoringFormulaParameter(xml, fai_sanctioning, is_pg_comp), Gap2018Scoring.C_Version, is_pg_comp);
			if (f.ShowDialog() != DialogResult.OK)
			{
				return false;
			}

			return true;
		}

		Boolean ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
		{
			// Explicit implementation, so these members are reachable only through an ISf
			// reference.
			return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
		}

		Boolean ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out String msg, FsUtil.ProgressBar progressBar)
		{
			return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
		}

		void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string title)
		{
			base.CreateTaskResults(fsdb, task_id, filter, resultId, title);
		}

		void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string title, int top, bool normalize_1000, decimal discard_factor)
		{
			base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, title, top, normalize_1000, discard_factor);
		}

		void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
		{
			base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
		}

		ScoreFormulaParameter ISf.GetScoreFormulaParameter()
		{
			return base.GetScoreFormulaParameter();
		}
	}
}
