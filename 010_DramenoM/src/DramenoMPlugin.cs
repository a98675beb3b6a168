/*
 * Parses per-tool calibration blocks into constants files and a shared in-memory table, then uses
 * that table while channels are computed to derive an impulse rate, zenith and rotation. SetConst
 * picks a layout parser by device type. Each parser reads fields in a fixed order and hands named
 * groups to SetConsts, which rewrites the constants file and fills the static ReadedConsts read by
 * ChannelsCalculated. While recording in noise-spectrum mode, frames with a new counter value feed
 * SetNoiseStayData. It collects spectra only at stationary depths, and WritingInterval flushes
 * them to a LAS file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using System.IO;
using Brideno.Remote;
using Brideno.Remote.Messages;
using Brideno.Registration;




namespace DramenoM
{
    public partial class DramenoMPlugin : BasePlugin
    {
        public static DramenoMPlugin Active;

        /// <summary>
        /// Static calibration table keyed by curve name, then constant name. SetConsts fills it and
        /// ChannelsCalculated reads it; it is never cleared here, so values from an earlier tool
        /// persist until overwritten.
        /// </summary>
        public static Dictionary<string, Dictionary<string, double>> ReadedConsts = new Dictionary<string, Dictionary<string, double>>();

      
        
       

        /// <summary>
        /// Raw word 31 from the previous ChannelsCalculated call; noise-point collection runs only
        /// when the current value differs.
        /// </summary>
        int PrevCounter = 0;

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Active = this;
        }

        /// <summary>
        /// Previous counter and time readings, differenced against the next sample to get the
        /// impulse rate.
        /// </summary>
        double PrevGKTime;
        double PrevGK;

        /// <summary>
        /// Only device types 0 and 7 have a calibration layout here; any other type leaves
        /// constants untouched.
        /// </summary>
        void SetConst(HardFlash hf)
        {
            if (hf.DeviceType == 0) SetConstGKT(hf.ClbFlash, hf.DeviceNumber);
            if (hf.DeviceType == 7) SetConstRAS02(hf.ClbFlash, hf.DeviceNumber);

        }
        /// <summary>
        /// Reads a day byte, a month byte and a 16-bit year, always advancing 4 bytes. Returns null
        /// instead of throwing when they form no valid date, e.g. day 0 or month 13.
        /// </summary>
        DateTime? ReadDateFromClb(BinaryReader br)
        {
            int day = br.ReadByte();
            int month = br.ReadByte();
            int year = br.ReadInt16();
            try
            {
                return new DateTime(year, month, day);
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Loads the existing file under RegPaths.ConstPath first so other curves and tool numbers
        /// survive, then replaces this tool number's set for the curve. ReadedConsts is keyed by
        /// curve alone, so it holds the last tool parsed for that curve. vals must be at least as
        /// long as cntNames.
        /// </summary>
        public void SetConsts(string name, string num, string curve, string[] cntNames, double[] vals)
        {
            if (!ReadedConsts.ContainsKey(curve)) ReadedConsts.Add(curve, new Dictionary<string, double>());

            ConstantsCollection ccc;
            string path = RegPaths.ConstPath + name + ".constants";
            if (File.Exists(path))
            {
                ccc = ConstantsCollection.FromFile(path);
            }
            else
            {
                ccc = new ConstantsCollection();
            }
            CurveConstants consts = new CurveConstants(curve);

            for (int i = 0; i < cntNames.Length; i++)
            {

                consts.Collection.Add(new Constant(cntNames[i], vals[i]));
                ReadedConsts[curve].Set(cntNames[i], vals[i]);
            }
            ccc.SetCurveConstants(num, consts);
            ccc.Save(path);


        }
        /// <summary>
        /// Layout for device type 7: a 16-bit word, two dated rate groups, then one dated group of
        /// three diameter values. The rate group is stored only when both its dates parse, the
        /// diameter group only when its own date does.
        /// </summary>
        void SetConstRAS02(byte[] clbBuf, string toolNumber)
        {
            string pref = "Кедр-М-Р-02";
            MemoryStream ms = new MemoryStream(clbBuf);
            BinaryReader br = new BinaryReader(ms);

            Int16 crc = br.ReadInt16();

            DateTime? dt = ReadDateFromClb(br);
            Single rup_0 = br.ReadSingle();
            Single rup_1 = br.ReadSingle();

            DateTime? dt1 = ReadDateFromClb(br);
            Single rdown_0 = br.ReadSingle();
            Single rdown_1 = br.ReadSingle();

            if (dt != null && dt1 != null) SetConsts(pref, toolNumber, "Р02 - RATE", 
                new string[] { "rup_0", "rup_1", "rdown_0", "rdown_1" },
                new double[] { rup_0, rup_1, rdown_0, rdown_1 });

            dt = ReadDateFromClb(br);
            Single d0 = br.ReadSingle();
            Single d1 = br.ReadSingle();
            Single d2 = br.ReadSingle();

            if (dt != null) SetConsts(pref, toolNumber, "Р02 - DIAM",
                new string[] { "diam_0", "diam_1", "diam_2" },
                new double[] { d0, d1, d2 });
        }


        /// <summary>
        /// Layout for device type 0: a 16-bit word, seven dated groups, 23 skipped values and a
        /// trailing 16-bit word. Every group is stored whatever its date, because dt is overwritten
        /// and never tested. A shorter buffer makes BinaryReader throw EndOfStreamException before
        /// any SetConsts call, so nothing is saved.
        /// </summary>
        void SetConstGKT(byte[] clbBuf, string toolNumber) 
        {

            string pref = "Кедр-М-ГКТ";
            MemoryStream ms = new MemoryStream(clbBuf);
            BinaryReader br = new BinaryReader(ms);
            

            //Проверка сумы
            Int16 crc = br.ReadInt16();

            var dt = ReadDateFromClb(br);
            Single test_01 = br.ReadSingle();
            Single gk_k1 = br.ReadSingle();

            dt = ReadDateFromClb(br);
            Single t0 = br.ReadSingle();
            Single t1 = br.ReadSingle();
            Single t2 = br.ReadSingle();

            dt = ReadDateFromClb(br);
            Single h0 = br.ReadSingle();
            Single h1 = br.ReadSingle();
            Single h2 = br.ReadSingle();

            dt = ReadDateFromClb(br);
            Single std10 = br.ReadSingle();
            Single std11 = br.ReadSingle();
            Single std12 = br.ReadSingle();
            Single std20 = br.ReadSingle();
            Single std21 = br.ReadSingle();
            Single std22 = br.ReadSingle();

            dt = ReadDateFromClb(br);
            Single r0 = br.ReadSingle();
            Single r1 = br.ReadSingle();
            Single r2 = br.ReadSingle();

            dt = ReadDateFromClb(br);

            Single zgx0 = br.ReadSingle();
            Single zgx1 = br.ReadSingle();
            Single zgy0 = br.ReadSingle();
            Single zgy1 = br.ReadSingle();
            Single zgz0 = br.ReadSingle();
            Single zgz1 = br.ReadSingle();

            dt = ReadDateFromClb(br);

            Single press0 = br.ReadSingle();
            Single press1 = br.ReadSingle();
            Single press2 = br.ReadSingle();
            Single press3 = br.ReadSingle();
            Single press4 = br.ReadSingle();
            Single press5 = br.ReadSingle();
            Single press6 = br.ReadSingle();
            Single press7 = br.ReadSingle();
            Single press8 = br.ReadSingle();
            Single press9 = br.ReadSingle();
            Single press10 = br.ReadSingle();
            Single press11 = br.ReadSingle();
            Single press12 = br.ReadSingle();
            Single press13 = br.ReadSingle();
            Single press14 = br.ReadSingle();

            // Skips 23 single-precision values (92 bytes) to reach the final 16-bit word.
            for (int i = 0; i < 23; i++) br.ReadSingle();

            Int16 crc2 = br.ReadInt16();

            SetConsts(pref, toolNumber, "GK", new string[] { "gk_k1" }, new double[] {gk_k1});
            // Twelve of the fifteen pressure values are stored: indices 0-3 as A0-A3, 5-8 as B0-B3
            // and 10-13 as C0-C3.
            SetConsts(pref, toolNumber, "PRESS", new string[] { "A0", "A1", "A2", "A3", "B0", "B1", "B2", "B3", "C0", "C1", "C2", "C3" }, 
                new double[] { press0, press1, press2, press3, press5, press6, press7, press8, press10, press11, press12, press13 });
            SetConsts(pref, toolNumber, "HYDR", new string[] { "h0", "h1", "h2" }, new double[] {h0,h1,h2});
            SetConsts(pref, toolNumber, "TEXT", new string[] { "t0", "t1", "t2" }, new double[] {t0,t1,t2});
            SetConsts(pref, toolNumber, "STI1", new string[] { "std10", "std11", "std12" }, new double[] { std10, std11, std12 });
            SetConsts(pref, toolNumber, "STI2", new string[] { "std20", "std21", "std22" }, new double[] { std20, std21, std22 });
            SetConsts(pref, toolNumber, "RES", new string[] { "r0", "r1", "r2" }, new double[] { r0, r1, r2 });
            // ZEN and ROT get identical coefficients; ChannelsCalculated reads only ZEN.
            SetConsts(pref, toolNumber, "ZEN", new string[] { "gx0", "gx1", "gy0", "gy1", "gz0", "gz1" }, new double[] { zgx0, zgx1, zgy0, zgy1, zgz0, zgz1 });
            SetConsts(pref, toolNumber, "ROT", new string[] { "gx0", "gx1", "gy0", "gy1", "gz0", "gz1" }, new double[] { zgx0, zgx1, zgy0, zgy1, zgz0, zgz1 });
            
        }



       

        /// <summary>
        /// Results are written back into data.Chanels under calc_ names. When raw.HasNewData is
        /// false, only PrevCounter is updated.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            Dictionary<string, double> dict = data.Chanels;
            int cr = raw.DataB[31];
            if (raw.HasNewData)
            {
                if (dict.ContainsKey("k_gkt_grtm") && dict.ContainsKey("k_gkt_gr"))
                {
                    // A negative difference is treated as counter wrap and 65535 is added:
                    // previous 65500 and current 20 give -65480 + 65535 = 55.
                    double grDif = dict["k_gkt_gr"] - PrevGK;
                    double grTmDif = dict["k_gkt_grtm"] - PrevGKTime;
                    if (grDif < 0) grDif += 65535;
                    if (grTmDif < 0) grTmDif += 65535;
                    // Counts per time difference, scaled by 60000: 50 counts over 1000 give 3000.
                    double imp_min = grDif / grTmDif * 1000 * 60;

                    dict.Set("calc_gk_imp_min", imp_min);

                    PrevGKTime = dict["k_gkt_grtm"];
                    PrevGK = dict["k_gkt_gr"];
                }

                //Расчет зенита и угла поворота
                if (ReadedConsts != null && ReadedConsts.ContainsKey("ZEN") && dict.ContainsKey("k_gkt_accx") && dict.ContainsKey("k_gkt_accy") && dict.ContainsKey("k_gkt_accz"))
                {
                    double accx = dict["k_gkt_accx"];
                    double accy = dict["k_gkt_accy"];
                    double accz = dict["k_gkt_accz"];
                    var d = ReadedConsts["ZEN"];
                    if(d.ContainsKey("gx0") && d.ContainsKey("gx1") && d.ContainsKey("gy0") && d.ContainsKey("gy1") && d.ContainsKey("gz0") && d.ContainsKey("gz1"))
                    {
                        // Per-axis linear calibration from the ZEN set: offset + gain * raw.
                        double x = d["gx0"] + d["gx1"] * accx;
                        double y = d["gy0"] + d["gy1"] * accy;
                        double z = d["gz0"] + d["gz1"] * accz;
                        // After negation, -z in the zenith formula is the calibrated z again. So x
                        // = y = 0 with calibrated z = 1 gives atan2(0, 1) = 0 degrees, and z = -1
                        // gives 180.
                        z *= -1;
                        double zen = Math.Atan2(Math.Sqrt(x * x + y * y), -z) / Math.PI * 180;
                        // The +180 shift puts rotation in (0, 360]: x = 0, y = 1 gives 180; x =
                        // -1, y = 0 gives 90 + 180 = 270.
                        double rot = Math.Atan2(-x, y) / Math.PI * 180 + 180;
                        dict.Set("calc_zen", zen);
                       

                        dict.Set("calc_rot", rot);
                    }

                }

                // Collects only while recording, in NoiseSpec mode, and once per change of the
                // counter word, so a repeated frame is not added twice.
                if(Recording && CurrentMode != null && CurrentMode.Mode == DramenoShMode.NoiseSpec && cr != PrevCounter)
                {
                    SetNoiseStayData(data);
                }
            }
            PrevCounter = cr;
        }
        void SetStationStatus(string status)
        {
            if (DramenoMControl != null) DramenoMControl.SetStationStatus(status);
        }

        /// <summary>
        /// Stationary-point state: the writer accumulates spectra, PrevStayDepth is the previous
        /// depth, LastMoveTime is the last depth change, and StableTimeS is the settle period in
        /// seconds.
        /// </summary>
        NoiseStayLasWriter NoiseStayLasWriter = new NoiseStayLasWriter();
        int PrevStayDepth = 0;
        DateTime LastMoveTime = DateTime.Now;
        DateTime StayRecStartTime = DateTime.Now;
        int StableTimeS = 5;

        /// <summary>
        /// A depth change counts as movement: the writer moves and LastMoveTime resets. Unchanged
        /// depth waits until more than StableTimeS seconds have passed, then adds SPF1 and SPF2 if
        /// both exist. At 12 s the status shows 12 - 5 = 7. LastMoveTime starts at construction, so
        /// the first stationary period is measured from then.
        /// </summary>
        void SetNoiseStayData(RegistredData data)
        {
            string statusText = "";
            if (data.DepthCM == PrevStayDepth)
            {
                
                double dt = (data.Time - LastMoveTime).TotalSeconds;
                if (dt > StableTimeS)
                {
                    statusText += $"Запись ({(int)(dt - StableTimeS)} сек)\r\n";
                    if (data.FloatArray.ContainsKey("SPF1") && data.FloatArray.ContainsKey("SPF2"))
                    {
                        var spf1 = data.FloatArray["SPF1"];
                        var spf2 = data.FloatArray["SPF2"];


                        this.NoiseStayLasWriter.AddData(spf1, spf2, data.DepthCM, data.Time);
                    }
                }

                else statusText += "Стабилизация...\r\n";
            }
            else
            {
                statusText += "Движение...\r\n";
                this.NoiseStayLasWriter.Move();
                LastMoveTime = data.Time;
            }
            PrevStayDepth = data.DepthCM;

            statusText += "Записано точек: " + this.NoiseStayLasWriter.Count;


            SetStationStatus(statusText);
        }

        bool Recording = false;

        /// <summary>
        /// Saves collected noise points beside the interval file under a fixed prefix with a .las
        /// extension and lists that file among the interval's extra outputs.
        /// </summary>
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);

            string path = Path.Combine(Path.GetDirectoryName(fileName), "Шум_На_Точках_"+ Path.GetFileNameWithoutExtension(fileName))+ ".las";
            NoiseStayLasWriter.WriteLAS(path, info);
            info.OtherFormatFiles.Add(path);
            SetStationStatus("");
        }
        /// <summary>
        /// 40000-word output image kept across frames, so each tool's region keeps its last values
        /// until overwritten.
        /// </summary>
        UInt16[] ResultDataB = new UInt16[40000];

        /// <summary>
        /// Static; reset to true on connection and whenever a hard-flash or fake frame arrives.
        /// </summary>
        static bool FirstShmFrame = true;

        /// <summary>
        /// Mode last applied by SetShMode; ChannelsCalculated reads it to gate noise-point
        /// collection.
        /// </summary>
        public static DramenoShModeDesc CurrentMode;

        /// <summary>
        /// Starts from the mode saved in UserSettings, or a default when none is stored. Only OK
        /// applies and saves it; canCancel false disables the cancel button.
        /// </summary>
        public void ShowShmModeSelector(bool canCancel = true)
        {
            string key = "DramenoM_Mode";
            DramenoShModeDesc mode = UserSettings.Get(key) as DramenoShModeDesc;
            if (mode == null) mode = new DramenoShModeDesc();

            DramenoSHMModeSelectorForm f = new DramenoSHMModeSelectorForm(mode);
            f.Cancel_button.Enabled = canCancel;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetShMode(f.SelectedMode);
                UserSettings.Set(key, f.SelectedMode);
            }
        }



        /// <summary>
        /// Clears per-connection frame statistics and rearms the mode prompt; ReceivedCmdCount is
        /// left as is.
        /// </summary>
        public override void RegistratorConnected()
        {
            FirstShmFrame = true;
            ReceivedFrames = RecoveredBytes = CrcErrorCnt = LostFrames = 0;
        }

        /// <summary>
        /// For tool type 1, shows the selector without cancel once per rearm; later calls return at
        /// once.
        /// </summary>
        void FirstPartialFrame(int toolType)
        {
            if(toolType == 1) // Режим ШМ
            {
                if (!FirstShmFrame) return;
                FirstShmFrame = false;
                ShowShmModeSelector(false);

            }
        }




    }

}
