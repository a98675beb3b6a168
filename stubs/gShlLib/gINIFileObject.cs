// Stand-in for the INI-file COM object of the outside gShlLib type library (gINIFileObject /
// gINIFileObjectClass), which is not available here. It reads a Windows INI file (ANSI code page
// 1251) in managed code: Open, SectionExists and ReadFloat, the members that 5IK45Lib calls.
namespace gShlLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    public interface gINIFileObject
    {
        void Open(string FileName);
        bool SectionExists(string Section);
        double ReadFloat(string Section, string Key, double Default);
    }

    public class gINIFileObjectClass : gINIFileObject
    {
        private readonly Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public virtual void Open(string FileName)
        {
            sections.Clear();
            Dictionary<string, string> current = null;
            foreach (string raw in File.ReadAllLines(FileName, Encoding.GetEncoding(1251)))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';')
                    continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!sections.TryGetValue(name, out current))
                        sections[name] = current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current != null && eq > 0)
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        public virtual bool SectionExists(string Section) => sections.ContainsKey(Section);

        public virtual double ReadFloat(string Section, string Key, double Default)
        {
            if (!sections.TryGetValue(Section, out var keys) || !keys.TryGetValue(Key, out var value))
                return Default;
            double result;
            return double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : Default;
        }
    }
}
