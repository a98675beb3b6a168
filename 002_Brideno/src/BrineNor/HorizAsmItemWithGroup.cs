/*
 * Wraps a HorizAsmItem together with a group label and exposes bindable display values. These are
 * the item's name, its length in millimeters, IndianRed text for BBR items (Black otherwise), and
 * Regular weight for adapters (Medium otherwise).
 */
using Brideno.Registrators.Horiz;
using System;
using System.Collections.Generic;

namespace BrineNor
{
    /// <summary>
	/// Item in List plane/group form
	/// </summary>
	public class HorizAsmItemWithGroup
    {
        public HorizAsmItemWithGroup(HorizAsmItem item, string group)
        {
            Item = item;
            Group = group;
        }

        public string Name
        {
            get
            {
                return Item.Name;
            }
        }

        public HorizAsmItem Item { get; }

        public string Group { get; }

        /// <summary>
        ///  Длина приведенная к мм
        /// </summary>
        public int Length
        {
            // Meters are converted to millimeters and truncated toward zero: 1.2345 m gives 1234.
            get { return (Int32)(Item.DeviceLengthM * 1000); }
        }

        public string Color
        {
            get
            {
                if (Item.IsBBR)
                    return "IndianRed";
                return "Black";
            }
        }

        public string FontWidth
        {
            get
            {
                if (Item.IsAdapter)
                    return "Regular";
                return "Medium";
            }
        }
    }
}
