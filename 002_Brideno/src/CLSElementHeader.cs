/*
 * Describes one element's mnemonic, unit, default, description and binary layout, and can be
 * parsed from a line of the form mnemonic.unit.TTCC = default : description. DataType and Count
 * fix how many bytes the value occupies (SizeBytes) and how CLSElement reads and writes it.
 * CreateElement turns a header into an element by copying these fields and reading the value from
 * a stream. As an IStringEditable the header is read-only and shows only Desc.
 */
using System;
using System.IO;

namespace Brideno
{
    public class CLSElementHeader : IStringEditable
    {
        private CLSDataType mp_CLSDataType;

        public CLSDataType DataType {
            get { return mp_CLSDataType; }
            set { mp_CLSDataType = value; }
        }
        private int m_Count;

        public int Count {
            get { return m_Count; }
            set { m_Count = value; }
        }
        /// <summary>
        /// For ASCII, the byte count is appended to the enum name, e.g. " 16 bytes" when Count is
        /// 16.
        /// </summary>
        public string DataTypeName {
            get
            {
                string ret = EnumTypeConverter.GetEnumName(DataType);
                if ((DataType == CLSDataType.ASCII))
                {
                    ret = ret + " " + Count.ToString() + " bytes";
                }
                return ret;
            }
        }
        /// <summary>
        /// Matches the byte count that CLSElement.Read consumes and ToArray produces; any other
        /// type gives 0.
        /// </summary>
        public int SizeBytes {
            get
            {
                CLSDataType t = DataType;
                if ((t == CLSDataType.ASCII))
                {
                    return Count;
                }
                if ((t == CLSDataType.Int16))
                {
                    return 2;
                }
                if ((t == CLSDataType.Single))
                {
                    return 4;
                }
                return 0;
            }
        }
        private string m_Unit;

        public string Unit {
            get { return m_Unit; }
            set { m_Unit = value; }
        }
        private string m_Mnem; // temp variable to hold Mnem value

        public string Mnem {
            get { return m_Mnem; }
            set { m_Mnem = value; }
        }
        private string m_Desc;

        public string Desc {
            get { return m_Desc; }
            set { m_Desc = value; }
        }
        private string m_DefualtVal;

        public string DefualtVal {
            get { return m_DefualtVal; }
            set { m_DefualtVal = value; }
        }
        public CLSElementHeader()
        {
        }

        /// <summary>
        /// Example: "DEPT.M.0104 = 0 : Depth" gives Desc " Depth" (untrimmed), Mnem "DEPT", Unit
        /// "M", DefualtVal "0", and TTCC "0104" splits into type code 1 and Count 4. Text after a
        /// second colon is lost, and a malformed line leaves every field it did not reach at its
        /// default.
        /// </summary>
        public CLSElementHeader(string line)
        {
            string[] h = line.Split(':');
            if ((h.Length >= 2))
            {
                Desc = h[1];
                string[] h1 = h[0].Split('.');
                // At least three dot-separated parts are required; any parts after the third are
                // ignored.
                if ((h1.Length >= 3))
                {
                    Mnem = (h1[0].Trim());
                    Unit = (h1[1].Trim());
                    string[] h2 = h1[2].Split('=');
                    if ((h2.Length == 2))
                    {
                        DefualtVal = h2[1].Trim();
                        string h21 = h2[0].Trim();
                        // The code must be exactly four characters, two digits for the type and
                        // two for the count; if either fails to parse, neither DataType nor Count
                        // is set.
                        if ((h21.Length == 4))
                        {
                            int iDataType = 0, iCount = 0;
                            string s0 = h21.Substring(0, 2), sCount = h21.Substring(2, 2);
                            if (int.TryParse(s0, out iDataType))
                            {
                                if (int.TryParse(sCount, out iCount))
                                {
                                    Count = (iCount);
                                    // The integer is cast without a range check, so any number
                                    // becomes a CLSDataType value even when no member carries it.
                                    DataType = ((CLSDataType)(iDataType));
                                }
                            }
                            return;
                        }
                    }
                }
            }
        }
        public override string ToString()
        {
            // Unlike CLSElement.ToString, this includes the data type.
            return (this.Mnem + " " + this.Unit + " " + this.DataType.ToString());
        }
        /// <summary>
        /// The stream must be positioned at this element's value; reading advances it by SizeBytes.
        /// </summary>
        public CLSElement CreateElement(Stream s)
        {
            CLSElement ret = new CLSElement() { DataType = this.DataType, Count = this.Count, DefualtVal = this.DefualtVal, Desc = this.Desc, Mnem = this.Mnem, Unit = this.Unit };
            ret.Read(s);
            return ret;
        }

        /// <summary>
        /// Returning false marks the header as not editable, matching ConvertFromString, which
        /// ignores its input.
        /// </summary>
        public bool CanConvertFromString()
        {
            return false;
        }

        public string ConvertToString()
        {
            return Desc;
        }

        public void ConvertFromString(string str)
        {

        }
    }
}
