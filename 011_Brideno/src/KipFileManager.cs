using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Brideno.Registration;

namespace Brideno
{
    public class KipIntervalItem
    {
        bool _IsAllData;
        Brideno.Registration.IntervalInfo _Info;
        string _name = null;
        string _FileName = null;

        public void ViewInterval()
        {
            // Opens the file given at construction; the record read back is held only in a local
            // and is not passed on.
            RecordInterval ri = new RecordInterval(_FileName, false);
        }

        public KipIntervalItem(string fileName)
        {
            _FileName = fileName;
        }

        public Brideno.Registration.RecordInterval GetInterval()
        {
            return new Brideno.Registration.RecordInterval(_FileName, false);
        }
        [Browsable(false)]
        public Brideno.Registration.IntervalInfo Info
        {
            get { return _Info; }
            set { _Info = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [Browsable(false)]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        /// <summary>
        /// Returns Name, which stays null until set, so a list bound to these items shows an empty
        /// entry for any item only built from a file name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public class WellEntryTypeConverter : StringConverter
    {
        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            if (value is String)
            {
                // Enum.Parse matches names ignoring case, so "producer" and "Producer" give the
                // same entry kind; text that names no member throws ArgumentException, which
                // reaches the property grid as a failed edit.
                return (WellEntryType)Enum.Parse(typeof(WellEntryType), (string)value, true);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    public class PartOfWellInfoAttribute : System.Attribute
    {
    }
    public class WellInfoTypeConverter : PropertySorter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts every source type, so the grid always offers to convert the entered value.
            return true;
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            return null;
        }

    }
}
