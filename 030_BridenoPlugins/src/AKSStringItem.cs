/*
 * Holds a calibration item's text in the inherited Data, decoding it from a byte run in Read and
 * encoding it back in ToArray, both with the shared AKSCalibration.Encoding.
 */
using System.IO;

namespace Brideno.Plugins;

public class AKSStringItem : AKSClbItem
{
    public override ushort Size => (ushort)Value.Length;

    public override AKSClbItemDataType DataType => AKSClbItemDataType.String;

    public string Value
    {
        get
        {
            // Any Data that is not a string reads as an empty string.
            if (Data is string)
            {
                return (string)Data;
            }

            return "";
        }
        set
        {
            Data = value;
        }
    }

    /// <summary>
    /// count is the number of bytes to decode, not a character count.
    /// </summary>
    public override void Read(BinaryReader br, int count)
    {
        Data = AKSCalibration.Encoding.GetString(br.ReadBytes(count));
    }

    public override byte[] ToArray()
    {
        var ms = new MemoryStream();
        var bw = new BinaryWriter(ms);
        var bytes = AKSCalibration.Encoding.GetBytes(Value);
        bw.Write(bytes);
        return ms.ToArray();
    }
}
