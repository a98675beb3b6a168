/*
 * Holds four colours (back, grid, border, text), each stored as a packed ARGB Int32. Each Color
 * property reads and writes its int field and is marked XmlIgnore, so XML serialization stores the
 * Int32 properties. The property grid hides those with Browsable(false) and shows the Color ones
 * under their GDisplayName labels, and ExpandableObjectConverter lets the object open as a
 * sub-tree there.
 */
using Brideno.User;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PlanshColorSettings
    {
        /// <summary>
        /// Unset fields are 0, which Color.FromArgb turns into fully transparent black.
        /// </summary>
        int backColorArgb;
        int gridColorArgb;
        int borderColorArgb;

        int textColorArgb;


        /// <summary>
        /// Returns the type's full name as Object.ToString does, which the grid shows as the
        /// collapsed value.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Setting BackColor to Color.Red stores -65536 here; reading it back gives an unnamed
        /// Color with the same ARGB that does not compare equal to Color.Red.
        /// </summary>
        [Browsable(false)]
        public Int32 BackColorArgb { get => backColorArgb; set => backColorArgb = value; }

        /// <summary>
        /// Цвет фона
        /// </summary>
        [XmlIgnore, GDisplayName("Цвет фона")]
        public Color BackColor { get => Color.FromArgb(backColorArgb); set => backColorArgb = value.ToArgb(); }

        [Browsable(false)]
        public Int32 GridColorArgb { get => gridColorArgb; set => gridColorArgb = value; }

        /// <summary>
        /// Цвет сетки
        /// </summary>
        [XmlIgnore, GDisplayName("Цвет сетки")]
        public Color GridColor { get => Color.FromArgb(gridColorArgb); set => gridColorArgb = value.ToArgb(); }

        [Browsable(false)]
        public Int32 BorderColorArgb { get => borderColorArgb; set => borderColorArgb = value; }

        /// <summary>
        /// Цвет линий
        /// </summary>
        [GDisplayName("Цвет линий")]
        [XmlIgnore]
        public Color BorderColor { get => Color.FromArgb(borderColorArgb); set => borderColorArgb = value.ToArgb(); }

        [Browsable(false)]
        public Int32 TextColorArgb { get => textColorArgb; set => textColorArgb = value; }

        /// <summary>
        /// Цвет текста
        /// </summary>
        [XmlIgnore, GDisplayName("Цвет текста")]
        public Color TextColor { get => Color.FromArgb(textColorArgb); set => textColorArgb = value.ToArgb(); }
    }
}
