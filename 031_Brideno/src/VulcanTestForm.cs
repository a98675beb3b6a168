/*
 * A test window for a VulcanRegistrator: the constructor copies the registrator's depth mode,
 * config and user settings into the controls, and incoming data is sent to the display panels. Two
 * public data handlers feed DataReceived, and DataType_comboBox picks which of the two streams
 * gets through. Most user actions become RegCommand objects raised through RegCommandSent. Gain
 * and threshold changes instead go to the global Registrator.SendRegComand with the form as
 * sender, and OnGlobalRegCmd skips commands whose sender is this form, so the track bars are not
 * reset by the form's own edits.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Telbetec.Controls;
using Brideno.Controls.Registrators;
using Brideno.Registration;

namespace Brideno
{
    public partial class VulcanTestForm : Form
    {
        /// <summary>
        /// The registrator given to the constructor. Its CurrentConfig, CurrentGain and
        /// CurrentPorog are read on every data packet and global command, and the auto-gain and
        /// save actions go through it.
        /// </summary>
        private VulcanRegistrator vulcan;

        /// <summary>
        /// Each sender checks for subscribers first. During the constructor nothing can be
        /// subscribed yet, so the combo and checkbox changes made there send no commands.
        /// </summary>
        public event EventHandler<RegCmdEventArgs> RegCommandSent;

        public GainPorogSetControl GainPorogControl => this.GainPorogSetControl;

        public VulcanTestForm(VulcanRegistrator v3)
        {
            InitializeComponent();
            // Index 1 lets OnProcessedDataReceived through; index 0 would let OnDataReceived
            // through instead.
            DataType_comboBox.SelectedIndex = 1;
            this.vulcan = v3;

            ImmMode_comboBox.SelectedIndex = 0;
            // Maps the registrator's depth mode to a combo index: 1→1, 2→2, 3→0. Any other value
            // keeps index 0 from the line above. Read back through the ImmMode getter, these
            // indexes give DepthMinus, Off and DepthPlus.
            switch (v3.GetDepthMode())
            {
                case 1:
                    ImmMode_comboBox.SelectedIndex = 1;
                    break;
                case 2:
                    ImmMode_comboBox.SelectedIndex = 2;
                    break;
                case 3:
                    ImmMode_comboBox.SelectedIndex = 0;
                    break;
            }

            GainPorogSetControl.SetTracksVisibility(v3.CurrentConfig);

            // Overrides the fixed Russian captions set by the designer with the localized text.
            Errors_Control.Caption = StringExtentions.Loc("Errors", "Ошибки", "Səhvlər");
            deviceNumbersControl.Caption = StringExtentions.Loc("Device numbers", "Номера приборов", "Cihazların nömrəsi");

            // The designer leaves Cfg null. DataReceived sets it again on every packet so that
            // changes to the config are picked up.
            DataB_Control.Cfg = v3.CurrentConfig;

            // Получить uvzu_p1 в окно настроек:
            if (v3.UserDeviceSettings != null)
                voltage_ManageControl1.SetUI(v3.UserDeviceSettings.VulkanU, v3.UserDeviceSettings.VulkanI);

            // Overrides the designer's SelectedIndex of 0, so the form opens on the gain/threshold
            // tab.
            this.tabControl.SelectedTab= Module_B_tab;
            // This is a static event, so the handler can still be called after the form is gone;
            // that is why OnGlobalRegCmd first checks IsDisposed.
            Registrator.GlobalRegComand += OnGlobalRegCmd;

            // The designer sets this to false; only the errors list switches to error mode here.
            Errors_Control.IsErrControl = true;

            AutoGain_button.Visible = v3.CurrentConfig.AutoGainEnabled;

            PowerTesLabel_label.Visible = V3x64.PowerTestMode;

            // События регистратора:
            registratorEventsControl.SetEvents(v3.EventsCollection);
            // Loads the events the registrator already has, then appends new ones as NewEvent is
            // raised.
            v3.NewEvent += registratorEventsControl.V3_TextMessage;

            // The cable switch is shown only when the registrator is a V6Registrator. Its value is
            // taken from user settings when they exist, otherwise it keeps the designer's 1/2/3
            // inputs.
            v6CableSwitchControl.Visible = v3 is V6Registrator;
            if (v3.UserDeviceSettings != null)
                v6CableSwitchControl.Value = v3.UserDeviceSettings.V6CableMode;

            Reverse_checkBox.Checked=v3.DepthReverse;
        }

        /// <summary>
        /// Reloads the track bars from the registrator's current gain and threshold arrays whenever
        /// another sender issues a gain or threshold command.
        /// </summary>
        private void OnGlobalRegCmd(object sender, RegCmdEventArgs e)
        {
            if (this.IsDisposed)
                return;

            if(sender != this)
            switch (e.Command.CommandType)
            {
                case RegCommandType.SetGains:
                case RegCommandType.SetSingleGain:
                case RegCommandType.SetSinglePorog:
                    this.GainPorogSetControl.SetTrackBars(vulcan.CurrentGain, vulcan.CurrentPorog);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends [track number, value] as a single-gain or single-threshold command. The check is
        /// on RegCommandSent, but the command goes to the global Registrator channel with this form
        /// as sender.
        /// </summary>
        private void OnGainPorogSet(object sender, PorogGainChangedEventArgs e)
        {
            if (RegCommandSent!=null)
            {
                RegCommand cmd;
                if (e.Type == PorogGainChangedType.Gain)
                {
                    cmd = new RegCommand(RegCommandType.SetSingleGain, new decimal[] { e.Num, (decimal)e.Value });
                }
                else
                {
                    cmd = new RegCommand(RegCommandType.SetSinglePorog, new decimal[] { e.Num, (decimal)e.Value });

                }
                Registrator.SendRegComand(cmd, this);
            }
        }


        /// <summary>
        /// Updates every panel from one packet. Module A data is always shown. Module B data is
        /// shown only when the packet has new data and Pause is not checked. Device numbers and
        /// error channels also update only on new data.
        /// </summary>
        private void DataReceived(DataReceiveEventArgs e)
        {
            if (this.IsDisposed)
                return;
            // Текст на кнопке питания пушки:
            if (V3x64.PowerTestMode)
            {
                // Four entries are read, so PowerTestParams must hold at least four values
                // whenever PowerTestMode is on.
                int[] powerTestParams = V3x64.PowerTestParams;
                PowerTesLabel_label.Text = powerTestParams[0].ToString() + "\r\n" +
                                           powerTestParams[1].ToString() + "\r\n" +
                                           powerTestParams[2].ToString() + "\r\n" +
                                           powerTestParams[3].ToString();
            }


            // Выставим переключатель:
            SetPowerSupplySwitch(e.Data.Rele);
            //Поменять адреса датчиков:
            DataB_Control.Cfg = vulcan.CurrentConfig;

            RegData data = e.Data;


            regDataInfoControl.SetData(data);

            // Данные напряжений питания:
            voltage_ManageControl1.OnDataReceived(this, e);

            DataA_Control.SetData(data.DataA);
            if (data.HasNewData && !Pause_checkBox.Checked)
                DataB_Control.SetData(data.DataB);


            // The decoded channels of this RegistredData are passed to GetErrorChannels below.
            RawDataReceivedEventArgs eventArgs = new RawDataReceivedEventArgs(e.Data, new RegistredData(data, this.vulcan.CurrentConfig,null));
            if (data.HasNewData)
            {
                deviceNumbersControl.SetNumbers(this.vulcan.CurrentConfig.NumberDecoderCollection.GetNumbers(eventArgs));

                Errors_Control.SetNumbers(this.vulcan.CurrentConfig.GetErrorChannels(e.Data, eventArgs.RegistredData.Chanels));
            }
        }



        /// <summary>
        /// Both handlers can be subscribed at once; the combo selection decides which one actually
        /// updates the form.
        /// </summary>
        public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (DataType_comboBox.SelectedIndex == 1)
                DataReceived(e);
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (DataType_comboBox.SelectedIndex == 0)
                DataReceived(e);
        }

        /// <summary>
        /// Sends a voltage command with payload [u, i]; Power_Off_button_Click passes 0, 0.
        /// </summary>
        private void SetUI(decimal u, decimal i)
        {
            RegCommand cmd = new RegCommand(RegCommandType.SetVoltage, new decimal[] { u, i });
            if (RegCommandSent != null)
                RegCommandSent.Invoke(this, new RegCmdEventArgs(cmd));
        }


        private void Power_Off_button_Click(object sender, EventArgs e)
        {
            SetUI(0, 0);
        }

        private void Depth_New_Set_button_Click(object sender, EventArgs e)
        {
            // Metres plus centimetres as a decimal. For example, 12 m and 50 cm give 12.5, and 12
            // m with −50 cm give 11.5, since both fields allow negative values (±10000 m, ±99 cm).
            decimal val = Depth_New_M_numericUpDown.Value + Depth_New_CM_numericUpDown.Value / 100;
            RegCommand cmmd = new RegCommand(RegCommandType.SetDepthByCm, new decimal[] { val });
            if (RegCommandSent != null)
                RegCommandSent.Invoke(this, new RegCmdEventArgs(cmmd));
        }

        private void Depth_Set_By_MM_button_Click(object sender, EventArgs e)
        {
            decimal val = Depth_New_M_numericUpDown.Value + Depth_New_CM_numericUpDown.Value / 100;
            // Same value as Depth_New_Set_button_Click; only the command type differs.
            RegCommand cmmd = new RegCommand(RegCommandType.SetDepthByMm, new decimal[] { val });
            if (RegCommandSent != null)
                RegCommandSent.Invoke(this, new RegCmdEventArgs(cmmd));
        }

        private void Reverse_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The command payload is 1 when the checkbox is checked and 0 when it is not.
            int val = Reverse_checkBox.Checked ? 1 : 0;
            RegCommand cmmd = new RegCommand(RegCommandType.ReverseDepth, new decimal[] { val });
            if (RegCommandSent != null)
                RegCommandSent.Invoke(this, new RegCmdEventArgs(cmmd));
        }

        private void CmBetweenMM_Set_button_Click(object sender, EventArgs e)
        {
            // The cast drops any fractional part. The control allows 1 to 10000, with a default of
            // 1000.
            int res = (int)CmBetweenMM_numericUpDown.Value;

            RegCommand cmmd = new RegCommand(RegCommandType.SetMssStep, new decimal[] { res });
            if (RegCommandSent != null)
                RegCommandSent.Invoke(this, new RegCmdEventArgs(cmmd));
        }

        public ImmMode ImmMode
        {
            get
            {
                // Combo item order must match these cases. No selection (-1) falls back to DepthPlus.
                switch (ImmMode_comboBox.SelectedIndex)
                {
                    case 0:
                        return ImmMode.DepthPlus;
                    case 1:
                        return ImmMode.DepthMinus;
                    case 2:
                        return ImmMode.Off;
                    default:
                        return ImmMode.DepthPlus;
                }
            }
        }

        private void ImmMode_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Sends the ImmMode enum's integer value, taken from the getter's mapping of the combo
            // index.
            RegCommand cmmd = new RegCommand(RegCommandType.ImmMode, new decimal[] { (int)this.ImmMode });
            if (RegCommandSent != null)
                RegCommandSent.Invoke(this, new RegCmdEventArgs(cmmd));
        }

        private void DepthMode_Load(object sender, EventArgs e)
        {

        }

        private void Module_A_tab_Click(object sender, EventArgs e)
        {

        }



        private void OK_button_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Errors_Control_Load(object sender, EventArgs e)
        {

        }

        private void deviceNumbersControl_Load(object sender, EventArgs e)
        {

        }

        private void SetPowerSupplySwitch(int rele)
        {
            v3PowerModeSwitchControl1.SetPowerSupplySwitch(rele);
        }

        /// <summary>
        /// Escape closes the form, but the key is still passed to the base handler, whose result is
        /// returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void KB_tableLayoutPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// The button is disabled while AutoGain runs and re-enabled in finally, even if it fails.
        /// Errors are shown in a message box, not rethrown, so they never leave this async void
        /// handler.
        /// </summary>
        private async void AutoGain_button_Click(object sender, EventArgs e)
        {
            try
            {
                this.AutoGain_button.Enabled = false;

                if (vulcan != null)
                    await vulcan.AutoGain();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Не удалось выполнить автонастройку:\r\n{ex.Message}", "Автонастройка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.AutoGain_button.Enabled = true;
            }

        }

        /// <summary>
        /// Opened from the context menu on GainPorogSetControl.
        /// </summary>
        private void сохранитьЗначенияПоУмолчаниюToolStripMenuItem_Click(object sender, EventArgs e)
        {
            vulcan.SaveCurrentGainPorog();
        }

        /// <summary>
        /// Forces a repaint of the tab control and the events list when the user switches tabs.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.tabControl.Refresh();
            registratorEventsControl.Refresh();
        }

        private void registratorEventsControl_VisibleChanged(object sender, EventArgs e)
        {
            registratorEventsControl.Refresh();
        }

        private void GainPorogDefault_button_Click(object sender, EventArgs e)
        {
            if (vulcan != null)
                vulcan.SetDefaultGainPorogs();
        }

        /// <summary>
        /// Guarded against a null registrator, like the default-values button above.
        /// </summary>
        private void сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (vulcan != null) 
                vulcan.SaveCurrentGainPorogDrv();
        }
    }
}
