/*
 * Turns raw readings, keyed by head codes, into named channel values for two module types. The
 * abstract SovaAsmProc holds a module's Serrie, Number, Month, Year and Cicles fields, a
 * channel-name map and a dictionary of current channel values. Subclasses supply the name, a
 * packed module code and, if needed, decoding. In Sova_2NNK the caller first sets Serrie to -1.
 * The first record whose header parses fills the identity fields, and later calls write converted
 * values into CurrentChannels. Sova_S9VL6 keeps the base SetData, which does nothing with
 * readings.
 */
using System;
using System.Collections.Generic;
using Brideno;
using Brideno.SovaData;
using Plugins;

namespace Brideno.Plugins
{

 

    /// <summary>
    /// Module with identity only: it adds no channel names and inherits the empty SetData.
    /// </summary>
    public class Sova_S9VL6 : SovaAsmProc
    {
        public override string ModuleName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return "Ś9PVL-6"; }
        }
        public override int ModuleCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Packs three fields into one int, since << binds tighter than |. Here 0x0020<<16
                // | 0x06<<8 | 0x01 gives 0x200601.
                int moduleType = 0x0020;
                int moduleNumber = 0x06;
                int moduleVersion = 0x01;
                return moduleType << 16 | moduleNumber << 8 | moduleVersion;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillChannels(Dictionary<int, string> ch) { }
    }


    public class Sova_2NNK : SovaAsmProc
    {
        public override string ModuleName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return "Ś2NL"; } }
        public override int ModuleCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Same packing as above: 0x0A<<16 | 0x0D<<8 | 0x00 gives 0x0A0D00.
                int moduleType = 0x000A;
                int moduleNumber = 0x0D;
                int moduleVersion = 0x00;
                return moduleType << 16 | moduleNumber << 8 | moduleVersion;
            }
        }

        /// <summary>
        /// Serrie starts at 0 as an int field, so readings are dropped until a caller sets it to a
        /// non-zero value. Setting it to a positive value directly skips header parsing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetData(int head, int val, RegistredData data)
        {
            if (Serrie == 0) return; //пока неопрошенны ничего не читается
            if (Serrie == -1)
            {
                HeadMsgCmd msg;
                try
                {
                    // Any exception from parsing the record leaves msg null, so Serrie stays -1
                    // and this call stops at the negative check below.
                    msg = new HeadMsgCmd(data);
                }
                catch { msg = null; }
                if (msg != null)
                {
                    Serrie = msg.Serrie;
                    Number = msg.Number;
                    Month = msg.Months;
                    Year = msg.Years;
                    Cicles = msg.Cicles;
                }
            }

            // While the header is still wanted (Serrie negative), the call returns here, so the
            // channel decoding below runs once a positive series has been stored. If a parsed header
            // carries a series of 0, later calls stop at the first check instead.
            if (Serrie < 0) return;
            //////////// ПРежня обработка
            if ((head >= 0x7001) && (head <= 0x7010))
            {
                for (int i = 0; i < 16; i++)
                {
                    // The low nibble of head picks a block of 16 keys: head 0x7001 yields ADC16 to
                    // ADC31, and head 0x7010 (nibble 0) yields ADC0 to ADC15.
                    string key = String.Format("ADC{0}", ((head & 0x000F) * 16) + i);
                    double val2 = val;
                    // Raw values of 65532 and above or 4 and below become 0. Otherwise val 32768
                    // gives 2.22 + 32768*2.2/65536 = 3.32.
                    if ((val2 >= 0x0000FFFC) || (val2 <= 0x00000004)) val2 = 0;
                    else val2 = 2.22 + val2 * 2.2 / 65536;
                    CurrentChannels[key] = val2;
                }
            }
            else if (head == 0x8001)
            {
                string key = String.Format("KNOPKA");
                double val2 = val;
                if ((val2 >= 0x0000FFFC) || (val2 <= 0x00000004)) val2 = 0; else val2 = 2.22 + val2 * 2.2 / 65536;
                CurrentChannels[key] = val2;
            }
            else if (head == 0x8003)
            {
                string key = String.Format("TEMPER");
                double val2 = val;
                if ((val2 >= 0x0000FFFC) || (val2 <= 0x00000004)) val2 = 0; else val2 = 2.22 + val2 * 2.2 / 65536;
                // Applied after the shared conversion, so an out-of-range raw value gives 39.36,
                // and raw 32768 gives 39.36 - 50*3.32 = -126.64.
                val2 = 39.36 - 50 * val2;
                CurrentChannels[key] = val2;
            }
            else if (head == 0x8004)
            {
                string key = String.Format("±12V_1");
                double val2 = val;
                if ((val2 >= 0x0000FFFC) || (val2 <= 0x00000004)) val2 = 0; else val2 = 2.22 + val2 * 2.2 / 65536;
                CurrentChannels[key] = val2;
            }
            else if (head == 0x8005)
            {
                string key = String.Format("±12V_2");
                double val2 = val;
                if ((val2 >= 0x0000FFFC) || (val2 <= 0x00000004)) val2 = 0; else val2 = 2.22 + val2 * 2.2 / 65536;
                CurrentChannels[key] = val2;
            }
            // Runs for every head code, matched or not, but only once Serrie is non-negative,
            // because the earlier returns come first.
            if (data.Reg.Count == 25)
            {
                if (this.ReadHeader) ReadHeaderData(head, val);
            }
        }
    }


    /// <summary>
    /// Shared state for one module. Subclasses override the abstract identity members and
    /// optionally SetData, ReadHeader and ReadHeaderData.
    /// </summary>
    public abstract class SovaAsmProc
    {
        private Dictionary<int, string> channels;
        private Dictionary<string, double> data;
        private int serrie;
        private int number;
        private int month;
        private int year;
        private int cicles;
        public abstract void FillChannels(Dictionary<int, string> ch);
        public abstract int ModuleCode { get; }
        public abstract string ModuleName { get; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SovaAsmProc() { }
        /// <summary>
        /// Looks the series text up through AppData.Access by the stored numeric serrie, so it
        /// depends on Serrie having been filled first.
        /// </summary>
        public string SerrieStr { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return AppData.Access.DbmGetMetrologicalSerriesByNumber(serrie); } }
        /// <summary>
        /// Concatenates with no spaces: the module name, the № sign, then the number.
        /// </summary>
        public string FullName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return ModuleName + "№" + number; } }
        public Dictionary<int, string> DataChannelNames { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return channels; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { channels = value; } }
        /// <summary>
        /// Backed by a field that nothing in this class assigns. A dictionary must be set here
        /// before Sova_2NNK.SetData decodes a reading, or the indexer assignments fail.
        /// </summary>
        public Dictionary<string, double> CurrentChannels { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return data; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { data = value; } }
        public int Number { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return number; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { number = value; } }
        public int Serrie {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return serrie; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { serrie = value; }
        }

        public int Month { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return month; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { month = value; } }
        public int Year { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return year; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { year = value; } }
        public int Cicles { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return cicles; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { cicles = value; } }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void ReadHeaderData(int dataCode, int headData) { }
        /// <summary>
        /// Defaults to true, so with the base ReadHeaderData a 25-entry record calls a method that
        /// does nothing.
        /// </summary>
        public virtual bool ReadHeader {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return true; }
        }
        /// <summary>
        /// Default ignores all input. Subclasses that decode readings override it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetData(int head, int val, RegistredData data) { }
    }
}
