/*
 * Holds a width and a visibility flag as plain settable properties, and a new instance starts with
 * a width of zero and not visible.
 */
using System;
using System.Xml.Serialization;
namespace Brideno
{
    public class PlanshetFormTrackInfo
    {
        private decimal _Width;
        private Boolean _Visible;

        public decimal Width {
            get { return _Width; } set { _Width = value; }
        }

        public Boolean Visible { get { return _Visible; } set { _Visible = value; } }

        public PlanshetFormTrackInfo()
        {
        }
    }
}
