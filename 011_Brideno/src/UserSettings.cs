/*
 * Holds static state for a key-value settings store. That state is a settings file path under the
 * application's base directory, a dictionary of objects that starts as null, and a single binary
 * formatter. The static constructor sets all three once, before any static member of the class is
 * first used.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;
using Brideno.Properties;
using Brideno.MainForms;

namespace Brideno
{
    public static class UserSettings
    {
        /// <summary>
        /// Built once in the static constructor and kept for the life of the process.
        /// </summary>
        private static string _settingsFile;
        /// <summary>
        /// Holds values of any type, keyed by string.
        /// </summary>
        private static Dictionary<string, object> _settings;
        private static BinaryFormatter _formatter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSettingsFile(string file)
        {
        }

        private static Dictionary<string, object> Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Set(string key, object value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object Get(string key)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UserSettings()
        {
            // Joins the application domain's base directory and the file name by plain string
            // concatenation.
            _settingsFile = AppDomain.CurrentDomain.BaseDirectory + @"\UserSettings.dat";
            // Stays null until something assigns it.
            _settings = null;
            // One formatter instance is created here and shared by every static member.
            _formatter = new BinaryFormatter();
        }
    }
}
