/*
 * Holds a named list of calibration entries, each a ushort, float or text value tagged with a
 * kind, and moves it between a binary file, a device-constants description and plain text. Entries
 * are created or updated by the Set methods, which match by name within one value type and keep
 * only the first element of any array passed in. The DeviceConstants constructor drives those Set
 * methods for each constant of each section. Save and SaveConsts write each record as kind byte,
 * NUL-terminated 1251 name, raw value bytes and a trailing ushort size, while Load reads records
 * back through ReadItem until near the end of the stream. The typed views FloatValues, StrValues
 * and UshortValues are rebuilt from the shared items list on every access, so every lookup sees
 * the current list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Brideno.Device;
using Brideno.PowerTool;
using Brideno.Registration;
using Brideno.UI;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read the three AKSClbItem subclasses held in Items;
    /// the public parameterless constructor and settable Items fit that serializer.
    /// </summary>
    [XmlInclude(typeof(AKSFloatItem))]
    [XmlInclude(typeof(AKSUshortItem))]
    [XmlInclude(typeof(AKSStringItem))]
    public class AKSCalibration
    {
        #region auto props
        /// <summary>
        /// Adress and WriteCmd lack Browsable(false), so unlike the other public properties they
        /// stay visible in a PropertyGrid.
        /// </summary>
        public int Adress { get; set; } = 0x30;
        public int WriteCmd{ get; set; } = 0x10;
        #endregion

        /// <summary>
        /// Static and shared by every instance; code page 1251 is single-byte, so Save and
        /// ReadNulTermString map one character of a name or text to one byte.
        /// </summary>
        public static Encoding Encoding = Encoding.GetEncoding(1251);
        /// <summary>
        /// Every constructor replaces this null with a new list, and the typed views and Set
        /// methods all read and change this one list.
        /// </summary>
        List<AKSClbItem> items = null;

        /// <summary>
        /// Builds one "Name = Value" line per entry in list order, formatting values with their
        /// default ToString, so a float prints in the current culture; entries of any other
        /// AKSClbItem subclass are left out.
        /// </summary>
        public string ToText()
        {
            var sb = new StringBuilder();
            foreach (var clbItem in items)
            {
                if (clbItem is AKSUshortItem)
                    sb.AppendLine(clbItem.Name + " = " + (clbItem as AKSUshortItem).Value);
                if (clbItem is AKSFloatItem)
                    sb.AppendLine(clbItem.Name + " = " + (clbItem as AKSFloatItem).Value);
                if (clbItem is AKSStringItem)
                    sb.AppendLine(clbItem.Name + " = " + (clbItem as AKSStringItem).Value);
            }
            return sb.ToString();
        }

        #region props

        /// <summary>
        /// Items hands out the live list, so entries added or changed through it show up in every
        /// typed view, in ToText and in Save.
        /// </summary>
        [Browsable(false)]
        public List<AKSClbItem> Items
        {
            get => items; set => items = value;
        }
        /// <summary>
        /// Reads and writes the first float entry named LTool; with no such entry the getter yields
        /// an empty string and the setter does nothing. The getter formats with the current
        /// culture, so a comma culture gives for example "12,5", which the setter still accepts
        /// back.
        /// </summary>
        [Browsable(false)] public string ToolLenMM
            { 
            get
            {
                var lst = FloatValues.Where(i => i.Name == "LTool");
                if (lst.Count() == 0)
                    return "";
                return lst.First().Value.ToString();
            }
            set
            {
                var lst = FloatValues.Where(i => i.Name == "LTool");
                if (lst.Count() == 0)
                    return;
                // A comma is turned into a dot before Convert.ToSingle, which parses with the
                // invariant culture. Input is therefore accepted as comma- or dot-decimal.
                lst.First().Value = Convert.ToSingle(value.Replace(",","."), CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Works on the first entry of any type named SNSpindle and casts it to AKSStringItem; if
        /// that entry is a ushort or float item the cast yields null and both accessors throw
        /// NullReferenceException. With no such entry the getter returns an empty string and the
        /// setter is ignored.
        /// </summary>
        [Browsable(false)]
        public string SN
        {
            get
            {
                var lst = items.Where(i => i.Name == "SNSpindle");
                if (lst.Count() == 0)
                    return "";
                return (lst.First() as AKSStringItem).Value;
            }
            set
            {
                var lst = items.Where(i => i.Name == "SNSpindle");
                if (lst.Count() == 0)
                    return;
                (lst.First() as AKSStringItem).Value = value;
            }
        }

        [Browsable(false)]
        public string Name { get; set; }
        [Browsable(false)]
        public string FullName { get; set; }
        [Browsable(false)]
        public string DateStr { get; set; }
        [Browsable(false)]
        public DateTime? Date { get; set; }
        #endregion

        /// <summary>
        /// Each view filters items by runtime type into a fresh array on every access; the items
        /// are reference objects, so changing Value on an element changes the shared entry in the
        /// list.
        /// </summary>
        AKSFloatItem[] FloatValues => items.Where(i => i is AKSFloatItem).Select(i => i as AKSFloatItem).ToArray();
        AKSStringItem[] StrValues => items.Where(i => i is AKSStringItem).Select(i => i as AKSStringItem).ToArray();
        AKSUshortItem[] UshortValues => items.Where(i => i is AKSUshortItem).Select(i => i as AKSUshortItem).ToArray();

        /// <summary>
        /// Adds a Const float entry named name, or overwrites the value of the first float entry
        /// with that name while keeping its kind; only consts[0] is stored, and an empty array
        /// throws IndexOutOfRangeException. Matching looks only at float entries, so a string entry
        /// with the same name ends up beside a new float entry.
        /// </summary>
        public void SetConsts(string name, float[] consts)
        {
            using (var ms = new MemoryStream())
            {
                foreach (var flt in consts)
                    ms.Write(BitConverter.GetBytes(flt), 0, 4);

                var itm = FloatValues.Where(i => i.Name == name);
                if (itm.Count() == 0)
                {
                    var newAKSClbConstItem = new AKSFloatItem()
                    {
                        Name = name,
                        Type = AKSClbItemType.Const,
                        Value = consts[0]
                    };
                    items.Add(newAKSClbConstItem);
                }
                else
                {
                    itm.First().Value = consts[0];
                }
            }
        }

        /// <summary>
        /// Same create-or-update rule over ushort entries, new ones getting kind ClbFreq; only
        /// clb[0].val reaches the item, so a table whose first entry has val 512 gives the value
        /// 512 whatever the freq fields or later entries hold.
        /// </summary>
        public void SetClbTable(string name, ClbEntry[] clb)
        {
            using (var ms = new MemoryStream())
            {
                foreach (var clbe in clb)
                {
                    ms.Write(BitConverter.GetBytes(clbe.freq), 0, 1);
                    ms.Write(BitConverter.GetBytes(clbe.val), 0, 2);
                }

                var itm = UshortValues.Where(i => i.Name == name);
                if (itm.Count() == 0)
                {
                    items.Add(new AKSUshortItem()
                    {
                        Name = name,
                        Type = AKSClbItemType.ClbFreq,
                        Value = clb[0].val
                    });
                }
                else
                {
                    itm.First().Value = clb[0].val;
                }
            }
        }

        /// <summary>
        /// Create-or-update over ushort entries storing spec[0], with kind Spec only for a new
        /// entry; a matching ClbFreq entry of the same name is updated in place and keeps its kind.
        /// </summary>
        public void SetSpec(string name, ushort[] spec)
        {
            using (var ms = new MemoryStream())
            {
                List<AKSUshortItem> val = UshortValues.Where(i => i.Name == name).ToList();

                if (val.Count == 0)
                {
                    items.Add(new AKSUshortItem()
                    {
                        Name = name,
                        Type = AKSClbItemType.Spec,
                        Value = spec[0]
                    });
                }
                else
                {
                    val[0].Value = spec[0];
                }
            }
        }

        /// <summary>
        /// Maps the decimal as rp*10000 − 300000, so 31.5 gives 315000 − 300000 = 15000 and 30
        /// gives 0; the fraction is truncated toward zero, and a truncated result outside 0..65535,
        /// for example from rp = 29 or 37, throws OverflowException. Unlike the other Set methods
        /// it always appends, so a repeated name produces a second entry.
        /// </summary>
        public void SetRecPoint(string name, decimal rp)
        {
            var frc = (ushort)(rp * 10000 - 300000);

            items.Add(new AKSUshortItem()
            {
                Name = name,
                Type = AKSClbItemType.ClbRecPoint,
                Value = frc
            });
        }

        /// <summary>
        /// The local list shadows the items field, which is why a new entry is added through
        /// this.items; an existing string entry with that name only has its Value replaced.
        /// </summary>
        public void SetStringValue(string name, string val)
        {
            var items = StrValues.Where(i => i.Name == name).ToList();
            if (items.Count == 0)
            {
                this.items.Add(new AKSStringItem()
                {
                    Name = name,
                    Type = AKSClbItemType.Text,
                    Value = val
                });
            }
            else
            {
                items[0].Value = val;
            }
        }

        /// <summary>
        /// Returns the value of the first string entry with that name; with no match the list
        /// indexer throws ArgumentOutOfRangeException instead of returning null or empty.
        /// </summary>
        public string GetStringValue(string name)
        {
            return StrValues.Where(i => i.Name == name).ToList()[0].Value;
        }

        public AKSCalibration()
        {
            items = new List<AKSClbItem>();
        }

        /// <summary>
        /// Starts with the SP_IDS.SN and SP_IDS.CALIBRATION_WORK_DATE text entries, the date being
        /// today in the current culture's ToString format, then adds one entry per constant of
        /// every section in order, so a later constant with the same name and value type overwrites
        /// an earlier one, except record points, which append.
        /// </summary>
        public AKSCalibration(string name, DeviceConstants dc)
        {
            items = new List<AKSClbItem>();
            SetStringValue(SP_IDS.SN, name);
            SetStringValue(SP_IDS.CALIBRATION_WORK_DATE, DateTime.Now.Date.ToString());
            foreach (var section in dc.sections)
            {
                foreach (var constt in section.constants)
                {
                    switch (constt.type)
                    {
                        // Float kinds become Const float entries, the three string kinds become
                        // Text entries, UINT16 becomes a Spec ushort and UINT16_RE_POINT goes
                        // through the SetRecPoint mapping.
                        case ConstTypeIds.CONST_TYPE_BRIDENO_FLOAT:
                        case ConstTypeIds.CONST_TYPE_FLOAT:
                            SetConsts(constt.name, new float[] { (float)CalibrationForm.GetConstantValue(constt) });
                            break;
                        case ConstTypeIds.CONST_TYPE_STR:
                            SetStringValue(constt.name, (string)CalibrationForm.GetConstantValue(constt));
                            break;
                        case ConstTypeIds.CONST_TYPE_STR_TOOL:
                        case ConstTypeIds.CONST_TYPE_STRING:
                            SetStringValue(constt.name, (string)CalibrationForm.GetConstantValue(constt));
                            break;
                        case ConstTypeIds.CONST_TYPE_UINT16:
                            SetSpec(constt.name, new ushort[] { (ushort)CalibrationForm.GetConstantValue(constt) });
                            break;
                        case ConstTypeIds.CONST_TYPE_UINT16_RE_POINT:
                            SetRecPoint(constt.name, (decimal)CalibrationForm.GetConstantValue(constt));
                            break;
                        // Any other constant type is skipped after a message box showing the type
                        // followed by "!", and the loop goes on with the next constant.
                        default:
                            MessageBox.Show(constt.type + "!");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Both the path and stream constructors start from an empty list and keep whatever Load
        /// appends.
        /// </summary>
        public AKSCalibration(string fileName)
        {
            items = new List<AKSClbItem>();
            Load(fileName);
        }

        public AKSCalibration(Stream s)
        {
            items = new List<AKSClbItem>();
            Load(s);
        }

        /// <summary>
        /// The first record is read without a length check, then records are read while more than
        /// one byte remains; reading stops once Position reaches Length − 1, so one trailing byte
        /// can stay unread. For an unknown kind byte ReadItem returns null, and that null is added
        /// to the list.
        /// </summary>
        public void Load(Stream s)
        {
            items.Add(ReadItem(s));
            do
            {
                if (s.Position >= s.Length - 1)
                    break;
                items.Add(ReadItem(s));
            }
            while (true);
        }

        /// <summary>
        /// OpenOrCreate means a missing path is created as an empty file and then handed to
        /// Load(Stream); the using block closes the file afterward.
        /// </summary>
        public void Load(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
            {
                Load(fs);
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file; entries are written in list order, with
        /// BitConverter giving the kind byte and the value bytes in machine byte order, 2 for a
        /// ushort and 4 for a float.
        /// </summary>
        public void Save(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                foreach (var clbItem in items)
                {
                    if (clbItem is AKSUshortItem)
                    {
                        AKSUshortItem t = clbItem as AKSUshortItem;
                        var bytes = BitConverter.GetBytes((byte)t.Type);
                        fs.Write(bytes, 0, bytes.Length);
                        bytes = Encoding.GetBytes(t.Name);
                        fs.Write(bytes, 0, bytes.Length);
                        var b = (byte)0;
                        fs.WriteByte(b);
                        bytes = BitConverter.GetBytes(t.Value);
                        fs.Write(bytes, 0, bytes.Length);
                        var size = BitConverter.GetBytes((ushort)6);
                        fs.Write(size, 0, size.Length);
                    }
                    if (clbItem is AKSFloatItem)
                    {
                        AKSFloatItem t = clbItem as AKSFloatItem;
                        var bytes = BitConverter.GetBytes((byte)t.Type);
                        fs.Write(bytes, 0, bytes.Length);
                        bytes = Encoding.GetBytes(t.Name);
                        fs.Write(bytes, 0, bytes.Length);
                        var b = (byte)0;
                        fs.WriteByte(b);
                        bytes = BitConverter.GetBytes(t.Value);
                        fs.Write(bytes, 0, bytes.Length);
                        var size = BitConverter.GetBytes((ushort)8);
                        fs.Write(size, 0, size.Length);
                    }
                    if (clbItem is AKSStringItem)
                    {
                        AKSStringItem t = clbItem as AKSStringItem;
                        var bytes = BitConverter.GetBytes((byte)t.Type);
                        fs.Write(bytes, 0, bytes.Length);
                        bytes = Encoding.GetBytes(t.Name);
                        fs.Write(bytes, 0, bytes.Length);
                        var b = (byte)0;
                        fs.WriteByte(b);
                        // The text value gets its own NUL after the 1251 bytes, so a string record
                        // holds two NULs before its size.
                        bytes = Encoding.GetBytes(t.Value);
                        fs.Write(bytes, 0, bytes.Length);
                        fs.WriteByte(b);
                        // The size is built from character counts: Name "SN" and Value "123" give
                        // 2 + 2 + 4 + 3 + 1 = 12; with single-byte 1251 these counts match the
                        // name and value bytes written.
                        var size = BitConverter.GetBytes((ushort)(t.Name.Length + 2 + 4 + t.Value.Length + 1));
                        fs.Write(size, 0, size.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one kind byte and a NUL-terminated name, then passes the stream, positioned after
        /// the name, to the subclass constructor for that kind: ClbFreq, Spec and ClbRecPoint give
        /// ushort items, Const, ConstCorrection and WriteKind float items, Text a string item, and
        /// any other kind returns null.
        /// </summary>
        private AKSClbItem ReadItem(Stream s)
        {
            var b = new byte[1];
            s.Read(b, 0, 1);
            var point = (AKSClbItemType)b[0];
            var str = ReadNulTermString(s);
            switch (point)
            {
                case AKSClbItemType.ClbFreq:
                    {
                        return new AKSUshortItem(s, point, str);
                    }
                case AKSClbItemType.Spec:
                case AKSClbItemType.ClbRecPoint:
                    {
                        return new AKSUshortItem(s, point, str);
                    }
                case AKSClbItemType.Const:
                case AKSClbItemType.ConstCorrection:
                case AKSClbItemType.WriteKind:
                    {
                        return new AKSFloatItem(s, point, str);
                    }
                case AKSClbItemType.Text:
                    {
                        return new AKSStringItem(s, point, str);
                    }
                default:
                    break;
            }
            return null;
        }


        /// <summary>
        /// The bytes are decoded through the 1251 Encoding. Reading stops at a NUL or at the end
        /// of the stream. The byte read when
        /// Position reaches Length is not appended.
        /// </summary>
        public string ReadNulTermString(Stream s)
        {
            var res = new List<byte>();
            // read > 0 ends the loop at a NUL (0) or at end of stream (−1); the NUL is consumed,
            // so the stream is left just past it for the value that follows.
            int read = s.ReadByte();
            while (read > 0 && s.Position < s.Length)
            {
                res.Add((byte)read);
                read = s.ReadByte();
            }
            return Encoding.GetString(res.ToArray());
        }

        /// <summary>
        /// Writes the same record layout as Save but filtered: ushort entries only of kind Spec,
        /// ClbFreq or WriteKind, float entries only of Const, ClbFreq, WriteKind or
        /// ConstCorrection, and no string entries, so ClbRecPoint and Text entries are left out of
        /// the file.
        /// </summary>
        public void SaveConsts(string name)
        {
            using (FileStream fs = new FileStream(name, FileMode.Create))
            {
                foreach (var clbItem in items)
                {
                    if (clbItem is AKSUshortItem)
                    {
                        AKSUshortItem t = clbItem as AKSUshortItem;
                        if (t.Type != AKSClbItemType.Spec
                            && t.Type != AKSClbItemType.ClbFreq
                            && t.Type != AKSClbItemType.WriteKind)
                            continue;
                        var bytes = BitConverter.GetBytes((byte)t.Type);
                        fs.Write(bytes, 0, bytes.Length);
                        bytes = Encoding.GetBytes(t.Name);
                        fs.Write(bytes, 0, bytes.Length);
                        var b = (byte)0;
                        fs.WriteByte(b);
                        bytes = BitConverter.GetBytes(t.Value);
                        fs.Write(bytes, 0, bytes.Length);
                        var size = BitConverter.GetBytes((ushort)6);
                        fs.Write(size, 0, size.Length);
                    }
                    if (clbItem is AKSFloatItem)
                    {
                        AKSFloatItem t = clbItem as AKSFloatItem;
                        if (t.Type != AKSClbItemType.Const
                            && t.Type != AKSClbItemType.ClbFreq
                            && t.Type != AKSClbItemType.WriteKind
                            && t.Type != AKSClbItemType.ConstCorrection)
                            continue;

                        var bytes = BitConverter.GetBytes((byte)t.Type);
                        fs.Write(bytes, 0, bytes.Length);
                        bytes = Encoding.GetBytes(t.Name);
                        fs.Write(bytes, 0, bytes.Length);
                        var b = (byte)0;
                        fs.WriteByte(b);
                        bytes = BitConverter.GetBytes(t.Value);
                        fs.Write(bytes, 0, bytes.Length);
                        var size = BitConverter.GetBytes((ushort)8);
                        fs.Write(size, 0, size.Length);
                    }
                }
            }

        }
    }
}
