/*
 * BasePlugin subclass tied to a ProfilemerPluginForm and a ZedGraph line and point list. It
 * overrides the OLD_ lifecycle hooks: initialize, prepare form, start, stop, timer, redraw and
 * frame received. Each of these hooks has an empty body. The graph pane, graph control and cfg
 * accessors each return null.
 */
using Brideno.BlockControl;
using System;
using System.Windows.Forms;
using ZedGraph;
using Brideno.DataPacking;
using Brideno.Interfaces;

namespace Brideno.Plugins
{
    public class ProfilemerPlugin : BasePlugin
    {
        private ProfilemerPluginForm f;

        public override void OLD_Initalize()
        {
        }

        private LineItem line;
        private PointPairList list1;
        public ProfilemerPlugin()
        {  
        }
        private GraphPane MyGraphPane
        {
            get
            {
                return null;
            }
        }

        private ZedGraphControl GraphControl
        {
            get
            {
                return null;
            }
        }
        public override void OLD_PrepareForm()
        {
        }

        public override void OLD_OnStart(PluginParams prm)
        {
        }

        public override void OLD_OnStop(PluginParams prm)
        {
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts false, and no member shown here ever sets it.
        /// </summary>
        bool calibe = false;

        public override void OLD_OnTimer(PluginParams prm)
        {
        }

        /// <summary>
        /// Yields null, not a ProfilemerConfig, so any member access through cfg throws
        /// NullReferenceException.
        /// </summary>
        public ProfilemerConfig cfg
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Leaves dest unchanged for any source pointer and size.
        /// </summary>
        private void MemCopy(float[] dest, IntPtr source, Int32 size)
        {
        }

        /// <summary>
        /// Returns null whatever pointer is passed.
        /// </summary>
        private float[] MemCopy(IntPtr pptr)
        {
            return null;
        }

        public override void OLD_OnRedraw(PluginParams prm)
        {
        }

        public override void OLD_OnFrameReceived(PluginParams prm)
        {
        }
    }
}
