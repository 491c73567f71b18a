using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.FsUtil;
using Xunit;

namespace Tests
{
    public class StubTests
    {
        static Time T(string hhmmss)
        {
            Time.ParseTime("2026-07-15T" + hhmmss + "+00:00", false, out Time t);
            return t;
        }

        [Fact]
        public void StartCountsFromTheLastGateBeforeItAndJumpingTheGunOnlyWhereAllowed()
        {
            Time[] gates = { T("12:00:00"), T("12:15:00") };
            Fsdb.GetCalculatedSsAndEs(T("12:20:00"), T("13:00:00"), gates, 0, out Time ss, out Time es);
            Assert.Equal(T("12:15:00").Value, ss.Value);
            Assert.Equal(T("13:00:00").Value, es.Value);
            Fsdb.GetCalculatedSsAndEs(T("11:59:00"), T("13:00:00"), gates, 0, out ss, out es);
            Assert.Null(ss);
            Fsdb.GetCalculatedSsAndEs(T("11:59:00"), T("13:00:00"), gates, 2, out ss, out es);
            Assert.Equal(T("12:00:00").Value, ss.Value);
            Fsdb.GetCalculatedSsAndEs(T("11:59:00"), null, new Time[0], 0, out ss, out es);
            Assert.Equal(T("11:59:00").Value, ss.Value);
            Assert.Null(es);
        }

        [Fact]
        public void ParametersReadTheElementKeepDefaultsAndStoreBack()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Fs><FsCompetition discipline='hg'><FsScoreFormula id='GAP' nom_goal='0.25' use_cess='1' jump_the_gun_max='120' scoring_altitude='QNH' /></FsCompetition></Fs>");
            XmlElement xe = (XmlElement)doc.SelectSingleNode("//FsScoreFormula");
            ScoreFormulaParameter sfg = new ScoreFormulaParameter(xe);
            Assert.False(sfg.IsPgComp);
            Assert.Equal(0.25M, sfg.Nom_goal);
            Assert.True(sfg.Use_CESS);
            Assert.Equal(120, sfg.Jump_the_gun_max);
            Assert.Equal("QNH", sfg.Scoring_altitude);
            Assert.Equal(5M, sfg.Bonus_GR); // the HG default
            sfg.Nom_launch = 0.9M;
            sfg.Store();
            Assert.Equal("0.9", xe.GetAttribute("nom_launch"));
            Assert.Equal("1", xe.GetAttribute("use_cess"));
            Assert.Equal("0.25", xe.GetAttribute("nom_goal"));
            Assert.True(new ScoreFormulaParameter(xe, 0, true).IsPgComp);
        }
    }
}
