/*
 * Holds a calibration item's value as raw bytes in the inherited Data: Read fills it from a
 * stream, ToArray writes it back, and ToString formats it by item type.
 */
using System.IO;

namespace Brideno.Plugins;

public class AKSByteItem : AKSClbItem
{
    public override string ToString()
    {
        switch (ItemType)
        {
            // Spec items print every byte, so Name "K" with bytes {1, 2} gives "K:1 2 " with a
            // trailing space.
            case AKSClbItemType.Spec:
                var str = Name + ":";
                for (int i = 0; i < Value.Length; i++)
                {
                    str += Value[i] + " ";
                }

                return str;
            case AKSClbItemType.CurveConst:
                // Curve items with no bytes break out and use the base formatting.
                if (Value.Length > 0)
                {
                    return Name + ":" + Value[0].ToString();
                }
                break;
            case AKSClbItemType.CurveRecPoint:
                if (Value.Length > 0)
                {
                    return Name + ":" + Value[0].ToString() + " : ";
                }
                break;
        }

        return base.ToString();
    }
    public override ushort Size => (ushort)Value.Length;

    public override AKSClbItemDataType DataType => AKSClbItemDataType.Byte;

    public byte[] Value
    {
        get
        {
            // Data that is null or not a byte array reads as an empty array, so callers never get
            // null here.
            if (Data is byte[])
            {
                return (byte[])Data;
            }

            return new byte[0];
        }
        set
        {
            Data = value;
        }
    }

    /// <summary>
    /// Reads exactly size bytes; if the stream ends first, ReadByte throws and Data keeps its old
    /// value.
    /// </summary>
    public override void Read(BinaryReader br, int size)
    {
        var bsz = size;
        var dt = new byte[bsz];
        for(int i=0;i<bsz;i++)
        {
            dt[i] = br.ReadByte();
        }

        Data = dt;
    }

    public override byte[] ToArray()
    {
        var ms = new MemoryStream();
        var bw = new BinaryWriter(ms);
        var bytes = Value;
        for (int i = 0; i < bytes.Length; i++)
        {
            var b = bytes[i];
            bw.Write(b);
        }

        return ms.ToArray();
    }
}
