/*
 * Finds, among the current assembly's selected modules, the item whose name starts with a fixed
 * prefix, and uses it to guard the motor during measurement. IsCallocPoint records whether such an
 * item exists and is refreshed on connect, on assembly change and on activation. While it is set,
 * each channel calculation compares the shared "err" channel with the item's own error channel and
 * can stop the motor. After that check, results are forwarded to the side panel once it has been
 * created.
 */
using Brideno.Plugins;
using System;
using System.Linq;
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MeltelinGGKLP:BasePlugin
    {

        MeltelinAsmItemParam vMeltelinAsmItemParam;
        static MeltelinGGKLPControl _MeltelinGGKLPControl = null;
        string sParamItemStartName;

        MeltelinAsmItemParam ItemParam{get{
            // Re-queried on every access; yields null when there is no current assembly or no
            // selected module name starts with the prefix.
            return MeltelinAsm.CurrentMeltelinAsm?.SelecteModules().FirstOrDefault(a => a.Name.StartsWith(sParamItemStartName));
        }}

        bool IsCallocPoint = false;

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            IsCallocPoint = ItemParam != null;
        }

        public override void AfterSetAsm(Registration.Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
            base.AfterSetAsm(plt, cfg, asm);
            IsCallocPoint = ItemParam != null;
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            vMeltelinAsmItemParam = ItemParam;
            IsCallocPoint = vMeltelinAsmItemParam!=null;
        }

        MeltelinAsmItemParam curItemParam
        {
            get {
                // Replaces the cached item when it is null or no longer in the current assembly's
                // item list; with no current assembly the cached value is returned unchanged.
                if (MeltelinAsm.CurrentMeltelinAsm != null && (vMeltelinAsmItemParam == null || !((MeltelinParams)MeltelinAsm.CurrentMeltelinAsm.MeltelinParams).AsmItemParams.Items.Contains(vMeltelinAsmItemParam)))
                    vMeltelinAsmItemParam = ItemParam;
                return vMeltelinAsmItemParam;
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!IsCallocPoint)return;
            base.ChannelsCalculated(data, raw);
            var item = curItemParam;
            if (item != null && data.Chanels.ContainsKey("err") && data.Chanels.ContainsKey(item.ErrChanel))
            {
                double err = data.Chanels["err"];
                // Trips only when the item channel reads exactly 0 and err exceeds 400; err 401
                // stops the motor, err 400 does not.
                if (data.Chanels[item.ErrChanel] == 0 && err > 400)
                {
                    if (curItemParam != null)
                    {
                        curItemParam.StopMotor();
                        MeltelinAsm.CurrentMeltelinAsm.SendAsmToVulcan(0);
                        curItemParam.ResetOpenClose();
                    }
                }
            }

            // The panel field is static and set only by GetSidePanelControl, so data is dropped
            // until a panel exists.
            var panel = _MeltelinGGKLPControl;
            if (panel != null)
                panel.SetData(data);
        }

        public override object GetSidePanelControl()
        {
            // Each call builds a new panel and replaces the shared reference.
            if(ItemParam!=null)
                return _MeltelinGGKLPControl = new MeltelinGGKLPControl(sParamItemStartName);
            return base.GetSidePanelControl();
        }

        public MeltelinGGKLP()
        {
            sParamItemStartName = "Калибратор точ.положений";

        }

    }

}
