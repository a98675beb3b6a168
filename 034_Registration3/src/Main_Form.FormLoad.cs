/*
 * Runs the startup of the main registration window. It shows a progress indicator, restores the
 * saved window size and location, and subscribes to registration and graph events. It then loads
 * well information and the last planshet, or asks the user for one, and starts the timers and
 * devices. Once setup is done it begins a recording session and offers to restore a non-empty
 * backup. WndProc handles the close message by saving window settings first, and the registrator
 * menu is rebuilt after each pick so its check mark follows the saved configuration.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Brideno;
using Brideno.Plugins;
using Brideno.Dialogs;
using Brideno.WinForms;
using System.Runtime.CompilerServices;

namespace Registration3
{
	public partial class Main_Form : System.Windows.Forms.Form, IMainRegWindow
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFormLoad(object sender, EventArgs e)
		{
			bool planshetLoaded;
			string path;
			RegisterWpfProgressIndicator();
			ActiveProgressIndicator indicator = new ActiveProgressIndicator((string)LocalizeText2(LookupString(5744), LookupString(5768), LookupString(5804))) { HideCancelButton = true };
			SetProgressOwner(indicator, this);
			progressIndicator = indicator;
			ShowProgressIndicator(progressIndicator);
			InitializeWindow();
			planshetLoaded = false;
			// Whatever happens inside, including the early return when no planshet is chosen, the
			// finally block makes the graph visible again and closes the indicator. The session
			// code after it only runs when the try block completes.
			try
			{
				graphPane.Visible = false;
				settingsMenu.Visible = IsReg3Admin();
				// Size and location are only restored when the configuration asks for it; a
				// missing stored value leaves the designer default in place.
				if (GetRememberWindowState(Reg3Config.Instance))
				{
					Size? winSize = (Size?)Brideno.UserSettings.Get(this.Name + "Size");
					if (winSize != null)
						Size = winSize.Value;
					Point? winLoc;
					winLoc = (Point?)Brideno.UserSettings.Get(this.Name + "Location");
					if (winLoc != null)
						SetFormLocation(this, winLoc.Value);
				}
				SetRegistrationMainForm(this);
				Registration.NewDataAtDepth += new EventHandler<NewDataAtDepthEventArgs>(OnNewDataAtDepth);
				Registration.DataCalcByTimer += new EventHandler<NewDataAtDepthEventArgs>(OnDataCalcByTimer);
				SetGraphRecordSession(graphPane, Registration.Session);
				Registration.MainPanel = graphPane;
				SetMainGraphicsHq(graphPane.MainGraph, GetGraphicsHq(Reg3Config.Instance));

				// path stays empty when no last planshet is recorded, so File.Exists fails and the
				// user is asked to open one.
				path = "";
				if (Reg3Config.Instance.LastPlanshet.Length > 0)
				{
					string planshetName = (string)GetPlanshetNameFromPath(Reg3Config.Instance.LastPlanshet);
					// The category is the name of the last planshet's parent folder, which is
					// reused under the planshet root path.
					string category = (string)GetFileNameOnly(Path.GetDirectoryName(Reg3Config.Instance.LastPlanshet));
					path = (string)GetPlanshPath() + category + (string)LookupString(5874) + planshetName + (string)LookupString(4592);
				}

				if (File.Exists(WellInfo.WellInfoFile))
				{
					try
					{
						WellInfo.CurrentWellInfo = (WellInfo)WellInfo.Load(WellInfo.WellInfoFile);
					}
					catch
					{
						string s = (string)LookupString(5880);
						progressIndicator.Close(false);
						ShowMessageBox(s, WindowCaption);
						WellInfo.CurrentWellInfo = new WellInfo();
						WellInfo.CurrentWellInfo.Save(WellInfo.WellInfoFile);
					}
				}

				if (File.Exists(path))
				{
					SetPlanshet2(LoadPlanshetFromFile(path));
					Brideno.Registration.Planshet.LastOpenedCategory = (string)GetFileNameOnly(Path.GetDirectoryName((string)GetXmlFileName(Registration.Planshet)));
					planshetLoaded = true;
				}
				else
				{
					Brideno.Registration.Planshet planshet = new Brideno.Registration.Planshet();
					// The indicator is closed before the open dialog so the dialog can take focus.
					progressIndicator.Close(false);
					planshet = (Brideno.Registration.Planshet)OpenPlanshet(planshet, this);
					// A null result means no planshet was chosen. The form is then closed, and
					// errorReportShown is set because the warning has already been shown.
					if (planshet == null)
					{
						string warning = (string)LookupString(6076);
						progressIndicator.Close(true);
						ShowWarningMessageBox(warning, WindowCaption);
						errorReportShown = true;
						CloseForm(this);
						return;
					}
					SetPlanshet2(planshet);
				}

				RenderGraphPane(graphPane);
				SyncChannelMenu();
				RecalculateScrollRange(graphPane);
				idleTimer.Tick += new EventHandler(ReceiveData);
				// ReceiveData is hooked up here, but the idle timer stays off until other code
				// enables it.
				idleTimer.Enabled = false;
				dataTimer.Tick += new EventHandler(UpdateDepthImitation);
				// A WinForms timer interval is in milliseconds, so 40 gives about 25
				// depth-imitation updates per second.
				dataTimer.Interval = 40;
				dataTimer.Start();
				graphPane.CursorWasSet += new EventHandler<Brideno.Registration.SetCursorEventArgs>(UpdateCursorReadout);
				graphPane.CursorRemoved += new EventHandler<EventArgs>(ClearStatusText);
				statusLabel4.Text = ""; //статус положения курсора
				depthStatusLabel.Text = "";
				detailStatusLabel.Text = "";
				statusLabel3.Text = "";
				Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
				statusWellInfo.Text = GetGisGoalType(WellInfo.CurrentWellInfo);

				InitializeWorker();

				Brideno.Registrators.Talrezo.TryConnect();

				//подключение беспроводного прибора заряда
				if (Reg3Config.Instance.V3ACPowerOnBluetooth)
				{
					_ = Brideno.Registrators.BluetoothACPower.TryConnectAsync();
				}

				BuildPluginMenus();
				CheckFreeDiskSpace();
				CheckStoreTimeout();
				RebuildPalletMenu();
			}
			finally
			{
				graphPane.Visible = true;
				progressIndicator.Close(true);
			}

			// planshetLoaded tells the session whether a planshet came from the remembered file
			// rather than the open dialog.
			StartRecSession(Registration.Session, GetAppPath() + (string)LookupString(6176), planshetLoaded);
			// A non-empty store file after an automatic planshet load is treated as unsaved data.
			// The user either restores it, or it is truncated to zero length.
			if (planshetLoaded && GetStreamLength(Registration.Session.StoreFile) > 0L)
			{
				string question = (string)LookupString(6204);
				if (ShowQuestionMessageBox(question, WindowCaption, false))
					Registration.Session.LoadBackUp();
				else
					SetStreamLength(((Brideno.Registration.RecSession)Registration.Session).StoreFile, 0L);
			}
			// Scrolls the graph to the session's last index so the newest data is in view.
			graphPane.JumpToDepth(((Brideno.Registration.RecSession)Registration.Session).MaxIndex);
			OpenScriptingForm();
			if (GetShowWellInfoOnStart(Reg3Config.Instance))
				ShowWellInfoDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckStoreTimeout()
		{
			object minuteText = LocalizeText(LookupString(6624), LookupString(6700), null);
			string period = (string)LocalizeText(LookupString(6772), LookupString(6802), null);
			// The limit goes into the message text before the size check, and the same 10000 is
			// used as the threshold below.
			Double d = 10000;
			string msg = (string)minuteText + d.ToString() + (string)LookupString(6834) + period;
			if (GetBackupSizeMb() <= 10000d)
				return;
			if (progressIndicator != null)
				progressIndicator.Close(true);
			// Backup folders are purged only after the user confirms.
			if (!ShowQuestionMessageBox(msg, WindowCaption, false)) return;
			PurgeBackupFolders();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckFreeDiskSpace()
		{
			try
			{
				string diskFreeSpace;
				// Free space below 10240 triggers a notice that shows the limit divided by 1024,
				// that is 10. Any exception while reading free space is ignored, so startup
				// continues.
				decimal backUpSize = 10240;
				if (ReadFreeDiskSpace() < backUpSize)
				{
					diskFreeSpace = string.Format((string)LookupString(6386), backUpSize / 1024);
					ShowNotification(LookupString(5018), diskFreeSpace, NotifyIconType.Info, 8000);
				}
			}
			catch { }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void WndProc(ref Message m)
		{
			// This custom message only brings the window to the front and is not passed to the
			// base handler.
			if (m.Msg == 15183)
			{
				BringWindowToFront(this);
				return;
			}
			// 0x0010 is WM_CLOSE. Every other message goes to the default handler.
			if (m.Msg != 0x0010)
			{
				base.WndProc(ref m);
				return;
			}
			// On close, size, location and state are stored before ValidateRegistration decides
			// whether the form is disposed. WM_CLOSE is never passed to base.WndProc, so the
			// window closes only through the Dispose call.
			StoreUserSetting(this.Name + "Size", Size);
			StoreUserSetting(this.Name + "Location", Location);
			StoreUserSetting(this.Name + "$this.WindowState", WindowState);
			if (ValidateRegistration())
			{
				InvokeFormClosed(this, EventArgs.Empty);
				Visible = false;
				base.Dispose();
			}
			Brideno.Utils.ClearBackUpIntervals();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRegistratorMenuClick(object sender, EventArgs e)
		{
			// Only menu items tagged with a RegistratorType change the configuration; anything
			// else is ignored.
			if (!(sender is ToolStripMenuItem))
				return;
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (!(item.Tag is RegistratorType))
				return;
			Reg3Config.Instance.RegType = (RegistratorType)item.Tag;
			ApplyRegistratorType((int)Reg3Config.Instance.RegType);
			Reg3Config.Save();
			// The menu is rebuilt from the saved type, so exactly one item ends up checked,
			// whatever CheckOnClick toggled.
			BuildRegistratorMenu();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildRegistratorMenu()
		{
			registratorMenu.DropDownItems.Clear();
			// One item is created per RegistratorType value, and only the value matching the
			// configuration is checked.
			foreach (RegistratorType type in Enum.GetValues(typeof(RegistratorType)))
			{
				ToolStripMenuItem item = new ToolStripMenuItem((string)GetEnumNameOf(type));
				item.CheckOnClick = true;
				item.Tag = type;
				item.Click += new EventHandler(OnRegistratorMenuClick);
				item.Checked = Reg3Config.Instance.RegType == type;
				registratorMenu.DropDownItems.Add(item);
			}
		}
	}
}
