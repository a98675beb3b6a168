using System;
using System.Linq;
using Brideno.Registration;

namespace Brideno.Plugins
{
    // The fields and properties that AksAsm's pieces (AksAsm.cs, AksAsm.*.cs) use and that no
    // piece declares, written once from their uses.
    public partial class AksAsm : BasePlugin
    {
        /// <summary>Answer id of the last accepted reply (RegDataReceived); starts at int.MaxValue.</summary>
        int lastAnswerId;
        /// <summary>Set by SendCmd: a command was sent, so a repeated answer id carries no new data.</summary>
        bool cmdSent;
        /// <summary>First word of the last command sent; its echo is dropped once.</summary>
        int lastCmdWord;

        /// <summary>
        /// Reads the module table from the last reply: AsmTable is rebuilt from the headers found in it.
        /// </summary>
        public void ReadAsm()
        {
            if (regData == null)
                return;
            AsmTable = CreateAsmItems(regData.DataA);
        }

        /// <summary>
        /// Sends a command line to the recorder (as the device's command text) and waits until the
        /// recorder has taken it; nothing is sent when no recorder is connected.
        /// </summary>
        void WriteCmdWait(string line)
        {
            Registrator.SendRegComand(new RegCommand(line));
            RegPlgAks.WaitRespone();
        }

        /// <summary>The planshet assembly entry of the module at the given header address, or null.</summary>
        PltAsmEntry AsmEntry(int adr, bool weightOn)
        {
            Asm asm = Planshet == null ? null : GetAsm(Planshet);
            if (asm == null)
                return null;
            return asm.Available.OfType<PltAsmEntry>().FirstOrDefault(e => e.Adress == adr);
        }

        public partial class AksAsmItem
        {
            int _WordCount;
            int _Adress;
            int _Cycle;
            int _SN;
            decimal _Len;
            decimal _Diam;
            decimal _Weight;
            string _ShortName;
            bool _NoClb;
            string _DataProcString;
            bool _HasSourceAct;
            bool _NeedSetCycle;

            public string Name { get; set; }
            public int UpperAddress { get; set; }
            public int MinCellLen { get; set; }
            public bool Invert { get; set; }
            public string SigProcAssign { get; set; }
            public bool UsePol { get; set; }
            public string NumStab { get; set; }

            public enum ItemStatus { Ready, Disabled }
            public ItemStatus Status { get { return IsDisabled ? ItemStatus.Disabled : ItemStatus.Ready; } }

            /// <summary>The module number: its header address.</summary>
            public int GetNum()
            {
                return Adress;
            }

            /// <summary>Index of a calibration variant among the planshet's variable instruments.</summary>
            public int GetVariantIndex(string variant)
            {
                return Array.IndexOf(Plt.GetVariblePribors(), variant);
            }
        }
    }

    /// <summary>The sub-commands of an AKS module command line (ReadClbRecord: read a record).</summary>
    public enum AKC_SUBCMD
    {
        Read
    }

    /// <summary>The AKS recorder plug-ins' shared waits.</summary>
    public static class RegPlgAks
    {
        /// <summary>
        /// Lets the program handle what is pending (the recorder's frames reach the plug-ins on the
        /// UI thread), so a reply can arrive while a command waits for it.
        /// </summary>
        public static void WaitRespone()
        {
            if (GlobalUI.UI != null)
                GlobalUI.UI.DoEvents();
        }
    }
}
