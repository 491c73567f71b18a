/*
 * Tests the plug-ins' score formula dialogs by driving them while they are shown. WithDialog
 * starts a timer before calling EditScoreFormula; once a modal form appears, it runs the test's
 * actions on it and presses OK or Cancel. All finds controls by type through nested containers, so
 * the tests do not depend on the layout. Each test edits a deep clone of the sample's
 * FsScoreFormula, then reads the attributes the plug-in stored into it, or checks that Cancel left
 * it unchanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using WelviTro.FsFsdb;
using WelviTro.IfSfInterface;
using Xunit;

namespace Tests
{
    public class EditTests
    {
        /// <summary>Runs act on the dialog that opens during call, then presses its OK (or Cancel) button.</summary>
        public static T WithDialog<T>(Func<T> call, Action<Form> act, bool ok = true)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // LastOrDefault takes the last listed modal form, so a nested WithDialog reaches
                // the dialog opened from inside another one.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
                if (f == null) return;
                timer.Stop();
                try { act(f); }
                finally { (ok ? f.AcceptButton : f.CancelButton).PerformClick(); if (f.Visible) f.Close(); }
            };
            timer.Start();
            try { return call(); } finally { timer.Dispose(); }
        }

        /// <summary>
        /// Searches depth-first through nested containers; a control of type T is returned without
        /// searching its own children.
        /// </summary>
        static T[] All<T>(Control c) where T : Control
        {
            return c.Controls.Cast<Control>().SelectMany(x => x is T t ? new[] { t } : All<T>(x)).ToArray();
        }

        [Theory]
        [MemberData(nameof(Sample.Plugins), MemberType = typeof(Sample))]
        public void EditStoresTheChangedValueOnOk(string plugin)
        {
            Fsdb fsdb = Fsdb.Load(Sample.Copy());
            ISf sf = Sample.Plugin(fsdb, plugin);
            XmlElement clone = (XmlElement)fsdb.ScoreFormula.CloneNode(true);
            string before = clone.OuterXml, changed = null;
            // The plug-in gets FAI sanctioning 2 and a paragliding competition.
            bool ok = WithDialog(() => sf.EditScoreFormula(clone, 2, true), f =>
            {
                // Any combo box with an empty selection gets "cess", because OK needs a final
                // glide decelerator.
                foreach (ComboBox c in All<ComboBox>(f).Where(c => (string)c.SelectedItem == "")) c.SelectedItem = "cess"; // a required final glide decelerator
                // Takes the first enabled field that can go up by 1 without passing its maximum.
                NumericUpDown n = All<NumericUpDown>(f).First(x => x.Enabled && x.Value + 1 <= x.Maximum && x.DecimalPlaces <= 1);
                n.Value += 1;
                changed = n.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            });
            Assert.True(ok);
            // Some attribute now holds the new value under a name that did not hold it before, so
            // the edit was stored into the clone.
            Assert.Contains(clone.Attributes.Cast<XmlAttribute>(), a => a.Value == changed && !before.Contains(a.Name + "=\"" + changed + "\""));
        }

        [Fact]
        public void EditTakesTheCompetitionsDiscipline()
        {
            Fsdb fsdb = Fsdb.Load(Sample.Copy("hg.fsdb"));
            XmlElement clone = (XmlElement)fsdb.ScoreFormula.CloneNode(true);
            // Passes the competition's own FAI sanctioning and discipline as read from hg.fsdb.
            Assert.True(WithDialog(() => Sample.Plugin(fsdb, "WelviTro.FsSf_PWC2019.ScoringFormula2019").EditScoreFormula(clone, fsdb.FaiSanctioning, fsdb.IsPgComp), f => { }));
            Assert.Equal("5", clone.GetAttribute("bonus_gr")); // hang gliding's default
        }

        [Fact]
        public void CancelLeavesTheElement()
        {
            Fsdb fsdb = Fsdb.Load(Sample.Copy());
            ISf sf = Sample.Plugin(fsdb, "WelviTro.FsSf_GAP2020.ScoringFormulaAdapter");
            XmlElement clone = (XmlElement)fsdb.ScoreFormula.CloneNode(true);
            string before = clone.OuterXml;
            // EditScoreFormula returns false on Cancel, and the clone keeps its exact XML even
            // though a field was changed.
            Assert.False(WithDialog(() => sf.EditScoreFormula(clone, 2, true), f => All<NumericUpDown>(f)[0].Value += 1, ok: false));
            Assert.Equal(before, clone.OuterXml);
        }
    

        [Fact]
        public void AdvancedPresetsSetTheDisciplinesValues()
        {
            Fsdb fsdb = Fsdb.Load(Sample.Copy());
            XmlElement clone = (XmlElement)fsdb.ScoreFormula.CloneNode(true);
            // Opens the GAP2016 dialog, clicks Advanced... on it, clicks the preset on the
            // advanced dialog, then OK on both. The inner call returns 0 only because WithDialog
            // needs a result.
            Func<string, bool> edit = preset => WithDialog(() => Sample.Plugin(fsdb, "WelviTro.FsSf_GAP2016.Sf").EditScoreFormula(clone, 2, true), f =>
                WithDialog(() => { All<Button>(f).First(b => b.Text == "&Advanced...").PerformClick(); return 0; },
                    a => All<Button>(a).First(b => b.Text == preset).PerformClick()));
            Assert.True(edit("Hang gliding"));
            Assert.Equal(new[] { "5", "2", "1", "1", "0.005" }, new[] { "bonus_gr", "jump_the_gun_factor", "use_difficulty_for_distance_points", "use_arrival_position_points", "turnpoint_radius_tolerance" }.Select(clone.GetAttribute));
            // Both edits use the same clone, so the paragliding preset must overwrite the hang
            // gliding values.
            Assert.True(edit("Paragliding"));
            Assert.Equal(new[] { "4", "0", "0" }, new[] { "bonus_gr", "jump_the_gun_factor", "use_difficulty_for_distance_points" }.Select(clone.GetAttribute));
        }

        [Fact]
        public void OkRequiresTheFinalGlideDeceleratorAndAReasonForNone()
        {
            Fsdb fsdb = Fsdb.Load(Sample.Copy());
            XmlElement clone = (XmlElement)fsdb.ScoreFormula.CloneNode(true);
            Assert.True(WithDialog(() => Sample.Plugin(fsdb, "WelviTro.FsSf_GAP2014.Sf").EditScoreFormula(clone, 2, true), f =>
            {
                // OK with no final glide decelerator chosen must leave the dialog open.
                f.AcceptButton.PerformClick();
                Assert.True(f.Visible);
                All<ComboBox>(f)[0].SelectedItem = "none";
                // "none" still needs a reason, so the dialog stays open again.
                f.AcceptButton.PerformClick();
                Assert.True(f.Visible);
                // Searches only the form's direct children; WithDialog's OK then closes the dialog
                // with the reason filled in.
                f.Controls.OfType<TextBox>().First(t => t.Visible).Text = "weak conditions";
            }));
            Assert.Equal("none", clone.GetAttribute("final_glide_decelerator"));
            Assert.Equal("weak conditions", clone.GetAttribute("final_glide_decelerator_reason"));
        }
    }
}
