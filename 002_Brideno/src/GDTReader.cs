/*
 * Reads a GDT curve: header values come from an INI-style file at the given path, and fixed-size
 * binary records come from the companion ".gpd" file. The constructor works out the bytes per
 * record from Format and the sample or depth range, and the record count from the ".gpd" length.
 * The sequential readers all share arrayReader, so OpenArray must be called before them, each call
 * moves the shared cursor on, and CloseArray releases the file. GetData(int) opens its own stream
 * on each call, while GetData(double) seeks the shared stream and so changes where the next
 * sequential read starts.
 */
using System;
using System.IO;

namespace Brideno
{
    public class GDTReader : GDT
    {
        private GDTParams readParams;

        /// <summary>
        /// Bytes per record in the ".gpd" file; always greater than zero once the constructor
        /// returns.
        /// </summary>
        private int dataSize;

        /// <summary>
        /// Number of whole records, from file length divided by dataSize.
        /// </summary>
        private int dataCount;

        private string dataType;

        private string baseFileName;

        /// <summary>
        /// Shared read cursor used by every sequential reader below; null until OpenArray runs.
        /// </summary>
        private FileStream arrayStream;

        private BinaryReader arrayReader;

        public GDTInfo Info;

        public string FileName => baseFileName;

        public int DataSize => dataSize;

        public int DataCount => dataCount;

        public string Type => dataType;

        public GDTParams Params => readParams;

        public GDTReader(string fileName)
        {
            INIData iNIData = new INIData(fileName);
            baseFileName = fileName;
            readParams.Caption = iNIData.GetValue("Caption");
            readParams.Measure = iNIData.GetValue("Measure");
            readParams.NullValueStr = iNIData.GetValue("NullValue");
            readParams.Remark = iNIData.GetValue("Remark");
            readParams.SourceFile = iNIData.GetValue("SourceFile");
            readParams.CreateTime = iNIData.GetValue("CreateTime");
            readParams.ModifyTime = iNIData.GetValue("ModifyTime");
            string format = iNIData.GetValue("Format");
            // Convert.ToInt32 turns a missing (null) value into 0 and throws FormatException on
            // text that is not an integer.
            readParams.Format = Convert.ToInt32(format);
            string sampleEnd = iNIData.GetValue("SampleEnd");
            string sampleStart = iNIData.GetValue("SampleStart");
            string sampleStep = iNIData.GetValue("SampleStep");
            readParams.End = Convert.ToInt32(sampleEnd);
            readParams.Begin = Convert.ToInt32(sampleStart);
            readParams.Delta = Convert.ToInt32(sampleStep);
            // TryParse leaves LineColor at 0 when the value is missing or not an integer, so
            // unlike Format this field never throws.
            int.TryParse(iNIData.GetValue("LineColor"), out readParams.LineColor);
            string roofText = iNIData.GetValue("Roof");
            string footText = iNIData.GetValue("Foot");
            string stepText = iNIData.GetValue("Step");
            // Depth checks elsewhere require Roof <= depth <= Foot.
            readParams.Roof = Convert.ToDouble(roofText.NormDecimal());
            readParams.Foot = Convert.ToDouble(footText.NormDecimal());
            readParams.Step = Convert.ToDouble(stepText.NormDecimal());
            using (FileStream fileStream = new FileStream(fileName + ".gpd", FileMode.Open, FileAccess.Read))
            {
                switch (readParams.Format)
                {
                    case 1:
                        dataType = "Float";
                        dataSize = 4;
                        break;
                    case 2:
                        dataType = "AcWave";
                        dataSize = 1;
                        break;
                    case 3:
                        dataType = "UInt16";
                        // Bytes per trace: samples from Begin to End at Delta spacing, two bytes
                        // each. For example, Begin 0, End 100 and Delta 2 give 51 samples, so 102
                        // bytes. The longs keep the subtraction from overflowing before the range
                        // check.
                        long recordSize = (long)(((long)readParams.End - (long)readParams.Begin) / readParams.Delta + 1) * 2;
                        if (recordSize <= 0 || recordSize > fileStream.Length)
                        {
                            throw new GDTException("Invalid sample range");
                        }
                        dataSize = (int)recordSize;
                        break;
                    case 5:
                        dataType = "UInt32";
                        // Depth rows from Roof to Foot inclusive. For example, Roof 1000, Foot
                        // 1010 and Step 0.5 give 21 rows, and a 420-byte file then gives dataSize
                        // 20. The negated test also rejects NaN.
                        double recordCount = Math.Abs(readParams.Roof - readParams.Foot) / readParams.Step + 1.0;
                        if (!(recordCount >= 1.0))
                        {
                            throw new GDTException("Invalid sample range");
                        }
                        dataSize = (int)(fileStream.Length / recordCount);
                        break;
                }
                // Any Format other than 1, 2, 3 and 5 leaves dataSize at 0 and ends up here.
                if (dataSize <= 0)
                {
                    throw new GDTException("Invalid data size");
                }
                readParams.Type = dataType;
                dataCount = (int)fileStream.Length / dataSize;
            }
            Info = new GDTInfo(Params);
        }

        public short[] ReadAcWave()
        {
            // DataSize counts bytes, and each sample is two bytes.
            short[] array = new short[DataSize / 2];
            for (int sampleIndex = 0; sampleIndex < array.Length; sampleIndex++)
            {
                array[sampleIndex] = arrayReader.ReadInt16();
            }
            return array;
        }

