/*
 * Keeps the drawing resources of one curve: a text font, a brush in the curve's line colour and a
 * pen. Each is built on first read, cached in its field and returned on every later read. The pen
 * can also be replaced through its setter.
 */
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    public class CurveDrawingData
    {
        Font _ValueTextFont;
        SolidBrush _ValueTextBrush;
        Pen _Pen;

        public CurveDrawingData(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; set; }

        public Font ValueTextFont { 
            get 
            {
                if (_ValueTextFont != null)
                    return _ValueTextFont;
                return _ValueTextFont = new Font("Tahoma", 8);
            }
        }
        public SolidBrush ValueTextBrush { 
            get 
            {
                if (_ValueTextBrush != null)
                    return _ValueTextBrush;
                // The brush takes Curve.LineColor at its first read and is reused after that, so
                // it keeps that colour.
                return _ValueTextBrush = new SolidBrush(Curve.LineColor);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Pen Pen 
        { 
            get 
            {
                // The width is 2 unless the curve is a LineCurve, which gives its own LineWidth.
                // It matters only when no pen is cached yet.
                int w = 2;
                if (Curve is LineCurve)
                    w = (Curve as LineCurve).LineWidth;
                if (_Pen != null)
                    return _Pen;
                return _Pen = new Pen(Curve.LineColor, w);
            }
            // Assigning null makes the next read build a fresh pen from the curve.
            set
            {
                _Pen = value;
            }
        }
    }
}
