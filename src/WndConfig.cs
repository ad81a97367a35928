/*
 * Shows a configuration dialog with two pages, console settings and robot settings, switched by an
 * owner-drawn list box whose items are images. Leaving a page or pressing OK runs that page's
 * Check, and OK saves both pages only when both pass. The robot item is added only when Core
 * answers GetConfig through ConfigEventHandler. That request is made only for an admin login on a
 * local connection with the robot not off. Logs come through LogsEventHandler for firmware from
 * 1.0.2 upwards. While the robot page is uploading firmware, Escape, OK, Cancel and closing are
 * refused. Both Core handlers are cleared once the form really closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Global
{
	public partial class WndConfig : Form
	{
		#region members

		/// <summary>
		/// Index of the page currently shown in PanelContent. It starts at -1 so the first
		/// selection made in Load is not mistaken for "no change".
		/// </summary>
		private int SelectedImg = -1;
		private Bitmap ImgConsoleOn;
		private Bitmap ImgConsoleOff;
		private Bitmap ImgRobotOn;
		private Bitmap ImgRobotOff;
		private int ImgHeight;
		private int ImgWidth;
		/// <summary>
		/// The border thickness of the list box, taken as outer size minus client size. It is used
		/// to size the box so the images fit exactly.
		/// </summary>
		private int LBPaddingX;
		private int LBPaddingY;
		private ControlConsoleConfig CtrlConsoleConfig;
		private ControlRobotConfig CtrlRobotConfig;
		private ConsoleConfig Config;
		private bool IsOff;
		private string Login;
		private bool IsLocalConnection;
		private List<Skin.SkinInfo> SkinList;
		private int SkinID = -1;

		/// <summary>
		/// When set, OnClosing cancels one close. OK carries no DialogResult (Mono closes a form
		/// before the click handler of such a button runs): BtOK_Click closes it once both pages pass.
		/// </summary>
		private bool CancelClose;

		/// <summary>
		/// True once the robot configuration has arrived, or at once when none is requested.
		/// </summary>
		public bool Loaded;

		#endregion members

		#region constructor

		public
		WndConfig(ConsoleConfig Config, string Login, bool IsLocalConnection, List<Skin.SkinInfo> SkinList, int SkinID, bool IsOff)
		{
			this.Config = Config;
			this.Login = Login;
			this.IsLocalConnection = IsLocalConnection;
			this.SkinList = SkinList;
			this.SkinID = SkinID;
			this.IsOff = IsOff;

			InitializeComponent();
		}

		private void
		WndConfig_Load(object sender, EventArgs e)
		{
			Log.Instance.WriteLine("WndConfig_Load");

			Localization.Instance.UpdateControlText(this, "WndConfig.Title");
			Localization.Instance.UpdateControlText(this.LinkHelp, "WndConfig.LinkHelp");
			Localization.Instance.UpdateControlText(this.BtCancel, "WndConfig.BtCancel");
			Localization.Instance.UpdateControlText(this.BtOK, "WndConfig.BtOK");

			this.Closing += new CancelEventHandler(OnClosing);

			this.ImgConsoleOn = GenericTools.LoadBitmap(Core.Instance.ApplicationFolder + @"data\images\console-green.gif");
			this.ImgConsoleOff = GenericTools.LoadBitmap(Core.Instance.ApplicationFolder + @"data\images\console-grey.gif");
			this.ImgRobotOn = GenericTools.LoadBitmap(Core.Instance.ApplicationFolder + @"data\images\spykee-green.gif");
			this.ImgRobotOff = GenericTools.LoadBitmap(Core.Instance.ApplicationFolder + @"data\images\spykee-grey.gif");
			
			if (this.ImgConsoleOn == null || this.ImgConsoleOff == null || this.ImgRobotOn == null || this.ImgRobotOff == null)
			{
				Log.Instance.WriteLine("error: loading images");
				// The process exits if any of the four images fails to load. Later sizing and
				// drawing assume all four are non-null.
				Environment.Exit(0);
			}
			this.ImgHeight = this.ImgConsoleOn.Height;
			this.ImgWidth = this.ImgConsoleOn.Width;

			// update listbox size
			Log.Instance.WriteLine("client size: " + this.LBSelect.ClientSize.Width + "x" + this.LBSelect.ClientSize.Height);
			Log.Instance.WriteLine("wnd size: " + this.LBSelect.Size.Width + "x" + this.LBSelect.Size.Height);
			this.LBPaddingX = this.LBSelect.Size.Width - this.LBSelect.ClientSize.Width;
			this.LBPaddingY = this.LBSelect.Size.Height - this.LBSelect.ClientSize.Height;

			this.CtrlConsoleConfig = new ControlConsoleConfig(this.Config, this.SkinList, this.SkinID);
			this.CtrlRobotConfig = new ControlRobotConfig(this.Config, this.Login);

			this.LBSelect.DrawMode = DrawMode.OwnerDrawFixed;
			this.LBSelect.DrawItem += new DrawItemEventHandler(LBSelect_DrawItem);
			// Two pixels taller than the image, leaving a one-pixel margin that matches the +1
			// offset used in LBSelect_DrawItem.
			this.LBSelect.ItemHeight = this.ImgHeight + 2;
			// Width is the image width plus the border plus 2. Height fits two rows: for example,
			// an 80-pixel image with a border of 4 gives 2 * (80 + 2 + 4) = 172.
			this.LBSelect.Size = new Size(ImgWidth + LBPaddingX + 2, 2 * (ImgHeight + 2 + LBPaddingY));

			this.LbSoftwareVersion.Text = "Console v" + Config.SoftwareVersion;
			if (string.IsNullOrEmpty(Config.HelpURL))
				this.LinkHelp.Hide();
			else
				this.LinkHelp.Click += new EventHandler(LinkHelp_Click);

			Core.Instance.ConfigEventHandler = new Core.CoreEventHandler(OnConfigEvent);
			Core.Instance.LogsEventHandler = new Core.CoreEventHandler(OnLogsEvent);

			// Login is compared in lower case. When the condition fails, nothing is fetched and
			// the list keeps only the console item.
			if (this.Login != null && this.Login.ToLower() == Core.AdminLogin && this.IsLocalConnection && !this.IsOff)
			{
				Core.Instance.GetConfig();
				string Version = Core.Instance.GetFirmwareVersion();
				if (!string.IsNullOrEmpty(Version))
				{
					Version v = GenericTools.GetVersion(Version);
					// A version that cannot be parsed gives null and skips logs. For example,
					// "1.0.1" is below 1.0.2 and gets no logs.
					if (v != null && v >= GenericTools.GetVersion("1.0.2"))
					{
						Log.Instance.WriteLine("firmware supports log messages");
						Core.Instance.GetLogs();
					}
				}
			}
			else
			{
				this.Loaded = true;
			}

			// Items are plain ints; only their index matters for drawing. Setting SelectedIndex
			// while SelectedImg is still -1 fires SelectedIndexChanged, which shows the console
			// page once the robot page's Check passes.
			this.LBSelect.Items.Add(0);
			this.LBSelect.SelectedIndex = 0;
			this.SelectedImg = 0;
		}

		#endregion constructor

		#region methods - gui interaction

		private void
		LBSelect_DrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox l = (ListBox)sender;
			Bitmap Img = null;

			// Only indexes 0 and 1 get an image. A negative index, such as an empty list, only
			// draws the background and focus rectangle.
			if (e.Index >= 0 && l.Items[e.Index] != null)
			{
				bool Selected = false;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					Selected = true;

				if (e.Index == 0)
				{
					if (Selected)
						Img = this.ImgConsoleOn;
					else
						Img = this.ImgConsoleOff;
				}

				else if (e.Index == 1)
				{
					if (Selected)
						Img = this.ImgRobotOn;
					else
						Img = this.ImgRobotOff;
				}
			}

			e.DrawBackground();
			e.DrawFocusRectangle();
			if (Img != null)
				e.Graphics.DrawImageUnscaled(Img, new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, this.ImgWidth, this.ImgHeight));
		}

		private void
		LBSelect_SelectedIndexChanged(object sender, EventArgs e)
		{
			int NewSel = this.LBSelect.SelectedIndex;

			if (NewSel == this.SelectedImg)
				return;
			Log.Instance.WriteLine("redraw");
			// Updated before the selection can be reverted, and a revert stores its index before
			// setting it, so the nested SelectedIndexChanged sees no change and returns at once.
			this.SelectedImg = NewSel;

			// Switching to a page first validates the page being left. If that Check fails, the
			// selection is put back, so the user stays on the page with the invalid input.
			if (NewSel == 0)
			{
				if (this.CtrlRobotConfig.Check())
				{
					this.PanelContent.Controls.Clear();
					this.PanelContent.Controls.Add(this.CtrlConsoleConfig);
					this.LBSelect.Invalidate();
				}
				else
				{
					this.SelectedImg = 1;
					this.LBSelect.SelectedIndex = 1;
				}
			}

			else if (NewSel == 1)
			{
				if (this.CtrlConsoleConfig.Check())
				{
					this.PanelContent.Controls.Clear();
					this.PanelContent.Controls.Add(this.CtrlRobotConfig);
					this.LBSelect.Invalidate();
				}
				else
				{
					this.SelectedImg = 0;
					this.LBSelect.SelectedIndex = 0;
				}
			}

			else
				this.PanelContent.Controls.Clear();
		}

		private void
		LinkHelp_Click(object sender, EventArgs e)
		{
			string URL = Config.HelpURL;

			string LangTag = Localization.Instance.GetLanguageTag(Localization.Instance.GetUsedID());
			if (string.IsNullOrEmpty(LangTag))
				LangTag = "";

			// The $LANGID placeholder in the help URL is replaced by the upper-cased language tag,
			// or removed when there is no tag.
			URL = URL.Replace("$LANGID", LangTag.ToUpper());

			Log.Instance.WriteLine("opening help link: " + URL);
			GenericTools.OpenURL(URL);
		}

		protected override bool
		ProcessCmdKey(ref System.Windows.Forms.Message Msg, System.Windows.Forms.Keys KeyData)
		{
			if (KeyData == Keys.Escape)
			{
				if (this.CtrlRobotConfig != null && this.CtrlRobotConfig.IsUploadingFirmware)
				{
					Log.Instance.WriteLine("discard escape key while uploading firmware");
				}
				else
				{
					// CancelClose is cleared first so OnClosing does not swallow this close. The
					// key is still passed on to the base class.
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					this.CancelClose = false;
					this.Close();
				}
			}				
			
			return base.ProcessCmdKey(ref Msg, KeyData);
		}

		#endregion methods - gui interaction

		#region methods

		private void OnLogsEvent(Core.CoreEvent e)
		{
			if (this.InvokeRequired) // we are in the messaging thread
			{
				Core.CoreEventHandler NewEvent = new Core.CoreEventHandler(OnLogsEvent);
				this.Invoke(NewEvent, new object[] { e });
				return;
			}

			Log.Instance.WriteLine("OnLogsEvent()");

			// Empty or null messages are ignored, so the robot page keeps whatever logs it already
			// has.
			if (string.IsNullOrEmpty(e.Msg))
				return;

			this.CtrlRobotConfig.SetLogs(e.Msg);
		}

		private void
		OnConfigEvent(Core.CoreEvent e) // msg queue thread
		{
			if (this.InvokeRequired) // we are in the messaging thread
			{
				Core.CoreEventHandler NewEvent = new Core.CoreEventHandler(OnConfigEvent);
				this.Invoke(NewEvent, new object[] { e });
				return;
			}

			Log.Instance.WriteLine("OnConfigEvent()");

			if (string.IsNullOrEmpty(e.Msg))
				return;

			this.CtrlRobotConfig.SetConfig(e.Msg);
			// Every non-empty config message adds one list item, and the robot page becomes
			// reachable only through it.
			this.LBSelect.Items.Add(1);
			this.Loaded = true;
		}

		private void
		OnClosing(object sender, CancelEventArgs e)
		{
			if (this.CancelClose)
			{
				this.CancelClose = false;
				e.Cancel = true;
				return;
			}

			// While firmware is uploading, every close is refused. Otherwise the Core handlers are
			// detached so no further events reach this form.
			if (this.CtrlRobotConfig != null && this.CtrlRobotConfig.IsUploadingFirmware)
			{
				Log.Instance.WriteLine("discard closing event while uploading firmware");
				e.Cancel = true;
			}
			else
			{
				Core.Instance.ConfigEventHandler = null;
				Core.Instance.LogsEventHandler = null;
			}
		}

		#endregion methods

		#region btns handlers

		private void
		BtOK_Click(object sender, EventArgs e)
		{
			if (this.CtrlRobotConfig != null && this.CtrlRobotConfig.IsUploadingFirmware)
			{
				Log.Instance.WriteLine("discard ok event while uploading firmware");
				return;
			}

			// The console page is checked before the robot page, so if both are invalid only the
			// console page's Check runs.
			if (!this.CtrlConsoleConfig.Check())
			{
				return;
			}

			if (!this.CtrlRobotConfig.Check())
			{
				return;
			}

			this.CtrlConsoleConfig.Save();
			this.CtrlRobotConfig.Save();

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void
		BtCancel_Click(object sender, EventArgs e)
		{
			// No close happens here. The button's DialogResult closes the form, and OnClosing
			// blocks that close during a firmware upload.
			if (this.CtrlRobotConfig != null && this.CtrlRobotConfig.IsUploadingFirmware)
			{
				Log.Instance.WriteLine("discard cancel event while uploading firmware");
				return;
			}
		}

		#endregion btns handlers
	}
}
