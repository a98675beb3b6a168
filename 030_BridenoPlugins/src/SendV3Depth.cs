/*
 * A plugin that supplies a side panel button. Clicking it sets DoSendDepthCmd on the current
 * registrator, and incoming data is ignored.
 */
using System;
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SendV3Depth : BasePlugin
    {
        public override object GetSidePanelControl()
        {
            Button customControl = new Button();
            customControl.Text = "OnlineSendV3Depth";
            customControl.Tag = "NOT_IN_MENU";
            customControl.Click += this.customControl_Click;
            return (Control)customControl;
        }

        private void customControl_Click(object sender, EventArgs e)
        {
            // The type check makes the click do nothing when the current registrator is any other
            // kind.
            if (Registrator.Current is VulcanRegistrator)
                (Registrator.Current as VulcanRegistrator).DoSendDepthCmd = true;
        }

        public override void RegDataReceived(RegData raw)
        {

        }
    }
}
