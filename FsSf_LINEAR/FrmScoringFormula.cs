/*
 * A modal dialog that edits the LINEAR scoring attributes of the XmlElement passed to its
 * constructor. The constructor builds the controls, sets fixed defaults, then replaces each
 * default whose attribute parses. The element changes in only one place: when the dialog closes
 * with OK, its attributes are rewritten from the controls. On any other close it is left
 * untouched, so the caller sees edits only through that element.
 */
using System.Drawing;
using System.CodeDom.Compiler;
using System.Xml;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using System.Resources;
using WelviTro.FsUiElements;
using WelviTro.FsUtil;

namespace WelviTro.FsSf_LINEAR
{
	/// <summary>
	/// Dialog for editing the LINEAR scoring formula parameters.
	/// </summary>
	public class FrmScoringFormula : FrmDlg
	{
		/// <summary>
		/// Element read by Init and rewritten by SetFsScoreFormula. It is changed only when the
		/// dialog closes with OK.
		/// </summary>
		private XmlElement _xe_sf_clone;

		private IContainer components;
		private GroupBox ctr_gap_grp;
		private Label ctr_Task_min_dist_lbl;
		private NumericUpDown ctr_Task_min_dist;
		private ToolTip ctr_tool_tip;
		private LinkLabel linkLabel1;
		private NumericUpDown ctr_Task_jump_the_gun_factor;
		private Label ctr_Task_jump_the_gun_factor_lbl;
		private NumericUpDown ctr_day_quality;
		private Label ctr_day_quality_lbl;

		public FrmScoringFormula(XmlElement xe_sf_clone)
		{
			this.InitializeComponent();
			this._xe_sf_clone = xe_sf_clone;
			// The window title is the formula's id attribute, replacing the designer text.
			this.Text = xe_sf_clone.GetAttribute("id");
			// Defaults go in before Init, so a missing or unparsable attribute keeps its default.
			// For example, a missing min_dist leaves the field at 7.
			this.InitControls();
			this.Init(this._xe_sf_clone);
			this.FormClosing += new FormClosingEventHandler(FrmScoringFormula_FormClosing);
		}

		private void InitControls()
		{
			this.ctr_Task_min_dist.DecimalPlaces = 0;
			this.ctr_Task_min_dist.Increment = 1;
			// Maximum is raised before Value is assigned, because NumericUpDown rejects a Value
			// outside Minimum..Maximum.
			this.ctr_Task_min_dist.Maximum = 100000;
			this.ctr_Task_min_dist.Minimum = 0;
			this.ctr_Task_min_dist.Value = 7;

			this.ctr_Task_jump_the_gun_factor.Value = 0;
		} // InitControls()

		private void Init(XmlElement xe_sf_clone)
		{
			if (xe_sf_clone == null)
			{
				return;
			}

			double d = 0.0;
			int i = 0;

			if (Util.ParseDouble(xe_sf_clone.GetAttribute("min_dist"), out d))
			{
				// The decimal must fall inside the control's range or the Value setter throws.
				// day_quality is limited by the designer to two decimal places and a maximum of 1.
				ctr_Task_min_dist.Value = (decimal)d;
			}

			if (Util.ParseDouble(xe_sf_clone.GetAttribute("day_quality"), out d))
			{
				ctr_day_quality.Value = (decimal)d;
			}

			// This attribute is read as an integer, matching the control's zero decimal places.
			if (Util.ParseInt(xe_sf_clone.GetAttribute("jump_the_gun_factor"), out i))
			{
				ctr_Task_jump_the_gun_factor.Value = i;
			}
		} // init

