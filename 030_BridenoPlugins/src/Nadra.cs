using Brideno;
using Brideno.Registration;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Plugin that sets the recorder's board mask from the selected assembly
    /// and shows a voltage monitoring control in the side panel.
    /// </summary>
    public class Nadra : BasePlugin
    {
        /// <summary>
        /// Voltage monitoring control instance for real-time display
        /// </summary>
        static NadraVoltageControl v;

        /// <summary>
        /// The voltage channel's name is held by no file: it comes from the tool's config
        /// string ("v=..."), as the plug-ins beside it take theirs.
        /// </summary>
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("v"))
                Constants.V = ArgParams["v"];
        }

        /// <summary>
        /// Called after the assembly has been set for the planshet.
        /// Sends the board mask to the recorder.
        /// </summary>
        public override void AfterSetAsm(Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
            base.AfterSetAsm(plt, cfg, asm);
            checkFile();
        }

        /// <summary>
        /// Called when the registrator (device communication) is connected.
        /// Sends the board mask to the recorder.
        /// </summary>
        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            checkFile();
        }

        /// <summary>
        /// Reads the assembly file and sends a mask of the selected board addresses to the recorder.
        /// </summary>
        private void checkFile()
        {
            // Both hooks call this, so the mask is sent only once a connected VulcanRegistrator
            // and the setup file are both available.
            if (!Registrator.CurrentConnected) return;
            if (!(Registrator.Current is VulcanRegistrator r)) return;
            // The setup file sits beside the planshet file, named AssemblyFile plus ".xml".
            var f = Path.Combine(Path.GetDirectoryName(Planshet.FileName), Planshet.AssemblyFile)+".xml";
            if (!File.Exists(f)) return;
            var a = XmlSerrializedObject.FromFile<Asm>(f);
            // Bit 0 is always set, so an empty selection still sends mask 1.
            int mask = 1;
            // Only PltAsmEntry items add a bit; other selected entries are ignored.
            foreach (var node in a.Selected.Where(x => x is PltAsmEntry).Select(x => x as PltAsmEntry))
            {
                mask = mask | (1 << node.Adress);
            }
            // The ushort cast keeps only the low byte of the mask in the high byte, under a fixed
            // low byte of 5; addresses 2 and 3 give mask 13 and value 13*256+5 = 3333.
            r.PerformComand(new RegCommand(RegCommandType.SetPltMask, new decimal[] { (ushort)(mask * 256 + 5) }), null);
        }

        /// <summary>
        /// Creates the voltage monitoring control for display in the sidebar.
        /// </summary>
        public override object GetSidePanelControl()
        {
            // Each call replaces the static control, so only the newest one receives channel data.
            return v = new NadraVoltageControl();
        }

        /// <summary>
        /// Passes the calculated data to the voltage monitoring control.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (v != null) v.OnData(data, raw);
        }
    }

    /// <summary>
    /// Names NadraVoltageControl reads its data by.
    /// </summary>
    static class Constants
    {
        /// <summary>The channel holding the mains voltage in tenths of a volt (Nadra's "v=" argument).</summary>
        public static string V = "";
    }
}
