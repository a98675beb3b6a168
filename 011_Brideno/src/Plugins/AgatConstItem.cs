/*
 * Each instance describes one configured constant in a register array. The constructor splits a
 * line into device, curve and constant names and builds a key prefix from them. When that prefix's
 * Chk setting is true, it also loads the position, fixed value, scale and the device and curve
 * addresses from configuration. ReadVaue then picks one register, checks and scales it, and sets
 * Readed. Nothing in the class turns Valid back to true.
 */
using System;

namespace Brideno.Plugins
{
    public class AgatConstItem
    {
        bool _valid = true;
        bool _readed = false;
        double _value = 0;
        /// <summary>
        /// When set, a register value that differs from it marks the item invalid.
        /// </summary>
        uint? fixValue = null;
        /// <summary>
        /// Only 2, 4, 6, 8, 12, 16 or 24 are accepted; any other value invalidates the item.
        /// </summary>
        uint? masValue = null;
        int adrCh;
        int adr;
        string deviceName, curveName, constName;
        int valueAdr;
        string prefix;

        public bool Valid { get { return _valid; } set { _valid = value; } }
        public bool Readed { get { return _readed; } set { _readed = value; } }
        public double ReadedValue { get { return _value; } set { _value = value; } }
        public void ReadVaue(ushort[] data)
        {
            uint value = 0;

            Readed = false;
            if (data == null)
                return;

            if (Valid == true)
            {
                // Reads one word past ValueAdr, e.g. ValueAdr 5 reads data[6]; an index beyond the
                // array throws.
                value = (uint)data[ValueAdr + 1];

                // A mismatch still lets the value be scaled below, but Readed ends false.
                if ((fixValue != null) && (fixValue.Value != value))
                    Valid = false;

                if (masValue != null)
                {
                    switch (masValue.Value)
                    {
                        // Example: register 10 with scale 4 gives 40.
                        case 2: ReadedValue = value * 2; break;
                        case 4: ReadedValue = value * 4; break;
                        case 6: ReadedValue = value * 6; break;
                        case 8: ReadedValue = value * 8; break;
                        case 12: ReadedValue = value * 12; break;
                        case 16: ReadedValue = value * 16; break;
                        case 24: ReadedValue = value * 24; break;

                        default:
                            Valid = false;
                            break;
                    }
                }
                else
                    ReadedValue = value;
            }
            // On null data Readed stays false from the reset above.
            Readed = Valid;
        }

        public AgatConstItem(string line)
        {
            // Tokens 1 to 3 hold the quoted names and token 0 is unused; a line with fewer than
            // four tokens throws into the catch.
            string[] tmp = line.Split(' ');

            try
            {
                DeviceName = tmp[1].Trim('"');
                CurveName = tmp[2].Trim('"');
                ConstName = tmp[3].Trim('"');
                ConstName = ConstName.Trim('"');

                Prefix = DeviceName + "_" + CurveName + "_" + ConstName + "_";

                // Without Chk the item keeps zero addresses and no fixed or scale value, yet stays
                // Valid.
                if (Convert.ToBoolean(Config.GetValue(Prefix + "Chk", "false")) == false)
                    return;

                ValueAdr = (int)Convert.ToUInt32(Config.GetValue(Prefix + "СтПоз", "0"));

                string tmp3 = Config.GetValue(Prefix + "Фиксированное", "");
                if (tmp3.Length != 0)
                    fixValue = Convert.ToUInt32(tmp3);

                tmp3 = Config.GetValue(Prefix + "Масштаб", "");

                if (tmp3.Length != 0)
                    masValue = Convert.ToUInt32(tmp3);

                AdrCh = (int)Config.GetValue("Devices", DeviceName, 0);
                Adr = (int)Config.GetValue("Curves", CurveName, 0);

            }
            catch (Exception e)
            {
                // Any parse failure, such as a non-numeric setting, is logged and disables the
                // item.
                Debug.CriticalExeption("AgatConstItem " + line, e);
                Valid = false;
            }

        }
        public int AdrCh
        {
            get
            {
                return this.adrCh;
            }
            set
            {
                this.adrCh = value;
            }
        }
        public int Adr
        {
            get
            {
                return this.adr;
            }
            set
            {
                this.adr = value;
            }
        }
        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
            set
            {
                this.deviceName = value;
            }
        }
        public string CurveName
        {
            get
            {
                return this.curveName;
            }
            set
            {
                this.curveName = value;
            }
        }
        public string ConstName
        {
            get
            {
                return this.constName;
            }
            set
            {
                this.constName = value;
            }
        }
        public int ValueAdr
        {
            get
            {
                return this.valueAdr;
            }
            set
            {
                this.valueAdr = value;
            }
        }
        public string Prefix
        {
            get
            {
                return this.prefix;
            }
            set
            {
                this.prefix = value;
            }
        }
        /// <summary>
        /// Prefix ends with an underscore, so the text reads prefix, channel address, space, curve
        /// address.
        /// </summary>
        public override string ToString()
        {
            return this.Prefix + this.AdrCh.ToString() + " " + this.Adr.ToString();
        }
    }

}
