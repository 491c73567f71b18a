/*
 * A Windows Forms dialog that edits the PWCA scoring formula parameters held in a
 * ScoreFormulaParameter. The constructor keeps the parameter object, builds the controls, loads
 * their values from the parameters, and then hooks FormClosing. Closing with OK writes every
 * control back and calls Store, while any other result leaves the parameters unchanged. The two
 * leading coefficient checkboxes are shown and written back only when legacyPWC2011Y is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsUiElements;

namespace WelviTro.FsSfPWCA
{
    /// <summary>
    /// Dialog for the PWCA scoring formula parameters. The formulas from PWC 2011 on (legacyPWC2011Y) offer the
    /// choice of leading coefficient, PWC 2009 does not. OK stores the parameters into the formula element.
    /// </summary>
    public class FrmPWCAScoringFormula : FrmDlg
    {
        protected ScoreFormulaParameter _sfg;
        protected string _version;
        protected bool _legacyPWC2011Y;

        protected GroupBox ctr_pwca_grp;
        protected NumericUpDown ctr_nom_dist;
        protected NumericUpDown ctr_min_dist;
        protected NumericUpDown ctr_nom_time;
        protected NumericUpDown ctr_nom_goal;
        protected NumericUpDown ctr_nom_launch;
        protected NumericUpDown ctr_bonus_gr;
        protected CheckBox ctr_use_distance_squared_for_lc;
        protected CheckBox ctr_use_pwca2019_for_lc;

        public FrmPWCAScoringFormula(ScoreFormulaParameter sfg, string version, bool legacyPWC2011Y)
        {
            _sfg = sfg;
            _version = version;
            _legacyPWC2011Y = legacyPWC2011Y;
            // InitializeComponent must run before Init, because Init sets values on controls that
            // it creates.
            InitializeComponent();
            Init();
            FormClosing += new FormClosingEventHandler(FrmPWCAScoringFormula_FormClosing);
        }

        /// <summary>
        /// Places a label at y+2 and an 80-wide numeric box at x 200 inside ctr_pwca_grp, so the
        /// group box must already exist.
        /// </summary>
        NumericUpDown Numeric(string label, int y, int decimals, decimal max)
        {
            ctr_pwca_grp.Controls.Add(new Label { Text = label, Location = new Point(8, y + 2), AutoSize = true });
            NumericUpDown n = new NumericUpDown { Location = new Point(200, y), Size = new Size(80, 20), DecimalPlaces = decimals, Maximum = max };
            ctr_pwca_grp.Controls.Add(n);
            return n;
        }

        protected virtual void InitializeComponent()
        {
            this.SuspendLayout();
            this.ctr_pwca_grp = new GroupBox { Text = "&PWCA parameters", Location = new Point(7, 7), Size = new Size(356, 190) };
            this.ctr_nom_dist = Numeric("Nominal distance (km):", 18, 1, 1000);
            this.ctr_min_dist = Numeric("Minimum distance (km):", 40, 1, 1000);
            this.ctr_nom_time = Numeric("Nominal time (h):", 62, 2, 24);
            this.ctr_nom_goal = Numeric("Nominal goal (%):", 84, 0, 100);
            this.ctr_nom_launch = Numeric("Nominal launch (%):", 106, 0, 100);
            this.ctr_bonus_gr = Numeric("Bonus glide ratio:", 128, 1, 20);
            this.ctr_use_distance_squared_for_lc = new CheckBox { Text = "Distance squared for leading coefficient", Location = new Point(8, 150), AutoSize = true };
            this.ctr_use_pwca2019_for_lc = new CheckBox { Text = "PWCA 2019 leading coefficient", Location = new Point(8, 168), AutoSize = true };
            this.ctr_pwca_grp.Controls.Add(ctr_use_distance_squared_for_lc);
            this.ctr_pwca_grp.Controls.Add(ctr_use_pwca2019_for_lc);
            this.Controls.Add(ctr_pwca_grp);
            this.ClientSize = new Size(370, 240);
            this.Name = "FrmPWCAScoringFormula";
            this.ResumeLayout(false);
        }

        private void Init()
        {
            Text = "PWC" + _version + " scoring formula";
            // Setting Value outside a box's Minimum and Maximum throws; for example, a Nom_dist of
            // 1200 is above the 1000 limit.
            ctr_nom_dist.Value = _sfg.Nom_dist;
            ctr_min_dist.Value = _sfg.Min_dist;
            ctr_nom_time.Value = _sfg.Nom_time;
            // Fractions are shown as percentages, so 0.2 appears as 20.
            ctr_nom_goal.Value = _sfg.Nom_goal * 100;
            ctr_nom_launch.Value = _sfg.Nom_launch * 100;
            ctr_bonus_gr.Value = _sfg.Bonus_GR;
            ctr_use_distance_squared_for_lc.Checked = _sfg.Use_distance_squared_for_LC;
            ctr_use_pwca2019_for_lc.Checked = _sfg.Use_PWCA2019_for_LC;
            // A hidden checkbox still holds its loaded value, but closing does not save it.
            ctr_use_distance_squared_for_lc.Visible = ctr_use_pwca2019_for_lc.Visible = _legacyPWC2011Y;
        }

        private void FrmPWCAScoringFormula_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK) return;
            _sfg.Nom_dist = ctr_nom_dist.Value;
            _sfg.Min_dist = ctr_min_dist.Value;
            _sfg.Nom_time = ctr_nom_time.Value;
            // Dividing by 100 turns the shown percentage back into a fraction, so 20 becomes 0.2.
            _sfg.Nom_goal = ctr_nom_goal.Value / 100;
            _sfg.Nom_launch = ctr_nom_launch.Value / 100;
            _sfg.Bonus_GR = ctr_bonus_gr.Value;
            if (_legacyPWC2011Y)
            {
                _sfg.Use_distance_squared_for_LC = ctr_use_distance_squared_for_lc.Checked;
                _sfg.Use_PWCA2019_for_LC = ctr_use_pwca2019_for_lc.Checked;
            }
            _sfg.Store();
        }
    }
}
