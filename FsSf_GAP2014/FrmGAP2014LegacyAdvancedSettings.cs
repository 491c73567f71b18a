/*
 * Extends the 2015 legacy advanced-settings dialog with three numeric inputs inside the inherited
 * ctr_gap_grp group: the no-pilots-in-goal day-quality factor, the stopped-task factor and the
 * speed rank used for time validity. It also hides two inherited checkboxes. Each button override
 * calls its base handler first, so the preset values assigned afterwards win over anything the
 * base assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviTro.FsFsdb;
using WelviTro.FsSfGAP2;
using WelviTro.FsUtil;
using WelviTro.FsSf_GAP2015;

namespace WelviTro.FsSf_GAP2014
{
    public class FrmGAP2014LegacyAdvancedSettings : FrmGAP2015LegacyAdvancedSettings
    {

        /// <summary>
        /// Edited in percent, as the "%" label beside it shows; the parameter class's setter turns
        /// values above 1 into fractions, so 80 becomes 0.8.
        /// </summary>
        protected NumericUpDown ctr_no_pilots_in_goal_factor;
        protected System.Windows.Forms.NumericUpDown ctr_task_stopped_factor;
        /// <summary>
        /// Raised to a Maximum of 200, so speed ranks 0 to 200 can be entered; the two factor
        /// inputs keep NumericUpDown's default range of 0 to 100.
        /// </summary>
        protected NumericUpDown ctr_time_validity_based_on_pilot_with_speed_rank;
        protected Label label6;
        protected Label label5;
        protected Label label4;
        protected Label label3;
        private System.Windows.Forms.Label ctr_time_validity_based_on_pilot_with_speed_rank_lbl;

        public FrmGAP2014LegacyAdvancedSettings(GAP2014LegacyScoringFormulaParameter sfg, string version, bool is_pg_comp)
            : base(sfg, version, is_pg_comp)
        {
        }

        /// <summary>
        /// The base layout runs first so ctr_gap_grp exists before the new controls are added to
        /// it; the BeginInit/EndInit and Suspend/ResumeLayout pairs bracket all the property
        /// changes.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            this.ctr_task_stopped_factor = new System.Windows.Forms.NumericUpDown();
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl = new System.Windows.Forms.Label();
            this.ctr_time_validity_based_on_pilot_with_speed_rank = new System.Windows.Forms.NumericUpDown();
            this.ctr_no_pilots_in_goal_factor = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ctr_task_stopped_factor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctr_time_validity_based_on_pilot_with_speed_rank)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctr_no_pilots_in_goal_factor)).BeginInit();
            this.ctr_gap_grp.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctr_gap_grp
            // 
            this.ctr_gap_grp.Controls.Add(this.label6);
            this.ctr_gap_grp.Controls.Add(this.ctr_task_stopped_factor);
            this.ctr_gap_grp.Controls.Add(this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl);
            this.ctr_gap_grp.Controls.Add(this.ctr_time_validity_based_on_pilot_with_speed_rank);
            this.ctr_gap_grp.Controls.Add(this.label5);
            this.ctr_gap_grp.Controls.Add(this.label4);
            this.ctr_gap_grp.Controls.Add(this.label3);
            this.ctr_gap_grp.Controls.Add(this.ctr_no_pilots_in_goal_factor);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(618, 73);
            this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(31, 25);
            this.label6.TabIndex = 0;
            this.label6.Text = "%";
            // 
            // ctr_task_stopped_factor
            // 
            this.ctr_task_stopped_factor.Location = new System.Drawing.Point(569, 71);
            this.ctr_task_stopped_factor.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ctr_task_stopped_factor.Name = "ctr_task_stopped_factor";
            this.ctr_task_stopped_factor.Size = new System.Drawing.Size(49, 31);
            this.ctr_task_stopped_factor.TabIndex = 14;
            this.ctr_task_stopped_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ctr_task_stopped_factor.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // ctr_time_validity_based_on_pilot_with_speed_rank_lbl
            // 
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl.AutoSize = true;
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl.Location = new System.Drawing.Point(327, 125);
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl.Name = "ctr_time_validity_based_on_pilot_with_speed_rank_lbl";
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl.Size = new System.Drawing.Size(335, 25);
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl.TabIndex = 23;
            this.ctr_time_validity_based_on_pilot_with_speed_rank_lbl.Text = "Speed rank used for Time Validity";
            // 
            // ctr_time_validity_based_on_pilot_with_speed_rank
            // 
            this.ctr_time_validity_based_on_pilot_with_speed_rank.Location = new System.Drawing.Point(569, 123);
            this.ctr_time_validity_based_on_pilot_with_speed_rank.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ctr_time_validity_based_on_pilot_with_speed_rank.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.ctr_time_validity_based_on_pilot_with_speed_rank.Name = "ctr_time_validity_based_on_pilot_with_speed_rank";
            this.ctr_time_validity_based_on_pilot_with_speed_rank.Size = new System.Drawing.Size(49, 31);
            this.ctr_time_validity_based_on_pilot_with_speed_rank.TabIndex = 16;
            this.ctr_time_validity_based_on_pilot_with_speed_rank.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(327, 73);
            this.label5.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(488, 25);
            this.label5.TabIndex = 0;
            this.label5.Text = "Stopped Task No Pilots in Goal Day Quality factor";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(618, 47);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 25);
            this.label4.TabIndex = 30;
            this.label4.Text = "%";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(327, 47);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(349, 25);
            this.label3.TabIndex = 28;
            this.label3.Text = "No Pilots in Goal Day Quality factor";
            // 
            // ctr_no_pilots_in_goal_factor
            // 
            this.ctr_no_pilots_in_goal_factor.Location = new System.Drawing.Point(569, 45);
            this.ctr_no_pilots_in_goal_factor.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ctr_no_pilots_in_goal_factor.Name = "ctr_no_pilots_in_goal_factor";
            this.ctr_no_pilots_in_goal_factor.Size = new System.Drawing.Size(49, 31);
            this.ctr_no_pilots_in_goal_factor.TabIndex = 13;
            this.ctr_no_pilots_in_goal_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ctr_no_pilots_in_goal_factor.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // GAP2014LegacyAdvancedSettings
            // 
            ((System.ComponentModel.ISupportInitialize)(this.ctr_task_stopped_factor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctr_time_validity_based_on_pilot_with_speed_rank)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctr_no_pilots_in_goal_factor)).EndInit();
            this.ctr_gap_grp.ResumeLayout(false);
            this.ctr_gap_grp.PerformLayout();
            this.ResumeLayout(false);

        }

        protected override void InitControls()
        {
            base.InitControls();
            // Hidden here, yet the paragliding preset still sets both checkboxes.
            ctr_use_distance_squared_for_lc.Visible = false;
            ctr_use_difficulty.Visible = false;
        }

        protected override void ctr_gap_official_btn_Click(object sender, EventArgs e)
        {
            base.ctr_gap_official_btn_Click(sender, e);
            ctr_Task_use_arrival_position_points.Checked = true;
        }

        protected override void ctr_paragliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_paragliding_settings_Click(sender, e);
            // The paragliding preset also writes the goal-line semi-circle flag straight onto
            // _sfg, because no control carries it.
            ctr_task_bonus_gr.Value = 2;
            ctr_no_pilots_in_goal_factor.Value = 80;
            ctr_task_stopped_factor.Value = 70;
            ctr_Task_use_arrival_position_points.Checked = true;

            ctr_use_difficulty.Checked = true;
            ctr_use_distance_squared_for_lc.Checked = false;
            _sfg.Use_semi_circle_control_zone_for_goal_line = false;
        }

        protected override void ctr_hanggliding_settings_Click(object sender, EventArgs e)
        {
            base.ctr_hanggliding_settings_Click(sender, e);
            ctr_task_bonus_gr.Value = 2;
            // With both factors at 100 (stored as 1), the hang-gliding preset leaves day quality
            // and stop validity unreduced.
            ctr_no_pilots_in_goal_factor.Value = 100;
            ctr_task_stopped_factor.Value = 100;
        }
    }
}
