/*
 * Four plugins pass incoming register data to a helper object. MT_8_MAK9SK creates an AMK2000SKU
 * in its constructor, sets two of its fields in Activate and forwards each data call to it. The
 * three MTP classes each build an MTP_43_2019_Control when asked for a side panel, keep it in a
 * static field and push later data into it. Data that arrives before the panel exists, or after it
 * is disposed, is dropped.
 */
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Controls;

namespace Brideno.Plugins
{
    public class MT_8_MAK9SK : BasePlugin
    {
        /// <summary>
        /// Created in the constructor, so it is non-null whenever Activate or RegDataReceived runs.
        /// </summary>
        protected AMK2000SKU AMK_Plugin;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            AMK_Plugin.DataStart = 8;
            AMK_Plugin.HrzMode = false;
        }

        public override void RegDataReceived(RegData raw)
        {
            AMK_Plugin.RegDataReceived(raw);
        }

        public MT_8_MAK9SK()
        {
            this.AMK_Plugin = new AMK2000SKU();
        }
    }

    public class MTP_43_20 : BasePlugin
    {
        /// <summary>
        /// Static, so all instances share one panel. Each GetSidePanelControl call replaces it, and
        /// data from any instance goes to the newest panel.
        /// </summary>
        private static MTP_43_2019_Control sidePanelControl;

        public override object GetSidePanelControl()
        {
            MTP_43_2019_Control control = new MTP_43_2019_Control
            {
                Tag = ""
            };
            control.S1ChNum = 68;
            control.S2ChNum = 69;
            control.MaxStateVal = 40000;
            control.LoByteval = false;
            sidePanelControl = control;
            return sidePanelControl;
        }

        public override void RegDataReceived(RegData raw)
        {
            // Covers calls made before any panel was requested, or after the panel was closed and
            // disposed.
            if (sidePanelControl == null || sidePanelControl.IsDisposed)
            {
                return;
            }

            sidePanelControl.SetData(raw);
        }
    }

    public class MTP_43_2019 : BasePlugin
    {
        private static MTP_43_2019_Control sidePanelControl;

        public override object GetSidePanelControl()
        {
            // No channel numbers or limit are set here, so the control keeps its own defaults.
            sidePanelControl = new MTP_43_2019_Control { Tag = "" };
            return sidePanelControl;
        }

        public override void RegDataReceived(RegData raw)
        {
            // Unlike the other two panel classes, this one ignores calls without new data before
            // it checks the panel.
            if (!raw.HasNewData)
            {
                return;
            }

            if (sidePanelControl == null || sidePanelControl.IsDisposed)
            {
                return;
            }

            sidePanelControl.SetData(raw);
        }
    }

    public class MTP_43 : BasePlugin
    {
        private static MTP_43_2019_Control sidePanelControl;

        public override object GetSidePanelControl()
        {
            MTP_43_2019_Control control = new MTP_43_2019_Control();
            control.Tag = "";
            control.S1ChNum = 31;
            control.S2ChNum = 32;
            control.MaxStateVal = 45000;
            control.LoByteval = false;
            sidePanelControl = control;
            return sidePanelControl;
        }

        public override void RegDataReceived(RegData raw)
        {
            if (sidePanelControl == null || sidePanelControl.IsDisposed)
            {
                return;
            }

            sidePanelControl.SetData(raw);
        }
    }
}
