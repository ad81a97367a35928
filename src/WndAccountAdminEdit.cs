using System;
using System.Windows.Forms;
using System.Drawing;

namespace Global
{
	/// <summary>
	/// Modify password for administrator
	/// </summary>
	public class WndAccountAdminEdit : Form
	{
		#region Designer

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button BtOK;
		private System.Windows.Forms.Label LbOldPassword;
		private System.Windows.Forms.Label LbLogin;
		private System.Windows.Forms.TextBox TBOldPassword;
		private System.Windows.Forms.TextBox TBLogin;
		private System.Windows.Forms.Label LbNewPassword0;
		private System.Windows.Forms.TextBox TBNewPassword0;
		private System.Windows.Forms.Label LbNewPassword1;
		private System.Windows.Forms.TextBox TBNewPassword1;

		#endregion Designer

		/// <summary>
		/// The caller sets the current password before showing the dialog. After OK it holds the
		/// new one, and after cancel it is unchanged.
		/// </summary>
		public string Password = "";

		public WndAccountAdminEdit()
		{
			this.InitializeComponent();
		}

		// Load form
		void WndAccountAdminEdit_Load(object sender, EventArgs e)
		{
            Log.Instance.WriteLine("WndAccountAdminEdit_Load");

			// Setup edits
			TBOldPassword.PasswordChar = '●';
			TBNewPassword0.PasswordChar = '●';
			TBNewPassword1.PasswordChar = '●';

			// The login is fixed because this dialog only changes the admin password.
			TBLogin.Text = Core.AdminLogin;
			TBLogin.ReadOnly = true;

			// Translate to the current language
			Localization.Instance.UpdateControlText(this,				"WndAccountAdminEdit.Title");
			Localization.Instance.UpdateControlText(this.LbLogin,		"WndAccountAdminEdit.LbLogin");
			Localization.Instance.UpdateControlText(this.LbOldPassword,	"WndAccountAdminEdit.LbOldPassword");
			Localization.Instance.UpdateControlText(this.LbNewPassword0,"WndAccountAdminEdit.LbNewPassword0");
			Localization.Instance.UpdateControlText(this.LbNewPassword1,"WndAccountAdminEdit.LbNewPassword1");
			Localization.Instance.UpdateControlText(this.BtOK,			"WndAccountAdminEdit.BtOK");
		}

