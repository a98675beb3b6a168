/*
 * Provides a side panel for the host: each call to GetSidePanelControl builds a fresh
 * ALM_Begin_Control, docks it to the top and keeps it in a field. Every data and recording
 * callback has an empty body.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Brideno.Common;
using Brideno.Plugins;
using Brideno;
using System.IO.Compression;
using System.Net.Mail;

namespace Brideno.Plugins
{
    public class ALM_GK : BasePlugin
    {
        private ALM_Begin_Control beginControl;
        protected Encoding enc;
        private bool isRecording;
        private List<byte[]> packets;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            // A new control is built on every call, and the field then points to the newest one.
            this.beginControl = new ALM_Begin_Control();
            // Top docking stretches the panel across its parent's width, and its own height stays
            // as it is.
            this.beginControl.Dock = DockStyle.Top;
            return this.beginControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        /// <summary>
        /// None of these overrides calls base, so the BasePlugin behaviour for each event never
        /// runs for this plugin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
