/*
 * Runs one auto-parking attempt through Core and shows its progress in a small dialog. BtOK_Click
 * starts the search and sets SearchingBase. Core events arrive through AutoparkingEventHandler,
 * which is registered at load and cleared in OnClosing, and OnCoreEvent moves them onto the window
 * thread. BASE_NOT_FOUND turns OK into Retry. CHARGING, POWER or Activate(false) set Plugged,
 * after which OK only closes. Closing goes through SafeClose, which stops Core only while a search
 * is still running. AutoCall is read only in Load, so it must be set before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Global
{
	public partial class WndAutoParking : Form
	{
		#region members

		/// <summary>
		/// Becomes true once charging, power or deactivation is seen. From then on, OK closes the
		/// dialog instead of starting a search.
		/// </summary>
		public bool Plugged;
		public bool AutoCall;

		/// <summary>
		/// True from a start in BtOK_Click until a result arrives. It filters stale parking
		/// messages and tells SafeClose whether Core must be stopped.
		/// </summary>
		private bool SearchingBase;

		#endregion members

		#region constructor

		public
		WndAutoParking()
		{
			InitializeComponent();
		}

		private void
		WndAutoParking_Load(object sender, EventArgs e)
		{
			Log.Instance.WriteLine("WndAutoParking_Load");

			this.Closing += new CancelEventHandler(OnClosing);

			Localization.Instance.UpdateControlText(this, "WndAutoParking.Title");
			Localization.Instance.UpdateControlText(this.BtOK, "WndAutoParking.OK");
			Localization.Instance.UpdateControlText(this.BtCancel, "WndAutoParking.Cancel");

			// AutoCall only picks which initial status text is shown. Both paths then wait for OK.
			if (this.AutoCall)
				this.LbStatus.Text = Localization.Instance.GetUIDText("WndAutoParking.InfoID.0");
			else
				this.LbStatus.Text = Localization.Instance.GetUIDText("WndAutoParking.InfoID.1");

			Core.Instance.AutoparkingEventHandler = new Core.CoreEventHandler(OnCoreEvent);
		}

		#endregion constructor

		#region methods

		private void
		OnClosing(object sender, CancelEventArgs e)
		{
			Core.Instance.AutoparkingEventHandler = null;
		}

		private void
		OnCoreEvent(Core.CoreEvent e)
		{
			// Events raised off the window thread are re-sent through Invoke, which runs this
			// method again on the UI thread and blocks the caller until it finishes.
			if (this.InvokeRequired) // we are in the messaging thread
			{
				Core.CoreEventHandler NewEvent = new Core.CoreEventHandler(OnCoreEvent);
				this.Invoke(NewEvent, new object[] { e });
				return;
			}

			Log.Instance.WriteLine("OnCoreEvent()");

			if (e.Type == Core.CoreEventType.AUTOPARKING)
			{
				switch (e.Uint32)
				{
					case (UInt32)Core.AutoparkingSubeventType.BASE_NOT_FOUND :
						Log.Instance.WriteLine("engine msg: BASE NOT FOUND");
						Log.Instance.WriteLine("auto-parking: status = not found");

						// A parking result that arrives while no search is running, for example
						// after Stop or an earlier result, is logged and dropped without touching
						// the controls.
						if (!SearchingBase)
						{
							Log.Instance.WriteLine("warning: discarding unwanted message BASE NOT FOUND");
							return;
						}

						this.SearchingBase = false;
						this.LbStatus.Text = Localization.Instance.GetUIDText("WndAutoParking.InfoID.2");
						this.BtOK.Enabled = true;
						// OK becomes Retry. Plugged is still false, so the next click runs the
						// start path of BtOK_Click again.
						this.BtOK.Text = Localization.Instance.GetUIDText("WndAutoParking.Retry");
						this.BtCancel.Enabled = true;
						this.BtCancel.Text = Localization.Instance.GetUIDText("WndAutoParking.Cancel");
						break;

					case (UInt32)Core.AutoparkingSubeventType.CHARGING :
						Log.Instance.WriteLine("engine msg: CHARGING");
						Log.Instance.WriteLine("auto-parking: status = done");

						if (!SearchingBase)
						{
							Log.Instance.WriteLine("warning: discarding unwanted message BASE NOT FOUND");
							return;
						}

						// With Plugged set, a later OK click goes straight to SafeClose. Cancel is
						// disabled because there is nothing left to stop.
						this.Plugged = true;
						this.SearchingBase = false;
						this.LbStatus.Text = Localization.Instance.GetUIDText("WndAutoParking.InfoID.3");
						this.BtOK.Enabled = true;
						this.BtOK.Text = Localization.Instance.GetUIDText("WndAutoParking.OK");
						this.BtCancel.Enabled = false;
						break;

					default :
						Log.Instance.WriteLine("unhandled engine subtype: " + e.Uint32);
						break;
				}
			}

			else if (e.Type == Core.CoreEventType.POWER)
			{
				// Power is handled only the first time. Once Plugged is true, further POWER events
				// change nothing.
				if (!this.Plugged)
				{
					Log.Instance.WriteLine("engine msg: POWER");
					Log.Instance.WriteLine("auto-parking: status = done");
					this.Plugged = true;
					this.SearchingBase = false;
					this.LbStatus.Text = Localization.Instance.GetUIDText("WndAutoParking.InfoID.3");
					this.BtOK.Enabled = true;
					this.BtOK.Text = Localization.Instance.GetUIDText("WndAutoParking.OK");
					this.BtCancel.Enabled = false;
				}
			}
			
			else
			{
				if (e.Msg != null)
					Log.Instance.WriteLine("unhandled event " + e.Type.ToString() + " [" + e.Msg + "]");
				else
					Log.Instance.WriteLine("unhandled event " + e.Type.ToString());
			}
		}

		public void
		Activate(bool IsActivated)
		{
			Log.Instance.WriteLine("warning: DEACTIVATE outside window thread");

			// Only a false argument does anything: the dialog is put into the same done state as
			// CHARGING. A true argument only writes the log line.
			if (!IsActivated)
			{
				Log.Instance.WriteLine("engine msg: DEACTIVATE");
				Log.Instance.WriteLine("auto-parking: status = done");
				this.Plugged = true;
				this.SearchingBase = false;
				this.LbStatus.Text = Localization.Instance.GetUIDText("WndAutoParking.InfoID.3");
				this.BtOK.Enabled = true;
				this.BtOK.Text = Localization.Instance.GetUIDText("WndAutoParking.OK");
				this.BtCancel.Enabled = false;
			}
		}

		private void
		SafeClose()
		{
			// Core is stopped only if a search is still in progress. After a result, Close is
			// called directly.
			if (this.SearchingBase)
			{
				Log.Instance.WriteLine("stop core autoparking");
				Core.Instance.AutoParking_Stop();
			}

			this.Close();
		}

		#endregion methods

		#region btns handlers

		private void
		BtOK_Click(object sender, EventArgs e)
		{
			Log.Instance.WriteLine("BtOK_Click()");

			if (this.Plugged)
			{
				this.SafeClose();
				return;
			}

			Log.Instance.WriteLine("auto-parking: starting");
			// OK is disabled so a second start cannot be issued while searching. Cancel is
			// relabelled Stop and ends the search through SafeClose.
			this.BtOK.Enabled = false;
			this.BtCancel.Enabled = true;
			this.BtCancel.Text = Localization.Instance.GetUIDText("WndAutoParking.Stop");
			this.LbStatus.Text = Localization.Instance.GetUIDText("WndAutoParking.InfoID.4");
			this.SearchingBase = true;

			Log.Instance.WriteLine("start core autoparking");
			Core.Instance.AutoParking_Start();
		}

		private void
		BtCancel_Click(object sender, EventArgs e)
		{
			// Cancel and Stop share this handler, since SafeClose decides whether Core has to be
			// stopped.
			Log.Instance.WriteLine("auto-parking: cancelled");
			this.SafeClose();
		}

		#endregion btns handlers
	}
}
