/*
 * Shows the state of several units whose answers arrive as word frames from the current
 * registrator, and sends them numbered parameter, relay, U/I and gain commands. SetData is the
 * data entry point: it copies each new frame into CurrentFrame (optionally shifted), restarts a 2
 * s timer that blanks stale panels and, unless Suspend is set, decodes fixed word offsets into the
 * panels and into the ggkPesent and kisPreseent flags. Long operations poll CurrentFrame rather
 * than waiting for events: receive tuning runs on a BackgroundWorker that waits on the DataUpdated
 * flag set by SetData, while OPEN and CLOSE sleep on the caller's thread and call
 * GlobalUI.UI.DoEvents between polls. Opening and closing share one order: PrepareMotorOn, driving
 * the selected parts, then PrepareMotorOff in a finally block, with errors gathered in ErrMsg and
 * shown once at the end. Settings live in an XML config file that the constructor loads and that
 * is saved on close, on speed change and after the parameters dialog.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using System.Threading;
using Brideno.Plugins.Lannolix2;

namespace Brideno.Plugins
{
    public partial class Lannolix2StatusForm : Form
    {
        /// <summary>
        /// Replaced by the file contents or a fresh default in the constructor, and by the edited
        /// clone when the parameters dialog returns OK.
        /// </summary>
        Lannolix2StatusConfig config = new Lannolix2StatusConfig();
        string ConfigFile = RegPaths.UserDeviceSettingsPath + "Lannolix2StatusConfig.xml";
        /// <summary>
        /// Parallel to TuneSpeeds and to the Speed_comboBox items: index 0 is 100 Kbit/s and
        /// command 275, index 1 is 75 and 282, index 2 is 50 and 295. SetSpeed, the combo handler
        /// and the tuning worker's progress value all carry this same index.
        /// </summary>
        ushort[] TuneSpeedCmds = new ushort[] { 275, 282, 295 };
        int[] TuneSpeeds = new int[] { 100, 75, 50 };
        /// <summary>
        /// Gains tried in this order at each speed during receive tuning; the first gain that
        /// passes the 40-frame check ends the search.
        /// </summary>
        float[] TuneGains = new float[] { 7, 2, 1, 5 };
        /// <summary>
        /// Collects error text during OPEN and CLOSE from CheckMotor, CheckMotorRele and the
        /// current-limit branch of CloseOpenKis; it is cleared at the start and shown in one
        /// message box in their finally blocks.
        /// </summary>
        string ErrMsg = "";
        /// <summary>
        /// Label prefix and start time for the elapsed-time display refreshed by
        /// OpenCloseTime_timer_Tick.
        /// </summary>
        string OpenCloseString = "";
        DateTime OpenCloseStartTime = DateTime.Now;
        /// <summary>
        /// Backing field of ShiftData, read by the CurrentFrame setter.
        /// </summary>
        private bool _ShiftData;

        public Lannolix2StatusForm()
        {
            InitializeComponent();
            // Puts the window 200 px from the top and flush with the right edge of the primary
            // screen; this works because the designer sets StartPosition to Manual.
            Top = 200;
            Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - Width;
            // A missing config file is created with default values, so later saves write to a file
            // that already exists.
            if (System.IO.File.Exists(ConfigFile))
            {
                config = PluginConfig.FromFile(ConfigFile, typeof(Lannolix2StatusConfig)) as Lannolix2StatusConfig;
            }
            else
            {
                config = new Lannolix2StatusConfig();
                config.Save(ConfigFile);
            }

            // Setting the index fires Speed_comboBox_SelectedIndexChanged, so when a registrator
            // is connected this already sends the 100 Kbit/s command 275.
            Speed_comboBox.SelectedIndex = 0;
            KISCurves_label.Text = "";

            // Index 0 needs no restore because it was selected just above; only 75 or 50 Kbit/s go
            // through SetSpeed.
            if (config.LastSpeed > 0)
            {
                SetSpeed(config.LastSpeed);
            }

            // The handler is attached only if a registrator is connected at construction time.
            if (Registrator.CurrentConnected)
                Registrator.Current.LastCommandNameChanged += OnLastCmdChanged;

            // Records gain 0 and the 2 µs setting (code 0) as the last command names, matching the
            // spinner's start value and the MKS2 box the designer leaves checked.
            SetMAKGainCommandName(0);
            SetMAKMksLastConnabdName(0);

        }

        public void SetKisCurves(string txt)
        {
            // Text is shown only after an adapter of type greater than 1 has answered in SetData;
            // otherwise the label is blanked.
            KISCurves_label.Text = kisPreseent ? txt : "";
        }

        /// <summary>
        /// Holds the copy made by the CurrentFrame setter; null until the first frame with new data
        /// reaches SetData.
        /// </summary>
        private RegData _CurrentFrame;


        public bool ShiftData
        {
            get
            {
                return _ShiftData;
            }
            set
            {
                _ShiftData = value;
            }
        }

        public void StartRecord()
        {
            // Changing Checked fires MTRecord_checkBox_CheckedChanged, which also sends 1793, so
            // when the box was unchecked the command goes out twice; if it was already checked
            // only the explicit call sends it.
            MTRecord_checkBox.Checked = true;
            SetParam(1793);
        }

        public void StopRecord()
        {
            MTRecord_checkBox.Checked = false;
            SetParam(1792);
        }

        public void StartMTRecord(bool start)
        {
            // 1793 starts and 1792 stops the MT record, the same pair used by StartRecord and
            // StopRecord.
            ushort cmd = (ushort)(start ? 1793 : 1792);
            SetParam(cmd);
        }

        private void MTRecord_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            StartMTRecord(MTRecord_checkBox.Checked);
        }

        public RegData CurrentFrame
        {
            get
            {
                return _CurrentFrame;
            }
            set
            {
                _CurrentFrame = new RegData(value.DataA, value.DataB);
                _CurrentFrame.I = value.I;
                _CurrentFrame.U = value.U;
                // With ShiftData on, DataB moves down one word and the last slot keeps its default
                // 0; for example {a, b, c} becomes {b, c, 0}. Every fixed offset read by SetData
                // and the polling helpers then refers to the shifted array.
                if (ShiftData)
                {
                    ushort[] newDb = new ushort[value.DataB.Length];
                    for (int i = 1; i < newDb.Length; i++)
                    {
                        newDb[i-1] = value.DataB[i];
                    }
                    _CurrentFrame.DataB = newDb;
                }
            }
        }

        /// <summary>
        /// Last record zone decoded from the MT words in SetData.
        /// </summary>
        int CurrentRecZone = 0;

        /// <summary>
        /// Shared between the UI thread and the tuning worker: Suspend stops SetData from redrawing
        /// panels while tuning or an open/close runs, and DataUpdated is set by SetData and cleared
        /// by whichever loop is waiting for the next frame.
        /// </summary>
        bool Suspend = false;
        bool DataUpdated = false;

        public void SetData(RegData rd)
        {
            // Frames without new data change nothing, not even the receive timer.
            if (!rd.HasNewData) return;
            // Stop then Start restarts the 2000 ms interval, so CheckReceive_timer_Tick blanks the
            // unit panels only after 2 s without a new frame.
            CheckReceive_timer.Stop();
            CheckReceive_timer.Start();
            DataUpdated = true;
            // CurrentFrame and DataUpdated are updated even while Suspend is set, because the
            // tuning worker and the open/close polling loops read them while panel updates are
            // off.
            CurrentFrame = rd;
            if (Suspend) return;

            // Panel decoding reads the stored, possibly shifted, copy rather than rd.DataB.
            ushort[] d = CurrentFrame.DataB;
            UI_label.Text = "U = " + rd.U + " В; I = " + rd.I + " мА";
            //MT
            MT_Status.Clear();
            // When MT does not report a good receive state, every other unit panel is cleared and
            // decoding stops here.
            if (!MT_Status.SetReceiveStatus(d[0], 0xD0, 0xD1, 0xD2))
            {
                foreach (Control c in Controls)
                {
                    if (c is Lannolix2AnswerStatusControl && c != MT_Status) 
                        (c as Lannolix2AnswerStatusControl).Clear();
                }
                return;
            }
            
            MT_Status.SetSerial(d[4]);
            // The high byte of word 3 must be 0xC0 for memory OK; its bit 0 selects МОТОР (1) or
            // ПС (0), the same bit CheckMotorRele waits on.
            bool memoryOk = ((byte)((d[3] & 0xFF00) >> 8) == 0xC0);
            string memory = "Состояние памяти: " + (memoryOk ? "OK" : "Ошибка");
            string mt = (d[3] & 1) == 1 ? "МОТОР" : "ПС";
            // The record zone is a 32-bit value split over two words, low word first; for example
            // d[1] = 5 and d[2] = 1 give 5 + 65536 = 65541.
            int rz = d[1] | (d[2] << 16);
            string recZone = "Зона Записи: " + rz;

            MT_Status.SetStatus1(memory, memoryOk ? System.Drawing.Color.Black : System.Drawing.Color.Red);
            MT_Status.SetStatus2(mt, System.Drawing.Color.Black);
            MT_Status.SetStatus3(recZone, System.Drawing.Color.Black);
            CurrentRecZone = rz;

            if (MON_Status.SetReceiveStatus(d[7], 0xB0, 0xB1, 0xB2, d[8]))
            {
                MON_Status.SetSerial(d[9]);
            }

            if (GKS_Status.SetReceiveStatus(d[23], 0xB0, 0xB1, 0xB2, d[24]))
            {
                GKS_Status.SetSerial(d[25]);
            }

           int zondType = d[49];
            // The type is shown in upper-case hex, so 118 appears as 76 and 1898 as 76A, each
            // followed by its probe name.
            string zondTypeStr = "Тип: " + Convert.ToString(zondType, 16).ToUpper();
            if (zondType == 118) zondTypeStr += " (зонд 2ННК-Т)";
            else if (zondType == 1898) zondTypeStr += " (зонд НГК)";

            if (PRKL_Status.SetReceiveStatus(d[39], 0xB0, 0xB1, 0xB2, d[40]))
            {
                PRKL_Status.SetSerial(d[41]);
                PRKL_Status.SetStatus1(zondTypeStr, System.Drawing.Color.Black);
            }

           /// MOTOR 
            bool motorOff = ((d[60] >> 2) & 1) == 1;
            string st1 = "Двигатель " + (motorOff ? "Отключен" : "Подключен") + "\r\n";
            string st2 = "";
            switch(GetGGkState(d))
            {
                case GGKState.Opened:
                    st2 = "Приж. устройство: Открыто";
                    break;
                case GGKState.Closed:
                    st2 = "Приж. устройство: Закрыто";
                    break;
                case GGKState.Mid:
                    st2 = "Промежуточное состояние";
                    break;
            }

            // ggkPesent follows the GGK answer on every decoded frame, so it turns false as soon
            // as GGK stops answering; OPEN, CLOSE, SetRele and CheckMotor all consult it.
            ggkPesent = GGK_Status.SetReceiveStatus(d[55], 0xB0, 0xB1, 0xB2, d[56]);
            if (ggkPesent)
            {
                GGK_Status.SetSerial(d[57]);
                GGK_Status.SetStatus1(st1, System.Drawing.Color.Black);
                GGK_Status.SetStatus2(st2, System.Drawing.Color.Black);
            }
           /// ADAPTER 
            byte dataA = (byte)(d[72]>>8);
            string ast1 = "Данные от прибора: ";
            if (dataA == 0xA0) ast1+="OK" ;
            else if (dataA == 0xA1) ast1+="Нет ответа" ;
            else if (dataA == 0xA2) ast1 += "Ошибка";
            else ast1 += "Не определено";

            // Word 74 carries the adapter type in its low byte and relay bits in its high byte;
            // CheckAdapterInKis reads the same low byte.
            int typeA = d[74] & 0xFF;
             int relaySt = (d[74] >> 8) & 0xFF;
            string ast2 = "Тип: ";
            switch (typeA)
            {
                case 1:
                    ast2 += "ВИКИЗ";
                    break;
                case 2:
                    ast2 += "СБОРКА-1";
                    break;
                case 3:
                    ast2 += "K1";
                    break;
                case 4:
                    ast2 += "K3";
                    break;
                case 5:
                    ast2 += "ПФ";
                    break;
            }

            // The Сб1 button is offered for every type except ВИКИЗ (1), and the ВИКИЗ power
            // toggle only for type 1.
            Asm1On_button.Visible = typeA != 1;

            if(typeA!=1)
            {
                // For non-ВИКИЗ adapters bit 1 of the relay byte gives the on/off shown after the
                // type, and bit 0 set means the motor relay is off.
                bool isOn = ((relaySt >> 1) & 1) == 1;
                ast2 += isOn ? " (Вкл)" : " (Выкл)";
            }

            VikizOn_checkBox.Visible = (typeA == 1);

            if (typeA == 1)
            {
                // For ВИКИЗ the supply current and voltage come from words 76 and 77, and the
                // supply is reported on only when the whole relay byte equals 1.
                string i = d[76].ToString() + " мА";
                string u = d[77].ToString() + " В";
                ast2 = ast2 + " (U = " + u + "; I = " + i + ")";
            }

            string ast3 = "";
            if (typeA == 1)
            {
                ast3 = "ИП ВИКИЗ: " + (relaySt == 1 ? "Включен" : "Выключен");
            }
            else
            {
                ast3 = "Реле двигателя: " + (((relaySt & 1) == 1) ? "Выключено" : "Включено");
            }

            if (Adapter_Status.SetReceiveStatus(d[71], 0xB0, 0xB1, 0xB2))
            {
                Adapter_Status.SetSerial(d[73]);
                Adapter_Status.SetStatus1(ast1, dataA == 0xA0 ? System.Drawing.Color.Black : System.Drawing.Color.Red);
                Adapter_Status.SetStatus2(ast2, System.Drawing.Color.Black);
                Adapter_Status.SetStatus3(ast3, System.Drawing.Color.Black);
                // kisPreseent is updated only when the adapter answers, so once the adapter stops
                // answering the flag keeps its last value.
                kisPreseent = typeA > 1;
            }

            /// MAK-10 
            if (MAK10_Status.SetReceiveStatus(d[136], 0xB0, 0xB1, 0xB2, d[137]))
            {
                MAK10_Status.SetSerial(d[139]);
            }
        }

        enum GGKState
        {
            Opened, Closed, Mid
        }

        GGKState GetGGkState(ushort[] d)
        {
            // Bit 1 clear is checked first and means Opened, bit 0 clear with bit 1 set means
            // Closed, both set means Mid; for example a word of 1 gives Opened, 2 gives Closed and
            // 3 gives Mid.
            bool b0 = ((d[60] >> 0) & 1) == 0; 
            bool b1 = ((d[60] >> 1) & 1) == 0; 
            if (b1) return GGKState.Opened;
            if (b0) return GGKState.Closed;
            return GGKState.Mid;
        }

        private void Lannolix2StatusForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close while a registrator is connected is cancelled so the window stays open;
            // the config is written on every close attempt regardless.
            if (e.CloseReason == CloseReason.UserClosing && Registrator.CurrentConnected)
                e.Cancel = true;
            config.Save(ConfigFile);
        }


        void SetSpeed(int speedNum)
        {
            // Setting a new index fires the combo handler, which sends the same speed command, so
            // a changed index sends it twice.
            if (speedNum < Speed_comboBox.Items.Count)
            {
                Speed_comboBox.SelectedIndex = speedNum;
            }
            SetParam(TuneSpeedCmds[speedNum]);
            // The remembered index is restored by the constructor on the next start when it is
            // above 0.
            config.LastSpeed = speedNum;
            config.Save();
        }


        private void OnMTProgress(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Two payload forms arrive from the worker: a three-string array fills the three MT
            // status lines, and a single string announces a new speed whose index travels in
            // ProgressPercentage.
            if (e.UserState is string[])
            {
                string[] st = e.UserState as string[];
                if (st.Length == 3)
                {
                    MT_Status.SetStatus1(st[0], System.Drawing.Color.Black);
                    MT_Status.SetStatus2(st[1], System.Drawing.Color.Black);
                    MT_Status.SetStatus3(st[2], System.Drawing.Color.Black);
                }
            }
            else if (e.UserState is string)
            {
                int speedNum = e.ProgressPercentage;
                // Applies the speed being tried on the UI thread, which also stores it in
                // config.LastSpeed; the worker reports sn = 0, 1, 2 in turn.
                SetSpeed(speedNum);
                string st1 = e.UserState as string;
                MT_Status.SetStatus1(st1, System.Drawing.Color.Black);
                MT_Status.SetStatus2("", System.Drawing.Color.Black);
                MT_Status.SetStatus3("", System.Drawing.Color.Black);
            }
        }
        private void Speed_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index maps directly into TuneSpeedCmds; the DropDownList style keeps
            // the user to the three listed items.
            int speedIndex = Speed_comboBox.SelectedIndex;
            SetParam(TuneSpeedCmds[speedIndex]);
        }

        void RunMtComplited(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs when the worker ends, whether it found a working setting, was cancelled or
            // tried every combination, and then restores the line's normal settings.
            Suspend = false;
            if (Registrator.CurrentConnected)
            {
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    {
                        // 0x300 is 768, the command Mks2_button_Click sends for Tag "0"; 27394 is
                        // 27392 + 2, the command MAK_GAIN_button_Click sends for gain 2, matching
                        // the spinner value set just before; the MKS6 call then sends 770 and
                        // checks that box.
                        v.SetParam(0x300);
                        MAK_GAIN_numericUpDown.Value = 2;
                        int param = 27394;
                        v.SetParam((ushort)param);
                        Mks2_button_Click(MKS6_checkBox, EventArgs.Empty);
                        v.UpdateGainPorogOnTest();
                    }
                }
            }

        }

        private void SetStatusAsync(string st1, string st2, string st3)
        {
            // Passes three status lines to OnMTProgress through ReportProgress, which raises it on
            // the thread that started the worker; it goes through the MTBGW field, not the worker
            // handed to DoWork.
            string[] s = new string[] { st1, st2, st3 };
            MTBGW.ReportProgress(0, s);
        }

        void RunMtReceiveSet(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs off the UI thread, so it touches no controls and only reads CurrentFrame and
            // DataUpdated, both written by SetData.
            BackgroundWorker MTBGW = (BackgroundWorker)sender;
            Suspend = true;
            if (Registrator.CurrentConnected)
            {
                int pr = 100;
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    // Each wait below clears DataUpdated and sleeps in 100 ms steps until SetData
                    // reports a fresh frame, returning at its next poll if cancellation was
                    // requested.
                    SetStatusAsync("Установка порога 1+", "Ожидание данных", "");
                    v.SetPorog(1, 0.25f);
                    Thread.Sleep(500);

                    DataUpdated = false;
                    while (!DataUpdated)
                    {
                        Thread.Sleep(pr);
                        if (MTBGW.CancellationPending)
                        {
                            return;
                        }
                    }
                    SetStatusAsync("Переключение в режим тест линии", "Ожидание данных", "");
                    // Puts the line into test mode (0x200) before the speed and gain search;
                    // RunMtComplited later sends 0x300.
                    v.SetParam(0x200);
                    DataUpdated = false;
                    while (!DataUpdated)
                    {
                        Thread.Sleep(pr);
                        if (MTBGW.CancellationPending)
                        {
                            return;
                        }
                    }
        
                    // At most 3 speeds × 4 gains = 12 settings, each needing up to 40 fresh
                    // frames; a setting passes only if all 40 consecutive frames have 0xD0 in the
                    // high byte of word 0, and the first passing setting ends the search with it
                    // left applied.
                    for (int sn = 0; sn < TuneSpeeds.Length; sn++)
                    {
                        string speed = "Скорость " + TuneSpeeds[sn] + " Кбит/с";
                        // The speed index is passed as the progress value so OnMTProgress can
                        // apply it through SetSpeed.
                        MTBGW.ReportProgress(sn, speed);
                        foreach (float g in TuneGains)
                        {
                            string gain = "Усиление " + g;
                            SetStatusAsync(speed, gain, "");
                            SetGain(v, 1, g);
                            bool dataOk = true;
                            for (int k = 0; k < 40; k++)
                            {
                                DataUpdated = false;
                                while (!DataUpdated)
                                {
                                    Thread.Sleep(pr);
                                    if (MTBGW.CancellationPending)
                                    {
                                        return;
                                    }
                                }
                                // One frame whose MT answer byte is not 0xD0 rejects this gain and
                                // moves on to the next.
                                if ((byte)((CurrentFrame.DataB[0] >> 8)) != 0xD0)
                                {
                                    dataOk = false;
                                    break;
                                }

                                SetStatusAsync(speed, gain, k.ToString());
                            }
                            if (dataOk) return;
                        }
                    }
                }
            }
            // Reached only when no setting passed or no VulcanRegistrator is connected; after
            // early returns RunMtComplited resets Suspend.
            Suspend = false;
        }

        /// <summary>
        /// Worker for the current receive tuning run, replaced on each ReceiveTuning call.
        /// </summary>
        BackgroundWorker MTBGW;

        public void ReceiveTuning()
        {
            Suspend = true;


            // The previous worker is only asked to stop; it exits at its next poll and its
            // completion handler still runs.
            if (MTBGW != null)
                MTBGW.CancelAsync();
            MTBGW = new BackgroundWorker();



            // Both options must be on before RunWorkerAsync, since ReportProgress and CancelAsync
            // throw InvalidOperationException when they are off.
            MTBGW.WorkerReportsProgress = true;
            MTBGW.WorkerSupportsCancellation = true;

            MTBGW.DoWork += new System.ComponentModel.DoWorkEventHandler(RunMtReceiveSet);
            MTBGW.ProgressChanged += OnMTProgress;
            MTBGW.RunWorkerCompleted += RunMtComplited;
            MTBGW.RunWorkerAsync();
        }

        private void MTReceiveSet_button_Click(object sender, EventArgs e)
        {
            ReceiveTuning();
        }

        private void VikizOn_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Registrator.CurrentConnected)
            {
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    // 1281 when checked and 1282 when unchecked; PrepareMotorOn and CloseOpenKis
                    // also send 1281, and KIS_MOTOR_ON sends 1282.
                    ushort cmd = (ushort)(VikizOn_checkBox.Checked ? 1281 : 1282);
                    v.SetParam(cmd);
                }
            }
        }

        bool SetRele(VulcanRegistrator v, int rele)
        {
            // With GGK present, U/I drops to zero, 0x602 is sent and the GGK motor must report off
            // before the relays change; a failed check only adds to ErrMsg, and the method returns
            // true in every case.
            if(ggkPesent)
            {
                SetUI(v, 0, 0);
                SetParam(v, 0x602);
                CheckMotor(false);
            }
            RegCommand cmd = new RegCommand(RegCommandType.Rele, rele);
            v.PerformComand(cmd, null);
            return true;
        }

        void SetParam(int param)
        {
            // Does nothing unless the current registrator is connected and is a VulcanRegistrator.
            if (Registrator.CurrentConnected)
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    SetParam(v, param);
                }
        }

        void SetParam(VulcanRegistrator v, int param)
        {
            RegCommand cmd = new RegCommand(RegCommandType.Param, param);
            v.PerformComand(cmd, null);
        }

        void SetUI(VulcanRegistrator v, int u, int i)
        {
            // Voltage and current limit travel in one command; SetUI(v, 0, 0) is how the
            // open/close sequence removes supply.
            RegCommand cmd = new RegCommand(RegCommandType.UI, u, i);
            v.PerformComand(cmd, null);
        }

        void SetGain(VulcanRegistrator v, int n, float gain)
        {
            // The float gain is converted to decimal for the command.
            RegCommand cmd = new RegCommand(RegCommandType.Gain, n, (decimal)gain);
            v.PerformComand(cmd, null);
        }

        void CloseOpenKis(int voltage, VulcanRegistrator v, string action, CheckBox cb)
        {
            // Nothing is applied unless three consecutive polls show an adapter of type above 1
            // answering with 0xB0.
            if (!CheckAdapterInKis()) return;
            SetUI(v, voltage, config.ILimit);
            GGK_Status.SetStatus3(action, System.Drawing.Color.Black);
            int goodTimes = 0;
            // Polls every 200 ms and stops normally after 10 consecutive polls (about 2 s) below
            // 15 mA, or when the checkbox is unchecked. t counts polls within 5 of config.ILimit
            // and is never reset, so with ILimit 100 the 31st poll at 95 or more, about 6.2 s in
            // total, trips the limit branch.
            int maxTime = 10;
            int t = 0;
            int ot = 30;
            do
            {
                GGK_Status.SetStatus3(action, System.Drawing.Color.Black);
                Thread.Sleep(200);
                GlobalUI.UI.DoEvents();
                int i = CurrentFrame.I;
                if (i >= config.ILimit - 5)
                {
                    t++;
                }
                if (t > ot)
                {
                    GGK_Status.SetStatus3("Ограничение по току (Сборка-1)", System.Drawing.Color.Red);
                    // The error text is kept for the message box at the end of OPEN or CLOSE, and
                    // 1281 is sent before returning, the same command the normal exit sends.
                    ErrMsg += "Ошибка.\r\nДвигатель Сборки-1 принудительно отключен\r\n(Ограничение по току)\r\n\n";
                    v.SetParam(1281);
                    Thread.Sleep(2000);
                    return;
                }

                if (i < 15)
                {
                    goodTimes++;
                }
                else
                {
                    goodTimes = 0;
                }
            } while (goodTimes < maxTime && cb.Checked);
            // Reached after the loop, whether it ended by low current or by the user unchecking
            // the box.
            SetParam(1281);
            GGK_Status.SetStatus3("Сборка-1: Выполнено", System.Drawing.Color.Green);
            Thread.Sleep(500);
            GGK_Status.SetStatus3("", System.Drawing.Color.Black);
        }

        string WaitGGKOpenClose(bool open, string statString, CheckBox cb)
        {
            string reason = "";
            if (Registrator.CurrentConnected)
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    // Polls every 100 ms with no overall timeout and exits on one of three
                    // conditions, reported in the returned string: the checkbox unchecked, current
                    // below 15 for 5 consecutive polls, or the target state seen in 5 counted
                    // polls.
                    int t = 0;
                    int ot = 5;
                    int goodTimes = 0;
                    int maxTime = 5;
                    SetUI(v, open ? config.OpenVoltage : config.GGKCloseVoltage, config.ILimit);
                    do
                    {
                        Thread.Sleep(100);
                        GlobalUI.UI.DoEvents();
                        GGK_Status.SetStatus3(statString, System.Drawing.Color.Black);
                        if (!cb.Checked)
                        {
                            reason = "(отмена)";
                            break;
                        }
                        if (CurrentFrame.I < 15)
                        {
                            t++;
                        }
                        else
                        {
                            t = 0;
                        }
                        if (t >= ot)
                        {
                            reason = "(I < 15)";
                            break;
                        }
                        // State is counted only while GGK answers with 0xB0; on other polls
                        // goodTimes is neither increased nor reset.
                        if ((CurrentFrame.DataB[55] >> 8) == 0xB0)
                        {

                            bool ggkOp = GetGGkState(CurrentFrame.DataB) == GGKState.Opened;
                            bool ggkCl =  GetGGkState(CurrentFrame.DataB) == GGKState.Closed;
                            if ((ggkOp && open) || (ggkCl && !open))
                            {
                                goodTimes++;
                            }
                            else
                            {
                                goodTimes = 0;
                            }
                        }
                        if (goodTimes >= maxTime)
                        {
                            reason = "(состояние)";
                            break;
                        }
                    } while (true);

                }
            return reason;
        }

        bool CheckAdapterInKis()
        {
            // Each poll counts as good or bad and resets the other counter, so the result is
            // decided by three agreeing polls in a row, 200 ms apart.
            int goodTimes = 0;
            int badTimes = 0;
            int ot =3;
            int t = 0;
            while (true)
            {
                Thread.Sleep(200);
                GlobalUI.UI.DoEvents();
                if ((CurrentFrame.DataB[74] & 0xFF) > 1 &&  (CurrentFrame.DataB[71] >> 8) == 0xB0)
                {
                    goodTimes++;
                    badTimes = 0;
                }
                else
                {
                    badTimes++;
                    goodTimes = 0;
                }

                if (goodTimes >= ot)
                {
                    return true;
                }

                if (badTimes >= ot)
                {
                    return false;
                }
                t++;
            }
        }

        bool CheckGGKPresent()
        {
            // Same test as CheckAdapterInKis but on the GGK answer byte, with a cap: the do-while
            // repeats while t was at most 20, allowing up to 22 polls of 200 ms before returning
            // false.
            int goodTimes = 0;
            int badTimes = 0;
            int ot = 3;
            int t = 0;
            do
            {
                Thread.Sleep(200);
                GlobalUI.UI.DoEvents();
                if ((CurrentFrame.DataB[55] >> 8) == 0xB0)
                {
                    goodTimes++;
                    badTimes = 0;
                }
                else
                {
                    badTimes++;
                    goodTimes = 0;
                }

                if (goodTimes >= ot)
                {
                    return true;
                }

                if (badTimes >= ot)
                {
                    return false;
                }
            } while (t++ <= 20);
            return false;
        }

        bool CheckMotor(bool mustBe)
        {
            // Without GGK there is no motor to check, so it reports success at once.
            if (!ggkPesent) return true;
            bool motorState = false;
            // Up to 20 reads 100 ms apart, about 2 s; bit 2 of word 60 clear counts as motor on,
            // the inverse of the disconnected flag shown in SetData.
            for (int i = 0; i < 20; i++)
            {
                motorState = ((CurrentFrame.DataB[60] >> 2) & 1) == 0;
                if (motorState == mustBe) break;
                GlobalUI.UI.DoEvents();
                Thread.Sleep(100);
            }
            if (motorState != mustBe)
            {
                // A mismatch after all reads is recorded in ErrMsg and returned as false.
                string msg = mustBe ? "Ошибка: Двигатель ГГК не включен" : "Ошибка: Двигатель ГГК включен";
                ErrMsg += msg + "\r\n\n";
                return false;
            }
            return true;
        }

        bool CheckMotorRele(bool mustBe)
        {
            bool motorState = false;
            for (int i = 0; i < 20; i++)
            {
                // Waits on bit 0 of word 3, the МОТОР/ПС bit shown in the MT panel, up to 20 reads
                // 100 ms apart.
                motorState = ((CurrentFrame.DataB[3] >> 0) & 1) == 1;
                if (motorState == mustBe) break;
                Thread.Sleep(100);
                GlobalUI.UI.DoEvents();
            }
            if (motorState != mustBe)
            {
                string msg = mustBe ? "Реле не в состоянии МОТОР" : "Реле не в состоянии ПС";
                ErrMsg += msg + "\r\n\n";
                return false;
            }
            return true;
        }

        bool PrepareMotorOn(VulcanRegistrator v, int rele, bool ggk)
        {
            // Order: send 1281, drop U/I to zero, switch relays to the given set, send 1025, then
            // require the MT relay to reach МОТОР; on failure OPEN and CLOSE go straight to their
            // finally blocks.
            SetParam(1281);
            SetUI(v, 0, 0);
            if (!SetRele(v, rele)) return false;

            SetParam(v, 1025); // ПС-. Нач
            if (!CheckMotorRele(true))
            {
                return false;
            }
            return true;
        }

        bool PrepareMotorOff()
        {
            if (Registrator.CurrentConnected)
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    SetUI(v, 0, 0);
                    // Mirrors PrepareMotorOn: U/I to zero, 1024, a 2 s pause, the relay must
                    // return to ПС, a 1 s pause, then relay set 0x82201. Returns false when not
                    // connected or when the relay check fails.
                    SetParam(v, 1024); // ПС-. Кон

                    System.Threading.Thread.Sleep(2000);
                    if (!CheckMotorRele(false))
                    {
                        return false;
                    }
                    System.Threading.Thread.Sleep(1000);
                    if(!SetRele(v, 0x82201)) return false; //Мотор, КИС1, ГК, ИП ИПКН
                    return true;
                }
            return false;
        }

        bool GGK_MOTOR_ON()
        {
            // Sends 1537 and waits for the GGK motor to report on; OPEN and CLOSE do not check the
            // result, so a failure shows only through ErrMsg.
            SetParam(1537); // Вкл. ГГК
            if (!CheckMotor(true))
            {
                 return false;
            }
            return true;
        }

        void KIS_MOTOR_ON()
        {
            // Sends 1282 and waits 500 ms before CloseOpenKis applies voltage.
            SetParam(1282);
            System.Threading.Thread.Sleep(500);
        }

        private void GGKOpen_checkBox_Click(object sender, EventArgs e)
        {
            // Click is raised after the checkbox toggles, so the operation runs only when the
            // click checked the box; unchecking it during a run is what the polling loops watch to
            // stop.
            if (!GGKOpen_checkBox.Checked) return;
            OPEN(true, true);
        }

        private void GGKClose_checkBox_Click(object sender, EventArgs e)
        {
            if (!GGKClose_checkBox.Checked) return;
            CLOSE(true, true);
        }

        public void OPEN(bool doGGK, bool doKIS)
        {
            // An action runs only for parts both requested and detected by SetData; with neither,
            // only the motor preparation and release take place.
            bool ggkOk = ggkPesent & doGGK;
            bool kisOk = kisPreseent & doKIS;
            try
            {
                OpenCloseStartTime = DateTime.Now;
                OpenCloseTime_timer.Start();
                OpenCloseString = "Раскрытие";
                OPENING = true;
                // Both buttons are disabled, then this one is re-enabled after PrepareMotorOn so
                // unchecking it can stop the polling loops, while the opposite button stays
                // disabled until finally.
                GGKClose_checkBox.Enabled = false;
                GGKOpen_checkBox.Enabled = false;
                Refresh();
                ErrMsg = "";
                if (Registrator.CurrentConnected)
                {
                    if (Registrator.Current is VulcanRegistrator)
                    {
                        VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                        // Returning here still runs the finally block, so PrepareMotorOff and the
                        // UI reset happen on every exit path.
                        if (!PrepareMotorOn(v, 0x22A01, ggkOk) ) return;

                        GGKOpen_checkBox.Enabled = true;

                        // When opening, both motors start before either wait, and Сборка-1 is
                        // driven first under the combined label, e.g. "(Сборка-1 и ГГК)" when both
                        // are present.
                        if(kisOk)
                            KIS_MOTOR_ON();
                        if(ggkOk)
                            GGK_MOTOR_ON();
                        string t = "(";
                        if (kisOk) t += "Сборка-1";
                        if (ggkOk)
                        {
                            if (t.Length > 1) t += " и ";
                            t += "ГГК";
                        }
                        t += ")";
                        if(kisOk)
                            CloseOpenKis(config.OpenVoltage, v, "Раскрытие " + t, GGKOpen_checkBox);
                        if (ggkOk)
                        {
                            string state = WaitGGKOpenClose(true, "Раскрытие (ГГК)", GGKOpen_checkBox);
                            GGK_Status.SetStatus3("Выполнено " + state, System.Drawing.Color.Green);
                        }
                    }
                }
            }
            finally
            {
                // Always runs: motors are released, the status line cleared, Suspend reset, the
                // checkbox unchecked and collected errors shown before the flags and buttons are
                // restored.
                PrepareMotorOff();
                GGK_Status.SetStatus3("", System.Drawing.Color.Black);
                Suspend = false;
                GGKOpen_checkBox.Checked = false;
                GGKOpen_checkBox.Enabled = true;
                if (ErrMsg.Length > 0)
                    MessageBox.Show(ErrMsg, "Lannolix2", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OPENING = false;
                GGKClose_checkBox.Enabled = true;
                OpenCloseTime_timer.Stop();
                
            }
        }

        public void CLOSE(bool doGGK, bool doKIS)
        {
            bool ggkOk = ggkPesent & doGGK;
            bool kisOk = kisPreseent & doKIS;
            try
            {
                OpenCloseStartTime = DateTime.Now;
                OpenCloseTime_timer.Start();
                OpenCloseString = "Закрытие";
                CLOSING = true;
                GGKOpen_checkBox.Enabled = false;
                GGKClose_checkBox.Enabled = false;
                Refresh();
                ErrMsg = "";
                if (Registrator.CurrentConnected)
                {
                    if (Registrator.Current is VulcanRegistrator)
                    {
                        VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                        // CLOSE uses relay set 0x22A05 and reverses OPEN's order: GGK first, with
                        // its motor started just before its wait, then Сборка-1 at
                        // config.KisCloseVoltage.
                        if (!PrepareMotorOn(v, 0x22A05, ggkOk)) return;

                        GGKClose_checkBox.Enabled = true;

                        if (ggkOk)
                        {
                            GGK_MOTOR_ON();
                            string state = WaitGGKOpenClose(false, "Закрытие (ГГК)", GGKClose_checkBox);
                            GGK_Status.SetStatus3("Выполнено " + state, System.Drawing.Color.Green);
                        }
                        if (kisOk)
                        {
                            KIS_MOTOR_ON();
                            CloseOpenKis(config.KisCloseVoltage, v, "Закрытие (Сборка-1)", GGKClose_checkBox);
                        }

                    }
                }
            }
            finally
            {
                PrepareMotorOff();
                GGK_Status.SetStatus3("", System.Drawing.Color.Black);
                Suspend = false;
                GGKClose_checkBox.Checked = false;
                GGKClose_checkBox.Enabled = true;
                if (ErrMsg.Length > 0)
                    MessageBox.Show(ErrMsg, "Lannolix2", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                CLOSING = false;
                GGKOpen_checkBox.Enabled = true;
                OpenCloseTime_timer.Stop();

            }
        }

        private void OpenCloseTime_timer_Tick(object sender, EventArgs e)
        {
            // Minutes is the minutes component of the elapsed span, so 75 s shows as "1:15" and
            // the count restarts at 0 after each full hour.
            TimeSpan t = DateTime.Now - OpenCloseStartTime;
            OpenCloseTime_label.Text = OpenCloseString + " " + t.Minutes + ":" + t.Seconds.ToString("00");
        }



        private void OnLastCmdChanged(object sender, EventArgs e)
        {
            if (Registrator.CurrentConnected)
            {
                // Reads back the names recorded by SetMAKGainCommandName and
                // SetMAKMksLastConnabdName so the controls follow commands sent elsewhere.
                foreach (var k in Registrator.Current.LastCommands.Keys)
                {
                    string cmd = Registrator.Current.LastCommands[k];
                    if (cmd.Length == 0) continue;
                    int g = 0;
                    if (k == "МАК-10-Усиление")
                    {
                        // The gain is the last character of the name, so "Усиление - 5" gives 5;
                        // only a single digit is read.
                        if (int.TryParse(cmd[cmd.Length - 1].ToString(), out g))
                            MAK_GAIN_numericUpDown.Value = g;
                    }
                    else if(k=="МАК-10")
                    {
                        // The first character gives the µs value, e.g. "6 мкс" gives 6 and index
                        // 2, which checks the box whose Tag is "2" and unchecks the others.
                        if (int.TryParse(cmd[0].ToString(), out g))
                        {
                            int index = -1;
                            if (g == 2) index = 0;
                            else if (g == 4) index = 1;
                            else if (g == 6) index = 2;
                            if (index >= 0)
                            {
                                foreach(var c in Mks_groupBox.Controls)
                                {
                                    if(c is CheckBox)
                                    {
                                        (c as CheckBox).Checked = (string)((c as CheckBox).Tag) == index.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void MAK_GAIN_button_Click(object sender, EventArgs e)
        {
            
            if (Registrator.CurrentConnected)
            {
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    int g = (int)MAK_GAIN_numericUpDown.Value;
                    // The spinner gain (0 to 7) is added to 27392, so gain 5 sends 27397.
                    int param = 27392 + g;
                    SetParam((ushort)param);
                    SetMAKGainCommandName(g);
                }
            }
        }

        /// <summary>
        /// The stored name ends in the gain digit, which OnLastCmdChanged reads back.
        /// </summary>
        private void SetMAKGainCommandName(int g)
        {
            if (Registrator.CurrentConnected)
            {
                Registrator.Current.SetLastComandName("МАК-10-Усиление", "Усиление - " + g);
            }
        }

        void SetMAKMksLastConnabdName(int code)
        {

            // Codes 0, 1 and 2 map to "2", "4" and "6" µs; any other code falls back to "2".
            string m = "2";
            if (code == 1) m = "4";
            else if (code == 2) m = "6";
            if (Registrator.CurrentConnected)
            {
                Registrator.Current.SetLastComandName("МАК-10", m + " мкс");
            }
        }

        private void Mks2_button_Click(object sender, EventArgs e)
        {
            
           // The three boxes act as a radio group: all are cleared and only the clicked one is
           // checked again.
           MKS2_checkBox.Checked = false;
            MKS4_checkBox.Checked = false;
           MKS6_checkBox.Checked = false;
            if(sender is CheckBox && (sender as CheckBox).Tag is string)
            {
                (sender as CheckBox).Checked = true;
                string t = (sender as CheckBox).Tag as string;
                int i = 0;
                // Tag "0", "1" or "2" sends 768, 769 or 770; if the Tag does not parse, TryParse
                // leaves i at 0, no command is sent and the name is recorded as 2 µs.
                if (int.TryParse(t, out i))
                {

                        SetParam(768+i);

                }
                SetMAKMksLastConnabdName(i);
            }
        }

        private void MKS2_checkBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void Config_button_Click(object sender, EventArgs e)
        {

            // The dialog edits a clone, so Cancel leaves the current config untouched; on OK the
            // edited object replaces it and is saved.
            ConfigForm f = new ConfigForm(config.CloneXml(), false, PropertySort.NoSort);
            if (f.ShowDialog() == DialogResult.OK)
            {
                config = f.SelectedObject as Lannolix2StatusConfig;
                config.Save(ConfigFile);
            }
        }

        private void CheckReceive_timer_Tick(object sender, EventArgs e)
        {
            // Blanks every unit panel except MT; it fires only after 2 s pass without SetData
            // restarting the timer.
            foreach (Control c in this.Controls)
            {
                if (c is Lannolix2AnswerStatusControl && c != MT_Status)
                    (c as Lannolix2AnswerStatusControl).Clear();
            }
        }

        private void Manual_button_Click(object sender, EventArgs e)
        {
            // Opened modeless with this form as owner, and the manual form receives this instance.
            ManualControlForm f = new ManualControlForm(this);
            f.Show(this);
        }

        private void Asm1On_button_Click(object sender, EventArgs e)
        {
            if (Registrator.CurrentConnected)
            {
                if (Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                    // Sends 1283 through SetParam; the button is visible only for non-ВИКИЗ
                    // adapter types.
                    SetParam(1283);

                }
            }

        }

        private void GGKOpen_checkBox_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void GGKClose_checkBox_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
