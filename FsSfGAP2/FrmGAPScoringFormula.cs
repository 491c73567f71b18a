/*
 * Edits one ScoreFormulaParameter in a modal dialog. The constructor builds the controls,
 * InitParameter decides which parts are shown or required, and InitUI copies the parameter values
 * into the controls. SetFsScoreFormula writes the values back and calls Store. It runs before the
 * advanced settings dialog opens, and again when the dialog closes with OK and its checks pass.
 * The three setup steps are virtual and run from this class's constructor, so a subclass's
 * overrides run before that subclass's own constructor body.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsUiElements;

namespace WelviTro.FsSfGAP2
{
    /// <summary>
    /// Dialog for the GAP scoring formula parameters: nominal values, minimum distance, scoring altitude,
    /// final glide decelerator and score-back time; Advanced opens the advanced settings.
    /// </summary>
    public class FrmGAPScoringFormula : FrmDlg
    {
        /// <summary>
        /// Shared with the advanced settings dialog; each write-back ends in its Store.
        /// </summary>
        protected ScoreFormulaParameter _sfg;
        protected string _version;
        protected bool _is_pg_comp;
        protected bool _use_nom_launch;
        protected bool _use_2011_quality_devaluation_factors;
        protected bool _show_fgd;
        protected bool _require_fgd;
        protected bool _require_reason_for_no_fgd;
        protected bool _show_score_back;
        /// <summary>
        /// Read only when InitUI(true) places the altitude group.
        /// </summary>
        protected bool _show_min_time_selection;

        protected GroupBox ctr_gap_grp;
        protected Label ctr_version_lbl;
        protected NumericUpDown ctr_nom_dist;
        protected NumericUpDown ctr_min_dist;
        protected NumericUpDown ctr_nom_time;
        protected NumericUpDown ctr_nom_goal;
        protected NumericUpDown ctr_nom_launch;
        protected GroupBox ctr_grp_alt;
        protected RadioButton rb_gps;
        protected RadioButton rb_qnh;
        protected RadioButton rb_ta;
        protected Label ctr_fgd_lbl;
        protected ComboBox ctr_fgd;
        protected TextBox ctr_fgd_reason;
        protected Label ctr_score_back_lbl;
        protected NumericUpDown ctr_score_back_time;
        protected Label ctr_error_lbl;
        protected Button ctr_advanced;

        public FrmGAPScoringFormula(ScoreFormulaParameter sfg, string version, bool is_pg_comp, bool use_nom_launch, bool use_2011_quality_devaluation_factors)
        {
            _sfg = sfg;
            _version = version;
            _is_pg_comp = is_pg_comp;
            _use_nom_launch = use_nom_launch;
            _use_2011_quality_devaluation_factors = use_2011_quality_devaluation_factors;
            InitializeComponent();
            InitParameter();
            InitUI(true);
            FormClosing += new FormClosingEventHandler(FrmGAPScoringFormula_FormClosing);
            Layout += (s, e) => ctr_advanced.Top = ctr_ok.Top; // in the row of OK and Cancel, where a subclass shortens the dialog too
        }

        /// <summary>
        /// Adds a label at x 8 and a spin box at x 200 on row y of parent. With decimals above zero
        /// the arrows step by 0.1, so nominal time with two decimals goes from 1.50 to 1.60. The
        /// minimum stays at the control's default of zero, and setting a Value outside 0 to max
        /// throws.
        /// </summary>
        static NumericUpDown Numeric(Control parent, string label, int y, int decimals, decimal max)
        {
            parent.Controls.Add(new Label { Text = label, Location = new Point(8, y + 2), AutoSize = true });
            NumericUpDown n = new NumericUpDown { Location = new Point(200, y), Size = new Size(80, 20), DecimalPlaces = decimals, Maximum = max };
            n.Increment = decimals == 0 ? 1 : 0.1M;
            parent.Controls.Add(n);
            return n;
        }

        protected virtual void InitializeComponent()
        {
            this.SuspendLayout();
            this.ctr_gap_grp = new GroupBox { Text = "&GAP parameters", Location = new Point(7, 26), Size = new Size(397, 122) };
            this.ctr_version_lbl = new Label { Location = new Point(9, 6), AutoSize = true };
            this.ctr_nom_dist = Numeric(ctr_gap_grp, "Nominal distance (km):", 16, 1, 1000);
            this.ctr_min_dist = Numeric(ctr_gap_grp, "Minimum distance (km):", 36, 1, 1000);
            this.ctr_nom_time = Numeric(ctr_gap_grp, "Nominal time (h):", 56, 2, 24);
            this.ctr_nom_goal = Numeric(ctr_gap_grp, "Nominal goal (%):", 76, 0, 100);
            this.ctr_nom_launch = Numeric(ctr_gap_grp, "Nominal launch (%):", 96, 0, 100);
            this.ctr_grp_alt = new GroupBox { Text = "Scoring altitude", Location = new Point(7, 202), Size = new Size(397, 40) };
            this.rb_gps = new RadioButton { Text = "GPS", Location = new Point(8, 15), AutoSize = true };
            this.rb_qnh = new RadioButton { Text = "QNH", Location = new Point(120, 15), AutoSize = true };
            this.rb_ta = new RadioButton { Text = "Track altitude", Location = new Point(230, 15), AutoSize = true };
            this.ctr_grp_alt.Controls.AddRange(new Control[] { rb_gps, rb_qnh, rb_ta });
            this.ctr_fgd_lbl = new Label { Text = "Final glide decelerator:", Location = new Point(15, 249), AutoSize = true };
            this.ctr_fgd = new ComboBox { Location = new Point(207, 246), Size = new Size(80, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            this.ctr_fgd.Items.AddRange(new object[] { "", "none", "cess", "aatb" });
            this.ctr_fgd_reason = new TextBox { Location = new Point(293, 246), Size = new Size(111, 20) };
            this.ctr_score_back_lbl = new Label { Text = "Score-back time (min):", Location = new Point(15, 273), AutoSize = true };
            this.ctr_score_back_time = new NumericUpDown { Location = new Point(207, 271), Size = new Size(80, 20), Maximum = 60 };
            this.ctr_error_lbl = new Label { Location = new Point(9, 300), AutoSize = true, ForeColor = Color.Red };
            this.ctr_advanced = new Button { Text = "&Advanced...", Location = new Point(9, 322), Size = new Size(90, 23) };
            this.ctr_advanced.Click += new EventHandler(this.ctr_advanced_Click);
            this.Controls.AddRange(new Control[] { ctr_version_lbl, ctr_gap_grp, ctr_grp_alt, ctr_fgd_lbl, ctr_fgd, ctr_fgd_reason, ctr_score_back_lbl, ctr_score_back_time, ctr_error_lbl, ctr_advanced });
            this.ClientSize = new Size(412, 355);
            this.Name = "FrmGAPScoringFormula";
            this.ResumeLayout(false);
        }

        /// <summary>Which parts of the dialog the formula shows and requires.</summary>
        protected virtual void InitParameter()
        {
            // The final glide decelerator shows only for paragliding. Nothing is required here, so
            // the closing checks always pass in this class.
            _show_fgd = _is_pg_comp;
            _require_fgd = false;
            _require_reason_for_no_fgd = false;
            _show_score_back = true;
            _show_min_time_selection = true;
        }

        /// <summary>Shows the formula's values; adjust_height fits the dialog to the parts shown.</summary>
        protected virtual void InitUI(bool adjust_height = false)
        {
            Text = "GAP" + _version + " scoring formula";
            ctr_version_lbl.Text = "GAP " + _version + (_is_pg_comp ? " paragliding" : " hang gliding") + (_use_2011_quality_devaluation_factors ? ", 2011 quality devaluation factors" : "");
            ctr_nom_dist.Value = _sfg.Nom_dist;
            ctr_min_dist.Value = _sfg.Min_dist;
            ctr_nom_time.Value = _sfg.Nom_time;
            // Stored as a fraction and shown as a percentage, so 0.3 becomes 30; the write-back
            // divides by 100.
            ctr_nom_goal.Value = _sfg.Nom_goal * 100;
            ctr_nom_launch.Value = _sfg.Nom_launch * 100;
            ctr_nom_launch.Enabled = _use_nom_launch;
            rb_qnh.Checked = _sfg.Scoring_altitude == "QNH";
            rb_ta.Checked = _sfg.Scoring_altitude == "TA";
            // Any altitude other than QNH or TA, including an empty one, shows as GPS.
            rb_gps.Checked = !rb_qnh.Checked && !rb_ta.Checked;
            // A stored value that is not in the list shows as none, and is written back as none on
            // OK.
            ctr_fgd.SelectedItem = ctr_fgd.Items.Contains(_sfg.Final_glide_decelerator) ? _sfg.Final_glide_decelerator : "none";
            ctr_fgd_reason.Text = _sfg.Final_glide_decelerator_reason;
            ctr_fgd_lbl.Visible = ctr_fgd.Visible = ctr_fgd_reason.Visible = _show_fgd;
            // Overrides the line above for the reason box, which shows only where the decelerator
            // shows and a reason is required.
            ctr_fgd_reason.Visible = _show_fgd && _require_reason_for_no_fgd;
            ctr_score_back_time.Value = _sfg.Score_back_time;
            ctr_score_back_lbl.Visible = ctr_score_back_time.Visible = _show_score_back;
            // Only the altitude group moves. It goes to 154, just below the GAP group that ends at
            // 148, unless a control named ctr_grp_min_time exists and is wanted, in which case it
            // goes to 202.
            if (adjust_height)
            {
                // Room for the minimum time group where a subclass shows one.
                ctr_grp_alt.Location = new Point(7, _show_min_time_selection && Controls.ContainsKey("ctr_grp_min_time") ? 202 : 154);
            }
        }

        /// <summary>The dialog's values into the parameters, stored into the formula element.</summary>
        protected virtual void SetFsScoreFormula()
        {
            _sfg.Nom_dist = ctr_nom_dist.Value;
            _sfg.Min_dist = ctr_min_dist.Value;
            _sfg.Nom_time = ctr_nom_time.Value;
            _sfg.Nom_goal = ctr_nom_goal.Value / 100;
            if (_use_nom_launch) _sfg.Nom_launch = ctr_nom_launch.Value / 100;
            // Visible is false while the form is hidden, so the choice is read only from a shown
            // dialog; otherwise the stored altitude stays.
            if (ctr_grp_alt.Visible) _sfg.Scoring_altitude = rb_qnh.Checked ? "QNH" : rb_ta.Checked ? "TA" : "GPS";
            if (_show_fgd)
            {
                _sfg.Final_glide_decelerator = (string)ctr_fgd.SelectedItem;
                _sfg.Final_glide_decelerator_reason = ctr_fgd_reason.Text;
            }
            // The spin box has no decimals, so the cast loses nothing.
            if (_show_score_back) _sfg.Score_back_time = (int)ctr_score_back_time.Value;
            _sfg.Store();
        }

        protected virtual void ctr_advanced_Click(object sender, EventArgs e)
        {
            // Stores first so the advanced dialog works on the current values; pressing Cancel on
            // this dialog later does not undo that.
            SetFsScoreFormula();
            FrmGAPAdvancedSettings f = new FrmGAPAdvancedSettings(_sfg, _version, _is_pg_comp, true);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The advanced settings can change which parts are shown and required, so both
                // steps rerun; false keeps the current layout.
                InitParameter();
                InitUI(false);
            }
        }

        private void FrmGAPScoringFormula_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, or closing the window, stores nothing here.
            if (DialogResult != DialogResult.OK) return;
            string fgd = (string)ctr_fgd.SelectedItem;
            if (_require_fgd && fgd == ScoreFormulaParameter.FGD_NOT_SET)
            {
                ctr_error_lbl.Text = "Please choose a final glide decelerator.";
                // Keeps the dialog open with the message shown in red.
                e.Cancel = true;
            }
            else if (_require_reason_for_no_fgd && fgd == "none" && ctr_fgd_reason.Text.Trim() == "")
            {
                ctr_error_lbl.Text = "Please give the reason for using no final glide decelerator.";
                e.Cancel = true;
            }
            else
            {
                SetFsScoreFormula();
            }
        }
    }
}
