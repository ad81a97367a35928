using System;
using System.Windows.Forms;
using System.Drawing;

namespace Global
{
	/// <summary>
	/// Add a new remote user
	/// </summary>
	public class WndAccountNew : Form
	{
		#region Designer

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TextBox TBLogin;
		private System.Windows.Forms.TextBox TBPassword;
		private System.Windows.Forms.Label LbLogin;
		private System.Windows.Forms.Label LbPassword;
		private System.Windows.Forms.Button BtOK;

		#endregion Designer

		/// <summary>
		/// These stay empty until OK, so callers should read them only when ShowDialog returns OK.
		/// </summary>
		public string Login = "";
		public string Password = "";

		public WndAccountNew()
		{
			this.InitializeComponent();
		}

		// Load form
		void WndAccountNew_Load(object sender, EventArgs e)
		{
            Log.Instance.WriteLine("WndAccountNew_Load");

			// Setup edits
			TBPassword.PasswordChar = '●';

			// Translate to the current language
			Localization.Instance.UpdateControlText(this,			"WndAccountNew.Title");
			Localization.Instance.UpdateControlText(this.LbLogin,	"WndAccountNew.LbLogin");
			Localization.Instance.UpdateControlText(this.LbPassword,"WndAccountNew.LbPassword");
			Localization.Instance.UpdateControlText(this.BtOK,		"WndAccountNew.BtOK");
		}

		// Enable Keyboard input
		protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
		{
			// Escape closes with Cancel and leaves Login and Password empty.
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
			// The login must be 1–10 characters and pass StringTools.CheckLogin. "admin" is
			// refused in any letter case, for example "Admin".
			if(TBLogin.Text.Length <= 0 || TBLogin.Text.ToLower() == Core.AdminLogin || StringTools.CheckLogin(TBLogin.Text) == false || TBLogin.Text.Length > Core.MaxLoginLength)
			{
				MessageBoxEx.Show("WndAccountNew.ErrorID.0", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBLogin.Focus();
				return;
			}

			// The password is checked only after the login passes, so one error shows at a time.
			if(TBPassword.Text.Length <= 0 || StringTools.CheckPassword(TBPassword.Text) == false || TBPassword.Text.Length > Core.MaxPasswordLength)
			{
				MessageBoxEx.Show("WndAccountNew.ErrorID.1", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBPassword.Focus();
				return;
			}

			//Write Data
			this.Login = TBLogin.Text;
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
			this.TBLogin = new System.Windows.Forms.TextBox();
			this.TBPassword = new System.Windows.Forms.TextBox();
			this.LbLogin = new System.Windows.Forms.Label();
			this.LbPassword = new System.Windows.Forms.Label();
			this.BtOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// TBLogin
			// 
			this.TBLogin.Location = new System.Drawing.Point(97, 6);
			this.TBLogin.Name = "TBLogin";
			this.TBLogin.Size = new System.Drawing.Size(100, 20);
			this.TBLogin.TabIndex = 1;
			// 
			// TBPassword
			// 
			this.TBPassword.Location = new System.Drawing.Point(97, 32);
			this.TBPassword.Name = "TBPassword";
			this.TBPassword.Size = new System.Drawing.Size(100, 20);
			this.TBPassword.TabIndex = 2;
			// 
			// LbLogin
			// 
			this.LbLogin.Location = new System.Drawing.Point(12, 9);
			this.LbLogin.Name = "LbLogin";
			this.LbLogin.Size = new System.Drawing.Size(79, 13);
			this.LbLogin.TabIndex = 2;
			this.LbLogin.Text = "Login";
			// 
			// LbPassword
			// 
			this.LbPassword.Location = new System.Drawing.Point(12, 35);
			this.LbPassword.Name = "LbPassword";
			this.LbPassword.Size = new System.Drawing.Size(79, 13);
			this.LbPassword.TabIndex = 3;
			this.LbPassword.Text = "Password";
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
			// WndAccountNew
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
			this.Name = "WndAccountNew";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "NewAccount";
			this.Load += new System.EventHandler(this.WndAccountNew_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Designer Code
	}
}