		// Enable Keyboard input
		protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
		{
			// Escape closes with Cancel and still passes the key to the base class.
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
			if(TBOldPassword.Text != this.Password)
			{
                // The old password must match Password exactly, including case. Nothing is stored.
                MessageBoxEx.Show("WndAccountAdminEdit.ErrorID.0", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBOldPassword.Focus();
				return;
			}

			// The new password must be 1–10 characters and pass StringTools.CheckPassword. The
			// length test runs first, so CheckPassword never sees empty text.
			if(TBNewPassword0.Text.Length <= 0 || StringTools.CheckPassword(TBNewPassword0.Text) == false || TBNewPassword0.Text.Length > Core.MaxPasswordLength)
			{
				MessageBoxEx.Show("WndAccountAdminEdit.ErrorID.1", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBNewPassword0.Focus();
				return;
			}

			// A mismatch is reported only after the first entry has passed validation.
			if(TBNewPassword0.Text != TBNewPassword1.Text)
			{
				MessageBoxEx.Show("WndAccountAdminEdit.ErrorID.2", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBNewPassword0.Focus();
				return;
			}

			// Store final data
			this.Password = TBNewPassword0.Text;
			// This is the only path that sets OK, so callers should read Password only when
			// ShowDialog returns OK.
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
			this.LbOldPassword = new System.Windows.Forms.Label();
			this.LbLogin = new System.Windows.Forms.Label();
			this.TBOldPassword = new System.Windows.Forms.TextBox();
			this.TBLogin = new System.Windows.Forms.TextBox();
			this.LbNewPassword0 = new System.Windows.Forms.Label();
			this.TBNewPassword0 = new System.Windows.Forms.TextBox();
			this.LbNewPassword1 = new System.Windows.Forms.Label();
			this.TBNewPassword1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// BtOK
			// 
			this.BtOK.Location = new System.Drawing.Point(96, 112);
			this.BtOK.Name = "BtOK";
			this.BtOK.Size = new System.Drawing.Size(66, 21);
			this.BtOK.TabIndex = 5;
			this.BtOK.Text = "OK";
			this.BtOK.UseVisualStyleBackColor = true;
			this.BtOK.Click += new System.EventHandler(this.BtOK_Click);
			// 
			// LbOldPassword
			// 
			this.LbOldPassword.Location = new System.Drawing.Point(12, 35);
			this.LbOldPassword.Name = "LbOldPassword";
			this.LbOldPassword.Size = new System.Drawing.Size(127, 13);
			this.LbOldPassword.TabIndex = 13;
			this.LbOldPassword.Text = "Old password";
			// 
			// LbLogin
			// 
			this.LbLogin.Location = new System.Drawing.Point(12, 9);
			this.LbLogin.Name = "LbLogin";
			this.LbLogin.Size = new System.Drawing.Size(127, 13);
			this.LbLogin.TabIndex = 12;
			this.LbLogin.Text = "Login";
			// 
			// TBOldPassword
			// 
			this.TBOldPassword.Location = new System.Drawing.Point(145, 32);
			this.TBOldPassword.Name = "TBOldPassword";
			this.TBOldPassword.Size = new System.Drawing.Size(100, 20);
			this.TBOldPassword.TabIndex = 2;
			// 
			// TBLogin
			// 
			this.TBLogin.Location = new System.Drawing.Point(145, 6);
			this.TBLogin.Name = "TBLogin";
			this.TBLogin.Size = new System.Drawing.Size(100, 20);
			this.TBLogin.TabIndex = 1;
			// 
			// LbNewPassword0
			// 
			this.LbNewPassword0.Location = new System.Drawing.Point(12, 61);
			this.LbNewPassword0.Name = "LbNewPassword0";
			this.LbNewPassword0.Size = new System.Drawing.Size(127, 13);
			this.LbNewPassword0.TabIndex = 16;
			this.LbNewPassword0.Text = "New password";
			// 
			// TBNewPassword0
			// 
			this.TBNewPassword0.Location = new System.Drawing.Point(145, 58);
			this.TBNewPassword0.Name = "TBNewPassword0";
			this.TBNewPassword0.Size = new System.Drawing.Size(100, 20);
			this.TBNewPassword0.TabIndex = 3;
			// 
			// LbNewPassword1
			// 
			this.LbNewPassword1.Location = new System.Drawing.Point(12, 87);
			this.LbNewPassword1.Name = "LbNewPassword1";
			this.LbNewPassword1.Size = new System.Drawing.Size(127, 13);
			this.LbNewPassword1.TabIndex = 18;
			this.LbNewPassword1.Text = "Confirm password";
			// 
			// TBNewPassword1
			// 
			this.TBNewPassword1.Location = new System.Drawing.Point(145, 84);
			this.TBNewPassword1.Name = "TBNewPassword1";
			this.TBNewPassword1.Size = new System.Drawing.Size(100, 20);
			this.TBNewPassword1.TabIndex = 4;
			// 
			// WndAccountAdminEdit
			// 
			this.AcceptButton = this.BtOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(259, 141);
			this.Controls.Add(this.LbNewPassword1);
			this.Controls.Add(this.TBNewPassword1);
			this.Controls.Add(this.LbNewPassword0);
			this.Controls.Add(this.TBNewPassword0);
			this.Controls.Add(this.BtOK);
			this.Controls.Add(this.LbOldPassword);
			this.Controls.Add(this.LbLogin);
			this.Controls.Add(this.TBOldPassword);
			this.Controls.Add(this.TBLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WndAccountAdminEdit";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WndAccountAdminEdit";
			this.Load += new System.EventHandler(this.WndAccountAdminEdit_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Designer Code
	}
}
