using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AksAsm : BasePlugin
    {
        public AksAsm()
        {
            timer1 = new Timer();
            config = new AksAsmConfig();
            lastAnswerId = int.MaxValue;
        }

        private AksAsmItem[] CreateAsmItems(ushort[] data)
        {
            List<AksAsmItem> items = new List<AksAsmItem>();
            var itemAdresses = GetItemAdresses(data);
            foreach (var adr in itemAdresses.Keys)
            {
                int headerStartCh = itemAdresses[adr];
                // Each header is read at fixed offsets from its start word (+2, +3, +17), so data
                // must hold at least 18 words past every start.
                int wordCount = data[headerStartCh + 2];
                // Only bit 15 of the header word is tested; (value >> 15) == 1 holds for
                // 0x8000..0xFFFF, so any word of 32768 or more sets weightOn.
                bool weightOn = (data[headerStartCh + 3] >> 15) == 1; // "старший бит количества слов - признак не нормы"
                int upperAddress = data[headerStartCh + 17];
                var tmpAsmEntry = AsmEntry(adr, weightOn);
                if (tmpAsmEntry == null)
                    continue;//вычисления будут на стороне АРМ-А (секция с dll не подгружалась)

                string mnem = tmpAsmEntry.GetStringParam("Mnem", "");
                string sigProcAssign = tmpAsmEntry.GetStringParam("SigProcAssignment", "").Trim();
                int minCellLen = tmpAsmEntry.GetIntParam("MinCellLen", 100);
                bool usePol = tmpAsmEntry.GetIntParam("CalcByACPol", 0) == 1;
                string numStab = tmpAsmEntry.GetStringParam("NumStab", "");
                bool invert = tmpAsmEntry.GetIntParam("Invert", 0) == 1;
                Registration.Planshet Planshet = tmpAsmEntry.Planshet;

#if ORIGINAL_API
                if (Planshet != null)
                {
                    // Max throws on an empty sequence, so an attached planshet needs at least one
                    // curve.
                    int maxCurve = tmpAsmEntry.Planshet.Curves.Max(c => c.Curve);
                    // MinCellLen is passed reduced by one, so the default of 100 arrives as 99.
                    Planshet.SetCurveParams(mnem, sigProcAssign, minCellLen - 1, maxCurve);
                }
#endif

                AksAsmItem asmItem = new AksAsmItem() { UpperAddress = upperAddress, Name = tmpAsmEntry.GetName(), Adress = adr, Plt = Planshet, WordCount = wordCount, StartCh = headerStartCh, MinCellLen = minCellLen, Invert = invert, Mnem = mnem, SigProcAssign = sigProcAssign, UsePol = usePol };
                asmItem.NumStab = numStab;

                AksAsmItem lastItem = null;
                if (AsmTable != null)
                    lastItem = AsmTable.FirstOrDefault(i => i.Adress == asmItem.Adress);
                // The upper adapter is carried over from the previous table only when the upper
                // address in the new header, compared as text, is unchanged.
#if ORIGINAL_API
                if (lastItem != null && lastItem.UpperAdapter != null && lastItem.UpperAdapter.Address == upperAddress.ToString())
                    asmItem.UpperAdapter = lastItem.UpperAdapter;
#endif

                asmItem.Len = tmpAsmEntry.Length;
                asmItem.Weight = ((Brideno.Registration.AsmEntry)tmpAsmEntry).Weight;
#if ORIGINAL_API
                asmItem.Polarity = tmpAsmEntry.Polarity;
#endif

                if (config.LastAsm != null)
                {
                    var lastAsmItem = config.LastAsm.FirstOrDefault(i => i.Adress == asmItem.Adress);
                    if (lastAsmItem != null)
                    {
                        // A clone is taken so that editing the new item's adapter list does not
                        // change the saved config entry.
                        asmItem.UpperAdapters = (lastAsmItem.CloneXml() as AksAsmItem).UpperAdapters;
                    }
                }
                items.Add(asmItem);
            }

            return items.ToArray();
        }

        public override void StartRecord()
        {
            // Command 0x37d, 0, 1 followed by 1 starts recording; StopRecord sends the same words
            // ending in 0.
            SendCmd(0x37d, 0, 1, 1);
            Recording = true;
            if (CB != null)
                CB.SetRecording(true);
        }

        public override void StopRecord()
        {
            SendCmd(0x37d, 0, 1, 0);
            Recording = false;
            if (CB != null)
                CB.SetRecording(false);
        }

        public void EnableAll()
        {
            Current.SendCmd(0x80, 0);
            // AsmTable is not checked for null here, unlike in the other methods.
            foreach (var item in AsmTable)
            {
                item.IsDisabled = false;
            }
        }

        public void SendCmd(params int[] words)
        {
            string str = "";
            var packet = words;
            for (int i = 0; i < packet.Length; i++)
            {
                int w = packet[i];
                // Each word is written as "0x" plus at least two hex digits and a space; 0x37d
                // gives "0x37D ", so the string ends with a trailing space.
                str = string.Concat(str, "0x", w.ToString("X2"), " ");
            }
            SendRevcmd(str);
            cmdSent = true;
            if (words.Length > 0)
                this.lastCmdWord = words[0];
        }

        private void SendRevcmd(string str)
        {
            // Commands are dropped silently when the recorder is not running or is not a
            // VulcanRegistrator, yet the flag and the last command word below are still set.
            if (!Registrator.CurrentConnected)
                return;
            var reg = Registrator.Current as VulcanRegistrator;
            if (reg == null)
                return;
            reg.PerformComand(new RegCommand("RevCmd " + str), null);
        }

        public override void AfterWriteInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.AfterWriteInterval(fileName, info, session);

            fileName = fileName + ".asm";
            fileName = Utils.LimitFileNameLen(fileName);
            if (AsmTable != null)
            {
                var str = "";
                foreach (var item in AsmTable)
                    str = str + item.ToText();
                // Code page 1251 is used so that Cyrillic module names are written as single
                // bytes.
                File.WriteAllText(fileName, str, Encoding.GetEncoding(1251));
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);

            if (CB != null && AsmTable != null && AsmTable.Length > 0)
            {
                string channelName = AsmTable[0].Adress + "Num";
                string stabType = channelName + ".StabType";
                if (data.Chanels.ContainsKey(channelName) && data.Chanels.ContainsKey(stabType))
                {
                    int stabTypeValue = (int)data.Chanels[stabType];
                    double stabNum = data.Chanels[channelName];
                    if (!double.IsNaN(stabNum))
                        CB.SetState(stabNum, stabTypeValue, LastReceiveOK);
                }

                foreach (var asm in AsmTable)
                {
                    if (!asm.IsDisabled)
                        continue;
                    string prefix = asm.Adress.ToString();
                    // Prefix match on the address string, not followed by a digit, so address 1 leaves
                    // the keys of addresses 10, 11 and so on.
                    string[] keys = data.Chanels.Keys.Where(k => k.StartsWith(prefix) && (k.Length == prefix.Length || !char.IsDigit(k[prefix.Length]))).ToArray();
                    foreach (var key in keys)
                        data.Chanels.Remove(key);
                    // Writes 255 into the Cell channel after the removal, so a disabled module
                    // still reports a cell value instead of leaving it absent.
                    data.Chanels.Set(prefix + ".Cell", 255);
                }
            }

            // Invalid.Num is written on every call, even when the module table is empty.
            bool invalidNum = !LastReceiveOK;
            data.Chanels.Set("Invalid.Num", invalidNum ? 1 : 0);
        }
    }
}
