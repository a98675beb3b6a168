/*
 * Drives a 1024-channel gamma spectrometer (named SGK-1024 in the code) and shows its spectra.
 * OLD_OnStart builds a processing object from a calibration file beside the executable, then opens
 * a form with two graphs. DrawSpector takes each frame's 128-value soft and full spectra, read
 * from the device buffer ModB or, when m_bFromLis is set, from LIS file records. It shows
 * potassium, uranium and thorium values, records spectra while saving, and after each timer tick
 * computes an accumulated control command. Commands are queued in public fields by SendUSOCommand
 * and sent on the next received frame. Results from prms and three sums go to the calc array and
 * channel dictionary at positions 11 and up.
 */
using System.IO;

using System.Windows.Forms;
using Brideno;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;



namespace Brideno.Plugins
{
    public class SGK_1024Plugin : BasePlugin
    {
        /// <summary>
        /// Stays null until InitializeCalc succeeds, so the callbacks check for null before using
        /// it.
        /// </summary>
        SGK1024Processing SgkRegistrationProcessing;
        /// <summary>
        /// OnTick only raises m_bProcess. The accumulation work itself runs in DrawSpector on the
        /// next frame.
        /// </summary>
        System.Windows.Forms.Timer m_Timer;

        SGK_1024PluginForm m_frmSGK1024Plugin;

        /// <summary>
        /// Set when InitializeCalc throws. After that, drawing, timer and channel callbacks return
        /// at once.
        /// </summary>
        private bool failed;
        /// <summary>
        /// Also the calibration file name used by ClbFile. InitializeCalc changes it for the AMP
        /// device.
        /// </summary>
        private string secondName;
        private bool m_bFromLis;
        private string spDevicePlugins;



        private LISReader lisReader;
        private List<LISRecord> PRD;
        private List<LISRecord> SpNoise;
        /// <summary>
        /// Index of the next LIS record, shared by the PRD and SpNoise lists.
        /// </summary>
        private int NoiseN;


        /// <summary>
        /// Holds the last CalcFrame result, which OLD_OnTimer and ChannelsCalculated read between
        /// frames.
        /// </summary>
        SGK1024Params prms;


        bool m_bProcess;
        LISRecorder lisRecorder;


        /// <summary>
        /// Mailbox for a single pending device command, consumed and cleared by
        /// OLD_OnFrameReceived.
        /// </summary>
        public bool NeedToSendCmd;
        public ushort CmdAdr;
        public ushort GektorCmd;
        public ushort VulcanCmd;
        /// <summary>
        /// First slot for prms.FData in the calc array and in the channel key order. The three sums
        /// go to the fixed slots 19–21.
        /// </summary>
        int m_indexOffsetSpectr = 11;



        public SGK_1024Plugin() : base()
        {
            m_Timer = new System.Windows.Forms.Timer();

            secondName = "СГК-1024";
            spDevicePlugins = "SGK_1024";

            prms = new SGK1024Params();

            lisRecorder = new LISRecorder();

            this.Name = "СГК-1024";
            this.HelpFileName = "СГК-1024";


            OLD_ReturnDataIndex = 1000;
            OLD_ReturnDataType = PluginReturnDataType.Binary;
            m_Timer.Tick += new EventHandler(OnTick);
            // Starting value only. PrepareTimer later replaces it with cfg.AccumSumTime seconds.
            m_Timer.Interval = 10000;
        }

        public string ClbFile
        {
            // Depends on secondName, so InitializeCalc must set secondName before it builds the
            // processing object.
            get { return Path.GetDirectoryName(Application.ExecutablePath) + "\\" + this.secondName; }
        }


        public override void OLD_Initalize()
        {
            base.OLD_Initalize();

            try
            {
                // Any load or cast failure falls back to a default SGK1024Config, which OLD_OnStop
                // later saves.
                Config = (PluginConfig)PluginConfig.FromFile(OLD_ConfigFileName, typeof(SGK1024Config));
            }
            catch { Config = new SGK1024Config(); }
        }

        public SGK1024Config cfg
        {
            get
            {
                return (SGK1024Config)Config;
            }
        }


