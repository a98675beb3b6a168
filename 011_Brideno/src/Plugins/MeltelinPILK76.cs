/*
 * Side-panel plugin that turns the panel's open/close flags into proc.open_cls_norm calls with
 * argument 64, and can find the open/close exchange item in the registrator's global parameters.
 */
using System;
using Brideno.Registration;
using Brideno.Plugins.Meltelin;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    // Работа с трубкой на токе.
    public class MeltelinPILK76 : BasePlugin
    {
        private string plateName = null;
        private PILK76Control pilk76Control = null;
        /// <summary>
        /// Returns the first LkAsmItemParams entry with OpenClose set, or null if there is none; it
        /// rereads the global parameters on every access.
        /// </summary>
        private MeltelinAsmItemParam amOpenCloseAngler
        {
            get
            {
                MeltelinGlobalParams globalParams = this.Reg.GetItem<MeltelinGlobalParams>(0);

                foreach (MeltelinAsmItemParam asmItemParams in globalParams.LkAsmItemParams)
                {
                    if (asmItemParams.OpenClose) return asmItemParams;
                }

                return null;
            }
        }

        // UI
        public override object GetSidePanelControl()
        {
            return this.pilk76Control;
        }

        private void pilk76Control_OpenCloseAction(object sender, EventArgs e)
        {
            // The flags are tested independently, so if several are set, several commands go out
            // in stop, close, open order; the codes are stop 1, close 2, open 0.
            if (this.pilk76Control.IsOpenCloseStoping) proc.open_cls_norm(64, 1);
            if (this.pilk76Control.IsOpenCloseClosing) proc.open_cls_norm(64, 2);
            if (this.pilk76Control.IsOpenCloseOpening) proc.open_cls_norm(64, 0);
        }
    }
}
