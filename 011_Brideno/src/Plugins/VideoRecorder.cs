/*
 * A plugin derived from BasePlugin whose working state lives in static fields: a CompressorConfig,
 * a VideoCapture.VideoCapture and an AnomalFounder.AviWriter, all built once by the static
 * constructor, so every instance shares one capture object and one writer. Overrides for the host
 * cover activation, incoming RegData, registrator disconnection, the side panel, and starting and
 * stopping a recording. Per-instance fields hold a frame timer delta and a Windows Forms timer.
 */
using System.Management;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using Brideno;
using Brideno.Registration;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class VideoRecorder : BasePlugin
    {
        /// <summary>
        /// Public and static, so any code may replace it, and every instance then sees the
        /// replacement.
        /// </summary>
        public static CompressorConfig Cfg;

        /// <summary>
        /// Left null by the static constructor; GetSidePanelControl hands back null rather than
        /// this field.
        /// </summary>
        private static VideoRecorderControl _control;

        public static VideoCapture.VideoCapture VideoCapture;

        public static AnomalFounder.AviWriter Writer;

        public static string ConfigFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowWncodeOptions()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void button1_Click(Bitmap a)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoRecorder()
        {
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so Cfg,
        /// VideoCapture and Writer are non-null from then on unless code reassigns these public
        /// fields.
        /// </summary>
        static VideoRecorder()
        {
            Cfg = new CompressorConfig();
            _control = null;
            VideoCapture = new VideoCapture.VideoCapture();
            Writer = new AnomalFounder.AviWriter();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void VideoCapture_NewFrame(object a, EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void snapshot_image_timer_timer_Timer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegistratorDisconnected()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
        }

        private double current_frame_timer_delta;

        private System.Windows.Forms.Timer snapshot_image_timer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
        }
    }
}