        private void InitializeCalc()
        {
            // The AMP device uses the AM processing variant and its own calibration file name.
            // Other device names keep whatever secondName holds.
            if (OLD_PriborName == "SGK_1024AMP")
            {
                secondName = "СГК-1024АМП";
                SgkRegistrationProcessing = new SGK1024ProcessingAm(ClbFile, cfg.PriborNum);
                return;
            }

            SgkRegistrationProcessing = new SGK1024Processing(ClbFile, cfg.PriborNum);
        }





        public override void OLD_OnStart(PluginParams prm)
        {
            try
            {
                InitializeCalc();
            }
            catch (Exception e)
            {
                // The error is shown and failed is set. Start still continues, so the form opens
                // and the timer runs while processing stays disabled.
                MessageBox.Show(e.Message, this.Name);
                this.failed = true;
            }

            OLD_PrepareForm();
            m_Timer.Start();
            base.OLD_OnStart(prm);
        }

        private void InitLisData()
        {
         
            lisReader = new LISReader(spDevicePlugins);

            lisReader.Scan();

            PRD = lisReader.GetData("PRD");
            SpNoise = lisReader.GetData("SpNoise");

            lisReader.CloseFile();
        }

        private void ReadLisSpectrs(int[] soft, int[] full)
        {
            // Both lists are indexed with the same NoiseN, so PRD needs at least as many records
            // as SpNoise.
            byte[] prdData = (byte[])PRD[NoiseN].Data;
            byte[] noiseData = (byte[])SpNoise[NoiseN].Data;

            NoiseN++;
            // Wraps when NoiseN reaches Count-1. With 5 records, indices 0, 1, 2, 3 repeat and the
            // last record is not read.
            if (NoiseN == SpNoise.Count - 1)
                NoiseN = 0;

            BinaryReader prdReader = new BinaryReader(new MemoryStream(prdData));
            BinaryReader noiseReader = new BinaryReader(new MemoryStream(noiseData));

            for (int i = 0; i < 128; i++)
            {
                // Each record holds 128 UInt16 values (256 bytes), and each is passed through
                // LIS.Swap before it is stored.
                soft[i] = LIS.Swap(noiseReader.ReadUInt16());
                full[i] = LIS.Swap(prdReader.ReadUInt16());
            }
        }

        public override void OLD_PrepareForm()
        {
            if (m_bFromLis)
                InitLisData();

            // Removes the previous session's file so that SaveSpectrs appends to a fresh one.
            if (File.Exists(OLD_WorkPath + @"\SpNoise_AllData.dat"))
            {
                try
                {
                    File.Delete(OLD_WorkPath + @"\SpNoise_AllData.dat");
                }
                catch
                { }
            }

            if (m_frmSGK1024Plugin != null)
            {
                this.m_frmSGK1024Plugin.Close();
            }

            this.m_frmSGK1024Plugin = new SGK_1024PluginForm();
            this.OLD_MainForm = this.m_frmSGK1024Plugin;

            // These curve names are the keys DrawSpector later uses in DrawCurve, so they must
            // match exactly.
            m_frmSGK1024Plugin.GraphFull.AddCurve("Экспериментальная", 128, Color.Red);
            m_frmSGK1024Plugin.GraphSoft.AddCurve("Модельная", 128, Color.Blue);
            m_frmSGK1024Plugin.GraphFull.AddCurve("Модельная фон", 128, Color.Green);
            m_frmSGK1024Plugin.GraphSoft.AddCurve("Модельная факт", 128, Color.Green);

            m_frmSGK1024Plugin.Text = this.Name;
            m_frmSGK1024Plugin.Show();

            PrepareTimer();

            // The device takes accumulation time in units of 40 per config unit. For example,
            // NacoplTime 5 sends 200. The command is only queued until the next frame.
            int accTime = 40 * cfg.NacoplTime;
            SendUSOCommand(165, accTime, accTime);

            m_frmSGK1024Plugin.ReceiveStatus.AccTimeMax = 40 * cfg.NacoplTime;

            m_frmSGK1024Plugin.AccTime_specComand.Value = cfg.NacoplTime;


            base.OLD_PrepareForm();
        }

        public override void OLD_OnStop(PluginParams prm)
        {
            base.OLD_OnStop(prm);
            cfg.Save(OLD_ConfigFileName);
        }

