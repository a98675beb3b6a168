/*
 * Holds one calibration file as a name plus its raw bytes, with read-only text for its size and
 * display. Data is hidden from browsing, Size and ToString summarise it, and DoLoad only attaches
 * CurveClbFileTypeEditor to a grid entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Brideno.Registration
{
    [Serializable]
    public class CurveClbFile
    {
        private string _name;
        private byte[] _data;
        [GDisplayName("Имя")]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        [Browsable(false)]
        public byte[] Data
        {
            get { return _data; }
            set
            {
                _data = value;
            }
        }

        [GDisplayName("Размер")]
        public string Size
        {
            get
            {
                // Null and empty data both read as Global.S_EMPTY_SELECTION; otherwise the byte
                // count is grouped by the current culture, e.g. 12345 as "12,345" under an English
                // culture.
                if ((Data == null) ||(Data.Length == 0))
                    return Global.S_EMPTY_SELECTION;
                else
                    return Data.Length.ToString("N0");
            }
        }

        [GDisplayName("Загрузить")]
        [Editor(typeof(CurveClbFileTypeEditor), typeof(UITypeEditor))]
        public string DoLoad
        {
            // The getter always returns null and the setter discards its input, so this property
            // holds no state.
            get { return null; }
            set {}
        }

        public override string ToString()
        {
            if (Name == null)
            {
                return Global.S_EMPTY_SELECTION;
            }
            else
            {
                // A named file with no bytes shows as "name (?)"; with data, e.g. "a.clb (1,024
                // b.)".
                if (Data == null || Data.Length == 0)
                {
                    return Name + " (?)";
                }
                else
                {
                    return Name + " (" + Size + " b.)";
                }
            }
        }
    }
}
