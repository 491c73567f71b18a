/*
 * Scores a task with the LINEAR formula, on top of the inherited Gap scorer. ScoreTask reads
 * formula parameters (FsScoreFormula attributes) and task aggregates (FsTaskScoreParams) from the
 * task element, and GetFsResults builds one result per pilot. Each pilot gets time points and
 * distance points out of 1000, weighted by the share of pilots reaching end of speed and
 * optionally by day quality. Results are ranked by points and written back as an FsResult child
 * under each FsParticipant. EditScoreFormula opens FrmScoringFormula to edit the parameters, and
 * the ISf members forward to Gap's implementations.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Resources;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsUiElements;
using WelviTro.FsUtil;
using WelviTro.FsUtil.Progress;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_LINEAR
{
	/// <summary>
	/// This is scorer "engine" LINEAR.
	/// </summary>
	public class LinearScoring : Gap, ISf
	{
		/// <summary>
		/// A null formula element is passed to Gap as a null ScoreFormulaParameter rather than
		/// wrapped.
		/// </summary>
		public LinearScoring(
			bool useTracklogFilter,
			bool useLegacyLandingDetection,
			bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
			bool writeTimeDistanceGraphToFile,
			XmlElement xe_SfScoringFormula)
			: base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile, xe_SfScoringFormula == null ? null : new ScoreFormulaParameter(xe_SfScoringFormula))
		{
		}

		/// <summary>
		/// Builds one FsResult per FsFlightData, in document order, taking the id from the parent
		/// FsParticipant. int.Parse throws on a missing id, which ScoreTask's catch turns into a
		/// false return. Started_ss stays null unless distance, finished_ss and started_ss all
		/// parse.
		/// </summary>
		private Fsdb.FsResult[] GetFsResults(XmlElement xe_task_clone)
		{
			Time[] start_gates = Fsdb.StartGates(xe_task_clone);

			string xpath;
			string attr_val;

			double d;

			// An absent jump_the_gun_factor attribute leaves 0.
			int jump_the_gun_factor = 0;
			xpath = "FsScoreFormula/@jump_the_gun_factor";
			{
				XmlAttribute xa = xe_task_clone.SelectSingleNode(xpath) as XmlAttribute;
				if (xa != null)
				{
					Util.ParseInt(xa.Value, out jump_the_gun_factor);
				}
			}

			xpath = "FsParticipants/FsParticipant/FsFlightData";
			XmlNodeList xmlNL_pilots = xe_task_clone.SelectNodes(xpath);
			Fsdb.FsResult[] fsResults = new Fsdb.FsResult[xmlNL_pilots.Count];
			int i_pilot = 0;
			foreach (XmlElement xe_pilot in xmlNL_pilots)
			{
				Fsdb.FsResult fsRes = new Fsdb.FsResult();
				fsRes.id = int.Parse(((XmlElement)xe_pilot.ParentNode).GetAttribute("id"));
				fsRes.Started_ss = null;
				attr_val = xe_pilot.GetAttribute("distance");
				if (Util.ParseDouble(attr_val, out d))
				{
					fsRes.Distance = d;
					attr_val = xe_pilot.GetAttribute("finished_ss");
					if (attr_val.Length > 0)
					{
						Time finished_ss = null;
						Time started_ss = null;
						if (Time.ParseTime(attr_val, false, out finished_ss))
						{
							attr_val = xe_pilot.GetAttribute("started_ss");
							if (Time.ParseTime(attr_val, false, out started_ss))
							{
								Time calculated_ss;
								Time calculated_es;
								// The raw start and finish times go in with the task's start gates
								// and the jump factor. The two returned times, not the raw ones,
								// are stored.
								Fsdb.GetCalculatedSsAndEs(
									started_ss,
									finished_ss,
									start_gates,
									jump_the_gun_factor,
									out calculated_ss,
									out calculated_es);
								fsRes.Started_ss = calculated_ss;
								fsRes.Finished_ss = calculated_es;
							}
						}
					}
				}

				fsResults[i_pilot++] = fsRes;
			}

			return fsResults;
		}

		/// <summary>
		/// Any exception inside is caught: msg gets its full text and the method returns false.
		/// </summary>
		public override bool ScoreTask(XmlElement xe_task_clone, out string msg)
		{
			msg = "";
			bool ok = true;
			try
			{
				string xpath;

				// Get attributes from xe_task_clone
				double min_dist = 0;
				double day_quality = 1;
				double worst_time = Int64.MinValue;
				double best_time = Int64.MaxValue;
				double best_dist = Double.MinValue;

				int no_of_pilots_reaching_es = 0;
				int no_of_pilots_present = 0;

				xpath = "FsScoreFormula/@min_dist";
				XmlAttribute xa_min_dist = xe_task_clone.SelectSingleNode(xpath) as XmlAttribute;
				if (xa_min_dist != null)
				{
					Util.ParseDouble(xa_min_dist.Value, out min_dist);
				}

				xpath = "FsScoreFormula/@day_quality";
				XmlAttribute xa_day_quality = xe_task_clone.SelectSingleNode(xpath) as XmlAttribute;
				if (xa_day_quality != null)
				{
					Util.ParseDouble(xa_day_quality.Value, out day_quality);
				}

				xpath = "FsTaskScoreParams";
				XmlElement xe_task_score_params = (XmlElement)xe_task_clone.SelectSingleNode(xpath);
				if (xe_task_score_params == null)
				{
					throw new ApplicationException("ScoreTask: '" + xpath + "' not found");
				}

				Util.ParseDouble(xe_task_score_params.GetAttribute("worst_time"), out worst_time);
				Util.ParseDouble(xe_task_score_params.GetAttribute("best_time"), out best_time);
				Util.ParseDouble(xe_task_score_params.GetAttribute("best_dist"), out best_dist);
				Util.ParseInt(xe_task_score_params.GetAttribute("no_of_pilots_reaching_es"), out no_of_pilots_reaching_es);
				Util.ParseInt(xe_task_score_params.GetAttribute("no_of_pilots_present"), out no_of_pilots_present);

				// Get FsResult's for task in a (new)) FsFlightData
				Fsdb.FsResult[] fsResults = GetFsResults(xe_task_clone);

				// Calc scoring params not related to individual fsResult
				double le = no_of_pilots_reaching_es * 1.0 / no_of_pilots_present;
				double lv = 1 - le;

				// Calc scoring points for individual fsResult
				foreach (Fsdb.FsResult fsResult in fsResults)
				{
					// Calculate time points
					if (fsResult.Distance < min_dist)
					{
						// The raised distance is also what is written back in the result.
						fsResult.Distance = min_dist;
					}

					// Only pilots with a positive speed-section time get time points.
					if (fsResult.Ss_Time.TotalHours > 0)
					{
						if (worst_time - best_time > 0)
						{
							// Linear from best to worst time. With best 1.0 h, worst 2.0 h, a
							// pilot at 1.5 h and le 0.25: (1 − 0.5) × 1000 × 0.25 = 125.
							fsResult.Time_points = (1 - (fsResult.Ss_Time.TotalHours - best_time) / (worst_time - best_time)) * 1000 * le;
						}
						else
						{
							// When worst and best times are equal, every timed pilot gets the full
							// 1000 × le.
							fsResult.Time_points = 1000 * le;
						}

						// A day_quality of 0 or below leaves the points unscaled rather than
						// zeroing them.
						if (day_quality > 0)
						{
							fsResult.Time_points *= day_quality;
						}
					}

					// Calculate distance points
					fsResult.Distance_points = (fsResult.Distance / best_dist) * 1000 * lv;
					if (day_quality > 0)
					{
						fsResult.Distance_points *= day_quality;
					}

					// Add pilot penalty points (if any)
					xpath = string.Format("FsParticipants/FsParticipant[@id='{0}']/FsResultPenalty", fsResult.id);
					XmlElement xe_ResultPenalty = (XmlElement)xe_task_clone.SelectSingleNode(xpath);
					if (xe_ResultPenalty != null)
					{
						double penalty = 0;
						Util.ParseDouble(xe_ResultPenalty.GetAttribute("penalty"), out penalty);
						fsResult.Penalty = penalty;

						penalty = 0;
						Util.ParseDouble(xe_ResultPenalty.GetAttribute("penalty_points"), out penalty);
						fsResult.Penalty_points = penalty;
						fsResult.Penalty_reason = xe_ResultPenalty.GetAttribute("penalty_reason");
					}
				}

				// Calculate ranking
				if (fsResults.Length > 0)
				{
					// Ties share a rank, and the next different score takes its 1-based position.
					// Points 100, 90, 90, 80 rank as 1, 2, 2, 4. Only neighbours are compared, so
					// this relies on the sort placing equal points together.
					Array.Sort(fsResults, new Fsdb.FsResult.ComparePoints());
					int rank = 1;
					Fsdb.FsResult prevFsRes = fsResults[0];
					for (int i_FsRes = 0; i_FsRes < fsResults.Length; i_FsRes++)
					{
						Fsdb.FsResult thisFsRes = fsResults[i_FsRes];
						if (thisFsRes.Points != prevFsRes.Points)
						{
							rank = i_FsRes + 1;
						}

						fsResults[i_FsRes].Rank = rank;
						prevFsRes = thisFsRes;
					}
				}
				// Write results under FsParticipant as an FsResult element
				foreach (Fsdb.FsResult fsResult in fsResults)
				{
					XmlDocumentFragment xdf = xe_task_clone.OwnerDocument.CreateDocumentFragment();
					// The serialised FsResult becomes a fragment in the task's own document so it
					// can be appended.
					xdf.InnerXml = Util.XmlElement(fsResult, null);

					xpath = string.Format("FsParticipants/FsParticipant[@id='{0}']", fsResult.id);
					XmlElement xe_fs_participant = (XmlElement)xe_task_clone.SelectSingleNode(xpath);
					if (xe_fs_participant == null)
					{
						// Participants handled earlier in this loop already hold their new
						// FsResult when this throws.
						throw new ApplicationException("ScoreTask: '" + xpath + "' not found in " + xe_task_clone.Name + ".");
					}

					if (xe_fs_participant.SelectSingleNode("FsResult") != null)
					{
						// Only the first existing FsResult child is removed before the new one is
						// appended.
						xe_fs_participant.RemoveChild(xe_fs_participant.SelectSingleNode("FsResult"));
					}

					xe_fs_participant.AppendChild(xdf);
				}
			}
			catch (Exception ex)
			{
				msg = ex.ToString();
				ok = false;
			}

			return ok;
		}

		public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
		{
			// The dialog rewrites xe_sf_clone itself when closed with OK; the return value only
			// reports whether that happened.
			FrmScoringFormula frm = new FrmScoringFormula(xe_sf_clone);
			DialogResult dr = frm.ShowDialog();
			frm.Dispose();
			if (dr != DialogResult.OK)
			{
				return false;
			}
			return true;
		}

		public override ILeadingCalculator GetLeadingCalculator()
		{
			if (this._leadingCalculator == null)
			{
				// Created on first request and then reused from the inherited field.
				this._leadingCalculator = new FsSfGAP2.LeadingCalculator.LeadingCalculatorClassic();
			}
			return this._leadingCalculator;
		}

		/// <summary>
		/// Get back scoring time for Parachute Gliding Comps.
		/// </summary>
		/// <param name="is_pg_comp"></param>
		/// <param name="start_gates"></param>
		/// <returns></returns>
		public int GetForcedScoreBackTime(bool is_pg_comp, ListBox.ObjectCollection start_gates)
		{
			// Always 0, whatever the arguments.
			return 0;
		}

		/// <summary>
		/// Do additional actions that are scorer specific in regard to the sanctioning.
		/// </summary>
		/// <param name="xe_sf"></param>
		/// <param name="fai_sanctioning"></param>
		public override void ChangeFaiSanctioning(XmlElement xe_sf, int fai_sanctioning)
		{
			// Evaluates to 0.005 in decimal arithmetic. fai_sanctioning does not change it.
			decimal d = (decimal)5 / 10 / 100;

			// The XPath runs on the whole owning document, so every turnpoint_radius_tolerance
			// attribute anywhere in it is overwritten, not only those under xe_sf.
			XmlNodeList xmlNL = xe_sf.OwnerDocument.SelectNodes("//@turnpoint_radius_tolerance");
			foreach (XmlNode xmlN in xmlNL)
			{
				xmlN.Value = d.ToString(NFI);
			}
		}
//		IfSfInterface.ISf methods -------------------

		bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
		{
			// The explicit ISf members call Gap's versions through base, bypassing anything this
			// class overrides. This ScoreTask overload differs from the override above.
			return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
		}

		bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar)
		{
			return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
		}

		void ISf.CreateTaskResults(WelviTro.FsFsdb.Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name)
		{
			base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
		}

		void ISf.CreateCompetitionResults(WelviTro.FsFsdb.Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor)
		{
			base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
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
