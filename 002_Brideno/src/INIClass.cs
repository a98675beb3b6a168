/*
 * Holds an in-memory INI-style section: an INIGroup pairs a header line with an ordered list of
 * INIRecord entries, each either a name=value pair or a remark line kept verbatim. Write emits the
 * group's Name unchanged as the first line, then each record through its ToString, keeping the
 * order of Records exactly.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno
{
    //#######################################################################################################

    public class INIGroup
    {
        #region Fields

        string name;
        List<INIRecord> records = new List<INIRecord>();

        #endregion Fields

        #region Constructors

        public INIGroup(string name)
        {
            this.name = name;
        }

        #endregion Constructors

        #region Properties

        public string Name { get => name; set => name = value; }

        public List<INIRecord> Records { get => records; set => records = value; }

        #endregion Properties

        #region Methods

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Returns number of all items excluding comments
        /// </summary>
        public int NotRemRecsCount
        {
            // Counts only records whose Remark flag is false; e.g. three entries of which one is a
            // remark give 2, and an empty list gives 0.
            get
            {
                int sm = 0;
                foreach (INIRecord ir1 in Records)
                {
                    if (ir1.Remark) continue;
                    sm++;
                }
                return sm;
            }
        }

        public void Write(StreamWriter sw)
        {
            // Name is written as-is, so any header delimiters must already be part of it.
            sw.WriteLine(Name);
            foreach (INIRecord r in Records)
            {
                sw.WriteLine(r.ToString());
            }
        }

        #endregion Methods
    }

    //#######################################################################################################

    public class INIRecord
    {
        #region Fields

        string name, value;
        bool remark = false;

        #endregion Fields

        #region Constructors

        public INIRecord(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Builds a remark: the text goes into Value and Name stays null, so ToString returns the
        /// text alone.
        /// </summary>
        public INIRecord(string value)
        {
            Remark = true;
            this.value = value;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        public bool Remark
        {
            get { return remark; }
            set
            {
                remark = value;
            }
        }

        #endregion Properties

        #region Methods

        public override string ToString()
        {
            // Remarks are emitted verbatim; other records become name=value with no spaces, e.g.
            // Name "a" and Value "1" give "a=1".
            if (Remark) return Value;
            else
                return Name + "=" + Value;
        }

        #endregion Methods
    }
}
