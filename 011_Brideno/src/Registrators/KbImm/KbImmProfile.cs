/*
 * Turns a text profile into a channel data array. Load sends lines containing ':' to LoadItem,
 * which builds a KbImmItem by type name, and sends other key=value lines to this profile's int
 * properties; SetProps parses both kinds. MakeData then lets each item write into one shared array
 * of ChCount values.
 */
using Brideno;
using Brideno.Registrators.KbImm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Brideno.Registrators.KbImm
{
    public class KbImmProfile
    {
        string _Name;
        public string Name { get => _Name; set => _Name = value; }

        List<KbImmItem> Items = new List<KbImmItem>();
        /// <summary>
        /// Default when the file sets no ChCount.
        /// </summary>
        int _ChCount = 32;
        public int ChCount { get => _ChCount; set => _ChCount = value; }

        public override string ToString()
        {
            var s = string.Format("{0} {1}", Name, ChCount);
            foreach (var item in Items)
            {
                s += item?.ToString() + "\r\n";
            }
            return s;
        }

        public static void SetProps(string line, object component)
        {
            string[] items = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < items.Length; i++)
            {
                // A pair such as "a=" or "a=b=c" does not split into exactly two parts and is
                // skipped.
                string[] kv = items[i].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (kv.Length == 2)
                {
                    string key = kv[0].Trim();
                    int value = 0;
                    if (kv[1].Trim().TryParseDecHexInt32(out value))
                    {
                        var props = TypeDescriptor.GetProperties(component).Cast<System.ComponentModel.PropertyDescriptor>();
                        foreach (var prop in props)
                        {
                            // Keys match property names case-sensitively; unknown keys and non-int
                            // properties are ignored without error.
                            if (prop.Name == key)
                            {
                                if (prop.PropertyType == typeof(int))
                                {
                                    prop.SetValue(component, value);
                                }
                            }
                        }
                    }
                }
            }
        }


        public void Load(string fileName)
        {
            this.Name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            string[] lines = System.IO.File.ReadAllLines(fileName);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Comment lines begin with # or ;, and lines without '=' carry no settings.
                if (line.StartsWith("#")) continue;
                if (line.StartsWith(";")) continue;
                if (!line.Contains("=")) continue;
                // A ':' marks an item line such as "Immediate: ChNum=3; Value=100"; any other line
                // sets profile properties.
                if (line.Contains(":"))
                {
                    LoadItem(line);
                }
                else
                {
                    SetProps(line, this);
                }
            }
        }

        private void LoadItem(string line)
        {
            // A value containing another ':' splits into three parts, and the whole line is
            // dropped.
            string[] items = line.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length == 2)
            {
                string type = items[0].Trim().ToLower();
                string val = items[1];
                KbImmItem item = null;
                // Type names are compared lowercased; an unrecognised type leaves item null, and
                // the line is ignored.
                if (type == "immediate") item = new KbImmSingleItem();
                else if (type == "linear") item = new KbImmLinearItem();
                else if (type == "rnd") item = new KbImmRandomItem();
                else if (type == "counter") item = new KbImmCounterItem();
                else if (type == "sinus") item = new KbImmSinusItem();
                if (item != null)
                {
                    SetProps(val, item);
                    Items.Add(item);
                }
            }
        }

        public ushort[] MakeData()
        {
            // Channels that no item writes stay 0.
            var result = new ushort[ChCount];
            // Items write in load order, so a later item on the same channel overwrites an earlier
            // one.
            foreach (var item in Items) item.SetData(result);
            return result;
        }
    }
}
