/*
 * A WinForms user control whose constructor builds its child controls, copies the shared
 * Globals.pribor configuration into PC and then calls init. It declares handlers for a
 * VulcanRegistrator's port-closed, text, connection and data events and for two button clicks, all
 * with empty bodies.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.ControlLibrary;
using Brideno.Core;

namespace Brideno.Plugins
{
    public class VulcanDepthControl : UserControl
    {
        PriborConfig PC;
        /// <summary>
        /// Static, so every instance of this control shares one registrator.
        /// </summary>
        static VulcanRegistrator vulcanReg;
        RegData lastRegData;
        private IContainer components;
        private Button button1;
        private Button button2;
        private Telbetec.Controls.RegDataInfoControl regDataInfo;
        private Button button3;
        private Panel panel1;

        public VulcanDepthControl()
        {
            this.InitializeComponent();
            this.PC = Globals.pribor;
            init();
        }

        private void init()
        {
        }

        private void vulcanReg_OnPortClosed(object sender, EventArgs e)
        {
        }

        private void vulcanReg_OnTextReceived(object sender, TextMessageEventArgs e)
        {
        }

        private void vulcanReg_OnDeviceConnected(object sender, EventArgs e)
        {
        }

        private void vulcanReg_OnDataReceived(object sender, DataReceiveEventArgs e)
        {
        }

        public void UpdateData(RegData rd)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }
    }
}
