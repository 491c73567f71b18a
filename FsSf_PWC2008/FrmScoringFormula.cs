/*
 * A modal dialog edits three scoring parameters that are stored as attributes on a cloned XML
 * element. The constructor titles the form with the element's id and sets the control ranges and
 * defaults. It then overwrites those defaults with whichever attributes parse. Closing with OK
 * replaces the element's attributes with the id plus the three control values. Any other close
 * leaves the element untouched, so the caller decides what to do with the clone.
 */
using System.Xml;

namespace WelviTro.FsSf_PWC2008
{
	public class FrmScoringFormula : FsUiElements.FrmDlg
	{
		XmlElement _xe_sf_clone = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The clone is kept in a field because it is written only later, from the FormClosing
		/// handler, not when the form is built.
		/// </summary>
		public FrmScoringFormula(XmlElement xe_sf_clone) : base()
		{
			this.InitializeComponent();

			_xe_sf_clone = xe_sf_clone;
			this.Text = xe_sf_clone.GetAttribute("id");

			InitControls();
			Init(_xe_sf_clone);

			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FrmScoringFormula_FormClosing);
		}

		/// <summary>
		/// Minimum is set before Value because NumericUpDown rejects a Value outside its current
		/// range. The defaults 5, 30 and 20 fit the control's initial range, and only afterwards is
		/// Maximum widened to 1000.
		/// </summary>
		private void InitControls()
		{
			this.ctr_min_dist.Minimum = 0;
			this.ctr_min_dist.Value = 5;
			this.ctr_min_dist.Maximum = 1000;

			this.ctr_nom_dist.Minimum = 0;
			this.ctr_nom_dist.Value = 30;
			this.ctr_nom_dist.Maximum = 1000;

			this.ctr_nom_pilots.Minimum = 0;
			this.ctr_nom_pilots.Value = 20;
			this.ctr_nom_pilots.Maximum = 1000;
		}

		/// <summary>
		/// An attribute that is absent or does not parse keeps the default from InitControls. A
		/// parsed value outside 0 to 1000 is rejected by NumericUpDown when assigned.
		/// </summary>
		private void Init(XmlElement xe_sf_clone)
		{
			if (xe_sf_clone == null)
			{
				return;
			}

			double value = 0.0;
			int ivalue = 0;

			if (WelviTro.FsUtil.Util.ParseDouble(xe_sf_clone.GetAttribute("min_dist"), out value))
			{
				this.ctr_min_dist.Value = (decimal) value;
			}

			if (WelviTro.FsUtil.Util.ParseDouble(xe_sf_clone.GetAttribute("nom_dist"), out value))
			{
				this.ctr_nom_dist.Value = (decimal)value;
			}

			if (WelviTro.FsUtil.Util.ParseInt(xe_sf_clone.GetAttribute("nom_pilots"), out ivalue))
			{
				this.ctr_nom_pilots.Value = ivalue;
			}
		}

		/// <summary>
		/// Only an OK result writes back. Cancel or the close box leave the clone exactly as it was
		/// passed in.
		/// </summary>
		private void FrmScoringFormula_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(this.DialogResult != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			SetFsScoreFormula(_xe_sf_clone);
		}

