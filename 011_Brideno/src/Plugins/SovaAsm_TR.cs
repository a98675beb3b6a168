/*
 * Turns a recorded raw-packet file into a depth-indexed interval file, and records incoming
 * packets into such files. While recording is on, RegDataReceived appends each new, time-valid
 * packet to a static stream that StartRecRD opens and StopRecRD or a disconnect closes. Sved reads
 * such a file back packet by packet and rebuilds each packet's time from its clock channels plus
 * the index counter. It maps that time to a depth through a table, runs the packet through
 * ChannelsCalculated and feeds it to a DataProcessor, whose session is then written out as an
 * interval.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO.Ports;
using System.IO;
using Brideno;
using System.Text.Json;
using static Brideno.InnerFunctions;
using static System.Net.Mime.MediaTypeNames;

namespace Brideno.Plugins
{
    public class SovaAsm_TR : SovaAsm
    {
        /// <summary>
        /// The keys of times are compared with OADate values and treated as times, and its values
        /// are used as depths in meters. Both are kept under the names depths and depthTimes.
        /// </summary>
        public void Sved(string rdFile, Brideno.LasDepthTimeInterval timeInterval, Dictionary<double, double> times)
        {

            string tempFile = Path.GetTempFileName();

            // The processor collects packets into a session backed by a temporary file, which the
            // finally block deletes.
            var processor = new Brideno.Registrators.DataProcessor() { SaveDataTuQueue = false };

            var progressVisible = Progress.Show("Обработка данных", false);

            var name = Planshet.PriborName + " " + timeInterval.Begin_Time.GetDateString(true);
            if (timeInterval != null)
                name += " " + timeInterval.DepthDiap + " " + timeInterval.Direction;
            var intervalsPath = Brideno.RegPaths.IntervalsPath;
            Directory.CreateDirectory(intervalsPath);
            // The output name joins the planshet device name, the interval start, its depth range
            // and direction, and the source file name.
            var path = intervalsPath + "\\" + name + " " + Path.GetFileNameWithoutExtension(rdFile) + ".rint";

            try
            {

                double[] depths = null;
                double[] depthTimes = null;
                // Only table entries whose key lies inside the interval's BeginTime..EndTime range
                // are kept, copied into parallel arrays for the lookup below.
                if (times != null && timeInterval != null)
                {
                    depths = times.Keys.Where(t =>
                    {
                        if (t > timeInterval.EndTime)
                            return false;
                        if (t < timeInterval.BeginTime)
                            return false;

                        return true;
                    }).ToArray();
                    depthTimes = new double[depths.Length];
                    for (int i = 0; i < depths.Length; i++)
                        depthTimes[i] = times[depths[i]];
                }

                var prbCfg = this.PriborConfig;
                var plt = this.Planshet;
                processor.SetContext(plt, prbCfg);
                processor.Create(10, tempFile);

                // lastTime and lastIndex form an anchor: the clock time and index of the first
                // packet seen with a given clock second.
                int lastIndex = 0;
                DateTime? lastTime = null;
                using (var memStream = File.OpenRead(rdFile))
                {
                    while (memStream.Position < memStream.Length)
                    {
                        var raw = Brideno.RegData.Deserialize(memStream);
                        var data = new Brideno.RegistredData(raw, prbCfg, plt);
                        Progress.SetValue(memStream.Position, memStream.Length);
                        if (IsTimeValid(raw))
                        {
                            var t = GetAdaptedTimeFromIndexAndIndexDif(data);
                            int index = 0;
                            if (data.Chanels.ContainsKey("index"))
                                index = GetIntValue(data, "index");
                            if (t != null)
                            {
                                // The anchor moves only when the clock value changes. Packets
                                // inside the same second keep the earlier anchor and get
                                // sub-second offsets from it.
                                if (!lastTime.HasValue || t.Value != lastTime.Value)
                                {
                                    lastTime = t.Value;
                                    lastIndex = index;
                                }
                                // The very first valid packet also becomes the anchor, so its
                                // offset is zero.
                                lastTime = t.Value;
                                if (lastTime.HasValue)
                                {
                                    // The offset is the index distance times MsPerIndex. For
                                    // example, an anchor at index 40 and a packet at index 43 in
                                    // the same second gives 3 × 125 = 375 ms past the clock time.
                                    var sub = index - lastIndex;
                                    t = lastTime.Value.AddMilliseconds(MsPerIndex * sub);
                                }
                                // Packets outside the Begin_Time..End_Time window are skipped
                                // entirely and never reach the processor.
                                if (t.Value <= timeInterval.End_Time && t.Value >= timeInterval.Begin_Time)
                                {
                                    var dt = t.Value.ToOADate();
                                    // Finds the last key not above dt: the first i with depths[i]
                                    // > dt gives ind = i - 1. If no key is larger, the last entry
                                    // is used and its depth is held without interpolation.
                                    int ind = depths.Length - 1;
                                    for (int i = 1; i < depths.Length; i++)
                                    {
                                        if (depths[i] > dt)
                                        {
                                            ind = i - 1;
                                            break;
                                        }
                                    }
                                    var depth = depthTimes[ind];
                                    if (ind < depths.Length - 1)
                                    {

                                        // Linear interpolation between neighbouring entries. For
                                        // example, keys 1.0 and 2.0 with depths 100 and 110 and dt
                                        // = 1.5 give a depth of 105.
                                        depth = depthTimes[ind] + (dt - depths[ind]) * (depthTimes[ind + 1] - depthTimes[ind]) / (depths[ind + 1] - depths[ind]);
                                    }
                                    // Depth in meters is scaled to centimeters and truncated by
                                    // the int cast, so 105.678 becomes 10567. It is written to
                                    // both the wrapper and the raw packet.
                                    data.DepthCM = raw.DepthCM = (int)(depth * 100);
                                    data.Time = raw.Time = t.Value;
                                    // ChannelsCalculated runs before AddData so that the stored
                                    // raw packet already carries its rewritten index word.
                                    ChannelsCalculated(data, raw);
                                    processor.AddData(raw, data);
                                }
                            }
                        }
                    }
                }
                var session = processor.Session;
                // The interval's depth range is taken from the session's MinIndex and MaxIndex
                // after all packets are added.
                var info = new Registration.IntervalInfo(plt, new Registration.DepthDiapason(session.MinIndex, session.MaxIndex),
                session, WellInfo.CurrentWellInfo);
                info.DeviceName = plt.Name;
                Registration.RecordInterval.WriteInterval(session, info,
                path, true, true);
            }
            finally
            {
                // Cleanup runs even when reading or writing throws, so the progress window closes
                // and the temporary file is removed.
                if (progressVisible)
                    Brideno.Progress.Close();
                processor.Close();
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
            }
        }

        private int GetIntValue(RegistredData a, string channel) => (int)a.Chanels[channel];
        /// <summary>
        /// Any exception, such as a missing channel or an impossible date like month 0, yields
        /// null, and Sved then skips the packet.
        /// </summary>
        private DateTime? GetAdaptedTimeFromIndexAndIndexDif(RegistredData a)
        {
            try
            {
                // YY is a two-digit year, offset by 2000.
                return new DateTime(GetIntValue(a, "YY") + 2000, GetIntValue(a, "MM"), GetIntValue(a, "DD"),
                    GetIntValue(a, "HH"), GetIntValue(a, "NN"), GetIntValue(a, "SS"));
            }
            catch { }
            return null;
        }
        /// <summary>
        /// A packet counts as time-valid only when the high byte of DataB word 29 equals 3.
        /// </summary>
        private static bool IsTimeValid(object a) => ((RegData)a).DataB[29] >> 8 == 3;

        /// <summary>
        /// Время (в мс), для перехода от одного индекса к следующему.
        /// При приходе сырых данных, будет увеличиваться дата каждой точки согласно приращиваемому индексу
        /// </summary>
        private int MsPerIndex = 125;

        /// <summary>
        /// Writes to disk only while recording is active. Each written packet is flushed at once,
        /// so the file holds every packet received up to that point.
        /// </summary>
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            if (rdFile == null)
                return;
            if (raw.HasNewData && IsTimeValid(raw))
            {
                raw.Serrialize(rdFile);
                rdFile.Flush();
            }
        }

        public static string RdRecPath => Path.Combine(RegPaths.RecordedDataPath, "TR_Rec_RD");

        /// <summary>
        /// Opening a new recording first closes any stream that is already open. Each start creates
        /// a new timestamped .rd file under RdRecPath.
        /// </summary>
        public void StartRecRD()
        {
            if (rdFile != null)
                rdFile.Close();
            Directory.CreateDirectory(RdRecPath);
            rdFile = File.Create(Path.Combine(RdRecPath, "rd_" + Brideno.StringExtentions.GetDateString(true) + ".rd"));
        }

        public void StopRecRD()
        {
            if (rdFile == null)
                return;
            // The static field is cleared before the stream is closed, so RegDataReceived stops
            // reaching it through rdFile.
            FileStream file = rdFile;
            rdFile = null;
            file.Close();
        }

        public override void RegistratorDisconnected()
        {
            base.RegistratorDisconnected();
            // A lost connection ends any recording in progress.
            StopRecRD();
        }

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // Active holds the most recently activated instance.
            Active = this;
        }
        public static SovaAsm_TR Active;
        /// <summary>
        /// Static, so a single recording stream is shared by all instances.
        /// </summary>
        static FileStream rdFile = null;

        static PluginMenu smPluginMenu;
        /// <summary>
        /// The menu item is created once and shared. PluginMenuClick recognises it by reference.
        /// </summary>
        static SovaAsm_TR()
        {
            PluginMenu sovaMMenu = new PluginMenu() { Caption = "Сведение интервала" };
            sovaMMenu.Category = PluginMenuCategory.Registration;
            smPluginMenu = sovaMMenu;
        }

        public override PluginMenu[] GetPluginMenus() => new PluginMenu[] { smPluginMenu };

        public override void PluginMenuClick(PluginMenu m)
        {
            if (m == smPluginMenu)
            {
                new SovaAsmSvedForm().ShowDialog();
            }
        }

        public override object GetSidePanelControl()
        {
            return new SovaTRControl();
        }

        /// <summary>
        /// Each processor in Procs receives the word pairs 0/1, 11/12, 13/14, 15/16 and 17/18 of
        /// the raw packet.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
                return;

            var dataB = raw.DataB;
            int A1 = dataB[0];
            int A11 = dataB[1];

            foreach (var d in Procs)
            {
                d.SetData(A1, A11, data);
                d.SetData(dataB[11], dataB[12], data);
                d.SetData(dataB[13], dataB[14], data);
                d.SetData(dataB[15], dataB[16], data);
                d.SetData(dataB[17], dataB[18], data);
            }

            // Word 1 is overwritten only after the processors have read its original value. It
            // keeps the low 12 bits of the index channel, so index 5000 becomes 5000 & 0xFFF =
            // 904.
            if (!data.Chanels.ContainsKey("index"))
                return;
            var k = (int)data.Chanels["index"] & 0xFFF;
            raw.DataB[1] = (ushort)k;
        }
    }
}
