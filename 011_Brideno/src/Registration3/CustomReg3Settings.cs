/*
 * Finds every non-abstract subclass of CustomReg3Settings in this assembly, creates each one, and
 * calls its Apply with the path of its ini file under RegPaths.App, but only when that file
 * exists. Subclasses read the file through GetIniParams, which turns key=value lines into a
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Brideno;

namespace Registration3
{
    public abstract class CustomReg3Settings
    {
        public abstract string IniFile { get; }
        public abstract void Apply(string ini);


        public static void ApplyCustomSettings()
        {
            var assembly = Assembly.GetAssembly(typeof(CustomReg3Settings));

            var types = assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CustomReg3Settings)));

            foreach (var type in types)
            {
                if (type.IsAbstract)
                    continue;
                var instance = assembly.CreateInstance(type.FullName) as CustomReg3Settings;
                if (instance == null)
                    continue;

                var ini = (string)System.IO.Path.Combine(RegPaths.App, instance.IniFile);

                if (!File.Exists(ini))
                    continue;

                // An exception from one Apply is dropped so that the remaining subclasses still
                // run.
                try
                {
                    instance.Apply(ini);
                }
                catch
                {
                }
            }
        }

        protected Dictionary<string, string> GetIniParams(string ini)
        {
            var dict = new Dictionary<string, string>();

            foreach (var line in File.ReadAllLines(ini))
            {
                // With a limit of two, the line splits only at its first '=', so "Url = a=b" gives
                // key "url" and value "a=b"; lines without '=' are skipped.
                var parts = line.Split((char[])new[] { '=' }, 2);

                if (parts.Length == 2)
                {
                    string key = parts[0].Trim().ToLower();
                    // When a key repeats, the first line wins.
                    if (!dict.ContainsKey(key))
                        dict.Add(key, parts[1].Trim());
                }
            }

            return dict;
        }

    }
}
