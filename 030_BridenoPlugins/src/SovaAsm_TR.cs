/*
 * A device plugin that records transmit-mode raw frames to RD files during a session and later
 * merges those files with a time-to-depth table into interval files. While recording is on,
 * RegDataReceived appends every transmit frame to one static stream. The panel control starts and
 * stops that stream through the static Active instance. Sved reads an RD file back, rebuilds each
 * frame's time from the module clock plus a counter, and interpolates depth from the table. It
 * then runs the frames through ChannelsCalculated and a DataProcessor and writes the result as an
 * interval file. Active is set only by Activate, so both the dialog and the panel do nothing until
 * a device has been activated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno.Registrators;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class SovaAsm_TR : SovaAsm
    {
        /// <summary>
        /// Holds the most recently activated instance; the dialog and the side panel reach the
        /// plugin only through this field.
        /// </summary>
        public static SovaAsm_TR Active = null;
        /// <summary>
        /// Milliseconds added for each step of the k_cnt counter within one clock second.
        /// </summary>
        int Cicle = 125;

        /// <summary>
        /// Builds one interval file from one RD file and one time interval. The times table maps a
        /// time key to a depth in metres. The temporary data file and the progress window are
        /// released in the finally block, even if reading fails.
        /// </summary>
        public async Task Sved(string rdFile, Brideno.LasDepthTimeInterval timeInterval, Dictionary<double, double> times)
        {
            string tempFile = Path.GetTempFileName();

            DataProcessor dp = new DataProcessor();
            dp.SaveDataTuQueue = false;
            bool prShown = Progress.Show("Обработка данных", false, false);
            string intervalName = this.Planshet.PriborName + " [" + timeInterval.Begin_Time.GetDateString(true) + "]";
            if (timeInterval != null)
            {
                intervalName += " [" + timeInterval.DepthDiap + "] " + timeInterval.Direction;
            }
            string intervalParent = RegPaths.IntervalsPath;
            Directory.CreateDirectory(intervalParent);
            // The path is joined by plain concatenation, so IntervalsPath must already end with a
            // separator.
            string intervalFile = intervalParent + "[SOVA_TR] " + intervalName + " " + Path.GetFileNameWithoutExtension(rdFile) + ".interval";
            try
            {
                double[] depths = null;
                double[] deps = null;
                // depths holds the table's time keys that fall inside the interval, and deps holds
                // the matching depths at the same indexes. The nearest-point search below assumes
                // the keys come out in ascending order.
                if (times != null && timeInterval != null)
                {
                    depths = times.Keys.Where(t => t >= timeInterval.BeginTime && t <= timeInterval.EndTime).ToArray();
                    deps = new double[depths.Length];
                    for (int index = 0; index < depths.Length; index++)
                    {
                        deps[index] = times[depths[index]];
                    }
                }
                var cfg = this.PriborConfig;
                var plt = this.Planshet;
                dp.SetContext(plt, cfg);
                dp.Create(10, tempFile); // a 10 cm step, as the 011 copy of Sved records
                int firstCount = 0;
                DateTime? prevDate = null;
                using (var stream = File.OpenRead(rdFile))
                {
                    // Frames are read one after another until the stream ends; Deserialize must
                    // consume exactly one frame per call.
                    while (stream.Position < stream.Length)
                    {
                        var rd = RegData.Deserialize(stream);
                        var data = new RegistredData(rd, cfg, plt);
                        Progress.SetValue(stream.Position, stream.Length);
                        if (IsTransmit(rd))
                        {
                            DateTime? lasTime = GetDate(data);
                            int cnt = 0;
                            if (data.Chanels.ContainsKey("k_cnt"))
                            {
                                cnt = GetChVal(data, "k_cnt");
                            }
                            // The clock only has whole seconds, so the counter fills in the
                            // fraction. When the second changes, the current count becomes the
                            // base; a later frame in the same second adds 125 ms per count. For
                            // example, base count 40 and count 43 at second 5 give 5.375 s.
                            if (lasTime != null)
                            {
                                if (prevDate == null || lasTime.Value != prevDate.Value)
                                {
                                    prevDate = lasTime.Value;
                                    firstCount = cnt;
                                }
                                prevDate = lasTime.Value;
                                if (prevDate != null)
                                {
                                    int c1 = cnt - firstCount;
                                    lasTime = lasTime.Value.AddMilliseconds(this.Cicle * c1);
                                }
                                if (lasTime.Value <= timeInterval.End_Time && lasTime.Value >= timeInterval.Begin_Time)
                                {
                                    // nearIndex ends on the last key at or below the frame time (0
                                    // if the second key is already later). If no key is later, the
                                    // last depth is used as is; otherwise depth is interpolated
                                    // linearly between the two neighbouring keys.
                                    double ld = lasTime.Value.ToOADate();
                                    int nearIndex = depths.Length - 1;
                                    for (int index = 1; index < depths.Length; index++)
                                    {
                                        if (depths[index] > ld)
                                        {
                                            nearIndex = index - 1;
                                            break;
                                        }
                                    }
                                    double depth = deps[nearIndex];
                                    if (nearIndex < depths.Length - 1)
                                    {
                                        int ind2 = nearIndex + 1;
                                        double dat1 = depths[nearIndex];
                                        double dat2 = depths[ind2];
                                        double dep1 = deps[nearIndex];
                                        double dep2 = deps[ind2];
                                        // Keys 100.0 and 100.1 with depths 1000 and 1010 put a
                                        // time of 100.05 at 1005 m.
                                        depth = dep1 + (ld - dat1) * (dep2 - dep1) / (dat2 - dat1);
                                    }
                                    // Depth is stored in centimetres and truncated: 1005.237 m
                                    // becomes 100523.
                                    data.DepthCM = rd.DepthCM = (int)(depth * 100);
                                    data.Time = rd.Time = lasTime.Value;
                                    // Channels are recalculated with the new depth and time
                                    // already set on both objects, so the processor output and the
                                    // stored record agree.
                                    this.ChannelsCalculated(data, rd);
                                    dp.AddData(rd, data);
                                }
                            }
                        }
                    }
                }
                var info = dp.Session;
                // The depth range of the interval comes from the lowest and highest index the
                // session saw.
                var intInfo = new Brideno.Registration.IntervalInfo(plt, new DepthDiapason(info.MinIndex, info.MaxIndex), info,
                    WellInfo.CurrentWellInfo);
                intInfo.DeviceName = plt.Name;

                await RecordInterval.WriteIntervalAsync(info, intInfo, intervalFile, true, true);
            }
            finally
            {
                if (prShown)
                {
                    Progress.Close();
                }
                dp.Close();
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
        }

        /// <summary>
        /// Truncates the channel value to int; a missing channel throws.
        /// </summary>
        private int GetChVal(RegistredData data, string chName)
        {
            return (int)data.Chanels[chName];
        }

        /// <summary>
        /// Shared by all instances; it is null whenever no recording is running.
        /// </summary>
        private static FileStream RdRecStream = null;

        /// <summary>
        /// k_year holds years since 2000. A missing channel or an impossible combination such as
        /// month 13 throws inside the try, and the method then returns null, so the frame is
        /// skipped.
        /// </summary>
        private DateTime? GetDate(RegistredData data)
        {
            try
            {
                return new DateTime(GetChVal(data, "k_year") + 2000, GetChVal(data, "k_month"),
                    GetChVal(data, "k_day"), GetChVal(data, "k_hour"), GetChVal(data, "k_minute"),
                    GetChVal(data, "k_second"));
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// A frame counts as transmit mode when the high byte of word 29 is 3.
        /// </summary>
        private static bool IsTransmit(RegData rd)
        {
            return (rd.DataB[29] >> 8 == 0x3);
        }

        /// <summary>
        /// Each frame is flushed at once, so data already received reaches the file even if the
        /// stream is never closed properly.
        /// </summary>
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            if (raw.HasNewData && RdRecStream != null && IsTransmit(raw))
            {
                raw.Serrialize(RdRecStream);
                RdRecStream.Flush();
            }
        }



        public static string RdRecPath => Path.Combine(RegPaths.RecordedDataPath, "SovaTR");


        /// <summary>
        /// Any earlier stream is closed first, so only one RD file is open at a time; each start
        /// creates a new time-stamped file.
        /// </summary>
        public void StartRecRD()
        {
            if (RdRecStream != null)
            {
                RdRecStream.Close();
            }
            Directory.CreateDirectory(RdRecPath);
            RdRecStream = File.Create(Path.Combine(RdRecPath, "[" + StringExtentions.GetDateString(true) + "] SOVA_TR.rd"));
        }

        public void StopRecRD()
        {
            if (RdRecStream != null)
            {
                RdRecStream.Close();
            }
            RdRecStream = null;
        }

        /// <summary>
        /// A lost connection ends recording, so the static stream is not left open.
        /// </summary>
        public override void RegistratorDisconnected()
        {
            base.RegistratorDisconnected();
            this.StopRecRD();
        }
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Active = this;
        }


        /// <summary>
        /// The item is static and matched by reference in PluginMenuClick, so the same instance
        /// must be returned from GetPluginMenus.
        /// </summary>
        static PluginMenu SvedMenuItem = new PluginMenu() { Caption = "Сведение записи с глубиной", Category = PluginMenuCategory.Service };
        public override PluginMenu[] GetPluginMenus()
        {
            return new[] { SvedMenuItem };
        }

        public override void PluginMenuClick(PluginMenu m)
        {
            if (m == SvedMenuItem)
            {
                SovaAsmSvedForm form = new SovaAsmSvedForm();
                form.ShowDialog();
            }
        }

        public override object GetSidePanelControl()
        {
            return new SovaTRControl();
        }

        /// <summary>
        /// Every processor is offered the same five word pairs. Each SetData ignores pairs whose
        /// head names another module, so which pair a module uses is decided by the head, not by
        /// position. After that, the low 12 bits of k_info replace word 1.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }
            ushort[] arr = raw.DataB;

            foreach (var p in this.Procs)
            {
                p.SetData(arr[0], arr[1], data);
                p.SetData(arr[11], arr[12], data);
                p.SetData(arr[13], arr[14], data);
                p.SetData(arr[15], arr[16], data);
                p.SetData(arr[17], arr[18], data);
            }
            if (data.Chanels.ContainsKey("k_info"))
            {
                int dt = (int)data.Chanels["k_info"] & 0xFFF;
                raw.DataB[1] = (ushort)dt;
            }
        }
    }
}