        private void PrepareTimer()
        {
            // Seconds to milliseconds, e.g. AccumSumTime 30 gives 30000. WinForms Timer rejects an
            // interval of zero or less.
            m_Timer.Interval = cfg.AccumSumTime * 1000;
            lisRecorder.Step = cfg.LisRecordStep;
        }

        public override void OLD_OnStartSaving(PluginParams prm)
        {
            base.OLD_OnStartSaving(prm);

            // A date stamp makes each recording session write to its own LIS file in the work
            // path.
            string comment = @"\SGK1024_" + Brideno.StringExtentions.GetDateString(true) + ".lis";

            lisRecorder.LisTemplate = OLD_WorkPath + @"\LIS_SGK1024.lis";

            lisRecorder.STIM = cfg.NacoplTime;

            lisRecorder.Start(OLD_WorkPath + comment);

            OLD_Saving = true;
        }
        public override void OLD_OnStopSaving(PluginParams prm)
        {
            base.OLD_OnStopSaving(prm);

            lisRecorder.Stop();
        }

        private void SaveSpectrs(int[] soft, int[] full)
        {
            // OpenOrCreate with a seek to the end appends. Each call adds 128 soft ints and then
            // 128 full ints, 1024 bytes in all.
            using (FileStream fs = new FileStream(OLD_WorkPath + @"\SpNoise_AllData.dat", FileMode.OpenOrCreate))
            {
                fs.Seek(0L, SeekOrigin.End);

                BinaryWriter writer = new BinaryWriter(fs);

                for (int i = 0; i < 128; i++)
                    writer.Write(soft[i]);

                for (int i = 0; i < 128; i++)
                    writer.Write(full[i]);
            }
        }




        public override void OLD_OnFrameReceived(PluginParams prm)
        {
            unsafe
            {
                base.OLD_OnFrameReceived(prm);

                // ModA is read as an int array, and element 31 is passed to the form.
                int* arrInt = (int*)prm.ModA.ToPointer();

                int modNum2 = arrInt[31];
                this.OLD_SetFormParamInvoked(modNum2);

                if (NeedToSendCmd)
                {
                    // The flag is cleared before sending, so each queued command goes out once.
                    NeedToSendCmd = false;
                    OLD_Send_Command(CmdAdr, GektorCmd, VulcanCmd);
                }
            }

        }



        private void OnTick(object a, EventArgs b)
        {
            // The timer stays stopped while DrawSpector processes. DrawSpector restarts it
            // afterwards, so each interval is counted from the end of processing.
            m_Timer.Stop();
            m_bProcess = true;
        }



        private void ReadSpectrs(int[] soft, int[] full, PluginParams prm)
        {
            Marshal.Copy(prm.ModB, soft, 0, 128);

            System.IntPtr pArrayStart = prm.ModB;
            // ModB holds the soft spectrum first. The full spectrum follows at byte offset 512,
            // which is 128 ints of 4 bytes.
            Marshal.Copy(System.IntPtr.Add(pArrayStart, 512), full, 0, 128);
        }



