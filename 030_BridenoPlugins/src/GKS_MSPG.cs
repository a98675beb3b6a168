/*
 * Relays registration data to the settings control and, while recording, collects one frame each
 * time the incoming counter drops below the previous one. When recording stops, it writes a header
 * and then those frames to a .SGR file. Settings are read from an XML file in the user device
 * settings path when registration starts. StartRecord and StopRecord bracket the frame collection.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GKS_MSPG : BasePlugin
    {
        /// <summary>
        /// StartRegistring replaces this with the settings read from file, so a control created
        /// before that call holds the default instance.
        /// </summary>
        GKS_MSPG_Config m_config;
        GKS_MSPG_Control m_control;
        /// <summary>
        /// Holds the last DepthCM seen. StartRecord uses it as the start depth and StopRecord uses
        /// it as the end depth.
        /// </summary>
        int m_NewStartDepth;
        bool m_newRecord;
        /// <summary>
        /// Holds the counter from the previous packet. Starting at int.MaxValue makes the first
        /// packet of the first recording count as a drop, so it yields a frame.
        /// </summary>
        int m_OldFinishDepth;
        GKS43Writer m_writer;
        bool m_recording;
        List<byte[]> m_frames;

        public override object GetControl(object param)
        {
            m_control = new GKS_MSPG_Control(m_config);
            // Counter changes reach the control only if a registrator exists when the control is
            // made.
            if (Registrator.Current != null)
                Registrator.Current.CounterChanged += m_control.OnCounter;
            return m_control;
        }

        public override void RegDataReceived(RegData raw)
        {
            m_NewStartDepth = raw.DepthCM;
            base.RegDataReceived(raw);
            if (raw.HasNewData)
            {
                if (m_control != null)
                {
                    if (!m_control.IsDisposed)
                        m_control.SetData(raw);
                }
            }
            if (!m_recording)
                return;
            // A falling counter, e.g. 12 then 5, marks a new frame, while rising or equal counters
            // add nothing. The counter is stored even when no frame is taken.
            if (raw.Counter < m_OldFinishDepth)
                m_newRecord = true;
            m_OldFinishDepth = raw.Counter;
            if (!m_newRecord)
                return;
            m_frames.Add(m_writer.MakeFrame(raw));
            // Clearing the flag means only one frame is taken per drop.
            m_newRecord = false;
        }

        public override void StartRegistring()
        {
            m_newRecord = true;
            if (!File.Exists(FileName))
            {
                m_config = new GKS_MSPG_Config();
            }
            else
            {
                m_config = PluginConfig.FromFile(FileName, typeof(GKS_MSPG_Config)) as GKS_MSPG_Config;
            }
            m_config.FileName = FileName;
        }

        string FileName => RegPaths.UserDeviceSettingsPath + @"\" + GetType().FullName + @".xml";

        public override void StartRecord()
        {
            m_writer.StartDepth = m_NewStartDepth;
            // Frames from an earlier recording are discarded, so each file holds only frames from
            // its own session.
            m_frames.Clear();
            m_recording = true;
        }

        public override void StopRecord()
        {
            m_recording = false;
            m_writer.EndDepth = m_NewStartDepth;
            string DirPath = RegPaths.RecordedDataPath + @"\";
            if (!Directory.Exists(DirPath))
                Directory.CreateDirectory(DirPath);

            // FileMode.Create overwrites an existing file with the same date string and
            // Planshet.Name.
            FileStream fs = new FileStream(DirPath + @"TestAll." + Brideno.StringExtentions.GetDateString(true) + @"." + Planshet.Name + @".SGR", FileMode.Create);
            try
            {
                // The header goes first, followed by the frames in arrival order.
                var bt = m_writer.MakeHeader(WellInfo.CurrentWellInfo);
                fs.Write(bt, 0, bt.Length);
                foreach (var x in m_frames)
                    fs.Write(x, 0, x.Length);
            }
            finally
            {
                if (fs != null)
                    ((IDisposable)fs).Dispose();
            }

            m_frames.Clear();
        }

        public GKS_MSPG()
        {
            m_config = new GKS_MSPG_Config();
            m_newRecord = true;
            m_OldFinishDepth = int.MaxValue;
            m_writer = new GKS43Writer();
            m_frames = new List<byte[]>();
        }
    }
}
