/*
 * Reads an assembly description stored as XML beside a planshet file and applies it to the
 * registrator and the device configuration. The same two steps run after an assembly is set and
 * when the registrator connects. First a channel-selection command built from the selected entries
 * is sent, followed by a timing command. Then the configuration's channel list is rebuilt with
 * each entry's channels shifted into its own block of 32, acoustic and spectrum start channels are
 * shifted the same way, and the configuration is saved.
 */
using Brideno.Registration;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Brideno.Plugins
{
    public class CaltevexAsm : Brideno.BasePlugin
    {
        /// <summary>
        /// Returns null when the XML file is missing or the planshet is not an assembly, and both
        /// dispatch methods then do nothing.
        /// </summary>
        Asm GetAsmFromPlanshet(Planshet a)
        {
            var asmPath = Path.GetDirectoryName(a.FileName);
            string path = Path.Combine(asmPath, a.AssemblyFile + ".xml");

            if (File.Exists(path) && a.IsAssembly)
            {
                return XmlSerrializedObject.FromFile<Asm>(path);
            }
            return null;
        }



        public override void AfterSetAsm(Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
            Dispatch_Planshet(plt);
            Dispatch_Parameters(plt, cfg);
        }


        public override void RegistratorConnected()
        {
            Dispatch_Planshet(Planshet);
            Dispatch_Parameters(Planshet, PriborConfig);
        }


        void Dispatch_Planshet(Planshet a)
        {
            var asm = GetAsmFromPlanshet(a);
            if (asm != null)
            {
                // The command grows as "=address|" per selected PltAsmEntry and ends with "N", so
                // addresses 1 and 2 give "WRCMS=1|=2|N".
                string cmd = "WRCMS";
                // Starts at 250 and is raised to the largest "Period" parameter, which defaults to
                // 250.
                int delay = 250;
                foreach (PltAsmEntry entry in asm.Selected.Where(i => i is PltAsmEntry))
                {
                    int period = entry.GetIntParam("Period", 250);
                    if (delay < period)
                        delay = period;
                    cmd += $"={entry.Adress}|";
                }
                cmd += "N";

                Registrator.SendRegComand(new RegCommand(cmd),this);
                // Blocks the calling thread for 200 ms between the selection command and the
                // timing command.
                System.Threading.Thread.Sleep(200);
                TaktPodg(delay);
            }
        }

        void TaktPodg(int taktPodg)
        {
            // The number is appended with no separator, so 300 gives "WRJPOS300".
            Registrator.SendRegComand(new RegCommand("WRJPOS" + taktPodg), this);
        }

        void Dispatch_Parameters(Planshet a, PriborConfig cfg)
        {
            var asm = GetAsmFromPlanshet(Planshet);
            if (asm != null)
            {
                // Channel offset for the current entry, raised by 32 after each one: the first
                // entry adds 0, the second 32, the third 64.
                int delay = 0;
                int cicle = 0;

                int MinPeriod = 250;
                ChanelInfoCollection ii = new ChanelInfoCollection();
 
                foreach (PltAsmEntry entry in asm.Selected.Where(i=> i is PltAsmEntry))
                {
                    // Adds 250 per entry, so three entries give 750, which is later raised to
                    // MinPeriod if that is larger.
                    cicle += 250;
                    var c = entry.Planshet.Channels.CloneXml() as ChanelInfoCollection;
                    string id = "";
                    int channel = 0;
                    foreach (ChanelInfo cInfo in c)
                    {
                        id = cInfo.ChanelSource;
                        // A source is split into a two-character prefix and a numeric rest, so
                        // "XY5" with offset 32 becomes "XY37". Sources of two characters or fewer,
                        // or with a non-numeric rest, keep their value.
                        if (id.Length > 2)
                        {
                            var s = id.Substring(0, 2);
                            if (int.TryParse(id.Substring(2, id.Length - 2), out channel))
                            {
                                cInfo.ChanelSource = s + (channel + delay);

                            }
                        }
                    }
                    ii.AddRange(c);

                    int period = entry.GetIntParam("Period", 250);
                    if (MinPeriod < period)
                        MinPeriod = period;

                    foreach (var v in entry.Planshet.Acoustics)
                    {
                        // Acoustics in the target planshet are matched by name, and the first
                        // match wins. Names that have no match are skipped.
                        var prefix = a.Acoustics.FirstOrDefault(x => x.Name == v.Name);
                        if (prefix != null)
                        {
                            prefix.WaveStartChannel = v.WaveStartChannel + delay;
                        }
                    }

                    foreach (var s in entry.Planshet.Spectrs)
                    {
                        var sp = a.Spectrs.FirstOrDefault(x => x.Name == s.Name);
                        if (sp != null)
                        {
                            sp.SpectrStart = s.SpectrStart + delay;
                        }
                    }
                    delay += 32;
                }
                if (cicle < MinPeriod)
                    cicle = MinPeriod;
                cfg.DeviceCicle = cicle;

                // The existing channel list is replaced completely by the renumbered channels of
                // every entry before saving.
                cfg.Chanels.Clear();
                cfg.Chanels.AddRange(ii);

                cfg.Save();
            }
        }
    }
}
