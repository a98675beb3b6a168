/*
 * A plugin whose Open, Close and Cancel calls each forward to one stored open/close control, while
 * channel calculation does nothing here; a static dictionary shared by every instance maps integer
 * keys to plugins.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Brideno.Registration;
using ELI4IK;

namespace Brideno.Plugins
{
    public class AKC_OpenClose:BasePlugin
    {
        /// <summary>
        /// Static, so every instance sees the same map; Activate only recreates it when the field
        /// has been set to null.
        /// </summary>
        static public Dictionary<int, AKC_OpenClose> OpenCloseControls = new Dictionary<int, AKC_OpenClose>();

        int ADR;
        string ToolName;
        string ToolMneme;
        AKC_OpenCloseControl ocCnt;

        public override object GetSidePanelControl()
        {
            return null;
        }

        /// <summary>
        /// Empty body, so calculated channel data is ignored.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            if (OpenCloseControls == null) OpenCloseControls = new Dictionary<int, AKC_OpenClose>();
        }

        /// <summary>
        /// Open, Close and Cancel act on the same control field, so they share its state.
        /// </summary>
        public void Open()
        {
            ocCnt.Open();
        }

        public void Close()
        {
            ocCnt.Close();
        }

        public void Cancel()
        {
            ocCnt.Cancel();
        }
    }

}
