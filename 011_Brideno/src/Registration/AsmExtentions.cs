/*
 * Builds the ordered list of auto-detect entries for a registration from a word array read off the
 * bus. The list may start with one entry for a configured planshet whose name begins with a
 * localized prefix. One entry then follows for each bus record. Each entry takes its type from the
 * matched planshet's name and its start offsets from the running total of the word counts before
 * it. When several planshets share a bus address, the user picks one in a dialog, and that choice
 * is saved at the front of the asm list.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Brideno.Registration
{
     

    public abstract class AsmExtentions
    {

        public static Lannolix2AutoTablesData GetAsmAutoDetectEntries(ushort[] data,Asm asm, int mtVersion, int mtFrameSize)
        {
            Lannolix2AutoTablesData rtn = new Lannolix2AutoTablesData();

            int startWord = 0;
            int realStartWord = 0;

            // Entry 0 always gets the arguments (0, 32, true); its two word counts seed both
            // running offsets.
            AsmEntry mt = asm.Available.FirstOrDefault(a => a is PltAsmEntry && (a as PltAsmEntry).Planshet.Name.ToUpper().StartsWith(Localizer.GetString(165656)));
            if (mt != null)
            {
                rtn.Add((AsmAutoDetectEntry)new MtAsmAutoEntry(0, 32, true, mt as PltAsmEntry));
                startWord = rtn[0].WordCount;
                realStartWord = rtn[0].RealWordCount;
            }

            // Each bus entry spans two words, from word 17 on: low byte of the first is the
            // address, its high byte the status, the second the data length. A last word without
            // its pair is not read.
            for (int i = 17; i + 1 < data.Length; i += 2)
            {
                int adr = data[i] & 0xFF;
                int kln = data[i] >> 8;
                int len = data[i + 1];

                // A zero address ends the scan, and any later words are ignored.
                if (adr == 0)
                    break;

                var entries = asm.Available.Where(a => a is PltAsmEntry).Select(a => a as PltAsmEntry).Where(a => a.Adress == adr).ToList();

                PltAsmEntry rtk = null;
                // With no match, rtk stays null and a plain entry is created with a null PltEntry.
                if (entries.Count == 1)
                    rtk = entries[0];
                else if (entries.Count > 1)
                {
                    var arr = entries.ToArray();
                    OneItemSelectDlg dlg = new OneItemSelectDlg(arr);
                    dlg.Text = @"Несколько планшетов с адресом шины = " + adr.ToString();
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        rtk = dlg.SelectedItem as PltAsmEntry;
                        // Moving the choice to the front and saving means later FirstOrDefault
                        // lookups find it first. Cancelling instead falls back to the first match
                        // and saves nothing.
                        asm.Available.Remove(rtk);
                        asm.Available.Insert(0, rtk);
                        asm.Save();
                    }
                    else
                        rtk = arr[0];
                }

                string s = rtk != null ? rtk.Planshet.Name.ToUpper() : null;

                AsmAutoDetectEntry entry;
                // Only the planshet name is uppercased, so a localized string matches only if it
                // equals that uppercase name exactly.
                if (rtk != null && s == Localizer.GetString(103718))
                {
                    entry = new GksAsmAutoEntry();
                }
                else if (rtk != null && s == Localizer.GetString(103742))
                {
                    MakAsmAutoEntry mak = new MakAsmAutoEntry();
                    mak.FullFrameSize = mtFrameSize;
                    entry = mak;
                }
                else if (rtk != null && s == Localizer.GetString(103762))
                {
                    entry = new GGKLPAsmAutoEntry();
                }
                else if (rtk != null && s == Localizer.GetString(103790))
                {
                    entry = new CombiGKSAsmAutoEntry();
                }
                else
                {
                    entry = new AsmAutoDetectEntry();
                }

                entry.Adress = adr;
                entry.DataLength = len;
                // ReceiveOK is true only when the record's high byte equals 160.
                entry.ReceiveOK = (kln == 160);
                entry.PltEntry = rtk;
                entry.RealStartWord = realStartWord;
                entry.StartWord = startWord;
                // Offsets are cumulative: if entry 0 has WordCount 32 and this entry 10, this
                // entry starts at 32 and the next at 42; real counts add up separately.
                startWord += entry.WordCount;
                realStartWord += entry.RealWordCount;
                // Runs after the offsets are assigned and before the entry is added.
                entry.PreparePltEntry(mtVersion);
                rtn.Add(entry);
            }

            return rtn;
       }
    }
}
