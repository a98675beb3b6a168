/*
 * Calibration items are written as one record each: the name bytes in the shared
 * AKSCalibration.Encoding, a zero byte, the item type byte, the data type byte, a ushort payload
 * size, then the payload from ToArray. Read fills Data from a payload whose byte count the caller
 * supplies. The float subclass keeps that payload as a float array and formats it according to
 * ItemType. Size is written ahead of the payload, so it must equal the length of ToArray.
 */
using System.Linq;
using System.Text;
using System.IO;

namespace Brideno.Plugins
{
    public abstract class AKSClbItem
    {
        public abstract ushort Size { get; }
        public abstract byte[] ToArray();

        public abstract AKSClbItemDataType DataType { get; }

        public string Name { get; set; }
        public object Data { get; set; }
        public AKSClbItemType ItemType { get; set; }

        public abstract void Read(System.IO.BinaryReader br, int size);
        /// <summary>
        /// The wrapping BinaryReader is not disposed, so the stream stays open after the payload is
        /// read.
        /// </summary>
        public void Read(System.IO.Stream s, int size)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(s);
            Read(br, size);
        }
        public void Write(System.IO.Stream s)
        {
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(s);
            // The name has no length prefix, and the zero byte written next marks where it ends.
            bw.Write(AKSCalibration.Encoding.GetBytes(Name));
            bw.Write((byte)0);
            bw.Write((byte)(ItemType));
            bw.Write((byte)DataType);
            bw.Write(Size);
            bw.Write(ToArray());
        }

        public override string ToString()
        {
            return Name + "=" + Data?.ToString();
        }
    }
    public class AKSFloatItem : AKSClbItem
    {
        public override string ToString()
        {
            AKSClbItemType t = ItemType;
            string result = "";
            switch (t)
            {
                case AKSClbItemType.Spec:
                    return base.ToString();
                case AKSClbItemType.CurveConst:
                    result = Name + "=";
                    for (int i = 0; i < Value.Length; i++)
                    {
                        // For example, {0.5, 2} gives "Name=f:1=0.5;f:2=2;".
                        result = result + "f:" + (i + 1) + "=" + Value[i] + ";";
                    }
                    return result;
                case AKSClbItemType.CurveRecPoint:
                    // An empty Value, which is also what non-float Data yields, falls back to the
                    // base "Name=" form.
                    if (Value.Length == 0)
                        return base.ToString();
                    return Name + "=" + Value[0] + "";
                case AKSClbItemType.ClbTable:
                    result = Name + "=";
                    // Values are read in pairs and printed second value first, so {1, 2, 3, 4}
                    // gives "Name=2\1;4\3;".
                    for (int i = 0; i < Value.Length; i += 2)
                    {
                        float a = Value[i];
                        float b = Value[i + 1];
                        result = result + b + "\\" + a + ";";
                    }
                    return result;
                case AKSClbItemType.StringInfo:
                    return base.ToString();
            }
            return base.ToString();
        }
        public override ushort Size
        {
            // Each float takes four bytes, so three values give a Size of 12.
            get { return (ushort)(Value.Length * sizeof(float)); }
        }

        public override AKSClbItemDataType DataType
        {
            get
            {
                return AKSClbItemDataType.Float;
            }
        }


        public float[] Value
        {
            get
            {
                // Data that is not a float array reads as an empty array, so Size is 0 and ToArray
                // returns no bytes.
                if (Data is float[])
                    return (float[])Data;
                else
                    return new float[0];
            }
            set
            {
                Data = value;
            }
        }
        public override void Read(System.IO.BinaryReader br, int size)
        {
            // Integer division drops a trailing partial float: a size of 10 reads two floats and
            // leaves two bytes unread.
            int n = size / sizeof(float);
            float[] data = new float[n];
            for (int i = 0; i < n; i++)
            {
                data[i] = br.ReadSingle();
            }
            Data = data;
        }
        public override byte[] ToArray()
        {
            float[] data = Value;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < data.Length; i++)
            {
                float d = data[i];
                bw.Write(d);
            }
            return ms.ToArray();
        }
    }
}
