using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public abstract class KaskadOpenClose : BasePlugin
    {
        protected bool MotorOnOffWorking;
        protected bool Opening;
        protected bool Closing;
        
        /// <summary>
        /// Sends the code as a one-time command with the Kaskad assembly table; without an active
        /// Kaskad assembly plug-in nothing is sent.
        /// </summary>
        public static void SendCmd(int cmd)
        {
            KaskadAsmGlobal.Kaskad?.SendCmd((ushort)cmd);
        }
        
        public virtual string ModuleName
        {
            get
            {
                return "GDK";
            }
        }

        /// <summary>
        /// Static and keyed by ModuleName, so every plugin instance with the same module name
        /// shares one panel control, created by the first instance that asks for it.
        /// </summary>
        private static  Dictionary<string, KaskadOpenCloseControl> ModuleControls = new Dictionary<string, KaskadOpenCloseControl>();
        
        /// <summary>
        /// Returns the module's shared panel control, which GetControl also builds on Activate.
        /// </summary>
        public override object GetSidePanelControl()
        {
            return GetControl();
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            GetControl();
        }
        
        private KaskadOpenCloseControl GetControl()
        {
            KaskadOpenCloseControl ctl ;
            string name = this.ModuleName;

            if (!ModuleControls.ContainsKey(name)) {
                ctl = new KaskadOpenCloseControl(this);
                ModuleControls[name] = ctl;
            }
            else 
                ctl = ModuleControls[name];

            return ctl;
        }
        
        /// <summary>
        /// Stops an open or close once the level state reports its end position. Code 2 ends a
        /// close and code 1 ends an open. Each finished
        /// move sends 0x00 once, because the flags are cleared first.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // ISKZ is evaluated twice here, once as the gate and once as the value passed to the
            // panel.
            if (ISKZ(data)) {
                KaskadLevState levState = GetLevState(data);
                GetControl().SetSate(levState, GetMotorState(data), ISKZ(data), ISErr(data));
                switch ((int)levState)
                {
                    case 2:
                        if (Closing) {
                            Opening = false;
                            Closing = false;
                            SendCmd(CancelCode);
                        }
                    break;
                    case 1:
                        if (Opening) {
                            Opening = false;
                            Closing = false;
                            SendCmd(0x00);
                        }
                    break;
                }
            }
        }
        
        public abstract KaskadLevState GetLevState(RegistredData data);
        public virtual KaskadMotorState GetMotorState(RegistredData data) { return KaskadMotorState.NoState; }
        public abstract bool ISErr(RegistredData data);
        public virtual bool ISKZ(RegistredData data) { return true; }

        public abstract int OpenCode { get; }
        public abstract int CloseCode { get; }
        public virtual int CancelCode { get { return 0x00; } }

        /// <summary>
        /// When true, commands go straight to the output channel and the Opening/Closing flags are
        /// tracked. When false, a one-time command goes to the module through the Kaskad assembly plug-in and the flags stay
        /// unchanged, so ChannelsCalculated never auto-stops.
        /// </summary>
        protected virtual bool PermanentCmd { get { return true; } }
        
        public virtual void DoOpen()
        {
            try {
                MotorOnOffWorking = false;
                if (PermanentCmd) {
                    SendCmd(OpenCode);
                    Opening = true;
                    Closing = false;
                    return;
                }
                // Narrowed to ushort for the one-time parameter; codes above 0xFFFF would lose
                // their high bits.
                ushort oneTimeCmd = (ushort)OpenCode;
                KaskadAsmUniversal.ActivePlugin?.ChangeModuleCmd(ModuleName, oneTimeCmd, null);
            }
            finally {
                // Runs even when SendCmd throws, so the panel is re-enabled whether or not the
                // command reached the device.
                GetControl().Enabled = true;
            }
        }

        protected void ChangeModuleCmd(string name, int cmd, string additionalCmdPrm)
        {
            ushort oneTimeCmd = (ushort)cmd;
            KaskadAsmUniversal.ActivePlugin?.ChangeModuleCmd(name, oneTimeCmd, additionalCmdPrm);
        }
        
        public virtual void DoClose()
        {
            try {
                MotorOnOffWorking = false;
                if (PermanentCmd) {
                    SendCmd(CloseCode);
                    Opening = false;
                    Closing = true;
                    return;
                }
                ushort oneTimeCmd = (ushort)CloseCode;
                KaskadAsmUniversal.ActivePlugin?.ChangeModuleCmd(ModuleName, oneTimeCmd, null);
            }
            finally {
                GetControl().Enabled = true;
            }
        }
        
        public virtual void DoCancel()
        {
            try {
                MotorOnOffWorking = false;
                if (PermanentCmd) {
                    SendCmd(0x00);
                    // Clearing both flags keeps ChannelsCalculated from sending a second stop.
                    Opening = Closing = false;
                    return;
                }
                ushort oneTimeCmd = (ushort)CancelCode;
                KaskadAsmUniversal.ActivePlugin?.ChangeModuleCmd(ModuleName, oneTimeCmd, null);
            }
            finally {
                GetControl().Enabled = true;
            }
        }

        protected KaskadOpenClose()
        {
        }
    }
}
