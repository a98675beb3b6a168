/*
 * Converts a LAS file into a binary .hrz file written next to it, made of an HrzHeader followed by
 * one fixed-size block per data row. Convert reads the LAS through LASReader and takes the dates,
 * instrument name and other header values from its well and other sections. It then builds and
 * writes the header and packs each row whose time converts into a block. Column 1 holds the time,
 * and columns from index 2 on are stored as 16-bit values. Each backward step in time of day moves
 * that row and all later rows forward one more day.
 */
using System;
using System.IO;
namespace Brideno.Registrators.Horiz
{
    public class LasToHrz
    {
        /// <summary>
        /// Accepts only day.month.year with exactly three numeric parts, such as "15.06.2021".
        /// Anything else, or an impossible date such as month 13, throws with the string in the
        /// message.
        /// </summary>
        static DateTime GetDate(string date)
        {
            int year = 0, month = 0, day = 0;
            var parts = date.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 3 && int.TryParse(parts[0], out day) && int.TryParse(parts[1], out month) && int.TryParse(parts[2], out year))
            {
                try
                {
                    return new DateTime(year, month, day);
                }
                catch (Exception ex)
                {
                    throw new Exception("Ошибка обработки строки времени: " + date, ex);
                }
            }
            else
            {
                throw new Exception("Ошибка обработки строки времени: " + date);
            }
        }

        static string GetStrPrm(LasInfoCollection lasInfo, string mnem, string def)
        {
            var val = lasInfo.GetVal(mnem);
            if (val != null)
            {
                return val;
            }
            return def;
        }

        /// <summary>
        /// A missing value gives def; a present one is truncated toward zero, so 250.9 becomes 250.
        /// </summary>
        static int GetIntPrm(LasInfoCollection lasInfo, string mnem, int def)
        {
            var val = lasInfo.GetDoubleVal(mnem);
            if (val != null)
            {
                return (int)(val.Value);
            }
            return def;
        }

        static DateTime? GetFloatTime(float v, DateTime date)
        {
            return LASReader.FloatTimeToDateTime(v, date);
        }