		/// <summary>
		/// RemoveAll drops every attribute, not just the three known ones, which is why id is saved
		/// first and restored. Values are written with NFI so the decimal separator does not follow
		/// the UI culture; a Value of 5 is stored as "5".
		/// </summary>
		private void SetFsScoreFormula(XmlElement xe_sf_clone)
		{
			// Keep attribute 'id'
			string id = xe_sf_clone.GetAttribute("id");

			// Clear old values
			xe_sf_clone.Attributes.RemoveAll();

			// Store stored id
			xe_sf_clone.SetAttribute( "id", id);

			// Store new values
			xe_sf_clone.SetAttribute( "min_dist", this.ctr_min_dist.Value.ToString(FsUiElements.FrmDlg.NFI));
			xe_sf_clone.SetAttribute( "nom_dist", this.ctr_nom_dist.Value.ToString(FsUiElements.FrmDlg.NFI));
			xe_sf_clone.SetAttribute( "nom_pilots", this.ctr_nom_pilots.Value.ToString(FsUiElements.FrmDlg.NFI));
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private System.Windows.Forms.Label ctr_min_dist_lbl;
		private System.Windows.Forms.Label ctr_nom_dist_lbl;
		private System.Windows.Forms.Label ctr_nom_pilots_lbl;
		private System.Windows.Forms.Label ctr_info;
		private System.Windows.Forms.NumericUpDown ctr_min_dist;
		private System.Windows.Forms.NumericUpDown ctr_nom_dist;
		private System.Windows.Forms.NumericUpDown ctr_nom_pilots;
		private System.Windows.Forms.LinkLabel linkLabel1;

		private void InitializeComponent()
		{
			this.ctr_min_dist_lbl = new System.Windows.Forms.Label();
			this.ctr_nom_dist_lbl = new System.Windows.Forms.Label();
			this.ctr_nom_pilots_lbl = new System.Windows.Forms.Label();
			this.ctr_info = new System.Windows.Forms.Label();
			this.ctr_min_dist = new System.Windows.Forms.NumericUpDown();
			this.ctr_nom_dist = new System.Windows.Forms.NumericUpDown();
			this.ctr_nom_pilots = new System.Windows.Forms.NumericUpDown();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.ctr_min_dist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_nom_dist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_nom_pilots)).BeginInit();
			this.SuspendLayout();
			// 
			// ctr_ok
			// 
			this.ctr_ok.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.ctr_ok.Location = new System.Drawing.Point(251, 107);
			// 
			// ctr_cancel
			// 
			this.ctr_cancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.ctr_cancel.Location = new System.Drawing.Point(300, 107);
			// 
			// ctr_min_dist_lbl
			// 
			this.ctr_min_dist_lbl.AutoSize = true;
			this.ctr_min_dist_lbl.Location = new System.Drawing.Point(12, 19);
			this.ctr_min_dist_lbl.Name = "ctr_min_dist_lbl";
			this.ctr_min_dist_lbl.Size = new System.Drawing.Size(117, 13);
			this.ctr_min_dist_lbl.TabIndex = 2;
			this.ctr_min_dist_lbl.Text = "Minimum distance (km):";
			// 
			// ctr_nom_dist_lbl
			// 
			this.ctr_nom_dist_lbl.AutoSize = true;
			this.ctr_nom_dist_lbl.Location = new System.Drawing.Point(12, 42);
			this.ctr_nom_dist_lbl.Name = "ctr_nom_dist_lbl";
			this.ctr_nom_dist_lbl.Size = new System.Drawing.Size(122, 13);
			this.ctr_nom_dist_lbl.TabIndex = 4;
			this.ctr_nom_dist_lbl.Text = "Validation distance (km):";
			// 
			// ctr_nom_pilots_lbl
			// 
			this.ctr_nom_pilots_lbl.AutoSize = true;
			this.ctr_nom_pilots_lbl.Location = new System.Drawing.Point(13, 66);
			this.ctr_nom_pilots_lbl.Name = "ctr_nom_pilots_lbl";
			this.ctr_nom_pilots_lbl.Size = new System.Drawing.Size(277, 13);
			this.ctr_nom_pilots_lbl.TabIndex = 6;
			this.ctr_nom_pilots_lbl.Text = "No of pilots over validation distance to score 1000 points:";
			// 
			// ctr_info
			// 
			this.ctr_info.AutoSize = true;
			this.ctr_info.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctr_info.Location = new System.Drawing.Point(13, 91);
			this.ctr_info.Name = "ctr_info";
			this.ctr_info.Size = new System.Drawing.Size(213, 13);
			this.ctr_info.TabIndex = 8;
			this.ctr_info.Text = "Note: Only a single startgate is used";
			// 
			// ctr_min_dist
			// 
			this.ctr_min_dist.Location = new System.Drawing.Point(298, 15);
			this.ctr_min_dist.Name = "ctr_min_dist";
			this.ctr_min_dist.Size = new System.Drawing.Size(47, 20);
			this.ctr_min_dist.TabIndex = 9;
			this.ctr_min_dist.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// ctr_nom_dist
			// 
			this.ctr_nom_dist.Location = new System.Drawing.Point(298, 38);
			this.ctr_nom_dist.Name = "ctr_nom_dist";
			this.ctr_nom_dist.Size = new System.Drawing.Size(47, 20);
			this.ctr_nom_dist.TabIndex = 10;
			this.ctr_nom_dist.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// ctr_nom_pilots
			// 
			this.ctr_nom_pilots.Location = new System.Drawing.Point(298, 62);
			this.ctr_nom_pilots.Name = "ctr_nom_pilots";
			this.ctr_nom_pilots.Size = new System.Drawing.Size(47, 20);
			this.ctr_nom_pilots.TabIndex = 11;
			this.ctr_nom_pilots.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(6, 113);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(178, 13);
			this.linkLabel1.TabIndex = 12;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "http://fs.fai.org/trac/wiki/PWC2008";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// FrmScoringFormula
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(351, 134);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.ctr_nom_pilots);
			this.Controls.Add(this.ctr_nom_dist);
			this.Controls.Add(this.ctr_min_dist);
			this.Controls.Add(this.ctr_info);
			this.Controls.Add(this.ctr_nom_pilots_lbl);
			this.Controls.Add(this.ctr_nom_dist_lbl);
			this.Controls.Add(this.ctr_min_dist_lbl);
			this.Name = "FrmScoringFormula";
			this.Text = "PWC 2008 Scoring formula";
			this.Controls.SetChildIndex(this.ctr_min_dist_lbl, 0);
			this.Controls.SetChildIndex(this.ctr_nom_dist_lbl, 0);
			this.Controls.SetChildIndex(this.ctr_ok, 0);
			this.Controls.SetChildIndex(this.ctr_cancel, 0);
			this.Controls.SetChildIndex(this.ctr_nom_pilots_lbl, 0);
			this.Controls.SetChildIndex(this.ctr_info, 0);
			this.Controls.SetChildIndex(this.ctr_min_dist, 0);
			this.Controls.SetChildIndex(this.ctr_nom_dist, 0);
			this.Controls.SetChildIndex(this.ctr_nom_pilots, 0);
			this.Controls.SetChildIndex(this.linkLabel1, 0);
			((System.ComponentModel.ISupportInitialize)(this.ctr_min_dist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_nom_dist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctr_nom_pilots)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The label's own text is handed to Process.Start, so the shell's default handler for that
		/// text opens it.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(this.linkLabel1.Text);
		}
	}
}
