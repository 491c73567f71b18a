/*
 * Exposes the 2023 legacy scoring through the ISf interface under the version label "2019". The
 * constructor turns the scoring-formula XML element, sanctioning value and paraglider flag into a
 * parameter object for the base, or passes null when no element is given. Every ISf method is a
 * thin pass-through to the matching base method. EditScoreFormula builds a fresh parameter object
 * from a cloned element and shows it in the 2019 form as a modal dialog.
 */
using System.Xml;
using System.Collections.Generic;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;
using WelviTro.FsSf_PWC2023;
using WelviTro.IfSfInterface;

namespace WelviTro.FsSf_PWC2019
{
    public class ScoringFormula : PWC2023Legacy, ISf
    {
        static ScoringFormula()
        {
            // A static constructor runs once before the first instance is created, so C_Version
            // already reads "2019" when EditScoreFormula passes it to the form.
            C_Version = "2019";
        }

        /// <summary>
        /// This is called when the software has to build the sub-xml-Document of the scoring parameters for fsdb.CreateTaskScoreParameter
        /// (Creation of the xml-Scoring Table.)
        /// </summary>
        /// <param name="useTracklogFilter"></param>
        /// <param name="xe_SfScoringFormula"></param>
        /// <param name="fai_sanctioning"></param>
        /// <param name="is_pg_comp">Allows differentiation between paralyder comp and glider comp</param>
        public ScoringFormula(
            bool useTracklogFilter,
            bool useLegacyLandingDetection,
            bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile,
            XmlElement xe_SfScoringFormula,
            int fai_sanctioning,
            bool is_pg_comp)
            :
                base(
                    useTracklogFilter,
                    useLegacyLandingDetection,
                    ignoreMissingTracklogpointsInsideFirstTurnpoint,
                    writeTimeDistanceGraphToFile,
                    xe_SfScoringFormula == null ? null : new PWC2023LegacyScoringFormulaParameter(xe_SfScoringFormula, fai_sanctioning, is_pg_comp))
        {
        }

        /// <summary>
        /// Explicit implementations are reachable only through an ISf reference, and each passes
        /// its arguments unchanged to the base method of the same name.
        /// </summary>
        bool ISf.CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote)
        {
            return base.CheckTracklog(task_id, fsdb, td, ts, participantId, participantNote);
        }

        /// <summary>
        /// msg is forwarded as an out argument, so the ISf caller receives whatever the base
        /// ScoreTask assigns.
        /// </summary>
        bool ISf.ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, ProgressBar progressBar)
        {
            return base.ScoreTask(fsdb, xe_task_clone, out msg, progressBar);
        }

        void ISf.CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name)
        {
            base.CreateTaskResults(fsdb, task_id, filter, resultId, category_name);
        }

        void ISf.CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor)
        {
            base.CreateCompetitionResults(fsdb, task_ids, taskList, filter, resultId, category_name, top, normalize_1000, discard_factor);
        }

        void ISf.CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name)
        {
            base.CreateTeamResults(fsdb, task_only, task_ids, taskList, teamDef, ommit_attribute_name );
        }

        public bool EditScoreFormula(
            XmlElement xe_sf_clone,
            int fai_sanctioning,
            bool is_pg_comp)
        {
            // The parameter object wraps xe_sf_clone with the same sanctioning and paraglider
            // inputs the constructor uses.
            FrmPWCA2019ScoringFormula frm = new FrmPWCA2019ScoringFormula(
            new PWC2023LegacyScoringFormulaParameter(
                   xe_sf_clone,
                   fai_sanctioning,
                   is_pg_comp),
                C_Version);

            // Any dialog result other than OK, such as Cancel or closing the window, makes the
            // method return false.
            if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }
    }
}
