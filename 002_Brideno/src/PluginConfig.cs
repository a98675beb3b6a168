/*
 * Base class for plug-in settings that persist as XML files.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Brideno.Plugins;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Конфигурация прибора
    /// </summary>
    [Serializable]
    public class PluginConfig :
        GlobalizedObject
    {

        public PluginConfig()
        {

        }

        string _FileName = "config.xml";
        [Browsable(false)]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }

        }

        /// <summary>
        /// Remembers the path, then serializes with the runtime type, so fields of a derived config
        /// are written too. FileMode.Create replaces any existing file.
        /// </summary>
        public void Save(string fileName)
        {
            _FileName = fileName;
            var xmlFormatter = new XmlSerializer(GetType());
            using (var fs = new FileStream(fileName, FileMode.Create))
                xmlFormatter.Serialize(fs, this);
        }
        public void Save()
        {
            Save(FileName);
        }

        /// <summary>
        /// The type must match the one used to save; the result is null if the deserialized object
        /// is not a PluginConfig.
        /// </summary>
        public static PluginConfig FromFile(string fileName, Type type)
        {
            var xmlFormatter = new XmlSerializer(type);

            using (var fs = new FileStream(fileName, FileMode.Open))
                return xmlFormatter.Deserialize(fs) as PluginConfig;
        }

        /// <summary>
        /// Shallow copy: reference-type fields are shared between the original and the clone.
        /// </summary>
        public PluginConfig Clone()
        {
            return this.MemberwiseClone() as PluginConfig;
        }


    }
}