        private void DrawSpector(int[] SoftSpector, int[] FullSpector, int ReceiveStatus, int depth)
        {
            if (failed)
                return;


            SgkRegistrationProcessing.SetSpecrt(SoftSpector, FullSpector);

            // Preparation and Shift run only on live data. LIS records are taken as stored.
            if (!m_bFromLis)
            {
                SgkRegistrationProcessing.Preparation();
                SgkRegistrationProcessing.Shift();
            }

            if (OLD_Saving)
            {
                // Spectra are recorded after preparation but before Normalize, so saved values are
                // not divided by accumulation time.
                lisRecorder.Add(new RegistedSpectrs(SgkRegistrationProcessing.FSoftSpector, SgkRegistrationProcessing.FFullSpector, depth));
            }


            SgkRegistrationProcessing.Normalize(cfg.NacoplTime);


            prms = SgkRegistrationProcessing.CalcFrame();
            m_frmSGK1024Plugin.C_label.Text = prms.мас_калий.ToString("f3");
            m_frmSGK1024Plugin.U_label.Text = prms.мас_уран.ToString("f3");
            m_frmSGK1024Plugin.T_label.Text = prms.мас_торий.ToString("f3");


            if (m_bProcess)
            {
                m_bProcess = false;
                m_Timer.Stop();

                SgkRegistrationProcessing.CalcAccum();

                ushort cmd = SgkRegistrationProcessing.ReturnCommand();
                // Moves the command's low byte into the high byte and sets bit 0. For example, cmd
                // 0x1A3 gives (0xA3 << 8) | 1 = 0xA301.
                int cmdParam = (cmd & 255) << 8 | 1;

                // A zero command is never sent, and none is sent unless automatic control is
                // enabled. The label still shows it in hex.
                if (cfg.AutoControl && cmd != 0)
                {
                    SendUSOCommand(164, cmd, cmdParam);
                }

                m_frmSGK1024Plugin.Cmd_label.Text = Convert.ToString(cmd, 16);

                // The accumulation is cleared after each command calculation. The frame on which
                // the tick is handled is not added through AccumSpecs.
                SgkRegistrationProcessing.ResetAccum();

                m_Timer.Start();
            }
            else
            {
                SgkRegistrationProcessing.AccumSpecs();
            }


            m_frmSGK1024Plugin.SetAnswerStatus(ReceiveStatus);


            m_frmSGK1024Plugin.GraphFull.DrawCurve("Экспериментальная", SgkRegistrationProcessing.FFullSpector);
            m_frmSGK1024Plugin.GraphFull.DrawCurve("Модельная фон", SgkRegistrationProcessing.mAClbrHighSpector);
            m_frmSGK1024Plugin.GraphSoft.DrawCurve("Модельная", SgkRegistrationProcessing.FSoftSpector);
            m_frmSGK1024Plugin.GraphSoft.DrawCurve("Модельная факт", SgkRegistrationProcessing.mAClbrLowSpector);

            m_frmSGK1024Plugin.GraphFull.UpdateCurves();
            m_frmSGK1024Plugin.GraphSoft.UpdateCurves();
        }


        public override void OLD_OnDrawSpectr(PluginParams prm)
        {
            unsafe
            {
                if (failed)
                    return;

                if (ErorOccured)
                    return;

                if (SgkRegistrationProcessing == null)
                    return;

                base.OLD_OnDrawSpectr(prm);

                System.IntPtr pArrayStart = prm.ModB;

                // The same ModB block is read as raw ints. The form gets the whole block, and int
                // 256 (just past both 128-int spectra) is passed on as receive status.
                int* ptr = (int*)pArrayStart.ToPointer();

                this.m_frmSGK1024Plugin.SetParams(ptr);

                int[] arrInt = new int[128];
                int[] arrInt2 = new int[128];

                if (m_bFromLis)
                    ReadLisSpectrs(arrInt, arrInt2);
                else
                    ReadSpectrs(arrInt, arrInt2, prm);

                // prm.Param must be a ShowParamParams. Depth in centimetres goes to the LIS
                // recorder.
                this.DrawSpector(arrInt, arrInt2, ptr[256], ((ShowParamParams)prm.Param).Depth_CM);
            }
        }




        public override void OLD_OnRedraw(PluginParams prm)
        {
            base.OLD_OnRedraw(prm);

            // A redraw rewrites the calc outputs from the last prms, without processing a new
            // frame.
            this.OLD_OnTimer(prm);
        }

        public override void OLD_OnTimer(PluginParams prm)
        {
            if (failed)
                return;

            if (SgkRegistrationProcessing == null)
                return;

            base.OLD_OnTimer(prm);

            unsafe
            {
                float* calc = (float*)prm.Calc.ToPointer();

                for (int rec = 0; rec < prms.FData.Length; rec++)
                {
                    // FData fills the calc array from slot 11 onward. ChannelsCalculated copies
                    // seven of these values.
                    calc[rec + m_indexOffsetSpectr] = prms.FData[rec];
                }

                calc[19] = SgkRegistrationProcessing.GetSumFull();
                calc[20] = SgkRegistrationProcessing.GetSumSoft();
                calc[21] = SgkRegistrationProcessing.GetSumClb();
            }
        }

        