        /// <summary>
        /// Record access by index that never touches the shared cursor; a short read leaves the
        /// tail of the array as zeros.
        /// </summary>
        public byte[] GetData(int index)
        {
            FileStream fileStream = new FileStream(baseFileName + ".gpd", FileMode.Open, FileAccess.Read);
            fileStream.Seek((long)index * dataSize, SeekOrigin.Begin);
            byte[] array = new byte[dataSize];
            fileStream.Read(array, 0, dataSize);
            fileStream.Close();
            return array;
        }

        public byte[] GetSwapedUint16Data()
        {
            try
            {
                byte[] array = new byte[dataSize];
                BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream(array));
                for (int i = 0; i < dataSize / 2; i++)
                {
                    // Each 16-bit sample is byte-swapped through LIS.Swap before it is written
                    // back into the record buffer.
                    binaryWriter.Write(LIS.Swap(arrayReader.ReadUInt16()));
                }
                return array;
            }
            catch (EndOfStreamException)
            {
                // Running past the end of the file yields an all-zero record instead of an
                // exception.
                return new byte[dataSize];
            }
        }

        public byte[] GetFloatData(byte[] nullValueBytes)
        {
            try
            {
                byte[] array = new byte[dataSize];
                BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream(array));
                // One float is read and its LIS form is written into each 4-byte slot of the
                // record.
                float singleData = arrayReader.ReadSingle();
                for (int i = 0; i < dataSize / 4; i++)
                {
                    binaryWriter.Write(LIS.IEEEfloat2LIS(singleData));
                }
                // A value equal to the parsed NullValue text is replaced by the caller's LIS null
                // bytes.
                if (Params.NullValueStr != null && Params.NullValueStr.Length > 0 && singleData == System.Convert.ToSingle(Params.NullValueStr))
                {
                    return nullValueBytes;
                }
                return array;
            }
            catch (EndOfStreamException)
            {
                return nullValueBytes;
            }
        }

        public byte[] GetDataForGDF(double Depth)
        {
            bool outOfRange = false;
            // A NaN depth fails both comparisons and counts as out of range.
            if (!(Depth >= Params.Roof && Depth <= Params.Foot))
            {
                outOfRange = true;
            }
            if (outOfRange)
            {
                // An out-of-range depth returns zeros without reading, so the cursor stays put for
                // the next in-range depth.
                return new byte[dataSize];
            }
            byte[] array = arrayReader.ReadBytes(dataSize);
            if (array.Length == dataSize)
            {
                return array;
            }
            // A partial record at the end of the file is replaced by zeros.
            return new byte[dataSize];
        }

        public unsafe byte[] GetDataForLIS(double Depth, float nullValue)
        {
            try
            {
                bool outOfRange = false;
                // Holds the LIS form of nullValue in memory byte order, which is what Format 1
                // returns for missing depths.
                byte[] array = new byte[4];
                uint lisNullValue = LIS.IEEEfloat2LIS(nullValue);
                byte* ptr = (byte*)(&lisNullValue);
                for (int i = 0; i < 4; i++)
                {
                    array[i] = ptr[i];
                }
                if (Depth < Params.Roof || !(Depth <= Params.Foot))
                {
                    outOfRange = true;
                }
                // Format 1 gives a 4-byte LIS float, formats 3 and 5 give byte-swapped 16-bit
                // words, and other formats give raw bytes; out-of-range depths read nothing.
                switch (readParams.Format)
                {
                    case 1:
                        if (outOfRange)
                        {
                            return array;
                        }
                        return GetFloatData(array);
                    case 3:
                    case 5:
                        if (outOfRange)
                        {
                            return new byte[dataSize];
                        }
                        return GetSwapedUint16Data();
                    default:
                        if (outOfRange)
                        {
                            return new byte[dataSize];
                        }
                        return arrayReader.ReadBytes(dataSize);
                }
            }
            catch (Exception ex)
            {
                // Any failure closes the shared stream, so OpenArray is needed again before
                // further sequential reads.
                CloseArray();
                throw new GDTException(ex.Message);
            }
        }

        /// <summary>
        /// Reads the next 16-bit value from the shared cursor and returns it byte-swapped.
        /// </summary>
        public ushort GetUInt16()
        {
            return LIS.Swap(arrayReader.ReadUInt16());
        }

        public void OpenArray()
        {
            // Reopening closes any earlier stream first, and the new cursor starts at the first
            // record.
            if (arrayStream != null)
            {
                arrayStream.Close();
            }
            arrayStream = new FileStream(baseFileName + ".gpd", FileMode.Open, FileAccess.Read);
            arrayStream.Seek(0L, SeekOrigin.Begin);
            arrayReader = new BinaryReader(arrayStream);
        }

        public float GetData(double depth)
        {
            int sampleIndex = default(int);
            if (Params.Format != 1)
            {
                throw new Exception("Error open array file");
            }
            if (depth > Params.Foot || depth < Params.Roof)
            {
                throw new Exception("Depth out of range");
            }
            // Nearest sample index. For example, Roof 1000, Step 0.125 and depth 1000.3 give 2.4,
            // which rounds to 2, so the read is at byte offset 8.
            sampleIndex = (int)Math.Round((depth - Params.Roof) / Params.Step);
            // sampleIndex * 4 is an int product and overflows beyond about 536 million samples.
            arrayStream.Seek(sampleIndex * 4, SeekOrigin.Begin);
            return arrayReader.ReadSingle();
        }

        public void CloseArray()
        {
            // The fields are not set to null afterwards, so OpenArray must run before the readers
            // are used again.
            if (arrayReader != null)
            {
                arrayReader.Close();
            }
            if (arrayStream != null)
            {
                arrayStream.Close();
            }
        }
    }
}
