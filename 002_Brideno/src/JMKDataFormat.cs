/*
 * Converts the first acoustic channel of a recorded interval into a binary JMK file: a 256-byte
 * header, then one fixed-layout record per depth step that has data. ConvertIntervalToJMK walks
 * depth from Diapason.Down toward Diapason.Up, pads or cuts each trace to 1024 samples, and packs
 * pairs of 12-bit samples into three bytes with Pack2. The interval is closed in every case, and
 * the progress window only if it was opened.
 */
namespace Brideno
{
    using Brideno.Registration;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Преобразование измерений в формат JMK
    /// </summary>
    public class JMKDataFormat
    {
        /// <summary>
        /// Количество отсчетов акустики в записи
        /// </summary>
        private const int DataSize = 1024;

        /// <summary>
        /// Запись заголовка файла
        /// </summary>
        /// <param name="bw">Поток записи</param>
        private static void WriteHaed(BinaryWriter bw)
        {
            string signature = "JMK";
            ushort type = 2;
            ushort param1 = 100;
            ushort param2 = 1124;
            ushort param3 = 1576;
            ushort param4 = 0;
            ushort reserved = 0;
            // Building the header in a separate 256-byte buffer leaves every unwritten byte zero:
            // 4 signature bytes, six ushorts and 13 driver bytes fill 29 bytes, and 227 zero bytes
            // follow.
            byte[] head = new byte[256];
            // The MemoryStream wraps a fixed array and cannot grow, so the header can never exceed
            // 256 bytes.
            BinaryWriter hw = new BinaryWriter(new MemoryStream(head));
            string driver = "jmk.drv";
            hw.Write(GetStrBytes(signature, 4));
            // Reserved is written before type, so type sits at bytes 6–7.
            hw.Write(reserved);
            hw.Write(type);
            hw.Write(param1);
            hw.Write(param2);
            hw.Write(param3);
            hw.Write(param4);
            hw.Write(GetStrBytes(driver, 13));
            bw.Write(head);
        }

        /// <summary>
        /// Строка фиксированной длины в кодировке 866
        /// </summary>
        /// <param name="str">Строка</param>
        /// <param name="count">Длина в символах</param>
        /// <returns>Массив байт</returns>
        private static byte[] GetStrBytes(string str, int count)
        {
            // Code page 866 is single-byte, so count characters give exactly count bytes; for
            // example "JMK" with count 4 becomes "JMK\0".
            Encoding enc = Encoding.GetEncoding(866);
            if (str.Length > count)
            {
                str = str.Substring(0, count);
            }
            while (str.Length < count)
            {
                str += "\0";
            }
            return enc.GetBytes(str);
        }

