// Stand-in for the FS host: the plug-in interface that FS loads a scoring formula through.
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;

namespace WelviTro.IfSfInterface
{
    public interface ISf
    {
        bool EditScoreFormula(XmlElement xe_sf_clone, int fai_sanctioning, bool is_pg_comp);
        void ChangeFaiSanctioning(XmlElement xe_sf, int fai_sanctioning);
        int GetForcedScoreBackTime(bool is_pg_comp, ListBox.ObjectCollection start_gates);
        bool CheckTracklog(int task_id, Fsdb fsdb, FsTaskDefinition td, FsTaskState ts, int participantId, string participantNote);
        bool ScoreTask(Fsdb fsdb, XmlElement xe_task_clone, out string msg, FsUtil.ProgressBar progressBar);
        void CreateTaskResults(Fsdb fsdb, int task_id, List<int> filter, string resultId, string category_name);
        void CreateCompetitionResults(Fsdb fsdb, int[] task_ids, string taskList, List<int> filter, string resultId, string category_name, int top, bool normalize_1000, decimal discard_factor);
        void CreateTeamResults(Fsdb fsdb, bool task_only, int[] task_ids, string taskList, CompTeamDefinition teamDef, bool ommit_attribute_name);
        ScoreFormulaParameter GetScoreFormulaParameter();
    }
}
