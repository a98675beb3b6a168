/*
 * Packs a waybill mark's status flags into one integer, with a bool property that sets or clears
 * each bit. It derives a display color, a status text and a numeric code from those flags, each
 * checked in a fixed priority order.
 */
using System;
using System.Drawing;

namespace Brideno
{
    /// <summary>
    /// Represents marked Waybill data in binary
    /// |0000|0000|0000|0000|
    /// 0  - MMPresent
    /// 1  - Manual
    /// 13 - MMProc
    /// 14 - Error
    /// 15 - Window
    /// </summary>
    [Serializable]
    public class MMark
    {
        int _Code = 0;

        public int Code { get => _Code; set { _Code = value; } }
        /// <summary>
        /// Each clear ANDs with a 16-bit mask, so it also zeroes any bits of Code above bit 15.
        /// </summary>
        public bool IsManual { get => (Code & 0x0002) > 0; set { if (value) Code |= 0x0002; else Code &= 0xfffd; } }
        public bool MMPresent { get => (Code & 0x0001) > 0; set { if (value) Code |= 0x0001; else Code &= 0xfffe; } }
        public bool Window { get => (Code & 0x8000) > 0; set { if (value) Code |= 0x8000; else Code &= 0x7fff; } }
        public bool MMProc { get => (Code & 0x2000) > 0; set { if (value) Code |= 0x2000; else Code &= 0xdfff; } }
        public bool Error { get => (Code & 0x4000) > 0; set { if (value) Code |= 0x4000; else Code &= 0xBfff; } }

        public Color Color
        {
            get
            {
                // MMPresent outranks Window and Error: code 0x8001 gives Blue, while 0x8000 gives
                // OrangeRed.
                if (MMPresent) return Color.Blue;
                if (Window) return Color.OrangeRed;
                if (Error) return Color.Gold;
                return Color.LightGreen;
            }
        }

        public override string ToString()
        {
            string res;
            // Window takes priority over Error, and a present mark with neither flag yields an
            // empty string.
            if (!MMPresent) res = "**No MM**";
            else res = "";

            if (Window) res += "Window";
            else if (Error) res += "Error";

            return res;
        }

        public int LasCode
        {
            get
            {
                int res;
                if (!MMPresent) res = 0;
                else res = 1;

                // The Manual bit overrides presence: code 0x0001 gives 1, while 0x0002 or 0x0003
                // gives 2.
                if (IsManual) res = 2;
                return res;
            }
        }

        public MMark() { }
        public MMark(int code) { _Code = code; }

        internal static MMark g_MMark;
    }
}
