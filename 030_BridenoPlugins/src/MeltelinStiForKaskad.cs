/*
 * Adds a side-panel control that switches a module's Sti state through the active
 * KaskadAsmUniversal plugin. It sends the module's request code plus 68 to turn it on, or plus 85
 * to turn it off.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Plugins.KaskadDlls;

namespace Brideno.Plugins
{
    public class MeltelinStiForKaskad : BasePlugin
    {
        private MeltelinStiForKaskadControl Control;

        /// <summary>
        /// Taken from the name argument, upper-cased and trimmed, or empty when that argument is
        /// absent.
        /// </summary>
        public string ModuleName
        {
            get
            {
                if (ArgParams.ContainsKey("name"))
                {
                    return ArgParams["name"].ToUpper().Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// Yields 0 when there is no active plugin or matching module, so the command is then just
        /// 68 or 85.
        /// </summary>
        private int ToolAdr
        {
            get
            {
                if (KaskadAsmUniversal.ActivePlugin == null)
                {
                    return 0;
                }
                KaskadAsmUniversalItemParam module = KaskadAsmUniversal.ActivePlugin.GetModule(ModuleName);
                if (module != null)
                {
                    return module.RequestCode;
                }
                return 0;
            }
        }

        /// <summary>
        /// Each call makes a new control, replaces the stored one, and subscribes the click handler
        /// to it.
        /// </summary>
        public override object GetSidePanelControl()
        {
            Control = new MeltelinStiForKaskadControl
            {
                Tag = ModuleName
            };
            Control.OnStiClick += Control_OnStiClick;
            return Control;
        }

        private void Control_OnStiClick(object sender, KaskadStiCmdEventArgs e)
        {
            int cmd = ToolAdr + (e.On ? 68 : 85);
            ChangeModuleCmd(ModuleName, cmd);
        }

        /// <summary>
        /// Does nothing when no KaskadAsmUniversal plugin is active.
        /// </summary>
        protected void ChangeModuleCmd(string name, int cmd)
        {
            if (KaskadAsmUniversal.ActivePlugin != null)
            {
                KaskadAsmUniversal.ActivePlugin.ChangeModuleCmd(name, cmd, null);
            }
        }
    }
}
