/*
 * Two plugins built on the Meltelin code. OilGisProm reuses MeltelinAsm with its own driver string
 * and no power-type support, tags its side panel, and lets connection go ahead without a check.
 * MeltelinPILK76 shows a PILK76Control only while the current MeltelinAsm has a selected module
 * with the flag name. Its on/off toggle writes a code to that module and then sends the
 * configuration.
 */
using Brideno.Plugins.Meltelin;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class OilGisProm : MeltelinAsm
    {
        protected override string BaseDriver => "ASM мСГ 96 Нефть Газпром";
        public override bool SupurtPowerType => false;
        public override object GetSidePanelControl()
        {
            var ctrl = (Control)base.GetSidePanelControl();
            ctrl.Tag = "MeltelinAsm_Нефть Газпром";
            return ctrl;
        }
        /// <summary>
        /// Returns true without awaiting anything, so connection always proceeds.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> BeforeConnectToRegistrator(Registration.Planshet plt, PriborConfig cfg)
        {
            return true;
        }
    }
    public class MeltelinPILK76 : BasePlugin
    {
        string fFlag = "ПИЛК СГ (Газпром)";
        private PILK76Control CtrlPILK;

        /// <summary>
        /// Re-evaluated on every access, so each use looks up the currently selected module again;
        /// it is null when no MeltelinAsm is current or no selected module has this exact name.
        /// </summary>
        private MeltelinAsmItemParam GetParam => MeltelinAsm.CurrentMeltelinAsm?.SelecteModules().FirstOrDefault(a => a.Name == fFlag);
        public override object GetSidePanelControl()
        {
            if (GetParam != null)
            {
                // A new control is created and subscribed on each call where the module is found.
                CtrlPILK = new PILK76Control();
                CtrlPILK.ON_OFF_Clicked += on_off_Clicked;
                return CtrlPILK;
            }
            return base.GetSidePanelControl();
        }

        private void on_off_Clicked(object val, EventArgs e)
        {
            if (GetParam != null && val is bool flag)
            {
                // Off writes 0 and on writes 0xc0c0.
                GetParam.SetParamCode = flag == false ? 0 : 0xc0c0;
                MeltelinAsm.CurrentMeltelinAsm.SendAsmToVulcan(0);
            }
        }
    }
}
