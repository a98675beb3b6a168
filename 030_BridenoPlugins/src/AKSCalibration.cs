/*
 * Holds one calibration set as a list of typed, named items and moves it between a binary item
 * file, a framed block file for the tool, and device constant collections. Load reads a two-ushort
 * header and then items one by one through GetItem until the stated count, the end of the stream,
 * or an unreadable record. Save writes the same layout and then splits the bytes into numbered
 * blocks in a second file. Text fields such as SN, Name and DateStr are string items looked up by
 * their RegPaths name, so they are stored and loaded with the other items. The DeviceConstants
 * constructor and SaveConsts convert between items and curve constants in opposite directions.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;


namespace Brideno.Plugins
{
    /// <summary>
    /// These attributes let XmlSerializer write and read the Items list when it holds these derived
    /// item types.
    /// </summary>
    [XmlInclude(typeof(AKSUshortItem))]
    [XmlInclude(typeof(AKSStringItem))]
    [XmlInclude(typeof(AKSFloatItem))]
    public class AKSCalibration
    {
        int adress;
        int writeCmd;
        List<AKSClbItem> items;

        /// <summary>
        /// Code page 1251, used by ReadNulTermString to turn item name bytes into text.
        /// </summary>
        public static Encoding Encoding = Encoding.GetEncoding(1251);

        /// <summary>
        /// Builds the text from each item's own ToString, one line per item, in list order.
        /// </summary>
        public string ToText()
        {
            StringBuilder builder = new StringBuilder();
            foreach (AKSClbItem i in Items)
            {
                builder.AppendLine(i.ToString());
            }
            return builder.ToString();
        }

        /// <summary>The calibration file this set was read for.</summary>
        public string FileName { get; set; }
        public int Adress
        {
            get
            {
                return adress;
            }
            set
            {
                adress = value;
            }
        }
        public int WriteCmd
        {
            get
            {
                return writeCmd;
            }
            set
            {
                writeCmd = value;
            }
        }
        [Browsable(false)]
        public List<AKSClbItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }
        /// <summary>
        /// Filters by runtime type, and each call returns a new array, so items added to Items
        /// later do not appear in an array taken earlier.
        /// </summary>
        AKSFloatItem[] FloatItems()
        {
            return Items.Where(i => i is AKSFloatItem).Select(i => i as AKSFloatItem).ToArray();
        }
        AKSStringItem[] StringItems()
        {
            return Items.Where(i => i is AKSStringItem).Select(i => i as AKSStringItem).ToArray();
        }
        AKSUshortItem[] UshortItems()
        {
            return Items.Where(i => i is AKSUshortItem).Select(i => i as AKSUshortItem).ToArray();
        }
        AKSShortItem[] ShortItems()
        {
            return Items.Where(i => i is AKSShortItem).Select(i => i as AKSShortItem).ToArray();
        }
        /// <summary>
        /// Kept as text; SaveConsts reads it as a whole number of millimetres.
        /// </summary>
        [Browsable(false)]
        public string ToolLenMM
        {
            get
            {
                return GetStringValue(RegPaths.ToolLenMM);
            }
            set
            {
                SetStringValue(RegPaths.ToolLenMM, value);
            }
        }
        [Browsable(false)]
        public string SN
        {
            get
            {
                return GetStringValue(RegPaths.SnCVU);
            }
            set
            {
                SetStringValue(RegPaths.SnCVU, value);
            }
        }
        [Browsable(false)]
        public string Name
        {
            get
            {
                return GetStringValue(RegPaths.nameCVU);
            }
            set
            {
                SetStringValue(RegPaths.nameCVU, value);
            }
        }

        [Browsable(false)]
        public string FullName
        {
            get
            {
                return GetStringValue(RegPaths.FullName);
            }
            set
            {
                SetStringValue(RegPaths.FullName, value);
            }
        }


        [Browsable(false)]
        public string DateStr
        {
            get
            {
                return GetStringValue(RegPaths.dateCVU);
            }
            set
            {
                SetStringValue(RegPaths.dateCVU, value);
            }
        }
        /// <summary>
        /// Reads DateStr as three dot-separated integers, day first, then month, then year.
        /// Anything else, or a day outside the month (day 30 of month 2, for example), gives null
        /// rather than an exception.
        /// </summary>
        [Browsable(false)]
        public DateTime? Date
        {
            get
            {
                if (DateStr != "")
                {
                    string[] strs = DateStr.Split('.');
                    int d, m, y;
                    if (strs.Length == 3 && int.TryParse(strs[0], out d) && int.TryParse(strs[1], out m) && int.TryParse(strs[2], out y)
                        && y >= 1 && y <= 9999 && m >= 1 && m <= 12 && d >= 1 && d <= DateTime.DaysInMonth(y, m))
                        return new DateTime(y, m, d);
                }
                return null;
            }
            set
            {
                // A null value leaves DateStr unchanged. The getter can only read back what the
                // RegPaths format writes if that format gives day.month.year with dots.
                if (value.HasValue)
                    DateStr = value.Value.ToString(RegPaths.CalPlugInDateFormat);
            }
        }

        /// <summary>
        /// Adds or replaces: a float item with type CurveConst and this name is reused if present,
        /// otherwise one is appended. Items of other types may share the same name.
        /// </summary>
        public void SetConsts(string name, float[] consts)
        {
            AKSFloatItem it = FloatItems().FirstOrDefault(i => i.ItemType == AKSClbItemType.CurveConst && i.Name == name);
            if (it == null)
            {
                it = new AKSFloatItem() { Name = name, ItemType = AKSClbItemType.CurveConst };
                Items.Add(it);
            }
            it.Value = consts;
        }

        public void SetClbTable(string name, ClbEntry[] clb)
        {
            AKSFloatItem clbItem = FloatItems().FirstOrDefault(i => i.ItemType == AKSClbItemType.ClbTable && i.Name == name);
            if (clbItem == null)
            {
                clbItem = new AKSFloatItem() { Name = name, ItemType = AKSClbItemType.ClbTable };
                Items.Add(clbItem);
            }
            // Flattens the table into pairs, physical value then source value: entries (1, 10) and
            // (2, 20) become [1, 10, 2, 20]. SaveConsts reads the pairs back in the same order.
            List<float> tmp = new List<float>();
            ClbEntry[] entries = clb;
            for (int i = 0; i < entries.Length; i++)
            {
                ClbEntry entry = entries[i];
                tmp.Add((float)entry.PhisValue);
                tmp.Add((float)entry.SourseValue);
            }
            clbItem.Value = tmp.ToArray();
        }

        /// <summary>
        /// Спецификация
        /// </summary>
        public void SetSpec(string name, ushort[] spec)
        {
            // Same add-or-replace pattern as SetConsts, but for a ushort item with type Spec.
            AKSUshortItem clbItem = UshortItems().FirstOrDefault(i => i.ItemType == AKSClbItemType.Spec && i.Name == name);
            if (clbItem == null)
            {
                clbItem = new AKSUshortItem() { Name = name, ItemType = AKSClbItemType.Spec };
                Items.Add(clbItem);
            }
            clbItem.Value = spec;
        }
        /// <summary>
        /// Рабочая точка
        /// </summary>
        public void SetRecPoint(string name, decimal rp)
        {
            AKSFloatItem clbItem = FloatItems().FirstOrDefault(i => i.ItemType == AKSClbItemType.CurveRecPoint && i.Name == name);
            if (clbItem == null)
            {
                clbItem = new AKSFloatItem() { Name = name, ItemType = AKSClbItemType.CurveRecPoint };
                Items.Add(clbItem);
            }
            // Stored as one float; GetRP takes a float record point as it is, but divides ushort
            // or short ones by 100.
            clbItem.Value = new float[] { (float)rp };
        }
        public void SetStringValue(string name, string val)
        {
            // Matches on name only, whatever the ItemType; a new item gets type StringInfo.
            AKSStringItem clbItem = StringItems().FirstOrDefault(i => i.Name == name);
            if (clbItem == null)
            {
                clbItem = new AKSStringItem() { Name = name, ItemType = AKSClbItemType.StringInfo };
                Items.Add(clbItem);
            }
            clbItem.Value = val;
        }
        public string GetStringValue(string name)
        {
            AKSStringItem clbItem = StringItems().FirstOrDefault(i => i.Name == name);
            if (clbItem != null)
            {
                return clbItem.Value;
            }
            // With no matching item the result is an empty string, which the Date getter checks
            // for.
            return "";
        }

        public AKSCalibration()
        {
            Items = new List<AKSClbItem>();
        }
        /// <summary>
        /// A calibration set to write into the tool, made from its device constants: each curve's
        /// constants, its calibration table when enabled, and its record point (the reverse of
        /// SaveConsts).
        /// </summary>
        public AKSCalibration(string name, DeviceConstants constants)
        {
            // Items must exist before Name is set, because the setter adds a string item to the
            // list.
            Items = new List<AKSClbItem>();
            Name = name;
            foreach (CurveConstants cc in constants.Collection)
            {
                SetConsts(cc.Name, cc.Collection.Select(c => (float)c.Value).ToArray());
                // A calibration table is written only when the curve's calibration is present and
                // enabled.
                if (cc.Calibration != null && cc.Calibration.Enabled)
                    SetClbTable(cc.Name, cc.Calibration.CalibrationInfo);
                if (cc.AdditCurveInfo != null && cc.AdditCurveInfo.RecordPoint.HasValue)
                    SetRecPoint(cc.Name, cc.AdditCurveInfo.RecordPoint.Value);
            }
        }
        public AKSCalibration(string fileName)
        {
            Items = new List<AKSClbItem>();
            Load(fileName);
        }
        public AKSCalibration(Stream s)
        {
            Items = new List<AKSClbItem>();
            Load(s);
        }
        /// <summary>
        /// Appends to the current Items; Load(string) clears them first. The reader is not
        /// disposed, so the caller's stream stays open.
        /// </summary>
        public void Load(Stream s)
        {
            BinaryReader r = new BinaryReader(s);
            // The first header word is skipped (Save writes 1 there); the second is the item
            // count.
            r.ReadUInt16();
            int cnt = r.ReadUInt16();
            while (s.Position < s.Length)
            {
                // Stops at the count even if bytes remain, and also stops on a null item, such as
                // the two trailing zero bytes that Save writes or an unknown data type.
                if (Items.Count >= cnt)
                    break;
                AKSClbItem a = GetItem(s);
                if (a == null)
                    break;
                Items.Add(a);
            }
        }
        public void Load(string fileName)
        {
            // Clears the list so that loading a file replaces the set instead of adding to it.
            Items = new List<AKSClbItem>();
            using (FileStream fs = File.OpenRead(fileName))
            {
                Load(fs);
            }
        }
        public void Save(string fileName)
        {
            MemoryStream ms = new MemoryStream();
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                bw.Write((ushort)1);
                bw.Write((ushort)Items.Count);
                foreach (AKSClbItem a in Items)
                {
                    // Each item writes its record to the same MemoryStream, after the header.
                    a.Write(ms);
                }
                // The two zero bytes end the item data: on reading they form an empty name, so
                // GetItem returns null.
                ms.WriteByte((byte)0);
                ms.WriteByte((byte)0);
            }
            byte[] bytes = ms.ToArray();
            File.WriteAllBytes(fileName, bytes);

            // Each frame is the write command, a zero word, a descriptor word, 504 payload bytes
            // and 65535: 512 bytes in all. At most six frames are made.
            int blockSize = 504;
            MemoryStream mb = new MemoryStream();
            BinaryWriter mbw = new BinaryWriter(mb);
            bool last = false;
            // k is the index of the last block: 1008 bytes gives 1 (two full blocks), 1100 bytes
            // gives 2.
            int k = bytes.Length % blockSize <= 0 ? bytes.Length / blockSize - 1 : bytes.Length / blockSize;
            for (int i = 0; i < 6; i++)
            {
                // A new zeroed array for each frame, so the final block is padded with zeros past
                // the data.
                byte[] block = new byte[blockSize];
                for (int j = 0; j < blockSize; j++)
                {
                    int o = i * blockSize + j;
                    if (bytes.Length <= o)
                        last = true;
                    else
                        block[j] = bytes[o];
                }
                mbw.Write((ushort)WriteCmd);
                mbw.Write((ushort)0);
                // Low byte 252, block index in bits 8 to 11, last block index from bit 12: i = 1
                // and k = 2 give 252 | 256 | 8192 = 8700.
                mbw.Write((ushort)(252 | i << 8 | k << 12));
                mbw.Write(block);
                mbw.Write((ushort)65535);
                // Stops after the block holding the final byte: with 1008 bytes, block 0 ends at
                // 504 and block 1 reaches 1008, so two frames are written.
                if (last || (i + 1) * blockSize >= bytes.Length)
                    break;
            }
            File.WriteAllBytes(fileName + ".231", mb.ToArray());
        }

        /// <summary>
        /// Record layout: nul-terminated name, item type byte, data type byte, then a ushort that
        /// is passed to the item's Read. An empty name or an unlisted data type returns null, which
        /// ends Load.
        /// </summary>
        AKSClbItem GetItem(Stream s)
        {
            BinaryReader r = new BinaryReader(s);
            string t = ReadNulTermString(s);
            if (t.Length == 0)
                return null;
            byte i1 = r.ReadByte();
            byte c = r.ReadByte();
            ushort d = r.ReadUInt16();
            AKSClbItemDataType dt = (AKSClbItemDataType)c;
            AKSClbItem item = null;
            switch (dt)
            {
                case AKSClbItemDataType.Byte:
                    item = new AKSByteItem();
                    break;
                case AKSClbItemDataType.Int16:
                    item = new AKSShortItem();
                    break;
                case AKSClbItemDataType.UInt16:
                    item = new AKSUshortItem();
                    break;
                case AKSClbItemDataType.Float:
                    item = new AKSFloatItem();
                    break;
                case AKSClbItemDataType.String:
                    item = new AKSStringItem();
                    break;
            }
            if (item != null)
            {
                item.Name = t;
                item.ItemType = (AKSClbItemType)i1;
                item.Read(s, d);
                return item;
            }
            return null;
        }

        /// <summary>
        /// Reads bytes until a zero byte, which is consumed but not kept, or until the stream ends.
        /// At the end of the stream this returns an empty string.
        /// </summary>
        public string ReadNulTermString(Stream s)
        {
            BinaryReader r = new BinaryReader(s);
            List<byte> l = new List<byte>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                byte c = r.ReadByte();
                if (c != 0)
                {
                    l.Add(c);
                }
                else
                    break;
            }


            return Encoding.GetString(l.ToArray());
        }


        /// <summary>
        /// Searches ushort items, then short items, then float items. Integer values are in
        /// hundredths (150 becomes 1.5); a float value is used as it is.
        /// </summary>
        decimal? GetRP(string a)
        {
            AKSUshortItem sp = UshortItems().FirstOrDefault(i => i.ItemType == AKSClbItemType.CurveRecPoint && i.Name == a);
            if (sp != null)
            {
                return (decimal)sp.Value[0] / 100;
            }
            AKSShortItem shItem = ShortItems().FirstOrDefault(i => i.ItemType == AKSClbItemType.CurveRecPoint && i.Name == a);
            if (shItem != null)
            {
                return (decimal)shItem.Value[0] / 100;
            }
            AKSFloatItem fItem = FloatItems().FirstOrDefault(i => i.ItemType == AKSClbItemType.CurveRecPoint && i.Name == a);
            if (fItem != null)
            {
                return (decimal)fItem.Value[0];
            }

            return null;
        }
        /// <summary>
        /// Merges into the existing .cvu file for this name if there is one, otherwise into a new
        /// collection, and then saves it back to the same path.
        /// </summary>
        public void SaveConsts(string name)
        {
            string path = RegPaths.ConstPath + name + ".cvu";
            ConstantsCollection cc;
            if (File.Exists(path))
            {
                cc = ConstantsCollection.FromFile(path);
            }
            else
            {
                cc = new ConstantsCollection();
            }

            decimal? rp = null;
            // Millimetres to metres: "1250" becomes 1.25. Text that is not an integer leaves rp
            // null.
            if (int.TryParse(ToolLenMM, out int len))
            {
                rp = (decimal)len / 1000;
            }
            foreach (AKSFloatItem c in FloatItems().Where(i => i.ItemType == AKSClbItemType.CurveConst))
            {
                CurveConstants curveConsts = new CurveConstants(c.Name);
                for (int i1 = 0; i1 < c.Value.Length; i1++)
                {
                    // Constant names are SN followed by a one-based index: SN "12" gives "121",
                    // "122", and so on.
                    curveConsts.Collection.Add(new Constant(SN + (i1 + 1), c.Value[i1]));
                }
                curveConsts.AdditCurveInfo.RecordPoint = GetRP(c.Name);
                cc.SetCurveConstants(SN, curveConsts, rp, Date);
            }
            foreach (AKSFloatItem c in FloatItems().Where(i => i.ItemType == AKSClbItemType.ClbTable))
            {
                CurveConstants curveConsts = new CurveConstants(c.Name);
                curveConsts.Calibration = new CurveClb(true);
                if (Date != null)
                    curveConsts.Calibration.Date = Date.Value;

                List<ClbEntry> list = new List<ClbEntry>();
                float physVal = 0;
                // Reads the flat array as (physical, source) pairs, the layout SetClbTable writes.
                for (int i1 = 0; i1 < c.Value.Length; i1 += 2)
                {
                    physVal = c.Value[i1];
                    ClbEntry v = new ClbEntry() { PhisValue = physVal, SourseValue = c.Value[i1 + 1] };
                    list.Add(v);
                }
                curveConsts.Calibration.CalibrationInfo = list.ToArray();
                curveConsts.AdditCurveInfo.RecordPoint = GetRP(c.Name);
                cc.SetCurveConstants(SN, curveConsts, rp, Date);
            }
            // Writes the merged collection after every curve and table item has been added.
            cc.Save(path);
        }
    }
}
