/*
 * Describes a named calibration file whose raw contents live in a byte array. Data is hidden from
 * property browsing, while Size reports its length or a no-data text.
 */
using System;
using System.ComponentModel;

namespace Brideno.Registration
{
    [Serializable]
    public class CurveClbFile
    {
        public CurveClbFile()
        {
            this.Name = "MyT企карировка [дата создания]";
        }

        private string _Name = "";
        [GDisplayName("Имя")]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        private byte[] _Data = null;
        [Browsable(false)]
        public byte[] Data
        {
            get
            {
                return this._Data;
            }
            set
            {
                this._Data = value;
            }
        }

        [GDisplayName("Размер")]
        public string Size
        {
            get
            {
                // With no data, Size shows Lang.CLBFILE_NODATA; an empty array gives "0 байт"
                // instead.
                if (this.Data == null)
                {
                    return Lang.CLBFILE_NODATA;
                }
                return this.Data.Length.ToString() + " байт";
            }
        }

        [GDisplayName("Загрузить")]
        public string DoLoad
        {
            // DoLoad stores nothing: reading it always gives an empty string, and assigned values
            // are discarded.
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns Name, so lists and editors that call ToString show the file's name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
