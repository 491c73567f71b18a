/*
 * Scores a task for one formula class on top of the Gap base class, and implements ISf by
 * forwarding each explicit member straight to the base. Its own ScoreTask reads the formula
 * settings and task statistics from the task XML. It derives day quality, the time-point share and
 * a linear time term, then scores each pilot's time and distance. Finally it ranks the results and
 * writes an FsResult element under each participant. EditScoreFormula opens FrmScoringFormula, and
 * ChangeFaiSanctioning rewrites turnpoint tolerances across the whole document.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

// WelviTro
using WelviTro.FsFsdb;
using WelviTro.FsUtil;
using WelviTro.FsTaskFlight;

namespace WelviTro.FsSf_PWC2008
{
	public class PwcScoringFormula : WelviTro.FsSfGAP2.Gap, WelviTro.IfSfInterface.ISf
	{
		/// <summary>
		/// A ScoreFormulaParameter is built from the element only when one is given; otherwise the
		/// base receives null.
		/// </summary>
		public PwcScoringFormula(bool useTracklogFilter, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile, XmlElement xe_SfScoringFormula) : base(useTracklogFilter, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula != null ? new FsFsdb.ScoreFormulaParameter(xe_SfScoringFormula, 0, true) : null)
		{
		}

		/// <summary>
		/// Every TryParse that fails leaves its variable at 0, and the formulas below run with that
		/// 0. Only a missing FsScoreFormula or FsTaskScoreParams element, or a participant id that
		/// does not parse, throws.
		/// </summary>
		private static void ScoreTaskX(XmlElement xe_FsTask)
		{
			double nom_dist = 0, best_time = 0, best_dist = 0, worst_time = 0, min_dist_to_validation_dist = 0;
			int no_of_pilots_needed_to_reach_nom_dist_for_1000 = 0, no_of_pilots_in_comp = 0;
			double task_distance = 0, dayQuality = 0;
			int no_of_pilots_in_goal = 0, no_of_pilots_reaching_validation_dist = 0;

			double maxPoints = 1000.0;
			double maxDayQuality = 1.0;
			double minDayQuality = 0.2;
			double Timepoints = 0.0;
			double PilotTimepoints = 0.0;
			double Distancepoints = 0.0;
			// E keeps the linear-term denominator above zero when worst_time equals best_time.
			double E = 0.00001; // tenth thousand of a point
			double n = 5.0;
			double Flin = 0.5;
			double Ptlin = 0.0;
			double MaxTimeAfterWinner = 2.0;
			string xpath;

			xpath = "FsScoreFormula";
			XmlElement xe_FsScoreFormula = (XmlElement) xe_FsTask.SelectSingleNode(xpath);
			if(xe_FsScoreFormula == null)
			{
				throw new ApplicationException("ScoreTaskX: '" + xpath + "' not found" );
			}
			double.TryParse(xe_FsScoreFormula.GetAttribute("min_dist"), NumberStyles.Any, NFI, out min_dist_to_validation_dist);
			double.TryParse(xe_FsScoreFormula.GetAttribute("nom_dist"), NumberStyles.Any, NFI, out nom_dist);
			int.TryParse(xe_FsScoreFormula.GetAttribute("nom_pilots"), NumberStyles.Any, NFI, out no_of_pilots_needed_to_reach_nom_dist_for_1000);

			xpath = "FsTaskScoreParams";
			XmlElement xe_FsTaskScoreParams = (XmlElement) xe_FsTask.SelectSingleNode(xpath);
			if(xe_FsTaskScoreParams == null)
			{
				throw new ApplicationException("ScoreTaskX: '" + xpath + "' not found" );
			}

			double.TryParse(xe_FsTaskScoreParams.GetAttribute("best_time"), NumberStyles.Any, NFI, out best_time);

			int.TryParse(xe_FsTaskScoreParams.GetAttribute("no_of_pilots_reaching_nom_dist"), NumberStyles.Any, NFI, out no_of_pilots_reaching_validation_dist);

			double.TryParse(xe_FsTaskScoreParams.GetAttribute("worst_time"), NumberStyles.Any, NFI, out worst_time);

			// Distances are rounded up to the next tenth: 45.23 becomes ceil(452.3) / 10 = 45.3.
			double.TryParse(xe_FsTaskScoreParams.GetAttribute("task_distance"), NumberStyles.Any, NFI, out task_distance);

			// Always round up for balanced results
			task_distance = Math.Ceiling(task_distance * 10) / 10;

			double.TryParse(xe_FsTaskScoreParams.GetAttribute("best_dist"), NumberStyles.Any, NFI, out best_dist);

			// Always round up for balanced results
			best_dist = Math.Ceiling(best_dist * 10) / 10;

			// Clamping best_dist to task_distance, together with each pilot's distance being
			// clamped to task_distance, keeps the distance ratio at most 1.
			if (task_distance < best_dist)
			{
				best_dist = task_distance;
			}
			int.TryParse(xe_FsTaskScoreParams.GetAttribute("no_of_pilots_in_competition"), NumberStyles.Any, NFI, out no_of_pilots_in_comp);

			int.TryParse(xe_FsTaskScoreParams.GetAttribute("no_of_pilots_reaching_goal"), NumberStyles.Any, NFI, out no_of_pilots_in_goal);

			// Time points are the goal fraction of 1000, capped at 500. For example, 10 in goal
			// out of 40 gives 250, while 30 out of 40 gives 750, which is capped to 500.
			Timepoints = no_of_pilots_in_goal * 1.0 / no_of_pilots_in_comp * maxPoints;

			if (Timepoints > 500.0)
			{
				Timepoints = 500.0;
			}

			// With Timepoints 250, best_time 2 and worst_time 3: exp(5 * -1 / 2) = 0.0821, so
			// Ptlin = 250 * 0.5 * 0.0821 = 10.26.
			Ptlin = Timepoints * Flin * Math.Exp(n * (best_time - worst_time) / best_time); // 0.5*Timepoints @ tasktime = worst_time

			// best_time and worst_time both 0 give 0/0, so the exponent is NaN; Ptlin is reset to
			// 0.
			if (double.IsNaN(Ptlin))
			{
				Ptlin = 0.0;
			}

			// Day quality is the share of the required pilots who reached the validation distance,
			// clamped to 0.2 to 1. For example, 12 of 20 gives 0.6, 30 of 20 gives 1, and 2 of 20
			// gives 0.1, which is raised to 0.2.
			dayQuality = no_of_pilots_reaching_validation_dist * 1.0 / no_of_pilots_needed_to_reach_nom_dist_for_1000;
			if (dayQuality > maxDayQuality)
			{
				dayQuality = maxDayQuality;
			}
			else if (dayQuality < minDayQuality)
			{
				dayQuality = minDayQuality;
			}

			// pwc
			xe_FsTaskScoreParams.SetAttribute("pwc_DayQuality", dayQuality.ToString(NFI));
			// Inputs and intermediate values are recorded on FsTaskScoreParams as pwc_ attributes
			// in NFI format; this method does not read them back.
			xe_FsTaskScoreParams.SetAttribute("pwc_DistanceTask", task_distance.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_Distancewinner", best_dist.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_E", E.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_Flin", Flin.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_MaxDayQuality", maxDayQuality.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_MaxPoints", maxPoints.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_MaxTimeAfterWinner", MaxTimeAfterWinner.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_minD", min_dist_to_validation_dist.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_MinDayQuality", minDayQuality.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_n", n.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_PilotsInCompetition", no_of_pilots_in_comp.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_PilotsInGoal", no_of_pilots_in_goal.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_PilotsReachedValidationDistance", no_of_pilots_reaching_validation_dist.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_Ptlin", Ptlin.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_Timepoints", Timepoints.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_Tlast", worst_time.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_Twinner", best_time.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_ValidationDistance", nom_dist.ToString(NFI));
			xe_FsTaskScoreParams.SetAttribute("pwc_ValidationPilots", no_of_pilots_needed_to_reach_nom_dist_for_1000.ToString(NFI));

			// Handle Formula class 'PWC2008'
			// Foreach FsFlightData
			XmlNodeList xnl_FsFlightData = xe_FsTask.SelectNodes("FsParticipants/FsParticipant/FsFlightData");

			// The array is sized to the number of flight-data elements, and every pass fills one
			// slot. Participants without FsFlightData get no result.
			FsFsdb.Fsdb.FsResult [] fsResults = new Fsdb.FsResult[xnl_FsFlightData.Count];
			int n_fsResults = 0;

			foreach(XmlElement xe_FsFlightData in xnl_FsFlightData)
			{
				FsFsdb.Fsdb.FsResult fsResult = new Fsdb.FsResult();

				XmlElement xe_FsParticipant = (XmlElement) xe_FsFlightData.ParentNode;

				// A non-numeric participant id aborts the whole task; ScoreTask turns the
				// exception into its message.
				if(!int.TryParse(xe_FsParticipant.GetAttribute("id"), out fsResult.id))
				{
					throw new ApplicationException("ScoreTaskX PWC: no valid id in FsParticipant element:\r\n" + xe_FsParticipant.OuterXml);
				}
				// Only flights with a distance attribute earn points. The others keep FsResult's
				// default points and get a null Started_ss.
				if(xe_FsFlightData.HasAttribute("distance"))
				{
					// Handle FsResults
					double distance = 0, Ssdec = 0;

					// The distance is clamped before rounding. Because task_distance is already a
					// whole tenth, rounding up cannot push it past task_distance: with a task of
					// 45.3, a distance of 45.31 becomes 45.3.
					FsUtil.Util.ParseDouble( xe_FsFlightData.GetAttribute("distance"), out distance);
					if (distance > task_distance)
					{
						distance = task_distance;
					}

					// Always round up for balanced results
					distance = Math.Ceiling(distance * 10) / 10;

					fsResult.Distance = distance;

					FsUtil.Time fsTime_Started = null;
					FsUtil.Time.ParseTime(xe_FsFlightData.GetAttribute("started_ss"), true, out fsTime_Started);
					fsResult.Started_ss = fsTime_Started;

					FsUtil.Time fsTime_Finished = null;
					FsUtil.Time.ParseTime(xe_FsFlightData.GetAttribute("finished_ss"), true, out fsTime_Finished);
					fsResult.Finished_ss = fsTime_Finished;

					//Calculate start and finish times with begin first start gate as min_time
					FsUtil.Time fsTime_Started_calc = null, fsTime_Finished_calc = null;
					FsUtil.Time [] gates = Fsdb.StartGates(xe_FsTask);
					// The raw times stored just above are replaced by the values
					// GetCalculatedSsAndEs returns for the task's start gates.
					Fsdb.GetCalculatedSsAndEs(fsTime_Started, fsTime_Finished, gates, 0, out fsTime_Started_calc, out fsTime_Finished_calc);
					fsResult.Started_ss = fsTime_Started_calc;
					fsResult.Finished_ss = fsTime_Finished_calc;

					// Ssdec is compared directly with best_time and worst_time, so all three must
					// be in the same unit.
					Ssdec = fsResult.Ss_Time_Dec_Hours;

					// With Timepoints 250, best_time 2, worst_time 3, Ptlin 10.26 and Ssdec 2.5:
					// 250 * exp(-1.25) = 71.63, minus 10.26 * 0.5 / 1.00001 = 5.13, gives 66.50.
					// At Ssdec equal to best_time the result is the full 250. A pilot with no time
					// gets 0.
					if(Timepoints > 0 && Ssdec > 0)
					{
						PilotTimepoints = (Timepoints * Math.Exp(n * (best_time - Ssdec) / best_time))
							- Ptlin * (Ssdec - best_time)  / (worst_time - best_time + E);
					}
					else
					{
						PilotTimepoints = 0;
					}
					fsResult.Time_points = PilotTimepoints * dayQuality;

					// A pilot short of min_dist is scored as if at min_dist. The exponent falls as
					// more pilots reach goal. With distance 30, best 45 and 10 of 40 in goal:
					// (30/45)^1.375 = 0.5726, times 750, gives 429.5. Goal pilots also receive
					// distance points.
					Distancepoints = Math.Pow(Math.Max(distance, min_dist_to_validation_dist) / Math.Min(task_distance, best_dist),
						 1.5 - no_of_pilots_in_goal * 1.0 / (2 * no_of_pilots_in_comp)) * (maxPoints - Timepoints);

					fsResult.Distance_points = Distancepoints * dayQuality;
				}
				else
				{
					// used in Fsparticipant.ComparePoints()
					fsResult.Started_ss = null;
				}

				// Penalty values are copied only when an FsResultPenalty child exists; otherwise
				// the result keeps its defaults.
				XmlElement xe_FsResultPenalty = (XmlElement) xe_FsParticipant.SelectSingleNode("FsResultPenalty");
				if(xe_FsResultPenalty != null)
				{
					double penalty = 0;
					FsUtil.Util.ParseDouble( xe_FsResultPenalty.GetAttribute("penalty"), out penalty);
					fsResult.Penalty = penalty;

					penalty = 0;
					FsUtil.Util.ParseDouble( xe_FsResultPenalty.GetAttribute("penalty_points"), out penalty);
					fsResult.Penalty_points = penalty;

					fsResult.Penalty_reason = xe_FsResultPenalty.GetAttribute("penalty_reason");
				}

				fsResults[n_fsResults] = fsResult;
				n_fsResults++;
			}
			// Punkte sortieren und Plazierung bestimmen
			if (fsResults.Length > 0)
			{
				// Results are sorted with ComparePoints, then ranked so that equal Points share a
				// rank and the next different score takes its position. For example, 900, 850,
				// 850, 700 get ranks 1, 2, 2, 4.
				Array.Sort(fsResults, new FsFsdb.Fsdb.FsResult.ComparePoints());
				int rank = 1;
				FsFsdb.Fsdb.FsResult fsResult_prev = fsResults[0];
				for(int n_fsResults2=0; n_fsResults2<fsResults.Length; n_fsResults2++)
				{
					Fsdb.FsResult fsResult = fsResults[n_fsResults2];
					if(fsResult.Points != fsResult_prev.Points)
					{
						rank = n_fsResults2 + 1;
					}
					fsResults[n_fsResults2].Rank = rank;
					fsResult_prev = fsResult;
				}
			}

			// Foreach fsResult
			foreach(FsFsdb.Fsdb.FsResult fsResult in fsResults)
			{
				// Each result is serialized into a fragment that replaces the participant's
				// existing FsResult, matched by id within the first FsParticipants. If a
				// participant is not found, the method throws, but results appended before that
				// point stay in the document.
				XmlDocumentFragment xdf = xe_FsTask.OwnerDocument.CreateDocumentFragment();
				xdf.InnerXml = FsUtil.Util.XmlElement( fsResult, null);

				xpath = string.Format("FsParticipants[1]/FsParticipant[@id='{0}']", fsResult.id);
				XmlElement xe_participant = (XmlElement)xe_FsTask.SelectSingleNode(xpath);
				if (xe_participant == null)
				{
					throw new ApplicationException("ScoreTaskX: '" + xpath + "' not found in " + xe_FsTask.Name + ".");
				}

				if( xe_participant.SelectSingleNode("FsResult") != null)
				{
					xe_participant.RemoveChild( xe_participant.SelectSingleNode("FsResult"));
				}
				xe_participant.AppendChild( xdf);
			}
		}

		/// <summary>
		/// ScoreTaskX's exceptions do not escape. The method returns false with "ScoreTask:"
		/// followed by the message and each inner exception's message, one per line.
		/// </summary>
		public override bool ScoreTask(XmlElement xe_FsTask_clone, out string msg)
		{
			bool ret = false;
			msg = "";

			try
			{
				if(xe_FsTask_clone == null)
				{
					throw new ApplicationException("'xe_task_clone' parameter was null");
				}

				ScoreTaskX(xe_FsTask_clone);
				ret = true;
			}
			catch(Exception e)
			{
				ret = false;
				msg = "ScoreTask:\r\n" + e.Message;
				while(e.InnerException != null)
				{
					msg += "\r\n" + e.InnerException.Message;
					e = e.InnerException;
				}
			}

			return ret;
		}

		/// <summary>
		/// The dialog writes the new values into the clone itself while closing, so this method
		/// only reports whether OK was chosen.
		/// </summary>
		public bool EditScoreFormula(XmlElement xe_FsScoreFormula_clone, int fai_sanctioning, bool is_pg_comp)
		{
			FrmScoringFormula frm = new FrmScoringFormula(xe_FsScoreFormula_clone);
			if(frm.ShowDialog() != DialogResult.OK)
			{
				return false; 
			}
			return true;
		}

		/// <summary>
		/// The calculator is built in the PWC2008 calculation mode of ScoreFormulaParameter.
		/// </summary>
		public LeadingCalculator GetLeadingCalculator()
		{
			return new LeadingCalculator( ScoreFormulaParameter.LC_calculation.PWC2008);
		}

		/// <summary>
		/// Returns 0 whatever gates or competition type are given.
		/// </summary>
		public int GetForcedScoreBackTime(bool is_pg_comp, ListBox.ObjectCollection start_gates)
		{
			return 0;
		}

		/// <summary>
		/// Every turnpoint_radius_tolerance attribute anywhere in xe_sf's owner document is set to
		/// the same value, whatever fai_sanctioning is.
		/// </summary>
		public override void ChangeFaiSanctioning(XmlElement xe_sf, int fai_sanctioning)
		{
			decimal turnpoint_radius_tolerance = 0.005m; // 0.005 km = 5 m
			
			XmlNodeList xmlNodes = xe_sf.OwnerDocument.SelectNodes("//@turnpoint_radius_tolerance");
			foreach(XmlNode xmlNode in xmlNodes)
			{
				xmlNode.Value = turnpoint_radius_tolerance.ToString(NFI);
			}
		}

		#region ISf Members

		/// <summary>
		/// The explicit ISf members call the Gap base implementations directly.
		/// </summary>
		bool WelviTro.IfSfInterface.ISf.CheckTracklog(int task_id, FsFsdb.Fsdb fsdb, FsFsdb.FsTaskDefinition td, FsFsdb.FsTaskState ts, int participantId, string participantNote)
		{
			return base.CheckTracklog(task_id , fsdb, td, ts, participantId, participantNote);
		}

		bool WelviTro.IfSfInterface.ISf.ScoreTask(FsFsdb.Fsdb fsdb, XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar)
		{
			return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
		}

		void WelviTro.IfSfInterface.ISf.CreateTaskResults(FsFsdb.Fsdb fsdb, int task_id, List<int> filter, string resultId, string title)
		{
			base.CreateTaskResults(fsdb, task_id , filter, resultId, title);
		}

		void WelviTro.IfSfInterface.ISf.CreateCompetitionResults(FsFsdb.Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string title, int top, bool normalize_1000, decimal discard_factor)
		{
			base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, title, top, normalize_1000, discard_factor);
		}

		void WelviTro.IfSfInterface.ISf.CreateTeamResults(FsFsdb.Fsdb fsdb, bool task_only, int[] task_ids, string taskList, FsFsdb.CompTeamDefinition teamDef, bool ommit_attribute_name)
		{
			base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
		}

		FsFsdb.ScoreFormulaParameter IfSfInterface.ISf.GetScoreFormulaParameter()
		{
 			return base.GetScoreFormulaParameter();
		}

		#endregion
	}
}
