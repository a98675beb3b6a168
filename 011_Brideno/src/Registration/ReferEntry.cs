/*
 * Defines three types: ReferEntry, which overrides members of XmlSerrializedObject and keeps one
 * static map of string-keyed entry maps; VaribleEntry, which pairs two strings set through its
 * constructor; and VaribleCollection, a List of VaribleEntry with added members taking a name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public class ReferEntry : XmlSerrializedObject
    {
        /// <summary>
        /// Static, so a single two-level map is shared by every ReferEntry; XmlIgnore keeps it out
        /// of XML serialization.
        /// </summary>
        [XmlIgnore] static Dictionary<string, Dictionary<string, ReferEntry>> entries = new Dictionary<string, Dictionary<string, ReferEntry>>();
        private string description;
        private string unit;
        private string varibleName;


        private List<string> variants;

        protected override bool ChangeName
        {
            get { return true; }
        }

        public override bool Save()
        {
            return true;
        }

        public override string ToString()
        {
            return null;
        }

        public static ReferEntry GetEntry(string path, string name)
        {
            return null; 
        }

        public static void AddValue(string name, string value)
        {

        }

        public static void UpdateEntries()
        {
        }

        public static Dictionary<string, ReferEntry> GetEntries(string path)
        {
            return null;
        }



        public string Description
        {
            get { return null; }
            set { }
        }
        public string Unit
        {
            get { return null; }
            set { }
        }
        public string VaribleName
        {
            get { return null; }
            set { }
        }

        public List<string> Variants
        {
            get { return null; }
            set { }
        }
        public string GetVariantText()
        {
            return null;
        }

        public void SetVariantText(string txt)
        {
        }



        public override string FileFilter
        {
            get { return null; }
        }

        public override string DefaultDir
        {
            get
            {
                return null;
            }
        }
        public override XmlSerrializedObject CreateNew()
        {
            return null;
        }

        public override string EditorCaption
        {
            get { return null; }
        }

    }

    public class VaribleEntry
    {
        string name;
        string data;

        /// <summary>
        /// Leaves both fields null.
        /// </summary>
        public VaribleEntry()
        {
        }

        public VaribleEntry(string name, string data)
        {
            this.name = name;
            this.data = data;
        }

        public string Name
        {
            get { return null; }
            set { }
        }

        public string Data
        {
            get { return null; }
            set { }
        }

        public override string ToString()
        {
            return null;
        }
    }

    /// <summary>
    /// Inherits Add, indexing, Count and the rest from List&lt;VaribleEntry&gt;. The string
    /// overload Contains(string) sits beside List's Contains(VaribleEntry) instead of replacing it.
    /// </summary>
    public class VaribleCollection : List<VaribleEntry>
    {

        public void RemoveDuplicates()
        {
        }

        public void Set(string name, string data)
        {
        }
        public bool Contains(string name)
        {
            return true;
        }

        public VaribleEntry Get(string name)
        {
            return null;
        }
    }
}
