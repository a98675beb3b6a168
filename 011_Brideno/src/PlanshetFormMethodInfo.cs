/*
 * Holds plain settable values for one named entry: start and cost amounts, a zero flag, line
 * width, scale type, a start/end range, an optional track number and an optional colour. The
 * colour is stored only in IntColor, as a nullable ARGB integer, and LineColor is a converting
 * view over it that XML serialization skips.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;


namespace Brideno
{
    public class PlanshetFormMethodInfo
    {
        string _Name;
        decimal _CountStart;
        decimal _ValueCost;
        Boolean _ZeroTrack;
        int _LineWidth;
        ScaleType _CurveScale;
        int _StartViewMks;
        int _EndViewMks;
        int? _TrackNum;

        public string Name {
            get { return _Name; }
            set { _Name = value; }
        }
        public decimal CountStart { 
            get { return _CountStart; }
            set { _CountStart = value; }
        }
        public decimal ValueCost { get { return _ValueCost; } set { _ValueCost = value; } }
        public Boolean ZeroTrack { get{ return _ZeroTrack; } set { _ZeroTrack = value; }}
        public int LineWidth { get { return _LineWidth; } set { _LineWidth = value; } }
        public ScaleType CurveScale { get { return _CurveScale; } set { _CurveScale = value; } }
        public int StartViewMks { get { return _StartViewMks; } set { _StartViewMks = value; } }
        public int EndViewMks { get { return _EndViewMks; } set { _EndViewMks = value; } }
        public int? TrackNum { get {return _TrackNum; } set { _TrackNum = value; } }
        
        [XmlIgnore]
        public Color? LineColor {
            get{
                // A null IntColor gives a null colour; otherwise the stored ARGB integer is turned
                // back into a Color (red, 0xFFFF0000, is held as -65536).
                if(IntColor != null)
                    return Color.FromArgb((int)IntColor);
                else
                    return null;
            }
            set{
                // Assigning null clears IntColor, and any other colour is stored as its ARGB
                // integer.
                IntColor = value.HasValue ? value.Value.ToArgb() : null;
            }
        }

        /// <summary>
        /// This is public and settable so that XML serialization can write and read it, and it is
        /// the colour's only storage.
        /// </summary>
        public int? IntColor { get; set; }

        public PlanshetFormMethodInfo()
        {
        }
    }
}
