/*
 * Holds one typed value described by the header fields and moves it between memory, a binary
 * stream and text. Read fills either StringVal (ASCII) or Val (Single and Int16) from a stream,
 * ToArray and Write produce the matching bytes, and the IStringEditable methods let an editor show
 * and set the value as a string. DataType and Count must be set before any of these calls, since
 * every branch switches on them; the header's CreateElement copies them before reading. Text is
 * converted with code page 866 in both directions.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno
{
    [TypeConverter(typeof(ObjectInListTypeConverter))]
    public class CLSElement : CLSElementHeader, IStringEditable
    {
        /// <summary>
        /// Holds the value for Single and Int16 elements; ASCII elements use StringVal instead.
        /// </summary>
        private double m_Val;

        public double Val {
            get { return m_Val; }
            set { m_Val = value; }
        }
        private string m_StringVal;

        public string StringVal {
            get { return m_StringVal; }
            set { m_StringVal = value; }
        }

        public CLSElement()
        {
        }

        public CLSElement(string s) : base(s)
        {
        }

        public string GetDataString()
        {
            // Any type other than ASCII formats Val with the current culture.
            if ((DataType != CLSDataType.ASCII))
            {
                return Val.ToString();
            }
            return this.StringVal;
        }
        public override string ToString()
        {
            return (this.Mnem + " " + this.Unit);
        }


        /// <summary>
        /// For the three known types this consumes exactly SizeBytes bytes, read little-endian by
        /// BinaryReader; any other type reads nothing and leaves Val and StringVal unchanged.
        /// </summary>
        public void Read(Stream s)
        {
            BinaryReader br = new BinaryReader(s);
            CLSDataType type = DataType;
            if ((DataType == CLSDataType.ASCII))
            {
                // Bytes below 32 are dropped before decoding, including the NUL padding that
                // ToArray writes, so control characters never reach StringVal.
                byte[] data = br.ReadBytes(Count).Where(b => b >= 32).ToArray();
                // Every occurrence of the string returned by the called method is removed, then
                // surrounding spaces are trimmed.
                StringVal = OemEncoding.GetString(data).Replace(HRuBzLtOUMO0JBid3BBnHBfqvj0h.linpz6QdCKCHLrV3CDvtJ6wV0JdiFCnV9Q3u1ns(), "").Trim();
            }
            else
                if ((DataType == CLSDataType.Single))
            {
                Val = br.ReadSingle();
            }
            else
                    if ((DataType == CLSDataType.Int16))
            {
                Val = br.ReadInt16();
            }
        }
        /// <summary>
        /// Output length matches SizeBytes: Count bytes for ASCII, 4 for Single, 2 for Int16, and
        /// an empty array for any other type.
        /// </summary>
        public byte[] ToArray()
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            string StringData = null;
            byte[] StersStringData= null;
            CLSDataType type = DataType;
            if ((DataType == CLSDataType.ASCII))
            {
                StringData = this.StringVal;
                // Pads with NUL characters up to Count, then copies at most Count encoded bytes,
                // so longer text is cut off; e.g. Count 4 and "AB" give A, B, 0, 0.
                while (StringData.Length < Count)
                {
                    StringData += "\0";
                }
                StersStringData = OemEncoding.GetBytes(StringData);
                byte[] ret = new byte[Count];
                int i = 0;
                while ((i < Math.Min(StersStringData.Length, ret.Length)))
                {
                    ret[i] = StersStringData[i];
                    i = (i + 1);
                }
                w.Write(ret);
            }
            else
                        if ((DataType == CLSDataType.Single))
            {
                w.Write((float)Val);
            }
            else
                            if ((DataType == CLSDataType.Int16))
            {
                // The cast drops the fraction, so a Val of 3.7 is written as 3.
                w.Write((short)Val);
            }
            return m.ToArray();
        }
        public void Write(Stream s)
        {
            byte[] Data = this.ToArray();
            s.Write(Data, 0, Data.Length);
        }

        public bool CanConvertFromString()
        {
            return true;
        }

        public string ConvertToString()
        {
            return GetDataString();
        }

        public void ConvertFromString(string str)
        {
            if ((DataType == CLSDataType.ASCII))
            {
                StringVal = str;
            }
            else
                if ((DataType == CLSDataType.Single))
            {
                // Text that does not parse as a number raises an exception from float.Parse or
                // short.Parse, and Val keeps its old value.
                Val = float.Parse(str.Trim().NormDecimal());
            }
            else
                    if ((DataType == CLSDataType.Int16))
            {
                Val = short.Parse(StringExtentions.NormDecimal(str.Trim()));
            }
        }

        static Encoding OemEncoding;
        
        /// <summary>
        /// The same encoding serves Read and ToArray, so text round-trips when code page 866 can
        /// represent its characters.
        /// </summary>
        static CLSElement()
        {
            OemEncoding = Encoding.GetEncoding(866);
        }
    }
}
