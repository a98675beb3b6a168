/*
 * Holds extra settings for one curve: an optional record point and a collection of calibration
 * files, both plain read-write properties. The constructor sets nothing, so RecordPoint starts
 * null and ClbFiles stays null until assigned.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Registration
{
    [Serializable]
    public class AdditCurveInfo
    {
        private decimal? _RecordPoint;
        private CurveClbFileCollection _ClbFiles;

        public AdditCurveInfo()
        {
        }

        [GDisplayName("Точка записи")]
        public decimal? RecordPoint
        {
            get
            {
                return _RecordPoint;
            }
            set
            {
                _RecordPoint = value;
            }
        }

        [GDisplayName("Файлы калибровок")]
        public CurveClbFileCollection ClbFiles
        {
            get
            {
                return _ClbFiles;
            }
            set
            {
                _ClbFiles = value;
            }
        }
    }
}