        public override void OLD_OnParamSet(object sender, SpecPrmSetEventArgs e)
        {
            base.OLD_OnParamSet(sender, e);

            ushort vl;
            int priborNum;
            ConfigForm frmConfiguration;
            try
            {
                switch (e.ParamType)
                {
                    case SpecParamType.Amp:
                        // Same scaling as OLD_PrepareForm, so a value of 5 sends 200. The config
                        // keeps the unscaled integer.
                        vl = (ushort)(e.Value * 40);
                        this.SendUSOCommand(e.GectorCommand, vl, vl);

                        cfg.NacoplTime = (int)e.Value;
                        this.cfg.Save(this.OLD_ConfigFileName);

                        this.m_frmSGK1024Plugin.ReceiveStatus.AccTimeMax = vl;
                        break;

                    case SpecParamType.None:
                        // The dialog edits a clone, so Cancel leaves Config unchanged.
                        frmConfiguration = new Brideno .ConfigForm(Config.Clone());

                        priborNum = cfg.PriborNum;

                        if (frmConfiguration.ShowDialog(this.m_frmSGK1024Plugin) == DialogResult.OK)
                        {
                            Config = (PluginConfig)frmConfiguration.SelectedObject;

                            PrepareTimer();

                            // The processing object, with its calibration file, is rebuilt only
                            // when the device number changes. Timer settings are applied on every
                            // OK.
                            if (priborNum != cfg.PriborNum)
                                InitializeCalc();

                            cfg.Save(this.OLD_ConfigFileName);
                        }
                        break;


                    case SpecParamType.УстАвтозапуск:
                        this.SendUSOCommand(e.GectorCommand, (ushort)e.VariantValue, e.VulcanCommand);
                        break;

                }
            }
            catch (Exception CallCommandException)
            {
                // Errors from commands or the dialog are shown to the user, not thrown to the
                // host.
                MessageBox.Show(m_frmSGK1024Plugin, "(" + CallCommandException.Message, this.Name);
            }
        }

        private void SendUSOCommand(int cmd, int gector, int vulkan)
        {
          
            // Only one command can wait at a time. A second call before the next frame overwrites
            // the first.
            this.NeedToSendCmd = true;
            this.CmdAdr = (ushort)cmd;
            this.GektorCmd = (ushort)gector;
            this.VulcanCmd = (ushort)vulkan;
        }



        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // Loads the config as soon as the plugin is activated, before registration starts.
            OLD_Initalize();
        }

        public override void StartRegistring()
        {
            base.StartRegistring();

            // OLD_OnStart creates OLD_MainForm through OLD_PrepareForm, so the form's properties
            // can only be set after it.
            OLD_OnStart(null);
            OLD_MainForm.TopMost = false;
            OLD_MainForm.ShowInTaskbar = true;
        }

        public override void StopRegistring()
        {
            base.StopRegistring();

            // OLD_OnStop also saves the current config to its file.
            this.OLD_OnStop(null);
        }


        public override void CurvesCalculated(OneStepRecord data)
        {
            base.CurvesCalculated(data);

            
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (failed)
                return;

            if (SgkRegistrationProcessing == null)
                return;

            base.ChannelsCalculated(data, raw);

            // The keys are copied first because writing values while enumerating the key
            // collection would fail. Channels are addressed by their position in that order.
            string[] keyArray = new string[data.Chanels.Count];
            data.Chanels.Keys.CopyTo(keyArray, 0);

            for (int rec = 0; rec < 7; rec++)
            {

                int indexOffsetSpectr = rec + m_indexOffsetSpectr;

                data.Chanels[keyArray[indexOffsetSpectr]] = prms.FData[rec];
            }

            // Same slots 19–21 as OLD_OnTimer, which keeps both outputs aligned.
            data.Chanels[keyArray[19]] = SgkRegistrationProcessing.GetSumFull();
            data.Chanels[keyArray[20]] = SgkRegistrationProcessing.GetSumSoft();
            data.Chanels[keyArray[21]] = SgkRegistrationProcessing.GetSumClb();
        }

        public override void StartRecord()
        {
            base.StartRecord();

            // Recording maps onto the LIS saving path, which starts a new dated file.
            this.OLD_OnStartSaving(null);
        }

        public override void StopRecord()
        {
            base.StopRecord();

            this.OLD_OnStopSaving(null);
        }
    }




}
