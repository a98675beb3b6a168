/*
 * Keeps application settings as a key-value dictionary stored in AppSettings.bf. The dictionary is
 * loaded on first access and then kept in memory, and every Set updates it and rewrites the whole
 * file. The file holds a 32-bit count followed by that many JsonSettingsItem records. The typed
 * getters return the given default when the stored object has another type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno
{
    public static class UserSettingsBin
    {
        static string FileName
        {
            get
            {
                return Path.Combine($@"{RegPaths.RegistrationDataPath}", "AppSettings.bf");
            }
        }

        static Dictionary<string, object> _Values = null;

        static Dictionary<string, object> Values
        {
            get
            {
                if (_Values != null) return _Values;
                if (File.Exists(FileName))
                {
                    // Any read error, including a truncated file, drops everything read so far and
                    // leaves an empty dictionary, which the next Set writes over the file.
                    try
                    {
                        using (var fs = new FileStream(FileName, FileMode.Open))
                        {
                            var br = new BinaryReader(fs);
                            var count = br.ReadInt32();
                            var values = new Dictionary<string, object>();
                            for (int i = 0; i < count; i++)
                            {
                                var item = JsonSettingsItem.Read(fs);
                                // A value whose type cannot be restored becomes null here. Null
                                // values are skipped on save, so such keys vanish after the next
                                // Set.
                                values[item.Key] = item.GetObject();
                            }
                            _Values = values;
                            return _Values;
                        }
                    }
                    catch
                    {
                    }
                }
                _Values = new Dictionary<string, object>();
                return _Values;
            }
        }

        private static void Save()
        {
            // FileMode.Create truncates the old file before the items are written.
            using (var fs = new FileStream(FileName, FileMode.Create))
            {
                var items = Values.Where(i => i.Value != null).Select(i => new JsonSettingsItem(i.Key, i.Value)).ToList();
                var bw = new BinaryWriter(fs);
                // The count covers only the non-null values, matching the records written after
                // it.
                bw.Write(items.Count);
                foreach (var item in items)
                {
                    item.Write(fs);
                }
                bw.Flush();
            }
        }

        public static void Set(string key, object value)
        {
            // Setting null keeps the key in memory, but the key is not saved.
            if (Values.ContainsKey(key)) Values[key] = value;
            else
                Values.Add(key, value);

            Save();
        }

        public static object Get(string key)
        {
            if (Values.ContainsKey(key))
            {
                return Values[key];
            }
            return null;
        }

        public static void Set(string key, bool value)
        {
            Set(key, (object)value);
        }

        public static bool GetBool(string key, bool def)
        {
            var ob = Get(key);
            // A stored non-bool value, such as the string "true", gives the default.
            if (ob is bool)
            {
                return (bool)ob;
            }
            return def;
        }

        public static void Set(string key, string value)
        {
            Set(key, (object)value);
        }

        public static string GetString(string key, string def)
        {
            var ob = Get(key);
            if (ob is string)
            {
                return (string)ob;
            }
            return def;
        }

        public static void Set(string key, int value)
        {
            Set(key, (object)value);
        }

        
        public static int GetInt32(string key, int def)
        {
            var ob = Get(key);
            if (ob is int)
            {
                return (int)ob;
            }
            return def;
        }
    }
}
