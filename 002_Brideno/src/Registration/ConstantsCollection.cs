/*
 * Keeps a list of device entries, each holding a number and per-curve constants, and saves or
 * loads it as XML through the base class. GetCurveConstants looks up a curve by device number and
 * curve name. SetCurveConstants finds or adds the device entry, then updates or appends curve
 * constants taken from an XML clone of the value passed in.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Security.Claims;

namespace Brideno.Registration
{
    [Serializable]
    public class ConstantsCollection : XmlSerrializedObject
    {
        /// <summary>
        /// Set to an empty collection by the constructor, so Collection is non-null unless a caller
        /// assigns null.
        /// </summary>
        private DeviceConstantsCollection _Collection;
        [System.ComponentModel.Browsable(false)]
        public override string FileFilter
        {
            get
            {
                // Gives a file-dialog filter of the form "description|*extension", with
                // RegExts.Const as the extension.
                return $"{"Файл констант солержит настройки прибора".Translate()}|*{ RegExts.Const}";
            }
        }
        public override string DefaultDir
        {
            get
            {
                return RegPaths.ConstPath;
            }
        }
        /// <summary>
        /// Gives the base class a blank instance of this type.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new ConstantsCollection();
        }
        public override string EditorCaption => $"{"Загрузка номеров приборов".Translate()}"; 

        [GDisplayName("Numbers", "Номера приборов", null)]
        [ExpandProperties()]
        [System.ComponentModel.TypeConverter(typeof(ItemsListArrayConvertor))]
        public DeviceConstantsCollection Collection
        {
            get { return _Collection; }
            set
            {
                _Collection = value;
            }
        }
        
        public ConstantsCollection()
        {
            _Collection = new DeviceConstantsCollection();
        }

        public static ConstantsCollection FromFile(string fileName)
        {
            return FromFile<ConstantsCollection>(fileName);
        }

        /// <summary>
        /// Number and curve name are both matched ignoring case. If a device with a matching number
        /// lacks the curve, the search moves on to later devices. Returns null when nothing
        /// matches.
        /// </summary>
        public CurveConstants GetCurveConstants(string num, string curve)
        {
            foreach (DeviceConstants a in Collection)
                if (num.ToLower() == a.Number.ToLower())
                    foreach (CurveConstants b in a.Collection)
                        if (b.Name.ToLower() == curve.ToLower())
                            return b;
            return null;
        }
    
        /// <summary>
        /// A new device entry of number num dated now; with a planshet, it starts with a copy of
        /// the constants of each of the planshet's line curves.
        /// </summary>
        public DeviceConstants GetNewConstans(string num, Planshet plt)
        {
            var dc = new DeviceConstants(num) { Date = DateTime.Now };
            if (plt != null)
                foreach (LineCurve c in plt.LineCurves)
                    dc.Collection.Add(ObjectExtensions.CloneXml(c.Constants) as CurveConstants);
            return dc;
        }

        /// <summary>
        /// Orders the device entries by number: numerically where both are numbers, else as text.
        /// </summary>
        public void SortByNymbers()
        {
            // When both numbers parse as long, they compare as values, so "9" sorts before "10".
            // Otherwise they compare as text ignoring case, so "10" sorts before "9a".
            Collection.Sort((a, b) =>
                long.TryParse(a.Number, out var x) && long.TryParse(b.Number, out var y) ? x.CompareTo(y) : string.Compare(a.Number, b.Number, StringComparison.OrdinalIgnoreCase));
        }

        public void SetCurveConstants(string num, CurveConstants cc)
        {
            SetCurveConstants( num, cc,null,null);
        }
        /// <summary>
        /// A null length or date leaves the device's existing value unchanged.
        /// </summary>
        public void SetCurveConstants(string num, CurveConstants cc, decimal? devLengthM, DateTime? date)
        {
            DeviceConstants devC;
            devC = new DeviceConstants(num);
            CurveConstants cco = ObjectExtensions.CloneXml(cc) as CurveConstants;
            bool f = false;
            // The number match here is exact and case-sensitive, unlike in GetCurveConstants, so
            // "a1" and "A1" become separate entries.
            foreach (DeviceConstants a in Collection)
            {
                if (num == a.Number)
                {
                    devC = a;
                    f = true;
                    break;
                }
            }
            if (!f)
            {
                devC = new DeviceConstants(num);
                Collection.Add(devC);
            }
            if (devLengthM != null)
                devC.DeviceLength = devLengthM;
            if (date != null)
                devC.Date = date;

            // Curve names still match ignoring case. A matching curve keeps its own object and
            // name, and only its list, Calibration and AdditCurveInfo are replaced from the clone.
            f = false;
            foreach (CurveConstants curveC in devC.Collection)
                if (curveC.Name.ToLower() == cco.Name.ToLower())
                {
                    curveC.Collection.Clear();
                    curveC.Collection.AddRange(cco.Collection);
                    curveC.Calibration = cco.Calibration;
                    curveC.AdditCurveInfo = cco.AdditCurveInfo;
                    f = true;
                    break;
                }
            // With no match, the clone itself is added as a new curve.
            if (!f)
                devC.Collection.Add(cco);
        }

    }
}
