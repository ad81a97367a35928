using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Global
{
	/// <summary>
	/// Summary description for WndConfig.
	/// </summary>
	partial class WndConfig
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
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
			this.BtCancel = new System.Windows.Forms.Button();
			this.BtOK = new System.Windows.Forms.Button();
			this.LBSelect = new System.Windows.Forms.ListBox();
			this.PanelContent = new System.Windows.Forms.Panel();
			this.LinkHelp = new System.Windows.Forms.LinkLabel();
			this.LbSoftwareVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// BtCancel
			// 
			this.BtCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtCancel.Location = new System.Drawing.Point(438, 218);
			this.BtCancel.Name = "BtCancel";
			this.BtCancel.Size = new System.Drawing.Size(75, 23);
			this.BtCancel.TabIndex = 0;
			this.BtCancel.Text = "Cancel";
			this.BtCancel.UseVisualStyleBackColor = true;
			this.BtCancel.Click += new System.EventHandler(this.BtCancel_Click);
			// 
			// BtOK
			// 
			this.BtOK.Location = new System.Drawing.Point(357, 218);
			this.BtOK.Name = "BtOK";
			this.BtOK.Size = new System.Drawing.Size(75, 23);
			this.BtOK.TabIndex = 1;
			this.BtOK.Text = "OK";
			this.BtOK.UseVisualStyleBackColor = true;
			this.BtOK.Click += new System.EventHandler(this.BtOK_Click);
			// 
			// LBSelect
			// 
			this.LBSelect.FormattingEnabled = true;
			this.LBSelect.Location = new System.Drawing.Point(12, 12);
			this.LBSelect.Name = "LBSelect";
			this.LBSelect.Size = new System.Drawing.Size(105, 199);
			this.LBSelect.TabIndex = 2;
			this.LBSelect.SelectedIndexChanged += new System.EventHandler(this.LBSelect_SelectedIndexChanged);
			// 
			// PanelContent
			// 
			this.PanelContent.Location = new System.Drawing.Point(123, 12);
			this.PanelContent.Name = "PanelContent";
			this.PanelContent.Size = new System.Drawing.Size(390, 200);
			this.PanelContent.TabIndex = 3;
			// 
			// LinkHelp
			// 
			this.LinkHelp.AutoSize = true;
			this.LinkHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.LinkHelp.Location = new System.Drawing.Point(132, 218);
			this.LinkHelp.Name = "LinkHelp";
			this.LinkHelp.Size = new System.Drawing.Size(29, 13);
			this.LinkHelp.TabIndex = 9;
			this.LinkHelp.TabStop = true;
			this.LinkHelp.Text = "Help";
			// 
			// LbSoftwareVersion
			// 
			this.LbSoftwareVersion.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LbSoftwareVersion.Location = new System.Drawing.Point(10, 234);
			this.LbSoftwareVersion.Name = "LbSoftwareVersion";
			this.LbSoftwareVersion.Size = new System.Drawing.Size(100, 17);
			this.LbSoftwareVersion.TabIndex = 10;
			this.LbSoftwareVersion.Text = "Console v0.0.0";
			this.LbSoftwareVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WndConfig
			// 
			this.AcceptButton = this.BtOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.BtCancel;
			this.ClientSize = new System.Drawing.Size(525, 250);
			this.Controls.Add(this.LbSoftwareVersion);
			this.Controls.Add(this.LinkHelp);
			this.Controls.Add(this.PanelContent);
			this.Controls.Add(this.LBSelect);
			this.Controls.Add(this.BtOK);
			this.Controls.Add(this.BtCancel);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WndConfig";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WndConfig";
			this.Load += new System.EventHandler(this.WndConfig_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Button BtCancel;
		private System.Windows.Forms.Button BtOK;
		private System.Windows.Forms.ListBox LBSelect;
		private System.Windows.Forms.Panel PanelContent;
		private System.Windows.Forms.LinkLabel LinkHelp;
		private System.Windows.Forms.Label LbSoftwareVersion;
	}
}
