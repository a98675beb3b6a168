/*
 * Gives the host a ColumnMarkerControl for its side panel. Raw data callbacks are ignored because
 * that override is empty.
 */
using Brideno.Common;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.IO.Compression;
using System.Net.Mail;

namespace Brideno.Plugins
{
    public class ColumnMarker : BasePlugin
    {
        private ColumnMarkerControl markerControl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            // Unlike ALM_GK, no Dock style is set, and each call replaces the stored control.
            this.markerControl = new ColumnMarkerControl();
            return this.markerControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
