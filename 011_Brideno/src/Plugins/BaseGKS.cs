/*
 * Records gamma-logging packets for the GKS plugins and writes them out as fixed-width files
 * encoded with code page 866. StartRecord resets depth, time and calibration state and opens a
 * GammaFrm. RegDataReceived passes each packet through the subclass's GetFrame into that form.
 * Outside calibration, each time depth has moved StepCount, it pulls results and writes a WP file.
 * In calibration modes, StopRegistring builds calibration records, UpdateCalibrationState switches
 * the output file name, and RegDataReceived writes the files and restarts the recording.
 * StopRecord writes the .inf and .dat files, and StopRecordPressed writes the .ans file;
 * GainControl is static, shared by every subclass instance and created in GetControl.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using CyUSB;
using Brideno.Registration;
using ICSharpCode.SharpZipLib.Checksum;
using Brideno.Plugins.GKS;

namespace Brideno.Plugins
{
    public abstract partial class BaseGKS : BasePlugin
    {
        /// <summary>
        /// Single-byte encoding, so each character becomes one byte and the fixed widths given to
        /// AddStr are also byte counts.
        /// </summary>
        protected static System.Text.Encoding enc;
        /// <summary>
        /// Depth of the first accepted packet, from DepthCM; 0 means not yet latched, so the next
        /// packet sets it.
        /// </summary>
        protected long StartDepth;
        /// <summary>
        /// Depth where the last step was processed; each packet's depth is compared with it to
        /// decide when StepCount has been covered.
        /// </summary>
        protected long EndDepth;
        protected long Step;
        protected DateTime StartTime;
        protected DateTime EndtTime;
        /// <summary>
        /// Depth per minute over the last step, written into the header.
        /// </summary>
        protected float Speed = 0;
        /// <summary>
        /// CRC-32 of the calibration blocks; StopRecord sets it before calling GetHeader so the
        /// header field carries it.
        /// </summary>
        long crcNext = 0;
        bool FirstCalibration;
        bool SecondCalibration;
        /// <summary>
        /// Countdown values decremented by UpdateCalibrationState on every packet.
        /// </summary>
        int firstCalibrationCount;
        int secondCalibrationCount;
        /// <summary>
        /// StopRecord reads entries 0 and 1 of these lists and falls back from the first list to
        /// the second.
        /// </summary>
        List<byte[]> CalibrationData1;
        List<byte[]> CalibrationData2;
        /// <summary>
        /// Base output name saved when the first calibration ends; the k1 and k2 names and the
        /// restarts all derive from it.
        /// </summary>
        String workFile;
        /// <summary>
        /// Static, so one gain control is shared by all GKS plugin instances; StartRecord and the
        /// calibration code dereference it.
        /// </summary>
        protected static GKS.GKSGainControl GainControl = null;

        public abstract byte[] GetFrame(RegData rd);

        static BaseGKS()
        {
            enc = System.Text.Encoding.GetEncoding(866);
        }

        protected BaseGKS()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static String SetLen(String str, int len)
        {
            // Positive len left-aligns by padding on the right, negative len right-aligns; e.g.
            // SetLen("42", -5) gives "   42".
            String res = (len > 0 ? str.PadRight(len) : str.PadLeft(-len));
            // Longer text is cut to the width, e.g. SetLen("ABCDEF", 4) gives "ABCD"; len 0 always
            // yields an empty string.
            if (res.Length > Math.Abs(len))
                res = res.Substring(0, Math.Abs(len));
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void AddStr(Stream s, String str, int len)
        {
            // Always writes exactly |len| bytes, because the padded string has that many
            // single-byte characters.
            s.Write(enc.GetBytes(SetLen(str, len)), 0, Math.Abs(len));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        byte[] GetFieldBytes(string str, int len)
        {
            MemoryStream memoryStream = new MemoryStream();
            byte[] bytes = enc.GetBytes(SetLen(str, len));
            memoryStream.Write(bytes, 0, Math.Abs(len));
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Builds a fixed-width header whose field widths add up to 1437 bytes. StopRecord writes
        /// it twice, or once followed by the calibration blocks. Negative widths right-align
        /// numeric fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual byte[] GetHeader()
        {
            MemoryStream memoryStream = new System.IO.MemoryStream();
            AddStr(memoryStream, DateTime.Now.Year.ToString(), 4);
            AddStr(memoryStream, DateTime.Now.Month.ToString(), 2);
            AddStr(memoryStream, DateTime.Now.Day.ToString(), 2);
            AddStr(memoryStream, DateTime.Now.Hour.ToString(), 2);
            AddStr(memoryStream, DateTime.Now.Minute.ToString(), 2);
            AddStr(memoryStream, DateTime.Now.Second.ToString(), 2);
            AddStr(memoryStream, DateTime.Now.ToString("dd.MM.yyyy"), 10);
            AddStr(memoryStream, DateTime.Now.ToString("HH:mm:ss"), 8);
            AddStr(memoryStream, "GKS", 10);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.GetParam("COMP") ?? "", 30);
            AddStr(memoryStream, "Пошаговая гамма-каротаж", 64);
            AddStr(memoryStream, "", 32);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.Well ?? "", 32);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.Mest ?? "", 32);
            AddStr(memoryStream, "-", 32);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.Fld ?? "", 32);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.GetParam("PROV") ?? "", 32);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.GetParam("COMP") ?? "", 32);
            AddStr(memoryStream, "", 32);
            AddStr(memoryStream, "", 32);
            AddStr(memoryStream, "", 32);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.Operator ?? "", 32);
            AddStr(memoryStream, "ОРГ-ПРИМЕР", 32);
            AddStr(memoryStream, "0,0", 10);
            AddStr(memoryStream, StartDepth.ToString(), -10);
            AddStr(memoryStream, EndDepth.ToString(), -10);
            AddStr(memoryStream, "0,0", 8);
            AddStr(memoryStream, "0,0", 8);
            AddStr(memoryStream, "0,0", 8);
            AddStr(memoryStream, "0,0", 10);
            AddStr(memoryStream, "-", 8);
            AddStr(memoryStream, Speed.ToString(), -8);
            AddStr(memoryStream, "", 40);
            AddStr(memoryStream, Step.ToString(), -10);
            AddStr(memoryStream, "0,0", 8);
            AddStr(memoryStream, "0,0", 10);
            AddStr(memoryStream, "0,0", 10);
            AddStr(memoryStream, "0,0", 10);
            // Holds whatever crcNext is at call time; StopRecord resets it to 0 for recordings
            // without calibration data.
            AddStr(memoryStream, crcNext.ToString(), -16);
            // Without a gain control a fixed 9-character default is used; otherwise the four
            // AUPChanGains entries and a trailing "0" are combined, then cut or padded to 9.
            String gi_table = GainControl == null ? "011223600" :
              GainControl.AUPChanGains[0]
              + GainControl.AUPChanGains[1]
              + GainControl.AUPChanGains[2]
              + GainControl.AUPChanGains[3] + "0";
            AddStr(memoryStream, gi_table, 9);
            AddStr(memoryStream, GainControl != null && GainControl.ActiveAUPTable != null ? GainControl.ActiveAUPTable.TableName : "", 24);
            // Trailing 700-byte blank padding.
            AddStr(memoryStream, "", 700);
            return memoryStream.ToArray();
        }

        public virtual int StatusChNum { get { return 0; } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            CalibrationData1 = null;
            CalibrationData2 = null;
            // The flags reflect the application's mode at start; UpdateCalibrationState clears
            // them when its countdowns reach zero.
            FirstCalibration = GarteDex.My.MyProject.Application.CalibrationMode == GarteDex.clsApplication.emCalibrationMode.FirstStepOut;
            SecondCalibration = GarteDex.My.MyProject.Application.CalibrationMode == GarteDex.clsApplication.emCalibrationMode.SecondStepOut;
            StartDepth = 0;
            EndDepth = 0;
            StartTime = DateTime.Now;
            // Rec is replaced here, which is why a restart has to run StopRecord first.
            Rec = new MemoryStream();
            // The previous recording's form is closed; if no new form is created below, frm still
            // refers to that closed form or stays null.
            if (frm != null)
                frm.Close();


            // In calibration mode the gain control is switched to the neutral scheme and a
            // new form is opened and started.
            if (FirstCalibration || SecondCalibration)
            {
                // Dereferences the shared GainControl, so GetControl must have created it.
                GainControl.CurrentAUP = GKS.GKSGainControl.Scheme.Neutral;
                frm = new GammaFrm(firstCal, secondCal, "GKS"); frm.Show();
                frm.start();
            }
            else if (GarteDex.My.MyProject.Application.ActiveUser.Type == Brideno.DataBase.UserType.Administrator ||
                GarteDex.My.MyProject.Application.ActiveUser.Type == Brideno.DataBase.UserType.Operator)
            {
                frm = new GammaFrm(firstCal, secondCal, "GKS"); frm.Show();
                frm.start();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartCalibration(int count)
        {
            // Count 1 resets the first counter; any other value resets the second.
            if (count == 1)
                firstCalibrationCount = 0;
            else
                secondCalibrationCount = 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            // The base receives workFile, not fileName, so intervals go to the saved base name.
            base.WritingInterval(workFile, info, session);

            if (info is MarkerInfo)
            {
                // Stop markers take their Meaning from the form's next value; frm must be set
                // here.
                if ((info as MarkerInfo).Name == MarkerNames.STOP_MEASURE || (info as MarkerInfo).Name == MarkerNames.STOP_ON_POINT)
                    (info as MarkerInfo).Meaning = frm.GetNext();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecordPressed()
        {
            // FileMode.CreateNew throws if the .ans file already exists.
            FileStream fs = new FileStream(CurrentFile + ".ans", FileMode.CreateNew);
            MemoryStream ans = new MemoryStream();
            if (FirstCalibration || SecondCalibration)
            {
                // Calibration output is only the file name in 200 characters plus CRLF.
                AddStr(ans, CurrentFile, 200);
                AddStr(ans, "\r\n", 2);
            }
            else
            {
                AddStr(ans, CurrentFile, 200);
                // Otherwise the form's answer text follows, padded or cut to 10000 characters.
                AddStr(ans, frm.GetANS(), 10000);
            }
            fs.Write(ans.ToArray(), 0, ans.ToArray().Length);
            fs.Dispose();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            crcNext = 0;
            // When only the second calibration produced data, it is used as the first.
            CalibrationData1 = CalibrationData1 ?? CalibrationData2;
            MemoryStream infFile = new System.IO.MemoryStream();
            // The .inf file is four fixed-width sections A to D of 313, 236, 93 and 4848 bytes.
            AddStr(infFile, "A\nM1;N1;O1;T1;KapNull;Kap;TBil;;;;TCel;;;;;;;;I1;\n", -313);
            // Rec is counted in 2048-byte packs; integer division drops a partial pack.
            int packCnt = (int)(Rec.Length / 2048);
            // Example: a Rec of 20480 bytes gives packCnt 10; with StatusChNum 0, headerOffset is
            // (10*1+8+10)*2 = 56.
            int headerOffset = (packCnt * (StatusChNum + 1) + 8 + 10) * 2;
            AddStr(infFile, "B\n1;" + (StartDepth + 10) + ";" + EndDepth + ";" + StepCount + ";;;;;0;0;;3;\n", 236);
            long statusOffset = headerOffset;
            // The status block takes space only when there are status channels; with StatusChNum
            // 0, dataOffset equals statusOffset (56 in the example).
            long dataOffset = statusOffset + (StatusChNum == 0 ? 0 : (packCnt + 5) * 2);
            AddStr(infFile, "C\n" + headerOffset + ";" + statusOffset + ";" + dataOffset + ";0;0;0;0;0;0;0;2\n", -93);
            AddStr(infFile, "D\nДлинный зонд с 6-кратной разрешающей способностью\n", 4848);

            FileStream fs = new FileStream(CurrentFile + ".inf", FileMode.CreateNew);
            fs.Write(infFile.ToArray(), 0, infFile.ToArray().Length);
            fs.Dispose();

            MemoryStream Header = new System.IO.MemoryStream();
            // Without calibration data, two header copies (2874 bytes) precede the data.
            if (CalibrationData1 == null) 
            {
                Header.Write(GetHeader(), 0, GetHeader().Length);
                Header.Write(GetHeader(), 0, GetHeader().Length);
            }
            else
            {
                 
                crcNext = 0;
                
                // The CRC covers entries 0 and 1 of each calibration list present, so each list
                // needs at least two entries.
                Crc32 crc = new Crc32();
                crc.Update(CalibrationData1[0]);
                crc.Update(CalibrationData1[1]);
               
                if (CalibrationData2 != null)
                {
                    crc.Update(CalibrationData2[0]);
                    crc.Update(CalibrationData2[1]);
                }

                // Set before GetHeader so the CRC is written into the header field.
                crcNext = crc.Value;
                Header.Write(GetHeader(), 0, GetHeader().Length);
                // Entry 1 is written before entry 0.
                Header.Write(CalibrationData1[1], 0, CalibrationData1[1].Length);
                 
                Header.Write(CalibrationData1[0], 0, CalibrationData1[0].Length);
            }

            MemoryStream data = Rec;

            // CurveConvert takes the stream by ref and may replace it, so data, not Rec, is what
            // gets written.
            CssConvert.CurveConvert(GetType(), ref data);

            fs = new FileStream(CurrentFile + ".dat", FileMode.CreateNew);
            data.Position = 0;
            fs.Write(Header.ToArray(), 0, Header.ToArray().Length);
            fs.Write(data.ToArray(), 0, (int)data.Length);
            fs.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        String BuildCalibrationRecord(String title, List<byte[]> data)
        {
            MemoryStream memoryStream = new MemoryStream();

            // ActiveAUPTable must be non-null at this point.
            AddStr(memoryStream, GainControl.ActiveAUPTable.TableName, 24);
            AddStr(memoryStream, GainControl.CurrentAUP.ToString(), 24);
            AddStr(memoryStream, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"), 24);
            AddStr(memoryStream, WellInfo.CurrentWellInfo.GetParam("COMP") ?? "", 15);
            AddStr(memoryStream, "Выкл", 8);
            AddStr(memoryStream, "Выкл", 8);
            AddStr(memoryStream, 1.ToString(), -4);
            AddStr(memoryStream, 10.ToString(), -4);
            AddStr(memoryStream, "скв.", 4);
            AddStr(memoryStream, "ожид.", 8);
            AddStr(memoryStream, "төк ксш м.р.", 32);
            AddStr(memoryStream, "-------", 32);
            AddStr(memoryStream, "-------", 32);
            AddStr(memoryStream, 0.ToString() + "," + 0.ToString() + "," + 0.ToString(), 32);
            AddStr(memoryStream, 0.ToString(), 32);

            decimal avg1 = 0;
            // Each 3-byte group goes through ops; the loop reads i+1 and i+2, so the block length
            // must be a multiple of 3.
            for (int i = 0; i < data[0].Length; i += 3)
                avg1 += ops(data[0][i], data[0][i + 1], data[0][i + 2]);

            // The sum is divided by 32768*80 = 2621440.
            avg1 = avg1 / (32768 * 80);
            AddStr(memoryStream, avg1.ToString(), 24);

            decimal avg2 = 0;
            for (int i = 0; i < data[1].Length; i += 3)
                avg2 = avg2 + ops(data[1][i], data[1][i + 1], data[1][i + 2]);
            avg2 = avg2 / (32768 * 80);
            AddStr(memoryStream, avg2.ToString(), 24);

            String Name = "";
            if (GainControl.ActiveAUPTable != null)
                Name = GainControl.ActiveAUPTable.TableName;

            AddStr(memoryStream, Name, 16);

            // Example: avg1 0.2, avg2 0.6 and activeSensivity 0.1 give R = 4.
            decimal R = (avg2 - avg1) / GainControl.activeSensivity;
            // KU is 1 when channel A is at gain X1 and 4 for any other gain.
            decimal KU = ((GainControl[GKSGainControl.Channel.A] == GKSGainControl.GainValue.X1) ? 1 : 4);
            AddStr(memoryStream, R.ToString(), 24);
            AddStr(memoryStream, KU.ToString(), 24);
            AddStr(memoryStream, (-log((double)(R / KU), 2.72) / GainControl.gamLog).ToString(), 32);
            AddStr(memoryStream, "-1", 32);
            AddStr(memoryStream, "-1", 32);

            return enc.GetString(memoryStream.ToArray());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRegistring()
        {
            // Only the FirstStepIn and SecondStepIn modes build a record; each call replaces the
            // matching list with a new one holding a single entry.
            crcNext = 0;
            if (GarteDex.My.MyProject.Application.CalibrationMode == GarteDex.clsApplication.emCalibrationMode.FirstStepIn)
            {
                CalibrationData1 = new List<byte[]>();
                frm.StopMeasure();
                CalibrationData1.Add(enc.GetBytes(BuildCalibrationRecord("", CalibrationData)));
            }
            else if (GarteDex.My.MyProject.Application.CalibrationMode == GarteDex.clsApplication.emCalibrationMode.SecondStepIn)
            {
                CalibrationData2 = new List<byte[]>();
                frm.StopMeasure();
                CalibrationData2.Add(enc.GetBytes(BuildCalibrationRecord("", CalibrationData)));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateCalibrationState()
        {
            if ((--firstCalibrationCount == 0) && IsCalibrationMode)
            {
                FirstCalibration = false;
                GainControl.CurrentAUP = GKS.GKSGainControl.Scheme.Main;
                // The first switch saves the base name in workFile and appends "k1".
                workFile = CurrentFile;
                CurrentFile = CurrentFile + "k1";
            }
            if ((--secondCalibrationCount == 0) && IsCalibrationMode)
            {
                SecondCalibration = false;
                GainControl.CurrentAUP = GKS.GKSGainControl.Scheme.Main;
                crcNext = 0;
                // The second switch starts from the saved base name, so the result is base plus
                // "k2", not base plus "k1k2".
                CurrentFile = workFile;
                CurrentFile = CurrentFile + "k2";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // Runs before the channel filter, so every packet, ignored or not, advances the
            // countdowns.
            UpdateCalibrationState();
            // During either calibration, channel-1 packets are ignored.
            if ((FirstCalibration && raw.Channel == 1) || (SecondCalibration && raw.Channel == 1))
                return;
            // The first packet latches StartDepth; a depth of exactly 0 leaves it unlatched.
            if (StartDepth == 0)
                StartDepth = raw.DepthCM;
            if (GarteDex.My.MyProject.Application.ActiveUser.Type == Brideno.DataBase.UserType.Administrator ||
                GarteDex.My.MyProject.Application.ActiveUser.Type == Brideno.DataBase.UserType.Operator)
            {
                // Each packet is converted by the subclass's GetFrame and queued on the form.
                frm.AddBuffer(GetFrame(raw));
                if (GarteDex.My.MyProject.Application.CalibrationMode == GarteDex.clsApplication.emCalibrationMode.none)
                {
                    // EndDepth starts at 0, so the first step fires once depth is StepCount away
                    // from 0. Example: StepCount 100, EndDepth 500 and depth 600 trigger, and 2
                    // minutes since StartTime give a Speed of 50.
                    if ((long)Math.Abs(EndDepth - (decimal)raw.DepthCM) >= StepCount)
                    {
                        frm.GetData();
                        EndtTime = DateTime.Now;
                        EndDepth = raw.DepthCM;
                        Speed = StepCount / ((float)(EndtTime - StartTime).TotalMinutes);
                        WriteWPFile();
                        StartTime = DateTime.Now;
                    }
                }
                else if (IsCalibrationMode)
                {
                    // The first calibration takes entries 0 and 2 of CalibrationData, the second
                    // takes entries 1 and 3.
                    CalibrationData1 = new List<byte[]> { CalibrationData[FirstCalibration ? 0 : 1], CalibrationData[FirstCalibration ? 2 : 3] };
                    // Counters serve as 1-based indexes here only while positive.
                    if (firstCalibrationCount > 0)
                        frm.AddBuffer(CalibrationData[firstCalibrationCount - 1]);
                    if (secondCalibrationCount > 0)
                        frm.AddBuffer(CalibrationData[secondCalibrationCount - 1]);
                    frm.GetData();
                    // The output name goes back to the base before the files are written.
                    CurrentFile = workFile;
                    for (int i = 0; i < RegChNum; i++)
                        Struct[i].Data = new List<decimal>();
                    // StopRecord must come before StartRecord, which replaces Rec and clears both
                    // calibration lists.
                    StopRecord();
                    StartRecord();
                }
                else
                {
                    // Overwrites entries 0 and 1 of the existing CalibrationData2 list.
                    CalibrationData2[0] = CalibrationData[0];
                    CalibrationData2[1] = CalibrationData[1];
                    frm.AddBuffer(CalibrationData[firstCalibrationCount - 1]);
                    frm.AddBuffer(CalibrationData[secondCalibrationCount - 1]);
                    frm.GetData();
                    CurrentFile = workFile;
                    for (int i = 0; i < RegChNum; i++)
                        Struct[i].Data = new List<decimal>();
                    StopRecord();
                    StartRecord();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param = null)
        {
            // The shared gain control is replaced whenever an IQDevice with an open CtrlDevice is
            // passed; otherwise it is created only when none exists. Circumnavigation runs on
            // every call.
            if (GainControl == null || (param != null && param is IQDevice && ((IQDevice)param).CtrlDevice.IsOpen))
                GainControl = new GKS.GKSGainControl(param as IQDevice);
            if (GainControl != null)
                GainControl.Circumnavigation();
            return base.GetControl(param);
        }
    }
}
