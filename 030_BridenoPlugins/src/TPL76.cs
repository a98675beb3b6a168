using System;
using System.Text.Json;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;


namespace Brideno.Plugins
{
    public class TPL76 : BasePlugin
    {
		static TPL76Control control;
		public static TPL76 Active;

		/// <summary>
		/// Received data is also passed to the tune form, but only while one is open and not
		/// disposed.
		/// </summary>
		public override void RegDataReceived(RegData raw) {
			base.RegDataReceived(raw);
			if(tuneForm != null && !tuneForm.IsDisposed) tuneForm.SetData(raw);
		}

		public override object GetSidePanelControl()
		{
			control = new TPL76Control();
			return control;
		}

		TPL76Settings settings;

		public TPL76Settings Settings
		{
			get { return settings; }
			set
			{
				settings = value;
			}
		}

		int _CurChNum = 0;                  // счетчик каналов ТПЛ
        int _CurItemFreq_kHz = 0;           // текущая конфигурация ТПЛ
        int _TPLMode = 4;                  // дополнительные биты конфигурации ТПЛ

		System.Windows.Forms.Timer _TmrTune = new System.Windows.Forms.Timer();

		Brideno.Vulkan3Base VulkanCom = null;  // variable for vulkan3 registartor 
		/// <summary>
		/// Settings are saved straight after loading, so a newly created file exists on disk. A
		/// fresh timer replaces the old one, so activating again never leaves a second tick handler
		/// on the same timer.
		/// </summary>
		public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg) {
            base.Activate(argument, plt, cfg);
            Settings = TPL76Settings.LoadOrCreate();
            Settings.Save();
            _TmrTune.Stop();
			_TmrTune = new System.Windows.Forms.Timer();
			_TmrTune.Tick += new EventHandler(_TmrTune_Tick);
			Active = this;
		}


        int BaseMode
        {
            get { return 1281; }
        }

        /// <summary>
        /// Adds the extra bits to the fixed base, so with _TPLMode = 4 this gives 1281 | 4 = 1285.
        /// </summary>
        int TPLMode
        {
            get { return BaseMode | _TPLMode; }
        }


		static bool IsConnected = false;

		static bool tuneInProcess = false;

		/// <summary>
		/// Stopping first keeps the timer from firing again while commands are sent.
		/// </summary>
		private void _TmrTune_Tick(object sender, EventArgs e) {
			_TmrTune.Stop();

            // While tuning, the tick ends without restarting the timer. TuneForm_FormClosed
            // restarts it.
            if(tuneInProcess) {
                return;
            }
            TPLChSettingsItem stngsItem = Settings.ChItems[_CurChNum];

			// The current item's delay sets the wait before the next item is sent.
			_TmrTune.Interval = stngsItem.Delay_ms;

			if(stngsItem.Negative) {
				SetMode(TPLMode);
			}
			else if(_CurItemFreq_kHz != BaseMode) {
				SetMode(BaseMode);
			}

            SetChUI(stngsItem.U, stngsItem.I);
			SntChItemCmd(_CurChNum);

			// The index wraps after the last item, so three items go 0, 1, 2, 0.
			_CurChNum++;
            if(_CurChNum >= Settings.ChItems.Length) {
                _CurChNum = 0;
            }
            if(IsConnected) _TmrTune.Start();
		}

		public void SntChItemCmd(int num) {
			if(VulkanCom == null) return;
			// The channel number goes in the second payload byte, and the cast keeps only its low
			// 8 bits.
			VulkanCom.Send_CommandB(198, 2, 0, new byte[] { 200, (byte)num, 0xc9, 0x00 });
		}

        private void SetChUI(int ch, int trsh) {
            string format = "UI: {0}.{1}.{2}.{3}";
            Console.WriteLine(string.Format(format, ch, trsh, DateTime.Now.Second, DateTime.Now.Millisecond));

            if(VulkanCom == null) return;
            VulkanCom.SetUI(ch, trsh);
        }


		private void SetMode(int mode) {
			// The mode is recorded as sent even when no device is attached.
			_CurItemFreq_kHz = mode;

			string msg = string.Format("############ SetMode: {0} ############", mode);
			Console.WriteLine(msg);

			if(VulkanCom != null) VulkanCom.SetRele2(mode);
		}






		public override void RegistratorConnected() {
			base.RegistratorConnected();

			// The device is only taken from a VulcanRegistrator. Any other registrator still
			// starts the timer, but sends are skipped.
			if(Registrator.Current is VulcanRegistrator) {
                VulcanRegistrator vr = Registrator.Current as VulcanRegistrator;

				VulkanCom = vr.GetVulkan3Base();
			}

			_TmrTune.Start();
			IsConnected = true;
		}

		public override void RegistratorDisconnected() {
			_TmrTune.Stop();
			IsConnected = false;
		}

		static TPL76TuneForm tuneForm;
		public void TuneIU(int chNum){
			// A second call is ignored while a form is open.
			if(tuneForm != null && !tuneForm.IsDisposed) return;

			tuneInProcess = true;

			_TmrTune.Stop();

			// The form edits a clone, so the settings change only if the edit is accepted.
			var item = Settings.ChItems[chNum].CloneXml() as TPLChSettingsItem;

			int mode = item.Negative ? TPLMode : BaseMode;

			SetMode(mode); //устанавливаем последнюю конфигурацию ТПЛ перед регулировкой каналов

			SetChUI(item.U, item.I);

			tuneForm = new TPL76TuneForm(item);

			tuneForm.FormClosed += new FormClosedEventHandler(TuneForm_FormClosed);

			if(control != null) {
				control.EnableControls(false);
			}

			tuneForm.Show();
		}

		void TuneForm_FormClosed(object sender, FormClosedEventArgs e) {
			if(tuneForm.DialogResult == DialogResult.OK) {
				var item = tuneForm.Item as TPLChSettingsItem;
				Settings.ChItems[item.Num].U = item.U;
				Settings.ChItems[item.Num].I = item.I;
				Settings.Save();

				if(control != null) {
					control.FillControls();
				}
			}

			tuneInProcess = false;
			
			_TmrTune.Start();

			if(control != null) {
				control.EnableControls(true);	
			}
		}
	}
}
