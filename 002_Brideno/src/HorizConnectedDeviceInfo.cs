/*
 * Builds a description of a connected device from identification data given in one of three forms:
 * a list of ID records, a name with serial, or a raw byte buffer. Each constructor matches the
 * data against the settings list. Two-part identities are matched only against assembly entries
 * and set AsmMode; single identities are matched against non-assembly entries or by name. Serials
 * may then be repacked from 7-bit bytes or decoded from a date layout, depending on flags in the
 * matched settings. Name and GetParamsInfo read the resulting state back for display.
 */
using Brideno.Registrators.Horiz;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno
{
    public class HorizConnectedDeviceInfo
    {
        public int Serial { set; get; } = 0;
        public int Serial2 { set; get; } = 0;
        public HorizDeviceSettings Settings { set; get; }
        public bool DeviceFound { set; get; } = false;
        public bool SettingsFound { set; get; } = false;
        public int ID { set; get; }
        public bool AsmMode { set; get; } = false;
        public bool StringAsID { set; get; } = false;
        public string StringID { set; get; }

        public bool Auth { set; get; } = false;

        public string Name { 
            get {
                // Returns an empty string unless a device was seen and a non-null settings entry
                // was matched, so callers can test Name for emptiness.
                if (!this.DeviceFound || !this.SettingsFound || this.Settings == null)
                {
                    return "";
                }
                return this.Settings.Name;
            } 
        }

        /// <summary>
        /// An empty list leaves every default in place, including Auth false. Only the first two
        /// records are ever read, and three or more records are handled like two.
        /// </summary>
        public HorizConnectedDeviceInfo(List<HorizIDInfo> list, List<HorizDeviceSettings> settings)
        {
            if (list.Count == 0) return;

       
            this.Auth = true;
            this.DeviceFound = true;
            HorizDeviceSettings foundSettings =  null;
            HorizIDInfo info = list[0];
            if (list.Count == 1 )
            {
                if (info.Name != null)
                {
                    foreach (var ss in settings)
                    {
                        // The comparison ignores letter case, and the loop does not stop at a
                        // match, so the last matching entry wins.
                        if (ss.IdName != null && ss.IdName.ToLower() == info.Name.ToLower())
                        {
                            this.SettingsFound = true;
                            this.Settings = ss;
                            this.Serial = info.SN;
                            // The cast passes only the low 16 bits of the serial. On this path the
                            // order is swap, then 7-bit repack, then date decode.
                            if (ss.ReceiveInfoCollection.Count > 0 && ss.ReceiveInfoCollection[0].SN_Swap) this.Serial = LIS.Swap((ushort)this.Serial);  
                            if (ss.ReceiveInfoCollection.Count > 0 && ss.ReceiveInfoCollection[0].SN7bit) this.Serial = SevenBitto8Bit((ushort)this.Serial);
                            this.StringID = info.Name;
                            if (SettingsFound)
                            {
                                if (Settings.SerialAsDate)
                                {
                                    Serial = ParseDateSN(Serial);
                                }
                            }
                            this.ID = info.ID;
                            this.StringAsID = true;
                        }
                    }
                }
                else
                {
                    foundSettings = FindSettings(info.Adr, info.ID, settings);
                    if (foundSettings != null)
                    {
                        this.Serial = info.SN;
                        if (foundSettings.SerialAsDate)
                        {
                            this.Serial = ParseDateSN(info.SN);
                        }
                        if (foundSettings.ReceiveInfoCollection.Count > 0 && foundSettings.ReceiveInfoCollection[0].SN7bit) this.Serial = SevenBitto8Bit((ushort)this.Serial);
                        // ID becomes the settings' DeviceTypeCode rather than the record's own ID.
                        this.ID = foundSettings.DeviceTypeCode;
                        
                        this.SettingsFound = true;
                        this.Settings = foundSettings;
                    }
                }
            } else
            {
                var info2 = list[1];
                foundSettings = FindSettings(info.Adr, info.ID, info2.Adr, info2.ID, settings);
                // If no assembly matches with the first record as the primary part, the roles are
                // swapped, so list order does not matter. info and info2 keep the swapped values
                // for the serial assignments below.
                if (foundSettings == null)
                {
                    info = list[1];
                    info2 = list[0];
                    foundSettings = FindSettings(info.Adr, info.ID, info2.Adr, info2.ID, settings);
                }

                if (foundSettings != null)
                {
                    this.Serial = info.SN;
                    this.Serial2 = info2.SN;
                    if (foundSettings.ReceiveInfoCollection.Count > 0 && foundSettings.ReceiveInfoCollection[0].SN7bit) this.Serial = SevenBitto8Bit((ushort)this.Serial);
                    // The second serial uses the second receive entry's SN7bit flag, and only if
                    // that entry exists.
                    if (foundSettings.ReceiveInfoCollection.Count > 1 && foundSettings.ReceiveInfoCollection[1].SN7bit) this.Serial2 = SevenBitto8Bit((ushort)this.Serial2);
                    // Date decoding reads the raw info.SN values, so it replaces any 7-bit
                    // repacking done just above.
                    if (foundSettings.SerialAsDate)
                    {
                        this.Serial = ParseDateSN(info.SN);
                        this.Serial2 = ParseDateSN(info2.SN);
                    }
                    this.ID = foundSettings.DeviceTypeCode;

                    this.SettingsFound = true;
                    this.Settings = foundSettings;
                }
            }
        }

        public HorizConnectedDeviceInfo(string name, int sn, int lenMM, ushort crcId, List<HorizDeviceSettings> settings)
        {

            // These flags are set before the blank-name check, so a blank name still reports a
            // found device, but with no ID and no settings.
            this.DeviceFound = true;
            this.StringAsID = true;

            if (name.Trim().Length == 0) return;

            this.StringID = name;
            this.Serial = sn;
            this.ID = crcId;

            foreach (var ss in settings)
            {
                if (ss.IdName != null && ss.IdName.ToLower() == name.ToLower())
                {
                    this.SettingsFound = true;
                    this.Settings = ss;
                }
            }
            if (SettingsFound)
            {
                if (Settings.SerialAsDate)
                {
                    Serial = ParseDateSN(Serial);
                }
            }
        }

        /// <summary>
        /// Expected layout: byte 0 is the first category, with 0 meaning no device; byte 1 is the
        /// second category, with 0 meaning single. Bytes 2-3 and 4-5 are big-endian serials, and
        /// bytes 6 and 7 are the IDs. The buffer needs at least 8 bytes. Example: bytes 2 and 3
        /// equal to 0x12 and 0x34 give sn0 = 0x1234 = 4660.
        /// </summary>
        public HorizConnectedDeviceInfo(byte[] buf, List<HorizDeviceSettings> settings)
        {

            int t0 = buf[0];
            int t1 = buf[1];

            if (t0 != 0)
            {
                this.DeviceFound = true;
                int sn0 = (buf[2] << 8) | buf[3];
                int sn1 = (buf[4] << 8) | buf[5];
                int id0 = buf[6];
                int id1 = buf[7];

                HorizDeviceSettings foundSettings = null;
                if (t1 != 0)
                {
                    foundSettings = FindSettings(t0, id0, t1, id1, settings);
                }
                else
                {
                    foundSettings = FindSettings(t0, id0, settings); 
                    // The second serial is cleared for single devices, so GetParamsInfo shows only
                    // one number.
                    sn1 = 0;
                }

                if (foundSettings != null)
                {
                    this.Serial = sn0;
                    this.Serial2 = sn1;
                    if (foundSettings.SerialAsDate)
                    {
                        this.Serial = ParseDateSN(sn0);
                        this.Serial2 = ParseDateSN(sn1);
                    }
                    // Here the first receive entry's flag governs both serials, unlike the list
                    // constructor.
                    if (foundSettings.ReceiveInfoCollection.Count > 0 && foundSettings.ReceiveInfoCollection[0].SN7bit)
                    {
                        this.Serial = SevenBitto8Bit((ushort)this.Serial);
                        this.Serial2 = SevenBitto8Bit((ushort)this.Serial2);
                    }
                    this.ID = foundSettings.DeviceTypeCode;

                    this.SettingsFound = true;
                    this.Settings = foundSettings;
                }
            }
        }



        /// <summary>
        /// Rows of what the module reports of the connected tool, for the side panel.
        /// </summary>
        public List<HorizInfoItem> GetParamsInfo()
        {
            // Tool falls back from the settings name to StringID, then to the numeric ID. SN shows
            // "a / b" only when Serial2 is non-zero.
            return new List<HorizInfoItem>
            {
                new HorizInfoItem() { Name = "Tool".Loc("Прибор"), Value = SettingsFound ? Name : (StringAsID ? StringID : ID.ToString()) },
                new HorizInfoItem() { Name = "SN".Loc("Заводской номер"), Value = Serial + (Serial2 != 0 ? " / " + Serial2 : "") },
            };
        }

        /// <summary>
        /// Treats the two bytes as 7-bit digits and joins them into a 14-bit value, (high &amp;
        /// 0x7F) * 128 + (low &amp; 0x7F). Example: 0x0102 gives high 1 and low 2, so 0*256 + 128 +
        /// 2 = 130.
        /// </summary>
        public static UInt16 SevenBitto8Bit(UInt16 v)
        {
            byte sn0 =  (byte)((v >> 8));
            byte sn1 = (byte)(v & 0xff);

            return (ushort)(((sn0 >> 1) & 63) * 256 + ((sn0 << 7) & 255) + (sn1 & 0x7F));
        }

        /// <summary>
        /// Bits 0-6 hold a 0-127 field, bits 7-10 the month and bits 11-15 the day, and bits above
        /// 15 are ignored. The decimal digits are joined in the order day, month, field. Example:
        /// (5&lt;&lt;11)|(3&lt;&lt;7)|42 = 10666 gives "5"+"3"+"42" = 5342.
        /// </summary>
        public static int ParseDateSN(int v)
        {
            int mm = v & 0x7F;
            int month = (v >> 7) & 0x0F;
            int day = (v >> 11) & 0x1F;
            if (int.TryParse(day.ToString() + month.ToString() + mm.ToString(), out int nv))
            {
                return nv;
            }
            return 0;
        }

        /// <summary>
        /// Only IsAsm entries are considered, and all four values must match. The second and fourth
        /// arguments are compared with ID and Asm2ndID. The first match wins, and finding one sets
        /// AsmMode as a side effect.
        /// </summary>
        private HorizDeviceSettings FindSettings(int t0, int sn0, int t1, int sn1, List<HorizDeviceSettings> settings)
        {
            foreach (var s in settings)
            {
                if (s.IsAsm)
                {
                    if ((int)s.Category == t0 && s.ID == sn0 && (int)s.Asm2ndIDCategory == t1 && s.Asm2ndID == sn1)
                    {
                        this.AsmMode = true;
                        return s;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only non-assembly entries are considered, and the first match on category and ID is
        /// returned.
        /// </summary>
        private static HorizDeviceSettings FindSettings(int t0, int i, List<HorizDeviceSettings> settings)
        {
            foreach (var s in settings.Where(x => !x.IsAsm))
            {
                // A zero category or zero ID never matches, so such input always yields null.
                if (t0 != 0 && i != 0)
                {
                    if ((int)s.Category == t0 && s.ID == i)
                    {
                        return s;
                    }
                }

            }
            return null;
        }
    }
}
