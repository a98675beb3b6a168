/*
 * Holds one named block of text for the refer data. A property grid shows it through
 * StringConverter and edits it with ReferDataTypeEditor.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Brideno.Registration.Refer;

namespace Brideno.Registration
{
    /// <summary>
    /// Хранит данные да справку.
    /// </summary>
    [TypeConverter(typeof(StringConverter))]
    [Editor(typeof(ReferDataTypeEditor), typeof(UITypeEditor))]
    public class ReferInfoData
    {
        /// <summary>
        /// Fields start empty rather than null, but the two-argument constructor and setters may
        /// still store null.
        /// </summary>
        private string name = "";
        private string data = "";

        public override string ToString()
        {
            // If Name is null, Format prints an empty string, so the name shown is never null.
            return string.Format("{0}", Name);
        }

        public ReferInfoData() 
        {
        }

        public ReferInfoData(string name, string data)
        {
            this.name = name;
            this.data = data;
        }

        /// <summary>
        /// Имя участка в файле справки (в ресурсах)
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
