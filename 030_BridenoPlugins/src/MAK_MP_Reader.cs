using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Διαβάζει δεδομένα mak από συσκευή συνδεδεμένη μέσω USB (FTD2XX)
    /// </summary>
    public partial class MAK_MP_Reader
    {
        public enum ReadingStatus
        {
            /// <summary>
            /// Δεν έχει ακόμη αρχίσει το διάβασμα
            /// </summary>
            None,
            /// <summary>
            /// Τρέχει το διάβασμα
            /// </summary>
            Reading,
            /// <summary>
            /// Τέλειωσε το διάβασμα
            /// </summary>
            Finished,
            /// <summary>
            /// Ακυρώθηκε το διάβασμα
            /// </summary>
            Canceled,
            /// <summary>
            /// Θα μπορούσε να είναι file not found η άλλο σφάλμα
            /// </summary>
            Error
        }

        private ReadingStatus _status;
        private int _percentReaded;

        public MAK_MP_Reader()
        {
            Status = ReadingStatus.None;
        }

        /// <summary>
        /// Η κατάσταση της ανάγνωσης
        /// </summary>
        public ReadingStatus Status { get { return _status; } set { _status = value; } }

        /// <summary>
        /// Τα ποσοστά της ανάγνωσης που έχουν εκτιμηθεί
        /// </summary>
        public int PercentReaded { get { return _percentReaded; } set { _percentReaded = value; } }

        public event EventHandler<EventArgs> ReadingProgress;

        private bool _connected;
        /// <summary>
        /// True, αν έγινε η σύνδεση με τη συσκευή
        /// </summary>
        public bool Connected { get { return _connected; } }
        private bool _canceled;
        private uint _size;

        /// <summary>
        /// Αν έχει ζητηθεί ακύρωση του διαβάσματος
        /// </summary>
        private bool Canceled { get { return _canceled; } set { _canceled = value; } }

        /// <summary>
        /// Τα bytes που διαβάστηκαν
        /// </summary>
        public uint Size { get { return _size; } set { _size = value; } }
        /// <summary>
        /// Τα megabytes που διαβάστηκαν
        /// </summary>
        public decimal SizeMb { get { decimal d1 = Size; return (d1 / 1024) / 1024; } }

        /// <summary>
        /// The native calls pass the device handle as an int and write results through raw
        /// pointers, so callers must be in an unsafe context and keep the target memory fixed for
        /// the call.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_Open")]
        unsafe private extern static FtStatus FT_Open(int p0, int* p1);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ListDevices")]
        unsafe static private extern FtStatus FT_ListDevices(UInt32* p0, Int32* p1, UInt32 p2);
        

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ResetDevice")]
        extern static private FtStatus FT_ResetDevice(int p0);
        

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetFlowControl")]
        extern static private FtStatus FT_SetFlowControl(int p0, UInt16 p1, byte p2, byte p3);
        

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Purge")]
        extern static private FtStatus FT_Purge(int p0, UInt32 p1);
        

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Write")]
        unsafe private extern static FtStatus FT_Write(int p0, byte* p1, uint p2, uint* p3);
        
        [DllImport("FTD2XX.dll", EntryPoint = "FT_Close")]
        extern private static FtStatus FT_Close(int p0);
        

        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetQueueStatus")]
        unsafe private extern static FtStatus FT_GetQueueStatus(int p0, uint* p1);
        

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Read")]
        unsafe private extern static FtStatus FT_Read(int p0, byte* p1, uint p2, uint* p3);
        

        /// <summary>
        /// Mirrors the numeric status codes returned by the D2XX driver; the values must stay as
        /// listed because they are compared against what the native calls return.
        /// </summary>
        private enum FtStatus : uint
        {
            FT_OK = 0,
            FT_INVALID_HANDLE = 1,
            FT_DEVICE_NOT_FOUND = 2,
            FT_DEVICE_NOT_OPENED = 3,
            FT_IO_ERROR = 4,
            FT_INSUFFICIENT_RESOURCES = 5,
            FT_INVALID_PARAMETER = 6,
            FT_INVALID_BAUD_RATE = 7,

            FT_DEVICE_NOT_OPENED_FOR_ERASE = 8,
            FT_DEVICE_NOT_OPENED_FOR_WRITE = 9,
            FT_FAILED_TO_WRITE_DEVICE = 10,
            FT_EEPROM_READ_FAILED = 11,
            FT_EEPROM_WRITE_FAILED = 12,
            FT_EEPROM_ERASE_FAILED = 13,
            FT_EEPROM_NOT_PRESENT = 14,
            FT_EEPROM_NOT_PROGRAMMED = 15,
            FT_INVALID_ARGS = 16,
            FT_NOT_SUPPORTED = 17,
            FT_OTHER_ERROR = 18
        };

        /// <summary>
        /// Ακυρώνει το διάβασμα mak
        /// </summary>
        public void CancelRead() { Canceled = true; }

        /// <summary>
        /// Zero means no open device; Close relies on this to decide whether the driver must be
        /// called.
        /// </summary>
        private int _usbHandle;

        /// <summary>
        /// Κλείνει τη σύνδεση με το usb
        /// </summary>
        public void Close()
        {
            // Cleared before the handle check, so Connected reads false after Close even when no
            // handle was ever opened; a zero handle skips all driver calls.
            _connected = false;
            if (_usbHandle != 0)
            {
                // Empties the receive and transmit buffers before the device is told to go
                // inactive, so stale bytes from an interrupted read are not left queued when the
                // handle is released.
                FT_Purge(_usbHandle, 0x3);
                SetDeviceActive(false);
                // Pauses after deactivation and again after FT_Close, giving the device time to
                // settle before the handle is released and before the caller can reopen it.
                Thread.Sleep(100);
                FT_Close(_usbHandle);
                Thread.Sleep(100);
            }
        }

        private TimeSpan _elapsed;
        /// <summary>
        /// Ο χρόνος που έχει περάσει απο τότε που ξεκίνησε η ανάγνωση
        /// </summary>
        public TimeSpan Elapsed { get { return _elapsed; } set { _elapsed = value; } }

        /// <summary>
        /// Null when no estimate of the time left exists.
        /// </summary>
        TimeSpan? _remaining;

        /// <summary>
        /// Ο χρόνος που απομένει για την ολοκλήρωση της ανάγνωσης
        /// </summary>
        public TimeSpan? Remaining { get { return _remaining; } set { _remaining = value; } }
    }
}
