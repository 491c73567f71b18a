/*
 * Exposes the 2023 legacy scoring engine under version "2019" through the ISf interface and adds a
 * dialog for editing the formula settings. Each ISf member implemented here passes its arguments
 * unchanged to the inherited method of the same name. Scoring, tracklog checks and result building
 * therefore behave as in PWC2023Legacy. These explicit implementations can be reached only through
 * an ISf reference, while EditScoreFormula is public.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsSfPWCA;
using WelviTro.IfSfInterface;
using WelviTro.FsSf_PWC2023;

namespace WelviTro.FsSf_PWC2019
{
    public class ScoringFormula2019 : PWC2023Legacy, ISf
    {
        /// <summary>
        /// Runs once before the type is first used, so C_Version reads "2019" by the time
        /// EditScoreFormula passes it to the dialog.
        /// </summary>
        static ScoringFormula2019()
        {
            C_Version = "2019";
        }

        /// <summary>
        /// A null settings element gives the base a null parameter object. Otherwise the 2023
        /// legacy parameter class is built with 0 and true as its last two arguments, rather than
        /// PWC2019LegacyScoringFormulaParameter.
        /// </summary>
        public ScoringFormula2019(
            bool useTracklogFilter,
            bool ignoreMissingTracklogpointsInsideFirstTurnpoint,
            bool writeTimeDistanceGraphToFile,
            XmlElement xe_SfScoringFormula)
            : base(
            useTracklogFilter, 
            ignoreMissingTracklogpointsInsideFirstTurnpoint, 
            writeTimeDistanceGraphToFile, 
            xe_SfScoringFormula == null ? null : new PWC2023LegacyScoringFormulaParameter(xe_SfScoringFormula, 0, true))
        {
        }
#region Private methods
        /// <summary>
        /// This and the explicit ISf implementations after it only forward to the base class, with
        /// no extra checks or conversion.
        /// </summary>
        bool ISf.CheckTracklog(
            int task_id,
            Fsdb fsdb,
            FsTaskDefinition td,
            FsTaskState ts,
            int participantId,
            string participantNote)
        {
            return base.CheckTracklog(
                task_id,
                fsdb,
                td,
                ts,
                participantId,
                participantNote);
        }


        bool ISf.ScoreTask(
            Fsdb fsdb,
            XmlElement xe_task_clone,
            out string msg, WelviTro.FsUtil.ProgressBar progressBar)
        {
            // The base call assigns msg, which satisfies the out parameter.
            return base.ScoreTask(
                fsdb,
                xe_task_clone,
                out msg, progressBar);

        }

        void ISf.CreateTaskResults(
Fsdb fsdb,
int task_id,
List<int> filter,
string resultId,
string title)
        {
            base.CreateTaskResults(
                fsdb,
                task_id,
                filter,
                resultId,
                title);

        }

        void ISf.CreateCompetitionResults(
            Fsdb fsdb,
            int[] task_ids,
            string taskList,
            List<int> filter,
            string resultId,
            string title,
            int top,
            bool normalize_1000,
            decimal discard_factor
            )
        {
            base.CreateCompetitionResults(
                fsdb,
                task_ids,
                taskList,
                filter,
                resultId,
                title,
                top,
                normalize_1000,
                discard_factor);
        }


        void ISf.CreateTeamResults(
    Fsdb fsdb,
    bool task_only,
    int[] task_ids,
    string taskList,
    CompTeamDefinition teamDef,
    bool ommit_attribute_name
    )
        {
            base.CreateTeamResults(
                fsdb,
                task_only,
                task_ids,
                taskList,
                teamDef,
                ommit_attribute_name);

        }

        ScoreFormulaParameter ISf.GetScoreFormulaParameter()
        {
            return base.GetScoreFormulaParameter();
        }
        #endregion

        /// <summary>
        /// Wraps the cloned settings element in a 2023 legacy parameter object built with the given
        /// sanctioning and competition type. It then shows the 2019 formula form modally and
        /// returns true only when the form closes with OK.
        /// </summary>
        public bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp)
        {
            FrmPWCA2019ScoringFormula f = new FrmPWCA2019ScoringFormula(
                new PWC2023LegacyScoringFormulaParameter(xe_sf_clone, fai_sanctioning, is_pg_comp),
                C_Version);

            // Cancel, or any other dialog result, returns false.
            if (f.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            return true;
        }
    }
}
