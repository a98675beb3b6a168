/*
 * Base class for one module processor. It turns a packed head word and a value word from a raw
 * frame into named channel values and module header fields. A subclass supplies its module code,
 * names and a data-code-to-channel map. SetData keeps every value it has seen in CurrentChannels
 * and copies them all into the frame's channel set each time a head for this module arrives.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public abstract class SovaAsmProc
    {
        /// <summary>
        /// Both dictionaries must exist before FillChannels runs, because the subclass override is
        /// called from here, before the subclass constructor body.
        /// </summary>
        public SovaAsmProc()
        {
            this.DataChannelNames = new Dictionary<int, string>();
            this.CurrentChannels = new Dictionary<string, double>();
            FillChannels(this.DataChannelNames);
        }

        public abstract string Mnemonic { get; }
        public string AltModuleName { get; set; }
        /// <summary>
        /// Only codes 65 to 122 are turned into a character, so 66 gives "B"; any other code,
        /// including 0 before a header arrives, gives "A".
        /// </summary>
        public string SerrieStr
        {
            get
            {
                int code = this.Serrie;
                if (code < 65 || code > 122)
                {
                    code = 65;
                }
                return ((char)code).ToString();
            }
        }
        /// <summary>
        /// With Number 12 and Serrie 66 this gives "12_B".
        /// </summary>
        public string FullName
        {
            get
            {
                return this.Number.ToString() + "_" + SerrieStr;
            }
        }

        public Dictionary<int, string> DataChannelNames { get; set; }
        public Dictionary<string, double> CurrentChannels { get; set; }
        public int Number { get; set; }
        public int Serrie { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public int Cicles { get; set; }


        public abstract void FillChannels(Dictionary<int, string> ch);
        public abstract int ModuleCode { get; }
        public abstract string ModuleName { get; }
        /// <summary>
        /// Data codes 0 to 4 set the header fields from the head's upper bits; any other code is
        /// ignored here.
        /// </summary>
        public virtual void ReadHeaderData(int dataCode, int headData)
        {
            switch (dataCode)
            {
                case 0: this.Number = headData; break;
                case 1: this.Serrie = headData; break;
                case 2: this.Month = headData; break;
                case 3: this.Year = headData; break;
                case 4: this.Cicles = headData; break;
            }
        }

        public virtual bool ReadHeader
        {
            get { return true; }
        }

        /// <summary>
        /// The head packs the module code in bits 4 to 7, the data code in bits 0 to 3 and header
        /// data in bits 8 and up. For example, 0x0357 gives module 5, data code 7 and header data
        /// 3.
        /// </summary>
        public virtual void SetData(int head, int val, RegistredData data)
        {
            int modCode = (head >> 4) & 0xF;
            int dataCode = head & 0xF;
            int extData = head >> 8;
            if (modCode == this.ModuleCode)
            {
                if (this.ReadHeader)
                {
                    ReadHeaderData(dataCode, extData);
                }
                if (this.DataChannelNames.ContainsKey(dataCode))
                {
                    if (this.ModuleCode == 10 && dataCode == 5)
                    {
                        Console.WriteLine($"{this.ModuleCode} {dataCode} {val}");
                    }
                    this.CurrentChannels.Set(this.DataChannelNames[dataCode], val);
                }

                // All stored channels are copied, not only the one just set, so values from
                // earlier frames are carried into every later frame until they change.
                foreach (string ch in this.CurrentChannels.Keys)
                {
                    data.Chanels.Set(ch, this.CurrentChannels[ch]);

                }

            }
        }
    }

}
