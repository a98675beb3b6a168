/*
 * Connects well names and recorded KIP intervals to property grid and list views.
 * WellInfoTypeConverter turns typed text into the well name of the IntervalInfo being edited.
 * KipIntervalItem reads one interval file's info at construction and closes the file. It later
 * opens fresh RecordInterval objects from the stored file name on demand.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Brideno.Registration;

namespace Brideno {
	public class WellInfoTypeConverter:PropertySorter {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return (sourceType == typeof(string));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			// The typed name is written into the existing WellInfo of the edited IntervalInfo.
			// That same object is returned, so the change lands in place rather than in a new
			// instance.
			if (value is string && context.Instance is IntervalInfo) {
				WellInfo w = (context.Instance as IntervalInfo).Well;
				w.Well = (string)value;
				return w;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

    public class KipIntervalItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so the owning list can raise the notice; no setter in this class calls it.
        /// </summary>
        public void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Ticked in the KIP list; the list raises the change notice itself.
        /// </summary>
        public bool IsSelected { get; set; }

        bool _IsAllData;
        Brideno.Registration.IntervalInfo _Info;
        string _name = null;
        string _FileName = null;

        public void ViewInterval()
        {
            RecordInterval ri = new RecordInterval(_FileName, false);
        }

        /// <summary>
        /// Reads the interval's info from the file; an unreadable file throws.
        /// </summary>
        public KipIntervalItem(string fileName)
        {
            _FileName = fileName;
            // The file is opened only long enough to copy out its IntervalInfo and is then closed,
            // so the item holds no open file.
            var ri = new RecordInterval(fileName, true, false);
            _Info = ri.IntervalInfo;
            ri.Close();
        }

        public Brideno.Registration.RecordInterval GetInterval()
        {
            // Each call builds a new RecordInterval from the stored file name, and the item keeps
            // no reference to it.
            return new Brideno.Registration.RecordInterval(_FileName, false);
        }
        /// <summary>
        /// Hidden from the property grid, as is FileName.
        /// </summary>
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
        public override string ToString()
        {
            // The constructor does not set Name, so this returns null until Name is assigned.
            return Name;
        }
    }
}