		/// <summary>
		/// The parameters will be reset in XmlElement, and set it again.
		/// 
		/// The attributes necessary for this scorer is set in this method.
		/// </summary>
		/// <param name="xe_sf_clone">id-attribute with name of scoring formula will be preserved.</param>
		private void SetFsScoreFormula(XmlElement xe_sf_clone)
		{
			string score_formula_name = xe_sf_clone.GetAttribute("id");
			// RemoveAll drops every attribute, including ones this dialog does not edit. Only id
			// is read first and written back.
			xe_sf_clone.Attributes.RemoveAll();
			xe_sf_clone.SetAttribute("id", score_formula_name);

			// FrmDlg.NFI formats the decimals, so the stored text does not depend on the current
			// culture.
			xe_sf_clone.SetAttribute("min_dist", this.ctr_Task_min_dist.Value.ToString(FrmDlg.NFI));
			xe_sf_clone.SetAttribute("day_quality", this.ctr_day_quality.Value.ToString(FrmDlg.NFI));
			xe_sf_clone.SetAttribute("jump_the_gun_factor", this.ctr_Task_jump_the_gun_factor.Value.ToString(FrmDlg.NFI));
		}

		private void FrmScoringFormula_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel or closing the window returns before SetFsScoreFormula, leaving the element
			// as it was.
			if (this.DialogResult != DialogResult.OK)
			{
				return;
			}

