using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;

namespace Brideno.Registration
{
    //
    // Summary:
    //     Defines a quality item
    //
    // Returns:
    //     Displays min:max name
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class QualityValueItem : IHasName
    {
        /// <summary>
        /// This starts as an empty mask with a null Array, so it displays as an empty string until
        /// a mask is assigned.
        /// </summary>
        [GDisplayName("Узор")]
        public QualityMask Mask { get; set; } = new QualityMask();

        //
        // Summary:
        //     Checks if the value matches this range
        //
        // Parameters:
        //   v:
        //     The value to check
        //
        // Returns:
        //     Returns true if value matches else false
        public bool MatchValue(double v)
        {
            // Both bounds are inclusive, so a value on a boundary shared by two adjacent items
            // matches both. If MinValue is above MaxValue, nothing matches.
            return v >= MinValue && v <= MaxValue;
        }

        public override string ToString()
        {
            // The bounds show up to five decimals with trailing zeros dropped, for example 0.25
            // becomes "0.25". The "mm" unit is fixed text.
            return Name + ": " + MinValue.ToString("0.#####") + ":" + MaxValue.ToString("0.#####") + "mm";
        }


        //
        // Summary:
        //     Gets or Sets the name of this quality range
        [GDisplayName("Название")]
        public string Name { get; set; }

        //
        // Summary:
        //     Gets or Sets the minimum value
        [TypeConverter(typeof(NormDoubleConverter))]
        [GDisplayName("Минимальное значение")]
        public double MinValue { get; set; }

        //
        // Summary:
        //     Gets or Sets the maximum value
        [GDisplayName("Максимальное значение")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double MaxValue { get; set; }

        //
        // Summary:
        //     Gets/Sets the backcolor as an integer
        [Browsable(false)]
        public int BackIntColor { get; set; }
        //
        // Summary:
        //     Gets/Sets the backcolor as a Color
        [XmlIgnore()]
        [GDisplayName("Цвет фона")]
        public virtual Color BackColor { get => Color.FromArgb(BackIntColor); set => BackIntColor = value.ToArgb(); }

        //
        // Summary:
        //     Gets or Sets the color to use for mask display
        [Browsable(false)]
        public int MaskIntColor { get; set; } = Color.Black.ToArgb();

        //
        // Summary:
        //     Gets or Sets the color to use for mask display
        [GDisplayName("Цвет узора")]
        [XmlIgnore()]
        public virtual Color MaskColor { get => Color.FromArgb(MaskIntColor); set => MaskIntColor = value.ToArgb(); }
    }
}
