/*
 * Describes one recorded device file, built either from a header read out of device memory or from
 * a file on disk, and matches it to a tablet entry from the device settings list. Both
 * constructors set Header, FileName and Size first and then call LoadSettingsFromDb, because the
 * matching and the time-step calculation read those values. The matched settings supply the
 * display name and the block size used to derive RealTimeStepS.
 */
using System;
using System.Linq;
using Brideno.Registration;

namespace Brideno
{
    public class HrzFileInfo
    {
        private int _adress;
        private bool _fromRegMemory;
        private double _realTimeStepS;
        private string _fileName;
        private string _fullFileName;
        private long _size;
        private HrzHeader _header;
        private Planshet _planshet;

        public int Adress
        {
            get => _adress;
            set
            {
                _adress = value;
            }
        }
        public bool FromRegMemory
        {
            get => _fromRegMemory;
            set
            {
                _fromRegMemory = value;
            }
        }
        public double RealTimeStepS
        {
            get => _realTimeStepS;
            set
            {
                _realTimeStepS = value;
            }
        }
        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
            }
        }
        public string FullFileName
        {
            get => _fullFileName;
            set
            {
                _fullFileName = value;
            }
        }
        /// <summary>
        /// Falls back to the header's type code as text when no settings entry matched.
        /// </summary>
        public string DeviceName => SettingsFound ? Settings.Name : Header.PribType.ToString();
        public long Size
        {
            get => _size;
            set
            {
                _size = value;
            }
        }

        public string SizeStr
        {
            get
            {
                // Example: 2,097,152 bytes gives 2048 KB, which is not below 1024, so the result
                // is 2.000 MB; the decimal separator follows the current culture.
                decimal size = Size / 1024m;
                if (size < 1024)
                {
                    return size.ToString("0.000") + "Кб";
                }
                return (size / 1024m).ToString("0.000") + "Мб";
            }
        }
        public DateTime Start => Header.RTC_time_started;
        public DateTime End => Header.RTC_time_stopped;
        public TimeSpan Duration => End - Start;

        public bool SettingsFound => Settings != null;
        /// <summary>
        /// Null when no tablet matched or the matched tablet carries no settings, so callers should
        /// check SettingsFound first.
        /// </summary>
        public HorizDeviceSettings Settings
        {
            get
            {
                if (Planshet == null) return null;
                return Planshet.HorizDeviceSettings;
            }
        }
        public HrzHeader Header
        {
            get => _header;
            set
            {
                _header = value;
            }
        }
        public Planshet Planshet
        {
            get => _planshet;
            set
            {
                _planshet = value;
            }
        }

        /// <summary>
        /// Used for files still in device memory: FullFileName stays null, and the size comes from
        /// the caller instead of the file system.
        /// </summary>
        public HrzFileInfo(string name, uint size, int adr, HrzHeader header)
        {
            Header = header;
            FileName = name;
            Size = size;
            Adress = adr;
            FromRegMemory = true;
            LoadSettingsFromDb();
        }

        public HrzFileInfo(string hrzFile, bool correctToolCode = false)
        {
            Header = new HrzHeader(hrzFile);
            // Replaces the header's type code with the one from the tablet whose Name exactly and
            // case-sensitively equals the header's device name, so the later type-code lookup
            // finds that same entry.
            if (correctToolCode)
            {
                var p = HorizDeviceSettings.GetHorizPlanshets().FirstOrDefault(
                    pp => pp.Name == Header.PribName);
                if (p != null && p.HorizDeviceSettings != null)
                {
                    Header.PribType = p.HorizDeviceSettings.DeviceTypeCode;
                }
            }
            FileName = System.IO.Path.GetFileName(hrzFile);
            FullFileName = hrzFile;
            Size = new System.IO.FileInfo(hrzFile).Length;
            LoadSettingsFromDb();
        }

        private void LoadSettingsFromDb()
        {
            // Tries three matches in order: settings name against the header's device name
            // ignoring case, then the main type code, then the alternative type codes. In each
            // pass, the first entry in list order wins.
            Planshet = HorizDeviceSettings.GetHorizPlanshets().FirstOrDefault(a =>
                a.HorizDeviceSettings != null &&
                a.HorizDeviceSettings.Name.ToLower() == Header.PribName.ToLower());
            if (Planshet == null)
            {
                Planshet = HorizDeviceSettings.GetHorizPlanshets().FirstOrDefault(a =>
                    a.HorizDeviceSettings != null &&
                    a.HorizDeviceSettings.DeviceTypeCode == Header.PribType);
            }
            if (Planshet == null)
            {
                Planshet = HorizDeviceSettings.GetHorizPlanshets().FirstOrDefault(a =>
                {
                    if (a.HorizDeviceSettings == null) return false;
                    return a.HorizDeviceSettings.AltDeviceTypeCodes.Contains(Header.PribType);
                });
            }
            // With no match, RealTimeStepS stays 0.
            if (Settings == null) return;
            int blockSize = Header.IsAR150 ? Settings.FileBlockSizeAR150 : Settings.FileBlockSize;
            var duration = Duration;
            var durationS = duration.TotalSeconds;
            // Treats the first 1024 bytes as the header and the rest as blocks. For example,
            // 103,424 bytes with 512-byte blocks gives 200 blocks, and a 600 s recording then
            // gives 3 s per block; a partial block count is not rounded.
            double blkCount = (Size - 1024.0) / blockSize;
            RealTimeStepS = durationS / blkCount;
        }
    }
}
