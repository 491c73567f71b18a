/*
 * Lets the user edit a ScoreFormulaParameter's advanced GAP values in a dialog. The constructor
 * builds the controls in code, loads the current values into them through ShowValues and hides the
 * turnpoint tolerance rows unless asked to show them. The three preset buttons only reload the
 * controls from a newly constructed ScoreFormulaParameter. Nothing reaches the passed object until
 * the form closes with DialogResult OK; then the FormClosing handler copies every control back
 * into it. Cancelling therefore leaves the parameters untouched, even after a preset was pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsUiElements;

namespace WelviTro.FsSfGAP2
{
    /// <summary>
    /// Dialog for the advanced GAP parameters, with the presets "GAP official", "Paragliding" and "Hang gliding".
    /// OK writes them into the parameters.
    /// </summary>
    public class FrmGAPAdvancedSettings : FrmDlg
    {
        /// <summary>
        /// The object edited in place; the caller sees the changes only through this same
        /// reference, and only after an OK close.
        /// </summary>
        protected ScoreFormulaParameter _sfg;
        protected string _version;
        /// <summary>
        /// Passed on to the GAP official preset so it loads the defaults of the competition's own
        /// discipline.
        /// </summary>
        protected bool _is_pg_comp;
        protected bool _show_turnpoint_tolerance;

        protected GroupBox ctr_gap_grp;
        protected Label label1;
        protected Label label2;
        protected NumericUpDown ctr_task_bonus_gr;
        protected CheckBox ctr_use_distance_squared_for_lc;
        protected CheckBox ctr_use_difficulty;
        protected CheckBox ctr_Task_use_arrival_position_points;
        protected Label ctr_Task_jump_the_gun_factor_lbl;
        protected NumericUpDown ctr_Task_jump_the_gun_factor;
        protected Label ctr_Task_jump_the_gun_max_lbl;
        protected NumericUpDown ctr_Task_jump_the_gun_max;
        protected Label lbl_leading_weight_factor;
        protected NumericUpDown ctr_leading_weight_factor;
        protected CheckBox ctr_use_proportional_lp_weight_if_nobody_in_goal;
        protected Label ctr_TpRadiusErrorMargin_lbl1;
        protected NumericUpDown ctr_TpRadiusErrorMargin;
        protected Label ctr_TpRadiusErrorMargin_lbl2;
        protected Label ctr_TpRadiusMinAbsTolerance_lbl1;
        protected NumericUpDown ctr_TpRadiusMinAbsTolerance;
        protected Label ctr_TpRadiusMinAbsTolerance_lbl2;
        protected Button ctr_gap_official_btn;
        protected Button ctr_paragliding_settings;
        protected Button ctr_hanggliding_settings;

        /// <summary>
        /// InitializeComponent must create the controls before ShowValues fills them and
        /// InitControls sets their visibility.
        /// </summary>
        public FrmGAPAdvancedSettings(ScoreFormulaParameter sfg, string version, bool is_pg_comp, bool show_turnpoint_tolerance)
        {
            _sfg = sfg;
            _version = version;
            _is_pg_comp = is_pg_comp;
            _show_turnpoint_tolerance = show_turnpoint_tolerance;
            InitializeComponent();
            // The version is joined directly after "GAP", so a version of "2021" gives the title
            // "GAP2021 advanced settings".
            Text = "GAP" + version + " advanced settings";
            ShowValues(sfg);
            InitControls();
            FormClosing += new FormClosingEventHandler(FrmGAPAdvancedSettings_FormClosing);
        }

        /// <summary>
        /// Places a control at (x, y) inside parent and returns it with its own type, so each field
        /// is created and assigned in one line. NumericUpDowns get a fixed 60 x 20 size. CheckBoxes
        /// get a width measured from their text plus 24 px for the box. Every other control gets
        /// AutoSize = true.
        /// </summary>
        static T Add<T>(Control parent, T c, int x, int y) where T : Control
        {
            c.Location = new Point(x, y);
            if (c is NumericUpDown n) n.Size = new Size(60, 20);
            else if (c is CheckBox) c.Size = new Size(TextRenderer.MeasureText(c.Text, c.Font).Width + 24, 20); // AutoSize does not widen a CheckBox under mono
            else c.AutoSize = true;
            parent.Controls.Add(c);
            return c;
        }

        protected virtual void InitializeComponent()
        {
            this.SuspendLayout();
            this.ctr_gap_grp = new GroupBox { Text = "GAP", Location = new Point(7, 7), Size = new Size(760, 230) };
            this.ctr_gap_grp.SuspendLayout();
            this.label1 = Add(ctr_gap_grp, new Label { Text = "Bonus glide ratio:" }, 8, 20);
            this.ctr_task_bonus_gr = Add(ctr_gap_grp, new NumericUpDown { DecimalPlaces = 1, Maximum = 20 }, 230, 18);
            this.label2 = Add(ctr_gap_grp, new Label { Text = ": 1" }, 292, 20);
            this.ctr_Task_jump_the_gun_factor_lbl = Add(ctr_gap_grp, new Label { Text = "Jump the gun: points per second:" }, 8, 44);
            this.ctr_Task_jump_the_gun_factor = Add(ctr_gap_grp, new NumericUpDown { Maximum = 100 }, 230, 42);
            this.ctr_Task_jump_the_gun_max_lbl = Add(ctr_gap_grp, new Label { Text = "Jump the gun: max. seconds:" }, 8, 68);
            this.ctr_Task_jump_the_gun_max = Add(ctr_gap_grp, new NumericUpDown { Maximum = 3600 }, 230, 66);
            this.lbl_leading_weight_factor = Add(ctr_gap_grp, new Label { Text = "Leading weight factor:" }, 8, 92);
            this.ctr_leading_weight_factor = Add(ctr_gap_grp, new NumericUpDown { DecimalPlaces = 2, Maximum = 10, Increment = 0.1M }, 230, 90);
            this.ctr_TpRadiusErrorMargin_lbl1 = Add(ctr_gap_grp, new Label { Text = "Turnpoint radius tolerance:" }, 8, 116);
            this.ctr_TpRadiusErrorMargin = Add(ctr_gap_grp, new NumericUpDown { DecimalPlaces = 2, Maximum = 10, Increment = 0.1M }, 230, 114);
            this.ctr_TpRadiusErrorMargin_lbl2 = Add(ctr_gap_grp, new Label { Text = "%" }, 292, 116);
            this.ctr_TpRadiusMinAbsTolerance_lbl1 = Add(ctr_gap_grp, new Label { Text = "Turnpoint tolerance at least:" }, 8, 140);
            this.ctr_TpRadiusMinAbsTolerance = Add(ctr_gap_grp, new NumericUpDown { Maximum = 1000 }, 230, 138);
            this.ctr_TpRadiusMinAbsTolerance_lbl2 = Add(ctr_gap_grp, new Label { Text = "m" }, 292, 140);
            this.ctr_Task_use_arrival_position_points = Add(ctr_gap_grp, new CheckBox { Text = "Arrival points by position" }, 330, 18);
            this.ctr_use_difficulty = Add(ctr_gap_grp, new CheckBox { Text = "Difficulty for distance points" }, 330, 42);
            this.ctr_use_distance_squared_for_lc = Add(ctr_gap_grp, new CheckBox { Text = "Distance squared for leading coefficient" }, 330, 66);
            this.ctr_use_proportional_lp_weight_if_nobody_in_goal = Add(ctr_gap_grp, new CheckBox { Text = "Proportional leading weight if nobody in goal" }, 330, 90);
            this.ctr_gap_official_btn = Add(this, new Button { Text = "GAP official", AutoSize = false, Size = new Size(100, 23) }, 7, 245);
            this.ctr_paragliding_settings = Add(this, new Button { Text = "Paragliding", AutoSize = false, Size = new Size(100, 23) }, 113, 245);
            this.ctr_hanggliding_settings = Add(this, new Button { Text = "Hang gliding", AutoSize = false, Size = new Size(100, 23) }, 219, 245);
            this.ctr_gap_official_btn.Click += new EventHandler(this.ctr_gap_official_btn_Click);
            this.ctr_paragliding_settings.Click += new EventHandler(this.ctr_paragliding_settings_Click);
            this.ctr_hanggliding_settings.Click += new EventHandler(this.ctr_hanggliding_settings_Click);
            this.Controls.Add(this.ctr_gap_grp);
            this.ClientSize = new Size(775, 280);
            this.Name = "FrmGAPAdvancedSettings";
            this.ctr_gap_grp.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>Shows the controls that the formula uses.</summary>
        protected virtual void InitControls()
        {
            // This changes visibility only; hidden controls still hold their values and write them
            // back on OK.
            ctr_TpRadiusErrorMargin_lbl1.Visible = ctr_TpRadiusErrorMargin.Visible = ctr_TpRadiusErrorMargin_lbl2.Visible = _show_turnpoint_tolerance;
            ctr_TpRadiusMinAbsTolerance_lbl1.Visible = ctr_TpRadiusMinAbsTolerance.Visible = ctr_TpRadiusMinAbsTolerance_lbl2.Visible = _show_turnpoint_tolerance;
        }

        /// <summary>
        /// Assigning a NumericUpDown a Value outside its Minimum and Maximum throws
        /// ArgumentOutOfRangeException, so a parameter beyond a control's range, such as a bonus
        /// glide ratio above 20, stops this method.
        /// </summary>
        void ShowValues(ScoreFormulaParameter sfg)
        {
            ctr_task_bonus_gr.Value = sfg.Bonus_GR;
            ctr_Task_jump_the_gun_factor.Value = sfg.Jump_the_gun_factor;
            ctr_Task_jump_the_gun_max.Value = sfg.Jump_the_gun_max;
            ctr_leading_weight_factor.Value = sfg.Leading_weight_factor;
            // The tolerance is stored as a fraction and shown as a percentage, so 0.005 appears as
            // 0.5 %.
            ctr_TpRadiusErrorMargin.Value = sfg.Turnpoint_radius_tolerance * 100;
            ctr_TpRadiusMinAbsTolerance.Value = sfg.Turnpoint_radius_min_abs_tolerance;
            ctr_Task_use_arrival_position_points.Checked = sfg.Use_arrival_position_points;
            ctr_use_difficulty.Checked = sfg.Use_difficulty_for_distance_points;
            ctr_use_distance_squared_for_lc.Checked = sfg.Use_distance_squared_for_LC;
            ctr_use_proportional_lp_weight_if_nobody_in_goal.Checked = sfg.Use_proportional_leading_weight_if_nobody_in_goal;
        }

        /// <summary>The current GAP's defaults for the competition's discipline.</summary>
        protected virtual void ctr_gap_official_btn_Click(object sender, EventArgs e)
        {
            // Only the controls change here; _sfg keeps its values unless the dialog is closed
            // with OK.
            ShowValues(new ScoreFormulaParameter(null, 0, _is_pg_comp));
        }

        protected virtual void ctr_paragliding_settings_Click(object sender, EventArgs e)
        {
            // Same construction as the official preset, but with the discipline flag fixed to
            // true.
            ShowValues(new ScoreFormulaParameter(null, 0, true));
        }

        protected virtual void ctr_hanggliding_settings_Click(object sender, EventArgs e)
        {
            // Same construction as the official preset, but with the discipline flag fixed to
            // false.
            ShowValues(new ScoreFormulaParameter(null, 0, false));
        }

        private void FrmGAPAdvancedSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any other result, such as Cancel or closing the window, leaves _sfg unchanged.
            if (DialogResult != DialogResult.OK) return;
            _sfg.Bonus_GR = ctr_task_bonus_gr.Value;
            // The cast truncates the decimal; these two controls have no decimal places, so no
            // value is lost.
            _sfg.Jump_the_gun_factor = (int)ctr_Task_jump_the_gun_factor.Value;
            _sfg.Jump_the_gun_max = (int)ctr_Task_jump_the_gun_max.Value;
            _sfg.Leading_weight_factor = ctr_leading_weight_factor.Value;
            // Converts from percent back to a fraction, so 0.5 shown is stored as 0.005.
            _sfg.Turnpoint_radius_tolerance = ctr_TpRadiusErrorMargin.Value / 100;
            _sfg.Turnpoint_radius_min_abs_tolerance = ctr_TpRadiusMinAbsTolerance.Value;
            _sfg.Use_arrival_position_points = ctr_Task_use_arrival_position_points.Checked;
            _sfg.Use_difficulty_for_distance_points = ctr_use_difficulty.Checked;
            _sfg.Use_distance_squared_for_LC = ctr_use_distance_squared_for_lc.Checked;
            _sfg.Use_proportional_leading_weight_if_nobody_in_goal = ctr_use_proportional_lp_weight_if_nobody_in_goal.Checked;
        }
    }
}
