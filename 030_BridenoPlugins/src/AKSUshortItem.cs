/*
 * Keeps a calibration item's values as an array of unsigned 16-bit integers in the inherited Data
 * slot and converts them to and from bytes and text. Read fills Data from a BinaryReader, ToArray
 * and Size give the byte form at two bytes per value, and ToString formats the values according to
 * ItemType. Every member works through Value, which only returns Data when it really is a ushort
 * array.
 */
using System;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public class AKSUshortItem : AKSClbItem
    {
        #region AKSClbItem Members
        public override string ToString()
        {
            AKSClbItemType itemType = ItemType;
            switch (itemType)
            {
                // CurveConst and Spec build identical text: the name, a looked-up string, then
                // each value followed by another looked-up string, with surrounding whitespace and
                // trailing commas stripped.
                case AKSClbItemType.CurveConst:
                    {
                        string s = Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6806); // konum numaraları
                        for (int i = 0; i < Value.Length; i++)
                            s += Value[i].ToString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(24668);

                        return ((s.Trim()).TrimEnd(','));
                    }
                case AKSClbItemType.CurveRecPoint:
                    // Without values this returns the base text; otherwise only the first value is
                    // shown.
                    if (Value.Length >= 1)
                    {
                        return (Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6806) + Value[0].ToString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(22854));
                    }
                    else
                        return base.ToString();
                case AKSClbItemType.Spec:
                    string a = Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6806); // konum numaraları
                    for (int i = 0; i < Value.Length; i++)
                        a += Value[i].ToString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(24668);

                    return ((a.Trim()).TrimEnd(','));
                default:
                    return base.ToString();
            }
        }
        public override ushort Size
        {
            // Four values give 8 bytes; the ushort cast wraps once the array exceeds 32767 values.
            get { return (ushort)(Value.Length * 2); }
        }

        public override AKSClbItemDataType DataType
        {
            get { return AKSClbItemDataType.UInt16; }
        }
        #endregion // AKSClbItem Members

        public ushort[] Value
        {
            get
            {
                // Null or a mismatched array type, such as short[], makes the getter return an
                // empty array rather than null.
                if (Data is ushort[])
                {
                    return (ushort[])Data;
                }
                else
                    return new ushort[0];
            }
            set
            {
                Data = value;

            }
        }

        public override void Read(BinaryReader br, int size)
        {
            // An odd size rounds down: size 7 reads three values and leaves one byte unread.
            int length = size / 2;
            ushort[] temp = new ushort[length];
            for (int i = 0; i < length; i++)
            {
                temp[i] = br.ReadUInt16();
            }
            Data = temp;
        }
        
        public override byte[] ToArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(stream);
            ushort[] temp = Value;
            for (int i = 0; i < temp.Length; i++)
            {
                ushort temp2 = temp[i];
                // Values are written little-endian, the order ReadUInt16 expects, so Read on this
                // output restores them.
                bw.Write(temp2);
            }
            return (stream.ToArray());
        }
    }
}
