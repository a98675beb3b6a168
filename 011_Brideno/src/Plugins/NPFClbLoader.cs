/*
 * Defines a BasePlugin subclass that keeps one NPFClbLoaderControl in a static field shared by all
 * instances. It has two handlers with the EventHandler signature, Log and LogLogLevel methods, and
 * fields for size, error code and data.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;


namespace Brideno.Plugins
{
    public class NPFClbLoader : BasePlugin
    {
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
        }

        void ctrl_LoadClbEvent(object sender, EventArgs e)
        {
        }

        void ctrl_ReadClbEvent(object sender, EventArgs e)
        {
        }

        static NPFClbLoaderControl ctrl = null;

        public override object GetSidePanelControl()
        {
            return null;
        }

        RegData mData;

        public override void RegDataReceived(RegData raw)
        {
        }

        void Log(string line)
        {
        }

        /// <summary>
        /// Always returns 0 regardless of any state.
        /// </summary>
        int LogLogLevel()
        {
            return 0;

        }

        int clb_size;
        int glob_ErrCode;
        AksAsm.AksAsmItem aai;
    }
}
