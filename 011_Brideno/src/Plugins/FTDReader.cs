/*
 * Reads a device's memory over the FTD2XX native library and saves it to a file, tracking status,
 * timing and size along the way. ReadAllData opens a local handle and sends two commands around a
 * 512-byte read. It then reads Size bytes in 512 KB blocks into the file, checking an abort flag
 * between blocks. It sets Status to Finished or Canceled unless it is already Error, and closes
 * the handle when done. The lower-level routines trade single bytes with acknowledgement reads and
 * decode 16-bit words, and Close() releases the stored handle only while connected is set.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Brideno.Plugins
{
    public partial class FTDReader
    {
        #region FTD2XX

        /// <summary>
        /// Handles cross into native code as int, and the pointer out-parameters need the project
        /// to allow unsafe code. Every call reports its outcome as an FT_RESULT.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        unsafe static extern FT_RESULT FT_Open(int deviceIndex, int* ftHandle);

        [DllImport("FTD2XX.dll")]
        unsafe static extern FT_RESULT FT_ListDevices(uint* pvArg1, int* pvArg2, uint dwFlags);

        [DllImport("FTD2XX.dll")]
        static extern FT_RESULT FT_ResetDevice(int ftHandle);

        [DllImport("FTD2XX.dll")]
        static extern FT_RESULT FT_SetFlowControl(int ftHandle, ushort usFlowControl, byte uXon, byte uXoff);

        [DllImport("FTD2XX.dll")]
        static extern FT_RESULT FT_Purge(int ftHandle, uint dwMask);

        [DllImport("FTD2XX.dll")]
        unsafe static extern FT_RESULT FT_Write(int ftHandle, byte* lpBuffer, uint dwBytesToWrite, uint* lpdwBytesWritten);

        [DllImport("FTD2XX.dll")]
        static extern FT_RESULT FT_Close(int ftHandle);

        [DllImport("FTD2XX.dll")]
        unsafe static extern FT_RESULT FT_GetQueueStatus(int ftHandle, uint* lpdwBytesAvailable);

        [DllImport("FTD2XX.dll")]
        unsafe static extern FT_RESULT FT_Read(int ftHandle, byte* lpBuffer, uint dwBytesToRead, uint* lpdwBytesReturned);

        #endregion

        #region Enums

        /// <summary>
        /// Only FT_OK has an explicit value, and each later member is one more than the one before
        /// it. Inserting or reordering members would shift every code after that point.
        /// </summary>
        private enum FT_RESULT : uint
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,

            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_NOT_SUPPORTED,
            FT_OTHER_ERROR
        }

        public enum ReadingStatus
        {
            None,
            Reading,
            Finished,
            Canceled,
            Error
        }

        #endregion

        #region EVENTS

        public event EventHandler<EventArgs> ReadingProgress;
        #endregion

        /// <summary>
        /// Starts at None, and ReadAllData's finally block moves it to Finished or Canceled unless
        /// it is already Error.
        /// </summary>
        private ReadingStatus status = ReadingStatus.None;
        private int percentReaded;

        private uint size;

        #region Properties

        public ReadingStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public int PercentReaded
        {
            get
            {
                return percentReaded;
            }
            set
            {
                percentReaded = value;
            }
        }

        public uint Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        /// <summary>
        /// Converts bytes to megabytes with one decimal. For example, 1,300,000 bytes gives
        /// 1.2397..., shown as 1.2. Math.Round on a decimal rounds midpoints to even by default.
        /// </summary>
        public decimal SizeMb
        {
            get
            {
                return Math.Round((decimal)Size / 1024 / 1024, 1);
            }
        }

        private TimeSpan elapsed;

        public TimeSpan Elapsed
        {
            get
            {
                return elapsed;
            }
            set
            {
                elapsed = value;
            }
        }

        private TimeSpan? remaining;

        public TimeSpan? Remaining
        {
            get
            {
                return remaining;
            }
            set
            {
                remaining = value;
            }
        }

        /// <summary>
        /// ReadAllData reads this flag before each block and again before the final read. The
        /// setter is private, so only this class can change it.
        /// </summary>
        private bool abortReading;
        private bool AbortReading
        {
            get
            {
                return abortReading;
            }

            set
            {
                abortReading = value;
            }
        }

        /// <summary>
        /// The handle stored for Close(). ReadAllData uses its own local handle instead.
        /// </summary>
        private int handle;
        private bool connected;

        #endregion

        #region Methods

        public void ClearMemory()
        {
            // Only closes the connection. No memory command is sent from here.
            Close();
        }

        #endregion

        #region Reading methods

        public void ReadFirstBlock()
        {
            // Reads 512 bytes plus CRCLength and discards the result.
            ReadData(512);
        }

        public void ReadAllData(string fileName)
        {
            // Filled in by Open through ref, and kept separate from the handle field, so the
            // parameterless Close() does not release it.
            int ftHandle = 0;
            Percent(1);

            ShowText("Проверка связи с прибором...");
            Open(ref ftHandle);

            // If the command exchange throws, the local handle is closed here before the bare
            // throw rethrows the exception with its stack trace intact.
            try
            {
                SendCmd(0x80, ftHandle);  // даем команду на чтение памяти
                ReadData(512);
                SendCmd(0x83, ftHandle);  // даем команду на чтение памяти
            }
            catch
            {
                Close(ftHandle);
                throw;
            }

            byte[] buffer;

            // 524,288 bytes per block.
            int cBuf = 512 * 1024;
            // Whole 512 KB blocks before the last one, which always goes through the final read.
            // For example, a Size of 1,300,000 gives 2 blocks and a final 251,712 bytes, and a
            // Size of 1,048,576 gives 1 block and a final 524,288 bytes.
            long cnt = ((long)Size - 1) / cBuf;
            // Adds a full cBuf for each block, whatever count was written to the file.
            ulong readed = 0;

            DateTime startTime = DateTime.Now;
            Elapsed = DateTime.Now - startTime;

            try
            {
                // File.Create overwrites any existing file with the same name.
                using (var stream = File.Create(fileName))
                {

                    // Runs cnt blocks, from 1 through cnt. When Size is 524,288 or less, cnt is 0,
                    // so only the final read runs.
                    for (int i = 1; i <= cnt; i++)
                    {
                        // The abort flag is checked only between blocks. A block already in
                        // progress finishes, and the trailing read is skipped after the break.
                        if (AbortReading)
                            break;

                        buffer = ReadData(cBuf);
                        readed += (ulong)cBuf;
                        // (cBuf + 1) - 10 is 524,279 bytes written from each block.
                        stream.Write(buffer, 0, (cBuf + 1) - 10);
                    }

                    // The final read requests the remainder less 10 bytes. The remainder counts
                    // whole blocks by cBuf, not by what was written.
                    if (!AbortReading)
                    {
                        // Convert.ToInt32 throws OverflowException if the ulong remainder is
                        // larger than int.MaxValue.
                        buffer = ReadData(Convert.ToInt32(Size - readed) - 10);   // в последнем блоке отрезаем 10 байт
                        stream.Write(buffer, 0, buffer.Length);
                    }
                }

            }
            finally
            {
                // A finally block also runs when an exception escapes, so Finished or Canceled is
                // set then too, unless Error was set earlier.
                if (status != ReadingStatus.Error)
                {
                    if (AbortReading)
                        status = ReadingStatus.Canceled;
                    else
                        status = ReadingStatus.Finished;
                }
                Close(ftHandle);
            }
        }

        public bool Connected
        {
            get
            {
                return connected;
            }
        }

        /// <summary>
        /// Resets only Elapsed and the stored connection. Status and PercentReaded keep their
        /// values.
        /// </summary>
        public void Init()
        {
            Elapsed = TimeSpan.Zero;
            Close();
        }

        public void Close()
        {
            if (Connected)
            {
                Console.WriteLine("Close");
                Close(handle);
                connected = false;
            }
        }

        /// <summary>
        /// Reads four bytes before sending the command. It sends the command's high byte and then
        /// its low byte, each followed by an acknowledgement read. It then decodes the four bytes
        /// low byte first. For example, bytes 00 00 6D 01 give svr 0 and rec 0x016D = 365, which
        /// keep address 0x30. Any other pair switches the address to 0xA0.
        /// </summary>
        public void SendCmd(ushort cmd)
        {
            byte[] data = ReadUInt32(4);

            int ADDRESS1 = 0x30;

            SendData((byte)(cmd >> 8 & 0xff));
            ReadUInt32();
            SendData((byte)(cmd & 0xff));
            ReadUInt32();

            ushort svr = (ushort)(data[1 - 1] | data[2 - 1] << 8);
            ushort rec = (ushort)(data[3 - 1] | data[4 - 1] << 8);
            if (svr != 0 || rec != 365)
                ADDRESS1 = 0xA0;

            SendData((byte)ADDRESS1);
            ReadUInt32();
        }

        /// <summary>
        /// Sends each word high byte first, so 0x1234 goes out as 0x12 and then 0x34. An
        /// acknowledgement read follows each byte.
        /// </summary>
        public void SendData(ushort[] data, bool crc)
        {
            foreach (var b in data)
            {
                SendData((byte)(b >> 8 & 0xff));
                ReadUInt32();
                SendData((byte)(b & 0xff));
                ReadUInt32();
            }
        }

        /// <summary>
        /// Each byte is followed by one acknowledgement read.
        /// </summary>
        public void SendData(params byte[] data)
        {
            foreach (var b in data)
            {
                SendData(b);
                ReadUInt32();
            }
        }

        /// <summary>
        /// Decodes each pair of bytes high byte first, the reverse of SendCmd's decoding. For
        /// example, bytes 01 6D give 365. It requests 2 * count bytes, and ReadData adds the CRC
        /// bytes on top.
        /// </summary>
        public ushort[] ReadUInt16(int count, bool raiseException = true, int timeOut = 100)
        {
            var data = ReadData(2 * count, raiseException, timeOut);
            var result = new ushort[count];
            for (int i = 0; i < count; i = i + 1)
                result[i] = (ushort)((data[2 * i + 1] | data[2 * i] << 8));
            return result;
        }

        public byte[] ReadData(int count, bool raiseException = true, int timeOut = 100)
        {
            // Every read asks for CRCLength extra bytes on top of the requested count.
            return ReadUInt32(count + CRCLength, raiseException, timeOut);
        }

        public FTDReader() : base()
        {
        }

        #endregion
    }

}
