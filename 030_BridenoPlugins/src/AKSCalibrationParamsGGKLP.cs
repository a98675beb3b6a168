/*
 * Describes calibration parameters: an abstract base exposes a list of named, sized sections that
 * is empty by default, and a subclass overrides it with two 512-sized sections and adds five
 * editable properties. Component-model attributes decide how these properties appear in a property
 * grid.
 */
using System;
using System.ComponentModel;

namespace Brideno.Plugins
{
    /// <summary>
    /// Pairs a section name with its size, with no validation on either value.
    /// </summary>
    public class AKS_SpecClbInfo
    {
        string name;
        int size;

        public string Name { get => name; set => name = value; }
        public int Size { get => size; set => size = value; }
    }

    public abstract class AKSCalibrationParams : Object
    {
        
        /// <summary>
        /// Browsable(false) keeps this list out of property grids.
        /// </summary>
        [Browsable(false)]
        public virtual AKS_SpecClbInfo[] Secs
        {
            get { return new AKS_SpecClbInfo[0]; }
        }
        protected AKSCalibrationParams()
        {
        }
    }

    public class AKS_GGKLP_CalibrationParams : AKSCalibrationParams
    {
        string sourceNumber;
        string sourceActivity;
        DateTime sourceActivityDate;
        string resolutionNear;
        string resolutionFar;

        public override AKS_SpecClbInfo[] Secs
        {
            get
            {
                // Every read builds a new array and new entries, so changes a caller makes to them
                // aren't kept.
                return new AKS_SpecClbInfo[] { new AKS_SpecClbInfo() { Name = "J$LISTCAL$MZ", Size = 512 },
                                               new AKS_SpecClbInfo() { Name = "J$LISTCAL$BZ", Size = 512 } };
            }
        }
        /// <summary>
        /// DisplayName sets the label a property grid shows instead of the short property name.
        /// </summary>
        [DisplayName("Номер источника")]
        public string calsn { get => sourceNumber; set => sourceNumber = value; }
        [DisplayName("Активность источника ")]
        public string calsac { get => sourceActivity; set => sourceActivity = value; }
        [DisplayName("Дата измерения активности источника")]
        public DateTime calsdat { get => sourceActivityDate; set => sourceActivityDate = value; }
        [DisplayName("Энергетическое разрешение МЗ")]
        public string calresss { get => resolutionNear; set => resolutionNear = value; }
        [DisplayName("Энергетическое разрешение БЗ")]
        public string calresls { get => resolutionFar; set => resolutionFar = value; }

        public AKS_GGKLP_CalibrationParams()
        {
        }
    }
}
