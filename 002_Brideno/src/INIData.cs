/*
 * Loads an INI-style text file into an ordered list of groups of records, lets callers look up and
 * change values, and writes the groups back out. The constructor reads line by line. Lines before
 * the first bracketed header go to a "Global" group, each header starts a new group, and key=value
 * lines become named records in the current group. GetValue and GetRele go through GetRecord,
 * while the threshold and gain helpers scan Groups directly and convert between raw integers in
 * the file and scaled floats. Edits change only the records in memory until Write saves every
 * group, in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Brideno
{
    public sealed class INIData
    {
        /// <summary>
        /// Path given to the constructor; the parameterless Write saves back to it.
        /// </summary>
        string fileName;

        // группа 1 
        // группа 2
        // группа 3
        List<INIGroup> groups;

        // fileName : file.ini
        public INIData(string fileName)
        {
            this.fileName = fileName;

            this.groups = new List<INIGroup>();

            INIGroup group = null;

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader reader = new StreamReader(fs, Encoding.GetEncoding(1251)))
                {
                    string str;
                    int indexOfEqual;

                    // Records that appear before any header are collected here, so GetValue(param)
                    // without a group looks in this group.
                    group = new INIGroup("Global");

                    while ((str = reader.ReadLine()) != null)
                    {
                        // Blank lines are kept as single-argument records, like comment lines,
                        // instead of being dropped.
                        if (str.Trim() == "")
                        {
                            group.Records.Add(new INIRecord(str));
                            continue;
                        }

                        if (str.Substring(0, 2) == @"//")
                        {
                            group.Records.Add(new INIRecord(str));
                            continue;
                        }

                        if (str.Substring(0, 2) == @"//")
                        {
                            group.Records.Add(new INIRecord(str));
                            continue;
                        }

                        // A header line becomes the group name verbatim, brackets included;
                        // GetRecord also accepts the name without brackets.
                        if (str[0] == '[')
                        {
                            // The finished group is added only when the next header starts, so
                            // groups keep file order.
                            if (group != null)
                                groups.Add(group);

                            group = new INIGroup(str);
                            continue;
                        }

                        indexOfEqual = str.IndexOf('=');

                        // Lines with no '=' or with '=' as the first character are not stored in
                        // any group.
                        if (indexOfEqual > 0)
                        {
                            // Neither part is trimmed, so "Key = Val" gives the name "Key " and
                            // the value " Val". With "Key=Val" the split point is 3, and
                            // Substring(4, 3) yields "Val".
                            string param = str.Substring(0, indexOfEqual);
                            string value = str.Substring(indexOfEqual + 1, str.Length - indexOfEqual - 1);

                            group.Records.Add(new INIRecord(param, value));
                        }
                    }

                    // The last group has no following header, so it is added here after the loop.
                    if (group != null)
                        groups.Add(group);
                }
            }
        }
        public string FileName
        {
            get { return fileName; }
        }
        public List<INIGroup> Groups
        {
            get { return groups; }
            set { groups = value;}
        }
        /// <summary>
        /// Returns "" for a missing record, so callers cannot tell a missing key from an empty
        /// value.
        /// </summary>
        public string GetValue(string param)
        {
            INIRecord rec = GetRecord("Global", param);
            if (rec != null)
                return rec.Value;
            else
                return "";
        }
        public string GetValue(string group, string param)
        {
            INIRecord rec = GetRecord(group, param);
            if (rec != null)
                return rec.Value;
            else
                return "";
        }
        /// <summary>
        /// Group and key names are compared case-insensitively, and the group matches with or
        /// without its brackets. Comment records are skipped. Groups are searched in order and the
        /// first matching key wins, so a duplicate key later in the file is never returned.
        /// </summary>
        public INIRecord GetRecord(string group, string param)
        {
            foreach (INIGroup g in Groups)
                if (g.Name.ToLower() == group.ToLower() || g.Name.ToLower() == "[" + group.ToLower() + "]")
                    foreach (INIRecord r in g.Records)
                        if (!r.Remark)
                            if (r.Name.ToLower() == param.ToLower())
                                return r;

            return null;
        }
        public int GetRele()
        {
            INIRecord rec = GetRecord("Analyzer", "Rele");

            if (rec != null)
            {
                string value = rec.Value;

                // All spaces are removed before the value is parsed as hexadecimal, for example
                // "0A 1F" becomes "0A1F", which is 2591.
                int i = value.IndexOf(' ');
                while (i != -1)
                {
                    value = value.Remove(i, 1);
                    i = value.IndexOf(' ');
                }

                return Convert.ToInt32(value, 16);
            }

            // A missing record gives 0 rather than an error.
            return 0;
        }
        public void SetRele(int rele)
        {
            INIRecord rec = GetRecord("Analyzer", "Rele");

            if (rec == null)
                throw new INIException("Отсутствует запись [Analyzer] " + this.FileName);
        }
        public float[] GetPorogs()
        {
            // Slots stay 0 for any PorogN key that is not found.
            float[] porogs = new float[6];

            foreach (INIGroup group in this.Groups)
            {
                if (group.Name == "Porogs")
                {
                    for (int i = 1; i <= 6; i++)
                    {
                        foreach (INIRecord r in group.Records)
                        {
                            if (r.Name == "Porog" + i.ToString())
                            {
                                int value;
                                if (!int.TryParse(r.Value, out value))
                                    throw new Exception("Не могу преобразовать Порог в целое");

                                // Raw values map inversely onto 0 to 5: a raw 0 gives 5.0, 255
                                // gives 0.0, and 51 gives 204/255*5 = 4.0, rounded to two
                                // decimals.
                                porogs[i - 1] = (float)Math.Round((255 - value) / 255.0f * 5.0f, 2);
                            }
                        }
                    }
                }
            }

            return porogs;
        }
        public void SetPorogs(float[] porogs)
        {
            foreach (INIGroup group in this.Groups)
            {
                if (group.Name == "Porogs")
                {
                    for (int i = 1; i <= 6; i++)
                    {
                        foreach (INIRecord r in group.Records)
                        {
                            if (r.Name == "Porog" + i.ToString())
                            {
                                // Inverse of the GetPorogs conversion: 4.0 V gives 255 - 204 = 51.
                                // The result is rounded to a whole raw value so int.TryParse in
                                // GetPorogs accepts it.
                                r.Value = ((int)Math.Round(255 - porogs[i - 1] * (255.0f / 5.0f))).ToString();
                            }
                        }
                    }
                }
            }
        }
        public float[] GetGains()
        {
            float[] gain = new float[3];

            foreach (INIGroup group in this.Groups)
            {
                if (group.Name == "Gains")
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        foreach (INIRecord r in group.Records)
                        {
                            if (r.Name == "Gain" + i.ToString())
                            {
                                int value = 0;
                                if (!int.TryParse(r.Value, out value))
                                    throw new Exception("Не могу преобразовать Порог в целое");

                                // The stored integer is tenths, so a raw 25 becomes 2.5.
                                gain[i - 1] = (float)Math.Round(value / 10.0f, 2);
                            }
                        }
                    }
                }
            }

            return gain;
        }
        public void SetGains(float[] gain)
        {
            foreach (INIGroup group in this.Groups)
            {
                if (group.Name == "Gains")
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        foreach (INIRecord r in group.Records)
                        {
                            if (r.Name == "Gain" + i.ToString())
                            {
                                // Multiplying by ten restores tenths, so 2.5 is stored as "25".
                                r.Value = (gain[i - 1] * 10).ToString();
                            }
                        }
                    }
                }
            }
        }

        public void Write()
        {
            Write(this.FileName);
        }

        /// <summary>
        /// Unlike GetRecord, the name must match exactly, including case and brackets.
        /// </summary>
        public INIGroup GetGroup(string groupName)
        {
            foreach (INIGroup group in this.Groups)
                if (group.Name == groupName)
                    return group;

            return null;
        }

        public void Write(string fileName)
        {
            // The file is overwritten, not appended to, using code page 1251, the same encoding
            // the constructor reads with. Each group writes its own records.
            using (StreamWriter fout = new StreamWriter(fileName, false, Encoding.GetEncoding(1251)))
            {
                foreach (INIGroup group in this.Groups)
                    group.Write(fout);
            }
        }
    }
}