			SetFsScoreFormula(this._xe_sf_clone);
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(linkLabel1.Text);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds the tooltip created in InitializeComponent.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmScoringFormula));
			this.ctr_gap_grp = new System.Windows.Forms.GroupBox();
			this.ctr_day_quality = new System.Windows.Forms.NumericUpDown();
			this.ctr_day_quality_lbl = new System.Windows.Forms.Label();
			this.ctr_Task_jump_the_gun_factor = new System.Windows.Forms.NumericUpDown();
			this.ctr_Task_jump_the_gun_factor_lbl = new System.Windows.Forms.Label();
			this.ctr_Task_min_dist_lbl = new System.Windows.Forms.Label();
			this.ctr_Task_min_dist = new System.Windows.Forms.NumericUpDown();
			this.ctr_tool_tip = new System.Windows.Forms.ToolTip(this.components);
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.ctr_gap_grp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctr_day_quality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_Task_jump_the_gun_factor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_Task_min_dist)).BeginInit();
			this.SuspendLayout();
			// 
			// ctr_ok
			// 
			this.ctr_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ctr_ok.Location = new System.Drawing.Point(260, 147);
			this.ctr_ok.TabIndex = 2;
			// 
			// ctr_cancel
			// 
			this.ctr_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ctr_cancel.Location = new System.Drawing.Point(309, 147);
			this.ctr_cancel.TabIndex = 3;
			// 
			// ctr_gap_grp
			// 
			this.ctr_gap_grp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ctr_gap_grp.Controls.Add(this.ctr_day_quality);
			this.ctr_gap_grp.Controls.Add(this.ctr_day_quality_lbl);
			this.ctr_gap_grp.Controls.Add(this.ctr_Task_jump_the_gun_factor);
			this.ctr_gap_grp.Controls.Add(this.ctr_Task_jump_the_gun_factor_lbl);
			this.ctr_gap_grp.Controls.Add(this.ctr_Task_min_dist_lbl);
			this.ctr_gap_grp.Controls.Add(this.ctr_Task_min_dist);
			this.ctr_gap_grp.Location = new System.Drawing.Point(8, 7);
			this.ctr_gap_grp.Name = "ctr_gap_grp";
			this.ctr_gap_grp.Size = new System.Drawing.Size(349, 134);
			this.ctr_gap_grp.TabIndex = 0;
			this.ctr_gap_grp.TabStop = false;
			this.ctr_gap_grp.Text = "&Scoring parameters";
			this.ctr_tool_tip.SetToolTip(this.ctr_gap_grp, resources.GetString("ctr_gap_grp.ToolTip"));
			// 
			// ctr_day_quality
			// 
			this.ctr_day_quality.DecimalPlaces = 2;
			this.ctr_day_quality.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.ctr_day_quality.Location = new System.Drawing.Point(135, 75);
			this.ctr_day_quality.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ctr_day_quality.Name = "ctr_day_quality";
			this.ctr_day_quality.Size = new System.Drawing.Size(44, 20);
			this.ctr_day_quality.TabIndex = 25;
			this.ctr_day_quality.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ctr_day_quality.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// ctr_day_quality_lbl
			// 
			this.ctr_day_quality_lbl.AutoSize = true;
			this.ctr_day_quality_lbl.Location = new System.Drawing.Point(6, 77);
			this.ctr_day_quality_lbl.Name = "ctr_day_quality_lbl";
			this.ctr_day_quality_lbl.Size = new System.Drawing.Size(64, 13);
			this.ctr_day_quality_lbl.TabIndex = 24;
			this.ctr_day_quality_lbl.Text = "Day Quality:";
			// 
			// ctr_Task_jump_the_gun_factor
			// 
			this.ctr_Task_jump_the_gun_factor.Location = new System.Drawing.Point(135, 48);
			this.ctr_Task_jump_the_gun_factor.Name = "ctr_Task_jump_the_gun_factor";
			this.ctr_Task_jump_the_gun_factor.Size = new System.Drawing.Size(44, 20);
			this.ctr_Task_jump_the_gun_factor.TabIndex = 17;
			this.ctr_Task_jump_the_gun_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// ctr_Task_jump_the_gun_factor_lbl
			// 
			this.ctr_Task_jump_the_gun_factor_lbl.AutoSize = true;
			this.ctr_Task_jump_the_gun_factor_lbl.Location = new System.Drawing.Point(6, 51);
			this.ctr_Task_jump_the_gun_factor_lbl.Name = "ctr_Task_jump_the_gun_factor_lbl";
			this.ctr_Task_jump_the_gun_factor_lbl.Size = new System.Drawing.Size(115, 13);
			this.ctr_Task_jump_the_gun_factor_lbl.TabIndex = 16;
			this.ctr_Task_jump_the_gun_factor_lbl.Text = "Allow \"Jump The Gun\"";
			this.ctr_tool_tip.SetToolTip(this.ctr_Task_jump_the_gun_factor_lbl, resources.GetString("ctr_Task_jump_the_gun_factor_lbl.ToolTip"));
			// 
			// ctr_Task_min_dist_lbl
			// 
			this.ctr_Task_min_dist_lbl.AutoSize = true;
			this.ctr_Task_min_dist_lbl.Location = new System.Drawing.Point(6, 23);
			this.ctr_Task_min_dist_lbl.Name = "ctr_Task_min_dist_lbl";
			this.ctr_Task_min_dist_lbl.Size = new System.Drawing.Size(49, 13);
			this.ctr_Task_min_dist_lbl.TabIndex = 0;
			this.ctr_Task_min_dist_lbl.Text = "Min. dist:";
			// 
			// ctr_Task_min_dist
			// 
			this.ctr_Task_min_dist.Location = new System.Drawing.Point(135, 21);
			this.ctr_Task_min_dist.Name = "ctr_Task_min_dist";
			this.ctr_Task_min_dist.Size = new System.Drawing.Size(44, 20);
			this.ctr_Task_min_dist.TabIndex = 1;
			this.ctr_Task_min_dist.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// ctr_tool_tip
			// 
			this.ctr_tool_tip.AutoPopDelay = 15000;
			this.ctr_tool_tip.InitialDelay = 500;
			this.ctr_tool_tip.ReshowDelay = 100;
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(12, 156);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(135, 13);
			this.linkLabel1.TabIndex = 4;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "http://fs.fai.org/wiki/Linear";
			this.linkLabel1.Visible = false;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// FrmScoringFormula
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(370, 182);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.ctr_gap_grp);
			this.Name = "FrmScoringFormula";
			this.Text = "LINEAR Scoring Formula";
			this.Controls.SetChildIndex(this.ctr_ok, 0);
			this.Controls.SetChildIndex(this.ctr_cancel, 0);
			this.Controls.SetChildIndex(this.ctr_gap_grp, 0);
			this.Controls.SetChildIndex(this.linkLabel1, 0);
			this.ctr_gap_grp.ResumeLayout(false);
			this.ctr_gap_grp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctr_day_quality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_Task_jump_the_gun_factor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_Task_min_dist)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
