/*
 * Records logging data into two files per recording session. While recording, RegDataReceived
 * keeps only the first frame after StartRecord and each frame whose Counter is lower than the one
 * before. Each kept frame adds a GKS43Writer frame to infoPacket and a fixed-size binary block to
 * dataBlock, in step. StopRecord writes a header plus the frames to a .gkg file and the blocks to
 * a .gks file, then empties both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class CSP_3INGKS : Brideno.BasePlugin
    {
        CSP_3INGKS_Config config;
        CSP_3INGKS_Control control;

        /// <summary>
        /// Depth of the latest RegData, updated on every call whether or not recording; used as
        /// start and end depth and in each data block.
        /// </summary>
        int lastDepth;
        bool skip;
        /// <summary>
        /// Previous Counter value; starting at int.MaxValue makes the first frame after StartRecord
        /// count as a drop, so it is kept.
        /// </summary>
        int counter = int.MaxValue;
        GKS43Writer writer;

        List<byte[]> infoPacket;
        List<byte[]> dataBlock;
        /// <summary>
        /// True only between StartRecord and StopRecord.
        /// </summary>
        bool write;

        public CSP_3INGKS()
            : base()
        {
            config = new CSP_3INGKS_Config();
            skip = true;
            writer = new GKS43Writer();
            infoPacket = new List<byte[]>();
            dataBlock = new List<byte[]>();
        }

        private string SettingsPath
        {
            get
            {
                return RegPaths.UserDeviceSettingsPath + "";
            }
        }

        public override object GetControl(object param)
        {
            // Each call creates and subscribes a new control.
            control = new CSP_3INGKS_Control(config);
            if (Registrator.Current != null)
            {
                Registrator.Current.CounterChanged += new EventHandler<EventArgs>(control.OnCounter);
            }
            return control;
        }

        public override void RegDataReceived(RegData raw)
        {
            lastDepth = raw.DepthCM;

            base.RegDataReceived(raw);

            // The control is updated even when not recording.
            if (raw.HasNewData && control != null && !control.IsDisposed) control.SetData(raw);

            if (!write) return;
            // A falling Counter (for example 5 after 200) starts a new cycle, so this frame is
            // kept; while Counter holds or rises, frames are dropped.
            if (raw.Counter < counter) { skip = true; }
            counter = raw.Counter;
            if (!skip) return;

            infoPacket.Add(writer.MakeFrame(raw));
            skip = false;

            // Block layout: three little-endian ints (depth, truncated speed, mark flag 1 or 0),
            // then 2194 ushorts from DataB indices 290 to 2483, giving 12 + 4388 = 4400 bytes per
            // block.
            MemoryStream ap = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ap);
            bw.Write(lastDepth);
            bw.Write((int)raw.Speed);
            bw.Write(raw.Mark.MMPresent ? 1 : 0);
            for (int i = 290; i < 2484; ++i) bw.Write((ushort)raw.DataB[i]);

            dataBlock.Add(ap.ToArray());
        }

        public override void StartRegistring()
        {
            skip = true;

            if (File.Exists(SettingsPath))
            {
                config = PluginConfig.FromFile(SettingsPath, typeof(CSP_3INGKS_Config)) as CSP_3INGKS_Config;
            }
            else
            {
                config = new CSP_3INGKS_Config();
            }

            config.FileName = SettingsPath;
        }

        public override void StartRecord()
        {
            infoPacket.Clear();
            dataBlock.Clear();
            writer.StartDepth = lastDepth;
            skip = true;
            counter = int.MaxValue;
            write = true;
        }

        public override void StopRecord()
        {
            write = false;
            writer.EndDepth = lastDepth;

            string dir = RegPaths.RecordedDataPath + "";
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

            // Both names share the date string and Planshet.Name and differ only by extension;
            // FileMode.Create overwrites an existing file of the same name.
            string infoDest = dir + "" + Brideno.StringExtentions.GetDateString(true) + " " + Planshet.Name + ".gkg";
            string dest = dir + "" + Brideno.StringExtentions.GetDateString(true) + " " + Planshet.Name + ".gks";

            using (FileStream fs = new FileStream(infoDest, FileMode.Create))
            {
                // The header comes first, followed by the frames in capture order.
                byte[] info = writer.MakeHeader(WellInfo.CurrentWellInfo);
                fs.Write(info, 0, info.Length);
                foreach (byte[] p in infoPacket)
                {
                    fs.Write(p, 0, p.Length);
                }
            }

            using (FileStream fs = new FileStream(dest, FileMode.Create))
            {
                foreach (byte[] p in dataBlock)
                {
                    fs.Write(p, 0, p.Length);
                }
            }

            infoPacket.Clear();
            dataBlock.Clear();
        }
    }
}
