using System;
using System.IO;
using System.Linq;

namespace Brideno
{
    /// <summary>
    /// Raw reading of a removable drive (the recorder's flash card) by byte address: the user
    /// picks the drive, which is opened as a device (\\.\X: on Windows, the device path on Linux).
    /// </summary>
    public class MtPhysDataReader : IDisposable
    {
        FileStream stream;

        public string DriveName { get; private set; }

        public long ToTalSize { get; private set; }

        public bool Open() => OpenDrive();

        /// <summary>
        /// False when the user picks nothing or the device cannot be opened.
        /// </summary>
        public bool OpenDrive()
        {
            var drives = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable).Select(d => (object)d.Name).ToArray();
            var name = GlobalUI.UI.OneItemSelection(drives, null, "Выберите диск")?.ToString();
            if (string.IsNullOrEmpty(name))
                return false;
            try
            {
                Close();
                string device = RegPaths.IsLinuxRuntime ? name : @"\\.\" + name.TrimEnd('\\');
                stream = new FileStream(device, FileMode.Open, FileAccess.Read);
                DriveName = name;
                ToTalSize = new DriveInfo(name).TotalSize;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "MtPhysDataReader.OpenDrive");
                return false;
            }
        }

        /// <summary>
        /// size bytes from byte address adr; fewer at the end of the drive.
        /// </summary>
        public byte[] ReadData(long adr, int size)
        {
            byte[] buf = new byte[size];
            stream.Seek(adr, SeekOrigin.Begin);
            int n = 0, r;
            while (n < size && (r = stream.Read(buf, n, size - n)) > 0)
                n += r;
            if (n < size)
                Array.Resize(ref buf, n);
            return buf;
        }

        /// <summary>
        /// Zone zone of zoneSize bytes.
        /// </summary>
        public byte[] GetData(int zone, int zoneSize) => ReadData((long)zone * zoneSize, zoneSize);

        public void Close()
        {
            stream?.Dispose();
            stream = null;
        }

        public void Dispose() => Close();
    }
}
