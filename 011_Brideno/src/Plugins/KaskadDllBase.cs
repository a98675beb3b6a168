/*
 * Keeps one process-wide table of mnemonics keyed by tool address, which all plugins derived from
 * this base read and write. Each plugin looks up its own entry through its abstract ToolAdress.
 * When registration starts, the configuration gets a fresh, empty collection of request items.
 */
using System.Collections.Generic;
using System.Linq;
using Brideno.Plugins;
using Brideno.Registration;
using System.IO.Ports;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;

namespace Brideno.Plugins
{
    public abstract class KaskadDllBase : BasePlugin
    {
        /// <summary>
        /// Static, so it is shared by every plugin instance; plugins whose ToolAdress is the same
        /// overwrite each other's mnemonic.
        /// </summary>
        public static Dictionary<int, string> Mnems = new Dictionary<int, string>();
        public abstract int ToolAdress { get; }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
        }

        public static void SetMnem(int adr, string mnem)
        {
            if (Mnems.ContainsKey(adr))
                Mnems[adr] = mnem;
            else Mnems.Add(adr, mnem);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an address that has no entry, whereas the instance
        /// properties return "" instead.
        /// </summary>
        public static string GetMnem(int adr)
        {
            return Mnems[adr];
        }

        public string ReadedMnem
        {
            get
            {
                if (Mnems.ContainsKey(ToolAdress))
                    return Mnems[ToolAdress];
                else return "";
            }
        }

        public string Mnem
        {
            get
            {
                if (Mnems.ContainsKey(ToolAdress))
                    return Mnems[ToolAdress];
                else return "";
            }
            set
            {
                SetMnem(ToolAdress, value);
            }
        }

        public string ClsName
        {
            get
            {
                // First throws InvalidOperationException if the class has no
                // BDescriptionAttribute; the setter below ignores its value.
                return GetType().GetCustomAttributes(true).OfType<BDescriptionAttribute>().First().labels["cls"];
            }
            set
            {

            }
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            // Runs after the base step and replaces any existing collection object with an empty
            // one.
            cfg.CollectionObject = new KaskadIdRequestItems();
        }

        /// <summary>
        /// The setter writes only DeviceName, so after setting "X" the getter returns "X" plus a
        /// space and ClsName.
        /// </summary>
        public string ModuleName { get { return DeviceName + " " + ClsName; } set { DeviceName = value; } }
    }
}
