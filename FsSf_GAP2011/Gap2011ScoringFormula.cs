using System.Collections.Generic;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;

namespace WelviTro.FsSf_GAP2011 {
  /// <summary>
  /// Wrapper for the scoring formula GAP2011.
  /// </summary>
  public class Gap2011ScoringFormula : FsSf_GAP2013.GAP2013Legacy, IfSfInterface.ISf {

    /// <summary>
    /// The version string appears in the dialog title and the version label.
    /// </summary>
    internal static string C_Version = "2011";

    #region Constructor
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="useTracklogFilter">Enables or disables the derivation of the tracks from tracklogs.</param>
    /// <param name="useLegacyLandingDetection">If true the scoring uses the old fix determination for task finished.</param>
    /// <param name="writeTimeDistanceGraphToFile">If true creates a json file for the time distance graph for the task.</param>
    /// <param name="xe_SfScoringFormula">The scoring formula in xml.</param>
    /// <param name="fai_sanctioning">Flag for sanctioning.</param>
    /// <param name="is_pg_comp">True if task is a PG comp.</param>
    public Gap2011ScoringFormula(bool useTracklogFilter, bool useLegacyLandingDetection, bool ignoreMissingTracklogpointsInsideFirstTurnpoint, bool writeTimeDistanceGraphToFile,
              XmlElement xe_SfScoringFormula, int fai_sanctioning, bool is_pg_comp)
    : base(useTracklogFilter, useLegacyLandingDetection, ignoreMissingTracklogpointsInsideFirstTurnpoint, writeTimeDistanceGraphToFile,
           xe_SfScoringFormula != null ? new FsSf_GAP2013.GAP2013LegacyScoringFormulaParameter(xe_SfScoringFormula, is_pg_comp) : null) {
    }
    #endregion Constructor


    #region public methods

    #region IfSfInterface.ISf
    /// <summary>
    /// Dialog to show the scoring formula.
    /// </summary>
    /// <param name="xe_sf_clone">The scoring formula.</param>
    /// <param name="fai_sanctioning">Indicates sanctioning.</param>
    /// <param name="is_pg_comp">True if task is a PG comp.</param>
    /// <returns>True if scoring formula was changed.</returns>
    public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp) {

      //create a new instance of FrmGAP2011ScoringFormula to allow use of methods.
      FrmGAP2011ScoringFormula frm = new FrmGAP2011ScoringFormula(new FsSf_GAP2013.GAP2013LegacyScoringFormulaParameter(xe_sf_clone, is_pg_comp), C_Version, is_pg_comp);
      // The dialog is disposed after its result is read. An OK counts as changed even when no
      // value differs.
      System.Windows.Forms.DialogResult dr = frm.ShowDialog();
      frm.Dispose();
      if (dr != System.Windows.Forms.DialogResult.OK) {
        return false;
      }

      return true;
    }
    #endregion IfSfInterface.ISf

    #region parent - forward to GAP2013Legacy
    /// <summary>
    /// The explicit ISf members forward to GAP2013Legacy unchanged. GAP 2011 uses the GAP2013Legacy
    /// parameters directly, with no defaults of its own.
    /// </summary>
    bool IfSfInterface.ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote) {
      return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
    }
    bool IfSfInterface.ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, ProgressBar progressBar) {
      return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
    }
    void IfSfInterface.ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name) {
      base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
    }
    void IfSfInterface.ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name,
                               int top, bool normalize_1000, decimal discard_factor) {
      base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
    }
    void IfSfInterface.ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name) {
      base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name);
    }
    ScoreFormulaParameter IfSfInterface.ISf.GetScoreFormulaParameter() {
      return base.GetScoreFormulaParameter();
    }
    #endregion parent

    #endregion public methods
  }
}
