using System;
using System.Windows.Forms;
using System.Drawing;

namespace Global
{
	/// <summary>
	/// Edit the password of a remote user
	/// </summary>
	public class WndAccountEdit : Form
	{
		#region Designer

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button BtOK;
		private System.Windows.Forms.Label LbPassword;
		private System.Windows.Forms.Label LbLogin;
		private System.Windows.Forms.TextBox TBPassword;
		private System.Windows.Forms.TextBox TBLogin;

		#endregion Designer

		/// <summary>
		/// The caller fills Login and Password before showing the dialog. The load handler copies
		/// them into the boxes, so later changes are not displayed.
		/// </summary>
		public string Login = "";
		public string Password = "";

		public WndAccountEdit()
		{
			this.InitializeComponent();
		}

		// Load form
		void WndAccountEdit_Load(object sender, EventArgs e)
		{
            Log.Instance.WriteLine("WndAccountEdit_Load");

			// Setup edits
			TBPassword.PasswordChar = '●';

			TBLogin.Text = this.Login;
			// Only the password can be edited here.
			TBLogin.ReadOnly = true;
			TBPassword.Text = this.Password;

			// Translate to the current language
			Localization.Instance.UpdateControlText(this,			"WndAccountEdit.Title");
			Localization.Instance.UpdateControlText(this.LbLogin,	"WndAccountEdit.LbLogin");
			Localization.Instance.UpdateControlText(this.LbPassword,"WndAccountEdit.LbPassword");
			Localization.Instance.UpdateControlText(this.BtOK,		"WndAccountEdit.BtOK");
		}

		// Enable Keyboard input
		protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
		{
			// Escape closes with Cancel and leaves Login and Password as the caller set them.
			switch(KeyData)
			{
			case Keys.Escape:
				this.DialogResult = DialogResult.Cancel;
				this.Close();
				break;
			}

			return base.ProcessCmdKey(ref Msg, KeyData);
		}

		void BtOK_Click(object sender, System.EventArgs e)
		{
			// Check that the password are correct
			if(TBPassword.Text.Length <= 0 || StringTools.CheckPassword(TBPassword.Text) == false || TBPassword.Text.Length > Core.MaxPasswordLength)
			{
				MessageBoxEx.Show("WndAccountEdit.ErrorID.0", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBPassword.Focus();
				return;
			}

			//Write Data
			this.Login = TBLogin.Text;
			// Login is read-only, so it returns unchanged.
			this.Password = TBPassword.Text;

			// Store final data
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#region Designer Code
				
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.BtOK = new System.Windows.Forms.Button();
			this.LbPassword = new System.Windows.Forms.Label();
			this.LbLogin = new System.Windows.Forms.Label();
			this.TBPassword = new System.Windows.Forms.TextBox();
			this.TBLogin = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// BtOK
			// 
			this.BtOK.Location = new System.Drawing.Point(74, 59);
			this.BtOK.Name = "BtOK";
			this.BtOK.Size = new System.Drawing.Size(60, 22);
			this.BtOK.TabIndex = 3;
			this.BtOK.Text = "OK";
			this.BtOK.UseVisualStyleBackColor = true;
			this.BtOK.Click += new System.EventHandler(this.BtOK_Click);
			// 
			// LbPassword
			// 
			this.LbPassword.Location = new System.Drawing.Point(12, 35);
			this.LbPassword.Name = "LbPassword";
			this.LbPassword.Size = new System.Drawing.Size(79, 13);
			this.LbPassword.TabIndex = 8;
			this.LbPassword.Text = "Password";
			// 
			// LbLogin
			// 
			this.LbLogin.Location = new System.Drawing.Point(12, 9);
			this.LbLogin.Name = "LbLogin";
			this.LbLogin.Size = new System.Drawing.Size(79, 13);
			this.LbLogin.TabIndex = 7;
			this.LbLogin.Text = "Login";
			// 
			// TBPassword
			// 
			this.TBPassword.Location = new System.Drawing.Point(97, 32);
			this.TBPassword.Name = "TBPassword";
			this.TBPassword.Size = new System.Drawing.Size(100, 20);
			this.TBPassword.TabIndex = 2;
			// 
			// TBLogin
			// 
			this.TBLogin.Location = new System.Drawing.Point(97, 6);
			this.TBLogin.Name = "TBLogin";
			this.TBLogin.Size = new System.Drawing.Size(100, 20);
			this.TBLogin.TabIndex = 1;
			// 
			// WndAccountEdit
			// 
			this.AcceptButton = this.BtOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(209, 87);
			this.Controls.Add(this.BtOK);
			this.Controls.Add(this.LbPassword);
			this.Controls.Add(this.LbLogin);
			this.Controls.Add(this.TBPassword);
			this.Controls.Add(this.TBLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WndAccountEdit";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WndAccountEdit";
			this.Load += new System.EventHandler(this.WndAccountEdit_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Designer Code
	}
}
