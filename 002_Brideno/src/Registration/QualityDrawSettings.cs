using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;

namespace Brideno.Registration
{
    //
    // Summary:
    //     Defines the graphical representation of a registrator track
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class QualityDrawSettings
    {
        //
        // Summary:
        //     Gets or Sets whether the graphical representation of a registrator track is enabled
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Включено")]
        public bool Enabled { get; set; }

        //
        // Summary:
        //     Gets or Sets whether to include any text Status obtained from DefectDisplay and ShowStatus
        //     in the header of the graphical representation
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Отображать статус в заголовке")]
        public bool ShowStatus { get; set; } = true;

        //
        // Summary:
        //     Gets or Sets position on the registration track in CM
        [GDisplayName("Позиция на дорожке, см")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal PositionCM { get; set; }

        //
        // Summary:
        //     Gets or Sets the width in CM
        [GDisplayName("Ширина, см")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal WidthCM { get; set; } = 2;

        //
        // Summary:
        //     Gets or Sets the collection of items to indicate the quality of the primary parameter
        [GDisplayName("Элементы")]
        [TypeConverter(typeof(ItemsListArrayConvertor))]
        [ExpandProperties()]
        public QualityValueItemCollection Items { get; set; } = new QualityValueItemCollection();

        /// <summary>
        /// Only Enabled is shown. Position, width and items do not appear in the summary text.
        /// </summary>
        public override string ToString()
        {
            if (!Enabled)
                return "Выключено";
            else
                return "Включено";
        }
    }
}
