using Brideno.Dialogs;
using Brideno.Registration;
using Brideno.WinForms;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    using Spectr = Brideno.Registration.Spectr;
    public partial class AksAsm : BasePlugin
    {
        /// <summary>
        /// Returns the first matching entry whose used flag equals the argument, or null when there
        /// is no Asm or no match.
        /// </summary>
        PltAsmEntry GetChannelAsm(int module, bool used)
        {
#if ORIGINAL_API
            Asm asm = PanelHolder.Current.GetWorkPanel<Planshet>().GetAsm();

            if (asm == null)
            {
                return null;
            }

            foreach (PltAsmEntry tek in asm.Available.Where(ch => ch.SignalCategory == "Дефектоскопия")
                .Select(x => x as PltAsmEntry))
            {
                if (tek.ParentModule != module)
                {
                    continue;
                }
                bool isUsed = tek.GetIntParam(Param.UsedInPassport, 0) == 1;
                if (used != isUsed)
                {
                    continue;
                }
                return tek;
            }
#endif

            return null;
        }

        public void DisableModule()
        {
            if (AsmTable == null)
                return;

            // Only offered when more than one module is in the table.
            if (AsmTable.Length <= 1)
                return;

            AksAsmItem[] arr = AsmTable.Where(x => x.Status == AksAsmItem.ItemStatus.Ready).ToArray();

            var dlg = new OneItemSelectDlg(arr);
            dlg.Text = Language.Current[20011];

            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            if (dlg.SelectedItem is AksAsmItem s)
            {
                // The low byte carries the module index, so module 3 sends 0xFF03.
                SendCmd(new int[] { 0x300, 0, 1, 0xff00 | s.Adress });
                s.IsDisabled = true;
            }
        }

        public override void BeforeGetSerialNumbers()
        {
            Current = this;
        }

#if ORIGINAL_API
        private static string AsmTablePath
            => Path.Combine(Path.Combine(PathHelper.Exe, "Config"), AsmTableFileName);
#endif

        public static void PreparePlanshet(Planshet plt, string mnem, string name, int startCh, int maxTrack)
        {
#if ORIGINAL_API
            string trackMnem = name;
            string[] curveNames = plt.GetCurveNames();

            if (curveNames.Length != 0)
            {
                trackMnem = curveNames[0];
            }

            // Without a template file the planshet is left unchanged.
            if (!File.Exists(PathHelper.Template))
            {
                return;
            }

            Planshet tplt = Planshet.FromFile(PathHelper.Template);
            // Set before the curves are copied, so every curve with a positive MaxTrack gets maxTrack.
            plt.Options.MaxTrack = maxTrack;
            var dict = new Dictionary<string, string>();

            foreach (ChanelInfo ci in tplt.Channels)
            {
                string oldMnem = ci.Mnemonic;
                // Throws if a template mnemonic is shorter than two characters.
                ci.Mnemonic = ci.Mnemonic.Insert(2, mnem + "");
                // Duplicate template mnemonics make Add throw.
                dict.Add(oldMnem, ci.Mnemonic);
                ci.ShiftChannelSource(startCh, 10 * 1000);
            }

            foreach (LineCurve crv in tplt.LineCurves)
            {
                crv.CurveTrack = trackMnem;
                crv.Name = crv.Mnemonic.Insert(0, name + " ");
                crv.Mnemonic = crv.Mnemonic.Insert(0, mnem);

                if (crv.MaxTrack > 0)
                {
                    crv.MaxTrack = plt.Options.MaxTrack;
                }

                foreach (string key in dict.Keys)
                {
                    // The whole expression is lowercased, even where no key matches.
                    crv.Expression = crv.Expression.ToLower().Replace("#" + key.ToLower() + "#", "#"
                        + dict[key].ToLower() + "#");
                }
            }

            plt.RealMaximumTrack = startCh + TekChannelsSize;
            plt.Curves.AddRange(tplt.Curves);
            plt.Channels.AddRange(tplt.Channels);
            plt.Roads.Clear();
#endif
        }

        public static void ShiftAll(Planshet plt, int shift)
        {
            foreach (ChanelInfo ci in plt.Channels)
            {
                ci.ShiftChannelSource(shift, 15000);
            }
            foreach (Spectr spectr in plt.Spectrs)
            {
                spectr.SpectrStart += shift;
            }
            foreach (Acoustic ac in plt.Acoustics)
            {
                ac.WaveStartChannel += shift;
            }
        }

        public static Dictionary<int, int> GetItemAdresses(ushort[] d)
        {
            var result = new Dictionary<int, int>();
            // Offset 1 so that FindMarker can always read the word before each candidate.
            int off = 1;

            while (true)
            {
                off = FindMarker(d, off);

                // A record needs at least three words after the marker; a shorter tail ends the
                // scan.
                if (off == -1 || d.Length < off + 3)
                {
                    break;
                }

                // Bits 10 to 15 of the first word after the marker give the record number, 0 to
                // 63; for example 0x0C00 gives 3.
                int recordNumber = (d[off] >> 10) & 0x3f;

                // Only the first offset of a repeated record number is kept.
                if (!result.ContainsKey(recordNumber))
                {
                    result.Add(recordNumber, off);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the index just past a marker that is preceded by 0x6ae, or -1 if none. The start
        /// index must be at least 1, because the previous word is read.
        /// </summary>
        public static int FindMarker(ushort[] d, int start)
        {
            int i;
            const ushort MARKER = 0xD63B;

            for (i = start; i < d.Length; i++)
            {
                if (d[i] == MARKER)
                {
                    if (d[i - 1] == 0x6ae)
                    {
                        break;
                    }
                }
            }

            if (i >= d.Length)
            {
                return -1;
            }

            return i + 1;
        }
    }
}
