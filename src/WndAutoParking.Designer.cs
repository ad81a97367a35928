using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Global
{
	partial class WndAutoParking
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.BtOK = new System.Windows.Forms.Button();
			this.BtCancel = new System.Windows.Forms.Button();
			this.LbStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// BtOK
			// 
			this.BtOK.Location = new System.Drawing.Point(65, 39);
			this.BtOK.Name = "BtOK";
			this.BtOK.Size = new System.Drawing.Size(70, 22);
			this.BtOK.TabIndex = 1;
			this.BtOK.Text = "OK";
			this.BtOK.UseVisualStyleBackColor = true;
			this.BtOK.Click += new System.EventHandler(this.BtOK_Click);
			// 
			// BtCancel
			// 
			this.BtCancel.Location = new System.Drawing.Point(151, 39);
			this.BtCancel.Name = "BtCancel";
			this.BtCancel.Size = new System.Drawing.Size(70, 22);
			this.BtCancel.TabIndex = 2;
			this.BtCancel.Text = "Cancel";
			this.BtCancel.UseVisualStyleBackColor = true;
			this.BtCancel.Click += new System.EventHandler(this.BtCancel_Click);
			// 
			// LbStatus
			// 
			this.LbStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.LbStatus.Location = new System.Drawing.Point(12, 9);
			this.LbStatus.Name = "LbStatus";
			this.LbStatus.Size = new System.Drawing.Size(261, 23);
			this.LbStatus.TabIndex = 0;
			this.LbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// WndAutoParking
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(287, 71);
			this.Controls.Add(this.LbStatus);
			this.Controls.Add(this.BtCancel);
			this.Controls.Add(this.BtOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WndAutoParking";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WndAutoParking";
			this.Load += new System.EventHandler(this.WndAutoParking_Load);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button BtOK;
		private System.Windows.Forms.Button BtCancel;
		private System.Windows.Forms.Label LbStatus;
	}
}