        /// <summary>
        /// Упаковка отсчетов: два 12-битных значения в три байта
        /// </summary>
        /// <param name="data">Отсчеты</param>
        /// <param name="v3">Делить отсчеты на 4</param>
        /// <returns>Упакованные данные</returns>
        private static ushort[] Pack2(ushort[] data, bool v3)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < data.Length; i++)
            {
                // With v3 the sample is divided by 4 (integer division), then clamped to 2047;
                // 9000 becomes 2250 and then 2047, and without v3 9000 also becomes 2047.
                ushort val = data[i];
                if (v3 == true)
                {
                    val /= 4;
                }
                val = (ushort)Math.Min((int)val, 2047);
                bw.Write(val);
            }
            byte[] bytes = ms.ToArray();
            List<byte> packed = new List<byte>();
            // Each pass takes two little-endian samples a and b; the first output byte holds bits
            // 8–11 of a in its high nibble and bits 8–11 of b in its low nibble, followed by the
            // low bytes of a and b. For a=0x123 and b=0x456 the output is 14 23 56. The sample
            // count must be even.
            for (int i = 0; i < bytes.Length; i += 4)
            {
                byte hi = (byte)(((bytes[i + 1] & 15) << 4) | (bytes[i + 3] & 15));
                packed.Add(hi);
                packed.Add(bytes[i]);
                packed.Add(bytes[i + 2]);
            }
            BinaryReader br = new BinaryReader(new MemoryStream(packed.ToArray()));
            // 1024 samples give 1536 packed bytes, read back as 768 little-endian ushorts so
            // BinaryWriter reproduces the same byte order.
            ushort[] result = new ushort[packed.Count / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = br.ReadUInt16();
            }
            return result;
        }

        /// <summary>
        /// Конвертирует измерения в файл JMK
        /// </summary>
        /// <param name="intervalName">Файл измерений</param>
        /// <param name="jmkName">Выходной файл</param>
        public static void ConvertIntervalToJMK(string intervalName, string jmkName)
        {
            RecordInterval interval = new RecordInterval(intervalName, false);
            bool pr = false;
            try
            {
                // Only Acoustics[0] is converted; with none, the exception still runs the finally
                // block that closes the interval.
                if (interval.IntervalInfo.Planshet.Acoustics.Count == 0)
                {
                    throw new Exception("Не найдены акустические данные");
                }
                LasInfo rtype = interval.IntervalInfo.RegistratorInfo.GetItem("R_TYPE") as LasInfo;
                // When R_TYPE equals "vulcan" in any letter case, Pack2 divides samples by 4.
                bool vulcan = rtype != null && rtype.DATA.ToLower() == "vulcan";
                string acName = interval.IntervalInfo.Planshet.Acoustics[0].Name;
                using (FileStream fs = new FileStream(jmkName, FileMode.Create))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    WriteHaed(bw);
                    pr = Progress.Show("Преобразование в формат JMK", false, false);
                    int index = 0;
                    // Depth decreases by Step each pass; with Down=1000, Up=900 and Step=10 there
                    // are 11 passes, with index running 0–10.
                    for (long i = interval.IntervalInfo.Diapason.Down; i >= interval.IntervalInfo.Diapason.Up; i -= interval.IntervalInfo.Step)
                    {
                        if (pr == true)
                        {
                            // The total is (Down−Up)/Step, 10 in that example, so the last index
                            // equals the total.
                            Progress.SetValue(index, (interval.IntervalInfo.Diapason.Down - interval.IntervalInfo.Diapason.Up) / interval.IntervalInfo.Step);
                        }
                        OneStepRecord record = interval.Session.GetData(i);
                        // Steps with no record or no data for the channel write nothing, but index
                        // still advances, so a record's index field keeps its step position.
                        if (record != null && record.AcData.ContainsKey(acName))
                        {
                            ushort[] src = record.AcData[acName];
                            // A shorter trace is zero-filled to 1024 samples and a longer one is
                            // cut.
                            ushort[] data = new ushort[DataSize];
                            for (int p = 0; p < data.Length; p++)
                            {
                                if (p < src.Length)
                                {
                                    data[p] = src[p];
                                }
                            }
                            ushort[] packed = Pack2(data, vulcan);
                            // A record is 38 bytes of fields, 1536 packed bytes and a closing zero
                            // ushort, 1576 bytes in all.
                            bw.Write((ushort)0x55AA);
                            bw.Write((ushort)1);
                            bw.Write((ushort)(record.MM.MMPresent ? 1 : 0));
                            bw.Write((int)record.DestIndex);
                            bw.Write(0);
                            // The time is counted in 25 ms units from the interval start and the
                            // fraction is cut; 2.5 s gives 100.
                            int time = (int)((record.Time - interval.IntervalInfo.StartDateTime).TotalMilliseconds / 25);
                            bw.Write(time);
                            for (int s = 0; s < 8; s++)
                            {
                                bw.Write((ushort)0);
                            }
                            // An index above 65535 wraps in the ushort cast.
                            bw.Write((ushort)index);
                            bw.Write((ushort)0);
                            for (int t = 0; t < packed.Length; t++)
                            {
                                bw.Write(packed[t]);
                            }
                            bw.Write((ushort)0);
                        }
                        index++;
                    }
                }
            }
            finally
            {
                interval.Close();
                if (pr == true)
                {
                    Progress.Close();
                }
            }
        }
    }
}
