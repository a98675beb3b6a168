/*
 * Keeps a calibration item's values as an array of signed 16-bit integers in the inherited Data
 * slot and converts them to and from bytes and text. Read fills Data from a BinaryReader, ToArray
 * and Size give the byte form at two bytes per value, and ToString formats the values according to
 * ItemType. Every member goes through Value, the typed view of Data.
 */
using static HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu;
using System;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public class AKSShortItem : AKSClbItem
    {
        #region AKSClbItem Members
        public override string ToString()
        {
            AKSClbItemType itemType = ItemType;
            switch (itemType)
            {
                // CurveConst and Spec produce the same text: the name, a looked-up string, then
                // each value followed by another looked-up string, with surrounding whitespace and
                // trailing commas removed at the end.
                case AKSClbItemType.CurveConst:
                    {
                        string s = Name + jauOneo4u95(6806); // konum numaraları
                        for (int i = 0; i < Value.Length; i++)
                            s += Value[i].ToString() + jauOneo4u95(24668);

                        return (s.Trim()).TrimEnd(',');
                    }
                case AKSClbItemType.CurveRecPoint:
                    // With no values this falls back to the base text; otherwise only the first
                    // value is shown.
                    if (Value.Length >= 1)
                    {
                        return Name + jauOneo4u95(6806) + Value[0].ToString() + jauOneo4u95(22854);
                    }
                    else
                        return base.ToString();
                case AKSClbItemType.Spec:
                    string a = Name + jauOneo4u95(6806); // konum numaraları
                    for (int i = 0; i < Value.Length; i++)
                        a += Value[i].ToString() + jauOneo4u95(24668);

                    return (a.Trim()).TrimEnd(',');
                default:
                    return base.ToString();
            }
        }
        public override ushort Size
        {
            // Three values give 6; the ushort cast wraps once the array passes 32767 values.
            get { return (ushort)(Value.Length * 2); }
        }

        public override AKSClbItemDataType DataType
        {
            get { return AKSClbItemDataType.Int16; }
        }
        #endregion // AKSClbItem Members

        public short[] Value
        {
            get
            {
                // Null or any other type in Data yields an empty array, so callers never get null.
                if (Data is short[])
                {
                    return (short[])Data;
                }
                else
                    return new short[0];
            }
            set
            {
                Data = value;

            }
        }
        
        public override void Read(BinaryReader br, int size)
        {
            // An odd size drops its last byte: size 5 reads two values and leaves one byte unread.
            int length = size / 2;
            short[] temp = new short[length];
            for (int i = 0; i < length; i++)
            {
                temp[i] = br.ReadInt16();
            }
            Data = temp;
        }

        public override byte[] ToArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(stream);
            short[] temp = Value;
            for (int i = 0; i < temp.Length; i++)
            {
                short temp2 = temp[i];
                // BinaryWriter writes little-endian, matching ReadInt16 in Read, so Read on this
                // output restores the values.
                bw.Write(temp2);
            }
            return stream.ToArray();
        }
    }
}
