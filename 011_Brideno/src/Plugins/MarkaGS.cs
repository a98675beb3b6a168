/*
 * Subtracts a stored calibration spectrum from incoming spectrum frames while recording.
 * GetControl hands the planshet to a MarkaGSControl. StartCalibration sets how many frames go into
 * MaskSpec, and RegDataReceived fills it only while isRecord is set. A later StartRecord, which
 * acts only after StopRecord has cleared isRecord, reuses, finds or writes a .CAL file under
 * Calibrations, and ActiveCalib loads it back as the single mask entry. From then on each byte of
 * a frame is reduced by the mask byte at the same index.
 */
#pragma warning disable 0169
using Brideno.Common;
using Brideno.Registration;
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{

    public class MarkaGS : BasePlugin
    {
        /// <summary>
        /// Replaced on every GetControl call; only the latest control is kept.
        /// </summary>
        private MarkaGSControl plugCtrl;
        /// <summary>
        /// StartRecord sets it and StopRecord clears it. RegDataReceived ignores frames while it is
        /// false, and StartRecord skips its calibration setup while it is true.
        /// </summary>
        private bool isRecord;
        /// <summary>
        /// Frame count RegDataReceived collects into MaskSpec; each recorded frame is appended
        /// while MaskSpec.Count is below it.
        /// </summary>
        private int calTargetCount;
        /// <summary>
        /// Non-null only after StartRecord has taken the branch with no existing calibration file;
        /// from then on it receives every recorded spectrum.
        /// </summary>
        private List<byte[]> StartSpec;
        /// <summary>
        /// Turned on by ActiveCalib; it enables per-byte subtraction of MaskSpec[0] in
        /// RegDataReceived.
        /// </summary>
        private bool useMask;
        /// <summary>
        /// Running sum of unmasked spectrum bytes, reset to 0 only when StartRecord goes looking
        /// for a calibration.
        /// </summary>
        private int dataCount;
        /// <summary>
        /// Holds the frames collected for calibration; after ActiveCalib it holds a single entry
        /// read from the calibration file.
        /// </summary>
        private List<byte[]> MaskSpec;
        /// <summary>
        /// Calibration path relative to the Calibrations folder once a file is found or written;
        /// null after a failed search. It persists across StartRecord calls.
        /// </summary>
        private string filename;
        /// <summary>
        /// Depth of the first frame since the value was last zero.
        /// </summary>
        public int PrevDepth;

        public override object GetControl(object param)
        {
            // param must be a Planshet, or the cast throws.
            this.plugCtrl = new MarkaGSControl((Planshet)param, this);
            return this.plugCtrl;
        }

        /// <summary>
        /// Discards any earlier mask so collection restarts. Frames arrive only while recording, so
        /// StartRecord must run, then StopRecord and StartRecord again before the collected frames
        /// are used.
        /// </summary>
        public void StartCalibration(int count)
        {
            this.calTargetCount = count;
            this.MaskSpec = new List<byte[]>();
        }

        /// <summary>
        /// Scans the .CAL files in dir with a sliding window for a match on two parts: the serial
        /// message built from the file's name, then 10 bytes equal to the start message built from
        /// the timestamp in that name. The 8 bytes after the match must equal packCRC of the
        /// window. They are then decoded with Encoding.Default and returned, and StartRecord uses
        /// that text as the calibration file name. The result is null when nothing matches or when
        /// an exception is caught.
        /// </summary>
        private string searchCalibration(string dir, List<byte[]> trg)
        {
            try
            {
                // The read window is sized like the first target spectrum; an empty trg throws
                // here and ends in the catch, giving null.
                byte[] cbuffer = (byte[])trg[0].Clone();
                byte[] cfile = new byte[8];
                string[] array = Directory.GetFiles(dir);
                string text = null;
                for (int i = 0; i < array.Length; i++)
                {
                    string filePath = array[i];
                    // Contains is case-sensitive and matches ".CAL" anywhere in the path, not only
                    // as the extension.
                    bool isCalibrationFile = filePath.Contains(".CAL");
                    if (isCalibrationFile)
                    {
                        string filename = Path.GetFileName(filePath);
                        FileStream fileStream = new FileStream(filePath, FileMode.Open);
                        BinaryReader br = new BinaryReader(fileStream);
                        string timestampStart = this.GetFileTimestamp(filename);
                        bool noTimestamp = timestampStart == "";
                        if (noTimestamp)
                        {
                            fileStream.Close();
                            br.Close();
                            return this.searchCalibration(filePath, trg);
                        }
                        byte[] serialNumber = this.SerialNumberMSG(Path.GetFileNameWithoutExtension(filename));
                        byte[] calibrationStartMSG = this.CalibrationStartMSG(Utils.Date2ComputerDate(DateTime.ParseExact(timestampStart, "yyyyMMddHHmmss", null)));
                        // Becomes true after the first header match, so the next mismatch ends the
                        // scan of this file instead of sliding the window.
                        bool flagAllEquals = false;
                        while (br.BaseStream.Position < fileStream.Length)
                        {
                            br.Read(cbuffer, 0, cbuffer.Length);
                            // Because && short-circuits, the 10 extra bytes are read only when the
                            // window already matches the serial message.
                            bool headerMatches = Utils.ArrayCompare(cbuffer, serialNumber) && Utils.ArrayCompare(br.ReadBytes(10), calibrationStartMSG);
                            if (headerMatches)
                            {
                                flagAllEquals = true;
                                br.Read(cfile, 0, cfile.Length);
                                bool crcMatches = Utils.ArrayCompare(cfile, this.packCRC(cbuffer));
                                if (crcMatches)
                                {
                                    // The matching CRC bytes, decoded as text, become the result.
                                    text = Encoding.Default.GetString(cfile);
                                    Array.Clear(cbuffer, 0, cbuffer.Length);
                                }
                            }
                            else
                            {
                                if (flagAllEquals || br.BaseStream.Position >= fileStream.Length)
                                {
                                    break;
                                }
                                // Slides the window forward by its length minus 9, plus 10 when
                                // the serial part matched: a 20-byte window read with no match
                                // starts the next try 11 bytes later.
                                br.BaseStream.Seek(-9L, SeekOrigin.Current);
                            }
                        }
                        fileStream.Close();
                        br.Close();
                        if (text != null)
                        {
                            // Stops at the first file that yields a name; later files are not
                            // opened.
                            break;
                        }
                    }
                }
                return text;
            }
            catch (Exception ex)
            {
                // Any I/O or parse failure is logged and turned into a null result.
                DebugMessage.RegData(3, ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Loads at most 425 bytes from the chosen calibration file, fewer if the file is shorter,
        /// and makes them the only mask entry, which switches RegDataReceived to subtraction.
        /// FileMode.Open throws if the file is missing.
        /// </summary>
        private void ActiveCalib()
        {
            byte[] calbuffer;
            using (BinaryReader reader = new BinaryReader(new FileStream(Directory.GetCurrentDirectory() + "/Calibrations/" + this.filename, FileMode.Open)))
            {
                calbuffer = reader.ReadBytes(425);
            }
            this.MaskSpec = new List<byte[]> { calbuffer };
            this.useMask = true;
            DebugMessage.RegData(1, "Start calibration");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            if (!this.isRecord)
            {
                bool hasMask = this.MaskSpec != null && this.MaskSpec.Count > 0;
                if (hasMask)
                {
                    string path = Directory.GetCurrentDirectory() + "/Calibrations";
                    bool noDirectory = !Directory.Exists(path);
                    if (noDirectory)
                    {
                        Directory.CreateDirectory(path);
                    }
                    // A file found or written by an earlier start is reused directly, skipping the
                    // search.
                    bool calibrationExists = this.filename != null && File.Exists(Directory.GetCurrentDirectory() + "/Calibrations/" + this.filename);
                    if (calibrationExists)
                    {
                        this.ActiveCalib();
                    }
                    else
                    {
                        this.dataCount = 0;
                        this.useMask = false;
                        this.StartSpec = new List<byte[]>();
                        DebugMessage.RegData(1, "Start record checking");
                        // The default name is the hex hash of the serial number; the search below
                        // replaces it, or it is kept when today's raw files are missing.
                        this.filename = this.GetCalibrationName() + ".CAL";
                        string subpath = "MarkaGS/" + DateTime.Now.ToString("yyyyMMdd");
                        string specRawPath = Directory.GetCurrentDirectory() + "/Raws/" + subpath + "/Spec.RAW";
                        // Both Spec.RAW and Motor.RAW must exist in today's folder for a search;
                        // otherwise filename keeps the generated name and the branch below writes
                        // a new file under it.
                        bool rawsExist = File.Exists(specRawPath) && File.Exists(Directory.GetCurrentDirectory() + "/Raws/" + subpath + "/Motor.RAW");
                        if (rawsExist)
                        {
                            FileInfo fileInfo = new FileInfo(specRawPath);
                            bool isEmpty = fileInfo.Length == 0L;
                            if (isEmpty)
                            {
                                // An empty Spec.RAW cancels calibration for this start: filename
                                // becomes null and only the not-found message is logged.
                                this.filename = null;
                            }
                            else
                            {
                                DebugMessage.RegData(2, "Search calibration for file (" + this.filename + ") in directory: " + specRawPath);
                                // The search covers every .CAL file in that folder, not only
                                // Spec.RAW, and uses the collected frames to size its window.
                                this.filename = this.searchCalibration(Path.GetDirectoryName(specRawPath), this.MaskSpec);
                            }
                        }
                        bool notFound = this.filename == null;
                        if (notFound)
                        {
                            DebugMessage.RegData(3, "Not found calibration file!");
                        }
                        else
                        {
                            DebugMessage.RegData(1, "Found calibration file: " + this.filename);
                            // The stored name gains the date subfolder, giving
                            // MarkaGS/yyyyMMdd/NAME.CAL relative to Calibrations.
                            this.filename = subpath + "/" + this.filename;
                            string calibrationPath = Directory.GetCurrentDirectory() + "/Calibrations/" + this.filename;
                            bool mustWrite = !File.Exists(calibrationPath);
                            if (mustWrite)
                            {
                                // Each collected frame is written as the spectrum, then the serial
                                // message for the file name, then packCRC of the spectrum.
                                byte[] serialNumberMSG = this.SerialNumberMSG(Path.GetFileNameWithoutExtension(this.filename));
                                MemoryStream output = new MemoryStream();
                                BinaryWriter binaryWriter = new BinaryWriter(output);
                                for (int i = 0; i < this.MaskSpec.Count; i++)
                                {
                                    byte[] array = (byte[])this.MaskSpec[i].Clone();
                                    byte[] buffer = this.packCRC(array);
                                    binaryWriter.Write(array, 0, array.Length);
                                    binaryWriter.Write(serialNumberMSG, 0, serialNumberMSG.Length);
                                    binaryWriter.Write(buffer, 0, buffer.Length);
                                }
                                binaryWriter.Flush();
                                // Creates the date subfolder first, since FileMode.Create does not
                                // create directories.
                                Directory.CreateDirectory(Path.GetDirectoryName(calibrationPath));
                                FileStream fileStream = new FileStream(calibrationPath, FileMode.Create);
                                byte[] rawBytes = output.ToArray();
                                DebugMessage.RegData(1, "RAW file length: " + rawBytes.Length);
                                fileStream.Write(rawBytes, 0, rawBytes.Length);
                                fileStream.Close();
                            }
                            // Runs even when the file already existed, so an earlier file at this
                            // path wins over the frames just collected.
                            this.ActiveCalib();
                        }
                    }
                }
                else
                {
                    // With no mask, PrevDepth is cleared so the first frame of this recording sets
                    // it again.
                    this.PrevDepth = 0;
                }
            }
            // Runs on every call, including when already recording.
            DebugMessage.RegData(2, "Start record");
            this.isRecord = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCalibrationName()
        {
            byte[] fileName = new byte[50];
            DebugMessage.RegData(1, "Name file");
            MemoryStream memoryStream = new MemoryStream();
            MemoryStream serialStream = new MemoryStream(this.Planshet.Registration.SerialNumber);
            int bufferLength = 4;
            bool fitsBlock = (long)bufferLength <= serialStream.Length;
            if (fitsBlock)
            {
                byte[] block;
                int byteLength;
                // Reads 4-byte blocks until a short read: an 8-byte serial gives reads of 4, 4 and
                // 0, copying all 8 bytes.
                do
                {
                    block = new byte[bufferLength];
                    byteLength = serialStream.Read(block, 0, block.Length);
                    memoryStream.Write(block, 0, byteLength);
                }
                while (byteLength == bufferLength);
            }
            byte[] copybuf = memoryStream.ToArray();
            for (int i = 0; i < copybuf.Length; i++)
            {
                // The round trip through "X2" returns the same byte value. On a little-endian
                // machine GetBytes yields {b,0,0,0}, and the inner loop sums the first three bytes
                // of each element's own GetBytes. So for 0x2A, fileName[i] ends as 42 + 0 + 0 + 0
                // = 42, a plain copy of the serial byte.
                byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(copybuf[i].ToString("X2"), 16));
                for (int j = 0; j < bytes.Length; j++)
                {
                    byte[] bytes2 = BitConverter.GetBytes((int)bytes[j]);
                    for (int k = 0; k < bytes2.Length - 1; k++)
                    {
                        fileName[i] += bytes2[k];
                    }
                }
            }
            return BitConverter.ToString(HasherApi.Instance.Hash(fileName));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetSerialNumber()
        {
            // Formats the serial as dash-separated hex pairs, e.g. {0x0A, 0xFF} gives "0A-FF".
            return BitConverter.ToString(Planshet.Registration.SerialNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            // Only clears the flag; collected frames, the mask and filename stay for the next
            // StartRecord.
            if (this.isRecord)
            {
                DebugMessage.RegData(2, "Stop record");
                this.isRecord = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] InvertBytes(int a)
        {
            byte[] array = new byte[4];
            int highByte = a < 16777216 & 0 == 0 ? 0 : a;
            int invertedHigh = ~highByte & 255;
            int invertedLow = (a & 255) ^ 255;
            int num2 = 255 & ~((a < 65536 & 0 == 0) ? 65535 : (a >> 16));
            a = (int)(((a % 16777216 >= 0) ? a : (a ^ 4278190080u)) ^ 4294967295u);
            a = (((a >= 65536) ? (a >> 16) : a) ^ 65535);
            a = (((a % 16777216 + -0 != 0) ? a : 0) ^ 255);
            int num3 = 255 ^ ((a < -255) ? (a ^ -1) : a);
            array[0] = BitConverter.GetBytes(invertedLow)[0];
            array[1] = BitConverter.GetBytes(invertedHigh)[0];
            array[2] = BitConverter.GetBytes(num3)[0];
            array[3] = BitConverter.GetBytes(num2)[0];
            return array;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] PackDate(DateTime a)
        {
            List<byte> list = new List<byte>();
            // Keeps only byte 3 of each InvertBytes result, giving 11 bytes. Inputs below 65536
            // contribute 0, and Hour | ~Hour is -1, which also gives 0. Only Minute * Year can
            // exceed the limit: an input of 80000 gives 80000 >> 16 = 1 and byte 254.
            list.Add(this.InvertBytes(a.Year)[3]);
            list.Add(this.InvertBytes(a.Year + (a.Month & 15))[3]);
            list.Add(this.InvertBytes(a.Month * (1 ^ 15))[3]);
            list.Add(this.InvertBytes(a.Day + (a.Month << 2))[3]);
            list.Add(this.InvertBytes(a.Day | (0 | 0))[3]);
            list.Add(this.InvertBytes(a.Hour | ~a.Hour)[3]);
            list.Add(this.InvertBytes(a.Hour & (31 ^ 0))[3]);
            list.Add(this.InvertBytes(a.Minute * a.Year)[3]);
            // C# masks an int shift count to five bits, so >> 32 leaves Minute unchanged.
            list.Add(this.InvertBytes(a.Minute >> 32)[3]);
            list.Add(this.InvertBytes(a.Second >> a.Minute)[3]);
            list.Add(this.InvertBytes(a.Second)[3]);
            return list.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] PackRecordDate(DateTime a)
        {
            List<byte> list = new List<byte>();
            // Same 11 steps as PackDate, so equal input gives equal bytes.
            list.Add(this.InvertBytes(a.Year)[3]);
            list.Add(this.InvertBytes(a.Year + (a.Month & 15))[3]);
            list.Add(this.InvertBytes(a.Month * (1 ^ 15))[3]);
            list.Add(this.InvertBytes(a.Day + (a.Month << 2))[3]);
            list.Add(this.InvertBytes(a.Day | (0 | 0))[3]);
            list.Add(this.InvertBytes(a.Hour | ~a.Hour)[3]);
            list.Add(this.InvertBytes(a.Hour & (31 ^ 0))[3]);
            list.Add(this.InvertBytes(a.Minute * a.Year)[3]);
            list.Add(this.InvertBytes(a.Minute >> 32)[3]);
            list.Add(this.InvertBytes(a.Second >> a.Minute)[3]);
            list.Add(this.InvertBytes(a.Second)[3]);
            return list.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] PackNumber(int a)
        {
            List<byte> list = new List<byte>();
            // Six bytes, each byte 3 of InvertBytes; a << 0 - a shifts by (-a) & 31, and the other
            // five inputs are a or a | 1.
            list.Add(this.InvertBytes(a << 0 - a)[3]);
            list.Add(this.InvertBytes(a >> 0)[3]);
            list.Add(this.InvertBytes(a + 0)[3]);
            list.Add(this.InvertBytes(a ^ 0)[3]);
            list.Add(this.InvertBytes(a | 1)[3]);
            list.Add(this.InvertBytes(a * 1)[3]);
            return list.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            bool recording = this.isRecord;
            if (recording)
            {
                AppevoxDataMessage appevoxDataMessage = new AppevoxDataMessage(raw.Peripheral.Data, Brideno.Registration.MessageSourceType.UsbBulk, DateTime.Now);
                // Fills RawData from index 4 of the peripheral data; the data must hold at least
                // RawData.Length + 4 bytes or Array.Copy throws.
                Array.Copy(raw.Peripheral.Data, 4, appevoxDataMessage.RawData, 0, appevoxDataMessage.RawData.Length);
                ushort motor = appevoxDataMessage.Motor;
                DebugMessage.RegData(3, "Motor:" + motor.ToString());
                ushort speed = appevoxDataMessage.Speed;
                DebugMessage.RegData(3, "Speed:" + speed.ToString());
                int depth = (int)appevoxDataMessage.regTime;
                DebugMessage.RegData(3, "Depth:" + depth.ToString());
                // Only the first frame after a reset stores its depth; if that depth is 0, the
                // next frame tries again.
                if (this.PrevDepth == 0)
                {
                    this.PrevDepth = depth;
                }

                // Working copy of the spectrum. MaskSpec gets its own clone, so the masking below
                // never alters collected frames, and the message's array stays unchanged.
                byte[] spectrData = (byte[])appevoxDataMessage.rowSpectrData.Clone();
                // After ActiveCalib MaskSpec holds one entry, so with calTargetCount above 1 later
                // frames are appended again; masking uses only entry 0.
                bool isCalibrating = this.MaskSpec != null && this.MaskSpec.Count < this.calTargetCount;
                if (isCalibrating)
                {
                    this.MaskSpec.Add((byte[])spectrData.Clone());
                }
                if (this.StartSpec != null)
                {
                    // StartSpec keeps this same array, so it ends up holding the masked values.
                    this.StartSpec.Add(spectrData);
                }
                for (int i = 0; i < spectrData.Length; i++)
                {
                    // Added before subtraction, so dataCount sums raw bytes.
                    this.dataCount += (int)spectrData[i];
                    bool canMask = this.useMask && this.MaskSpec != null && this.MaskSpec.Count > 0 && i < this.MaskSpec[0].Length;
                    if (canMask)
                    {
                        // Byte subtraction wraps: 5 minus a mask byte of 10 is -5, stored as 251.
                        // Indices past the mask length stay unmasked.
                        spectrData[i] = (byte)((int)spectrData[i] - (int)this.MaskSpec[0][i]);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetFrame(RegData rd)
        {
            byte[] data = rd.Peripheral.Data;
            MemoryStream memoryStream = new MemoryStream();
            MemoryStream dataStream = new MemoryStream(data);
            // The stream wraps data itself, so its length equals data.Length and the whole array
            // is read as the first block; the loop ends when the next read returns 0.
            bool fitsBlock = (long)data.Length <= dataStream.Length;
            if (fitsBlock)
            {
                byte[] block;
                int byteLength;
                do
                {
                    block = new byte[data.Length];
                    byteLength = dataStream.Read(block, 0, block.Length);
                    memoryStream.Write(block, 0, byteLength);
                }
                while (byteLength == data.Length);
            }
            return memoryStream.ToArray();
        }
    }
}
