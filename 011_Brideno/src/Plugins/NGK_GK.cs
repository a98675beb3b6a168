/*
 * Plugin that creates one NGK_SGK_Config and one NgkSgkControl bound to it, returning that control
 * from GetControl; starting registration does nothing here.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class NGK_GK : BasePlugin
    {
        private NGK_SGK_Config Cfg;
        private NgkSgkControl Ngksgk;

        public override object GetControl(object param)
        {
            return (Control)this.Ngksgk;
        }

        public override void StartRegistring()
        {
        }

        private string CtrlName
        {
            get
            {
                return AppText.Ctrl_NGK_GK_Title;
            }
        }

        public NGK_GK()
        {
            this.Cfg = new NGK_SGK_Config();
            // The control keeps this same config instance, so its button handlers change Cfg
            // directly.
            this.Ngksgk = new NgkSgkControl(this.Cfg);
        }
    }
}
