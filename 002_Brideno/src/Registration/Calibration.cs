/*
 * Holds one calibration record: instrument type and number strings, parameters, device number,
 * save mode and a collection of calibration curves. It is saved to and loaded from XML through its
 * base class and edited in a property grid. StepCount passes straight through to the curve
 * collection, while SetStepCount also resizes every curve's entry array to match. The overrides
 * give the base class its file filter, default folder, a fresh instance and an editor caption. A
 * separate array converter shows an array as "(Collection)" followed by its length.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    [GlobalizedObject("Brideno.Properties.ComLoc")]
    public class Calibration : XmlSerrializedObject
    {
        private string _istType;
        private string _istNum;
        private string _istActStr;
        private CalibrationParams _params;
        private string _deviceNumber;
        private string _saveResultMode;
        private CurveClbCollection clbCollection;
        public string IstType
        {
            get { return _istType; }
            set
            {
                _istType = value;
            }
        }
        
        public string IStNum
        {
            get { return _istNum; }
            set
            {
                _istNum = value;
            }
        }
        public string IstActStr
        {
            get
            { return _istActStr; }
            set
            {
                _istActStr = value;
            }
        }
        public CalibrationParams Params
        {
            get { return _params; }
            set
            {
                _params = value;
            }
        }         

        /// <summary>
        /// Sets the device number, instrument type and number to empty strings and creates an empty
        /// parameter set and curve collection; IstActStr and SaveResultMode stay null.
        /// </summary>
        public Calibration()
        {
            _deviceNumber = "";
            clbCollection = new CurveClbCollection();
            Params = new CalibrationParams();
            IstType = "";
            IStNum = "";
        }
       


        public string DeviceNumber
        {
            get { return _deviceNumber; }
            set
            {
                _deviceNumber = value;
            }
        }


        public string SaveResultMode
        {
            get { return _saveResultMode; }
            set
            {
                _saveResultMode = value;
            }
        }

        /// <summary>
        /// Количество шагов калибровки
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public int StepCount
        {
            // Both accessors go through the ClbCollection property, so they fail if ClbCollection
            // has been set to null; XmlIgnore keeps the value from being written separately from
            // the collection.
            get { return ClbCollection.StepCount; }
            set { ClbCollection.StepCount = value; }
        }

        /// <summary>
        /// Вернуть копию калибровки
        /// </summary>
        public Calibration GetClone()
        {
            // The "as" cast gives null rather than throwing if the base Clone returns something
            // other than a Calibration.
            return this.Clone() as Calibration;
        }


        /// <summary>
        /// Задать количество шагов
        /// или число элементов калибровочного массива.
        /// </summary>
        public void SetStepCount(int count)
        {
            // The collection's count is set first, and then each curve's array is padded or cut to
            // the same count.
            StepCount = count;
            foreach (CurveClb clb in ClbCollection.Collection)
            {
                // Arrays that already have the right length keep their existing instance.
                if (clb.CalibrationInfo.Length != count)
                {
                    ClbEntry[] entries = new ClbEntry[count];
                    entries.Initialize();
                    int i = 0;
                    while (i < count)
                    {
                        // Existing entries are copied by index and any extra slots get new
                        // ClbEntry objects; for example, 3 entries resized to 5 keep indexes 0 to
                        // 2 and add two new ones, while resizing to 2 drops the third.
                        if (i < clb.CalibrationInfo.Length)
                            entries[i] = clb.CalibrationInfo[i];
                        else
                            entries[i] = new ClbEntry();
                        i++;
                    }
                    clb.CalibrationInfo = entries;
                }
            }
        }


        // Расширенное свойство
        [TypeConverter(typeof(ItemsListArrayConvertor))]
        [ExpandProperties]
        public CurveClbCollection ClbCollection
        {
            get
            { return clbCollection; }
            set
            {
                clbCollection = value;
            }
        }

        public override string FileFilter
        {
            get
            {
                // Appends a "|name (*.clb)" pair to the shared filter string, so .clb files become
                // one more choice in the file dialog.
                return Resx.FileFilter + string.Format("|{0} (*.clb)", Resx.CalibrationFiles);
            }
        }

        public override string DefaultDir
        {
            get { return RegPaths.CalibrationsPath; }
        }

        public override XmlSerrializedObject CreateNew()
        {
            return new Calibration();
        }

        public override string EditorCaption
        {
            get
            {
                return Brideno.Resx.Calibrations;
            }
        }
    }

    public class CurveClbCollectionTypeConverter : ArrayConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Only arrays get the count text; for example, a 4-element array shows
                // "(Collection)4". Anything else, or any other target type, goes to the base
                // converter.
                if (value is Array)
                return "(Collection)" + (value as Array).Length.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