        public static void Convert(string fileName)
        {
            bool createdProgress = Progress.Show("Преобразование LAS в HRZ", false, false);
            try
            {
                var las = new LASReader();
                las.Load(fileName, false);
                // At least three curves and two rows are needed: curve 0 is not stored, curve 1 is
                // the time, and the first and last rows give the start and stop times.
                if (las.LasParams.CurvesInfo.Count < 3 || las.DataArray.Count < 2)
                {
                    throw new Exception("Файл не содержит данных либо имеет неверный формат:\r\n" + Path.GetFileName(fileName));
                }
                // Each block has a 17-byte head of eight ushorts and a zero byte, then two bytes
                // per parameter column, then 18 bytes for the time record. The size is the
                // smallest power of two from 64 upward that fits. For example, 10 curves give 8
                // parameters, so 17+16+18 = 51 and the size is 64, while 30 curves give 91 and a
                // size of 128.
                var nPrm = las.LasParams.CurvesInfo.Count - 2;
                var blocklen = 17 + nPrm * 2 + 18;
                int reqBlockSize = 64;
                while (reqBlockSize < blocklen)
                {
                    reqBlockSize *= 2;
                }
                // DATE dates the first row and DATO the last; both must be present and must parse.
                var dateStart = las.LasParams.WellInfo.GetVal("DATE");
                if(dateStart == null)
                {
                    throw new Exception("Не удалось считать дату начала");
                }
                var d1 = GetDate(dateStart);
                var dateEnd = las.LasParams.WellInfo.GetVal("DATO");
                if (dateEnd == null)
                {
                    throw new Exception("Не удалось считать дату конца");
                }
                var d2 = GetDate(dateEnd);

                var pribName = GetStrPrm(las.LasParams.OtherInfo, "IPRB", null);
                if(pribName == null)
                {
                    throw new Exception("Не удалось считать имя прибора");
                }

                DateTime? timeStart = GetFloatTime(las.DataArray[0][1], d1);
                // The end time uses DATO, while the per-row times below are all based on DATE plus
                // the rollover count.
                DateTime? timeEnd = GetFloatTime(las.DataArray[las.DataArray.Count - 1][1], d2);
                if (!timeStart.HasValue)
                {
                    throw new Exception("Не удалось считать время начала регистрации");
                }
                if (!timeEnd.HasValue)
                {
                    throw new Exception("Не удалось считать время конца регистрации");
                }

                // SyncError is set to true, and RegFreq defaults to 250 when FREQ is missing; FLD,
                // WELL and NPRB fall back to an empty string or 0.
                HrzHeader h = new HrzHeader
                {
                    FileName = "LasToHrz",
                    SyncError = true,
                    Field = GetStrPrm(las.LasParams.WellInfo, "FLD", ""),
                    Hole = GetStrPrm(las.LasParams.WellInfo, "WELL", ""),
                    PribName = pribName,
                    PribSN = GetIntPrm(las.LasParams.OtherInfo, "NPRB", 0),
                    RTC_time_started = timeStart.Value,
                    RTC_time_stopped = timeEnd.Value,
                    RegFreq = GetIntPrm(las.LasParams.OtherInfo, "FREQ", 250)
                };
                h.BlockSize = reqBlockSize;
                h.CalcCRC_CS();
                // The output name appends .hrz to the full input name, so data.las becomes
                // data.las.hrz, and an existing file is overwritten.
                using (var f = File.Create(fileName + ".hrz"))
                {
                    int i = 0;
                    h.Write(new BinaryWriter(f));
                    var plus = 0;
                    DateTime prevtime = DateTime.MinValue;
                    // i counts written blocks only; a row whose time does not convert is skipped
                    // without advancing i or taking part in the rollover check.
                    foreach (var d in las.DataArray)
                    {
                        Progress.SetValue(i, las.DataArray.Count);
                        DateTime? time = GetFloatTime(d[1], d1);
                        if (time.HasValue)
                        {
                            // Each backward step in time of day, such as 23:59:58 followed by
                            // 00:00:01, adds one more day to this row and all later rows.
                            if (time.Value < prevtime)
                            {
                                plus++;
                            }
                            prevtime = time.Value;
                            time = time.Value.AddDays(plus);
                            var block = new byte[reqBlockSize];
                            BinaryWriter bw = new BinaryWriter(new MemoryStream(block));
                            ushort ax = 0;
                            ushort ay = 0;
                            ushort ubat = 0;
                            ushort usurf = 0;
                            for (int j = 0; j < d.Length; j++)
                            {
                                if (las.LasParams.CurvesInfo[j].MNEM.Trim().ToUpper() == "AX")
                                {
                                    ax = (ushort)d[j];
                                }
                                if (las.LasParams.CurvesInfo[j].MNEM.Trim().ToUpper() == "AY")
                                {
                                    ay = (ushort)d[j];
                                }
                                if (las.LasParams.CurvesInfo[j].MNEM.Trim().ToUpper() == "UBAT")
                                {
                                    ubat = (ushort)d[j];
                                }
                                if (las.LasParams.CurvesInfo[j].MNEM.Trim().ToUpper() == "USURF")
                                {
                                    usurf = (ushort)d[j];
                                }
                            }
                            ushort[] arrusH = new ushort[8];
                            ax = 1;
                            ay = 2;
                            // The record counter is cut to 16 bits here, so 65536 becomes 0, while
                            // the time record below stores the full int.
                            arrusH[0] = (ushort)i; //счетчик записи
                            arrusH[1] = ax;//компенсация ax
                            arrusH[2] = ay;//компенсация ay
                            arrusH[5] = ubat;
                            arrusH[7] = usurf;
                            for (int j = 0; j < arrusH.Length; j++)
                            {
                                bw.Write(arrusH[j]);
                            }
                            bw.Write((byte)0);
                            // Values from column 2 on are truncated to int and then cast to
                            // ushort, which wraps in the default unchecked context, so -1 becomes
                            // 65535.
                            for (int j = 2; j < d.Length; j++)
                            {
                                var v = (ushort)(Int32)d[j];
                                bw.Write(v);
                            }
                            // The time record holds what WriteTime writes, with the block counter
                            // as a 4-byte int over offsets 8 to 11 and, at offset 16, a CRC8 over
                            // bytes 0 to 15.
                            byte[] tim = new byte[17];
                            BinaryWriter btim = new BinaryWriter(new MemoryStream(tim));
                            HrzHeader.WriteTime(btim, time.Value);
                            btim.BaseStream.Position = 8;
                            btim.Write(i);
                            byte crc8 = HorizRegistrator.Calc_CRC8(tim, 16);
                            tim[16] = crc8;
                            // The record starts 18 bytes before the end of the block, after the
                            // parameter area, which the chosen block size always leaves room for;
                            // the block's last byte stays zero.
                            bw.BaseStream.Position = reqBlockSize - 18;
                            bw.Write(tim);
                            i++;
                            f.Write(block, 0, block.Length);
                        }
                    }
                }
            }
            finally
            {
                // Progress is closed only if the Show call above reported that it created the
                // window.
                if (createdProgress)
                {
                    Progress.Close();
                }
            }
        }
    }
}
