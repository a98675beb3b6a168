/*
 * Keeps one shared window for power-source control in three modes, Gekat, Aktor and Kronos, each
 * on its own tab with an AktorGekatControl. ShowAktorGekatForm creates and shows the form, or
 * reuses the open one, and then selects the tab for the requested mode. The constructor restores
 * each tab's last U/I from the connected registrator's user settings and picks the controller type
 * from the registrator and config. Load connects the controller and hands it to all three
 * controls. Tab selection moves the exchange to the chosen control, and a 3-second timer
 * reconnects while the link is down.
 */
using Brideno.Registrators;
using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
	public partial class AktorGekatForm : Form
	{
		public AktorGekatControlerBase AktorGekat;
		/// <summary>
		/// Single instance shared by the static show and close methods; a null or disposed value
		/// means a new form is needed.
		/// </summary>
		static AktorGekatForm CurrentForm;

		public static void CloseAktorGekatForm()
		{
			if(CurrentForm != null)
				CurrentForm.Close();
			CurrentForm = null;			
		}

		/// <summary>
		/// An open form only has its frequency updated and is brought forward. In both branches the
		/// mode then selects the tab.
		/// </summary>
		public static void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq)
		{
			if(CurrentForm == null || CurrentForm.IsDisposed)
			{
				CurrentForm = new AktorGekatForm(aktorFreq);				
				CurrentForm.Show();
			}
			else
			{
				CurrentForm.SetFreq(aktorFreq);
				UIUtils.ActivateWindow(CurrentForm);
			}
			CurrentForm.ActivateTab(mode);
		}

		public void SetFreq(int freq)
		{
			// Needs AktorGekat to be set already; the constructor creates the controller before it
			// calls this.
			AktorGekat.AktorFreq = freq;
			AktorControl.SetFreq(freq);
		}

		private void OnControlUIChenged(int u, int i, AktorGekatMode mode)
		{
			if(Registrator.CurrentConnected && Registrator.Current.UserDeviceSettings != null)
			{
				var s = Registrator.Current.UserDeviceSettings;
				var state = new UIState() { U = u, I = i };
				if(mode == AktorGekatMode.Aktor)
					s.AktorState = state;
				else if(mode == AktorGekatMode.Gekat)
					s.GekatState = state;
				else if(mode == AktorGekatMode.Kronos)
					s.KronosState = state;
			}
		}

		public AktorGekatForm(int aktorFreq)
		{
			InitializeComponent();
			AktorControl.SetMaxI(600);
			GekatControl.SetMaxI(1000);
			Kronos_aktorGekatControl.SetMaxI(300);
			if (Registrator.CurrentConnected && Registrator.Current.UserDeviceSettings != null)
			{
				var s = Registrator.Current.UserDeviceSettings;
				// At 50 with a zero Aktor voltage, the Aktor state is seeded from TalrezoU/TalrezoI in
				// the config, so the tab opens with configured values instead of zeros.
				if (aktorFreq == 50 && s.AktorState.U == 0)
				{
					s.AktorState.U = Registrator.Current.CurrentConfig.TalrezoU;
					s.AktorState.I = Registrator.Current.CurrentConfig.TalrezoI;
				}
				AktorControl.SetLastState(s.AktorState);
				GekatControl.SetLastState(s.GekatState);

				Kronos_aktorGekatControl.SetLastState(s.KronosState);
			}
			AktorControl.OnUIChanged = OnControlUIChenged;
			GekatControl.OnUIChanged = OnControlUIChenged;
			Kronos_aktorGekatControl.OnUIChanged = OnControlUIChenged;
			Kronos_aktorGekatControl.DisableU();
			

			// V6 registrators get V6AktorGekatControler. Otherwise the V3ExtPowerMode setting
			// picks the plain 485 controller for Aktor_Gekat and the Kairos variant for any other
			// value.
			if(Registrator.Current is V6Registrator)
			{
				AktorGekat = new V6AktorGekatControler();
			}
			else
			{
				if(Reg3Config.Instance.V3ExtPowerMode == V3ExtPowerMode.Aktor_Gekat)
					AktorGekat = new AktorGekatControler485();
				else
					AktorGekat = new AktorGekatControler485Kairos();
			}
			// Comes last because SetFreq writes into the controller created just above.
			SetFreq(aktorFreq);			
		}

		public void ActivateTab(AktorGekatMode mode)
		{
			switch(mode)
			{
				case AktorGekatMode.Gekat:
					tabControl.SelectedTab = Gekat_tabPage;
					break;
				case AktorGekatMode.Aktor:
					tabControl.SelectedTab = Aktor_tabPage;
					break;
				case AktorGekatMode.Kronos:
					tabControl.SelectedTab = Kronos_tabPage;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// On each tab change this connects if needed, then clears ExchangeActive on all three
		/// controls and sets it only on the selected tab's control. A failed connect is swallowed,
		/// and the exchange flag still moves.
		/// </summary>
		private async void tabControl_Selected(object sender, TabControlEventArgs e)
		{
			if(!AktorGekat.Connected)
			{
				try
				{
					await AktorGekat.ConnectAsync();
				}
				catch(Exception)
				{
					// Connect_timer keeps retrying while disconnected.
				}
			}
			AktorControl.ExchangeActive = GekatControl.ExchangeActive = Kronos_aktorGekatControl.ExchangeActive = false;
			if(e.TabPage == Aktor_tabPage)
			{
				AktorControl.Enabled = false;
				AktorControl.ExchangeActive = true;
			} 
			else if(e.TabPage == Gekat_tabPage)
			{
				GekatControl.Enabled = false;
				GekatControl.ExchangeActive = true;
			} 
			else
			{
				Kronos_aktorGekatControl.ExchangeActive = true;
			}

		}

		private void AktorGekatForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// On connect failure the user sees the error text and the form is closed. The shared
		/// controller is assigned to all three controls on the line after the try block.
		/// </summary>
		private async void AktorGekatForm_Load(object sender, EventArgs e)
		{
			try
			{
				await AktorGekat.ConnectAsync();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Не удалось подключиться к устройству.\r\n" + ex.Message, Text);
				Close();
			}
			GekatControl.AktorGekat = AktorControl.AktorGekat = Kronos_aktorGekatControl.AktorGekat = AktorGekat;
		}


		private async void Connect_timer_Tick(object sender, EventArgs e)
		{			
			// Connects only while disconnected, so once the link is up each tick does nothing.
			if(!AktorGekat.Connected)
			{
				try
				{
					await AktorGekat.ConnectAsync();
				}
				catch(Exception)
				{
					// The next tick tries again.
				}
			}
		}
	}
}
