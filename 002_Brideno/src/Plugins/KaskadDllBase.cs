/*
 * Base for plugins that look up tool mnemonics by tool address in a static table shared by all
 * plugin instances. SetMnem records a mnemonic, on the Linux runtime first forwarding it to the
 * proxy service and ignoring any failure there. When registration starts, each plugin looks up the
 * entry for its own ToolAdress and, if one exists, takes it as Mnem and derives ClsName from it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brideno.Plugins
{
    public abstract class KaskadDllBase : BasePlugin
    {
        public static Dictionary<int, string> Mnems = new Dictionary<int, string>();
        public string ModuleName { get; set; } = "";
        /// <summary>
        /// Besides the base activation, takes the trimmed "name" argument as ModuleName; without
        /// that argument ModuleName keeps its current value, initially empty.
        /// </summary>
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("name"))
            {
                ModuleName = ArgParams["name"].Trim();
            }
        }
        public abstract int ToolAdress
        {
            get;
        }

        public static async Task SetMnem(int adr, string mnem)
        {
            if (RegPaths.IsLinuxRuntime)
            {
                try
                {
                    await ProxyPluginConnectionService.SetKaskadMenm(adr, mnem);
                }
                catch
                { }
            }
            // The local table is updated even when forwarding failed, and a later call for the
            // same address overwrites the earlier mnemonic.
            if (Mnems.ContainsKey(adr))
            {
                Mnems[adr] = mnem;
            }
            else
            {
                Mnems.Add(adr, mnem);
            }
        }
        public static string GetMnem(int adr)
        {
            if (Mnems.ContainsKey(adr))
            {
                return Mnems[adr];
            }
            return null;
        }
        public string ReadedMnem
        {
            get
            {
                return GetMnem(ToolAdress);
            }
        }
        public string Mnem { get; set; }
        public string ClsName { get; set; }
        /// <summary>
        /// With no mnemonic recorded for ToolAdress, Mnem and ClsName keep their previous values;
        /// otherwise a mnemonic X gives ClsName "X.cls".
        /// </summary>
        public override void StartRegistring()
        {
            base.StartRegistring();
            if (ReadedMnem != null)
            {
                ClsName = ReadedMnem + ".cls";
                Mnem = ReadedMnem;
            }
        }
        public override bool NeedProxy
        {
            get
            {
                return true;
            }
        }
    }
}
