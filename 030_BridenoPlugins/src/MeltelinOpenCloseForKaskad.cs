/*
 * Open/close control for one module of the active KaskadAsmUniversal plugin. Command codes are the
 * module's request code plus fixed offsets. States come from channels named after the mnemonic
 * given by the mnem argument.
 */
using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class MeltelinOpenCloseForKaskad : KaskadOpenClose
    {
        /// <summary>
        /// Empty by default, which yields keys like k__st_r that match only channels named that
        /// way.
        /// </summary>
        public string Mnem { get; set; } = "";

        protected override bool PermanentCmd => true;


        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("mnem"))
            {
                Mnem = ArgParams["mnem"].Trim();
            }
        }

        /// <summary>
        /// Returns 0 when the module is not found, so the codes fall back to the bare offsets. With
        /// request code 1000, the open, close and cancel codes are 1221, 1238 and 1204.
        /// </summary>
        private int ToolAdr
        {
            get
            {
                KaskadAsmUniversalItemParam module = KaskadAsmUniversal.ActivePlugin.GetModule(ModuleName);
                if (module != null)
                {
                    return module.RequestCode;
                }
                return 0;
            }
        }

        public override int OpenCode => ToolAdr + 221;

        public override int CloseCode => ToolAdr + 238;

        public override int CancelCode => ToolAdr + 204;

        /// <summary>
        /// A missing channel or a code outside 0 to 3 gives X; 1 means Close and 2 means Open.
        /// </summary>
        public override KaskadLevState GetLevState(RegistredData data)
        {
            string key = "k_" + Mnem + "_st_r";
            if (data.Chanels.ContainsKey(key))
            {
                switch ((int)data.Chanels[key])
                {
                    case 0:
                        return KaskadLevState.X;
                    case 2:
                        return KaskadLevState.Open;
                    case 1:
                        return KaskadLevState.Close;
                    case 3:
                        return KaskadLevState.Intermidiate;
                }
            }
            return KaskadLevState.X;
        }

        /// <summary>
        /// Uses the same coding as the lever state: 1 is Closing, 2 is Opening, 3 is OFF, and
        /// anything else is X.
        /// </summary>
        public override KaskadMotorState GetMotorState(RegistredData data)
        {
            string key = "k_" + Mnem + "_st_motor";
            if (data.Chanels.ContainsKey(key))
            {
                switch ((int)data.Chanels[key])
                {
                    case 0:
                        return KaskadMotorState.X;
                    case 2:
                        return KaskadMotorState.Opening;
                    case 1:
                        return KaskadMotorState.Closing;
                    case 3:
                        return KaskadMotorState.OFF;
                }
            }
            return KaskadMotorState.X;
        }

        /// <summary>
        /// A missing channel means no error. Otherwise, any value that truncates to a nonzero int
        /// means an error, so 0.5 does not.
        /// </summary>
        public override bool ISErr(RegistredData data)
        {
            string key = "k_" + Mnem + "_err";
            if (data.Chanels.ContainsKey(key))
            {
                return (int)data.Chanels[key] != 0;
            }
            return false;
        }
    }
}
