/*
 * Keeps frames in memory between StartRecord and StopRecord, writes them to a binary file, and
 * unpacks packed 24-bit values from each frame into named channels. RegDataReceived adds one byte
 * record per new frame, but only while the recording flag is set. StopRecord clears the flag,
 * writes the records in arrival order to a dated file under the tablet's folder, and then empties
 * the list. ChannelsCalculated runs whether or not recording is on.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    /// <summary>
    /// Корреляционный профилограф Милетус-автомат
    /// </summary>
    public class EMDST_MP_A : BasePlugin
    {
        /// <summary>
        /// Признак записи данных
        /// </summary>
        bool StartRecordData;
        /// <summary>
        /// Each entry is one 87-byte frame record: a 2-byte marker, 3 bytes of depth, then 41
        /// two-byte words.
        /// </summary>
        List<byte[]> RecordStorage = new List<byte[]>();
        int dataptr;
        int Config1ptr;

        /// <summary>
        /// Запуск записи данных
        /// </summary>
        public override void StartRecord()
        {
            // Clearing here drops any records left from a session that was never stopped.
            RecordStorage.Clear();
            dataptr = Config1ptr = 0;
            StartRecordData = true;
        }
        /// <summary>
        /// Остановка записи данных
        /// </summary>
        public override void StopRecord()
        {
            Progress.SetCaption("Запись выполнена в файл ", true);
            StartRecordData = false;
            //Записываем
            var folder = RegPaths.RecordedDataPath + Planshet.Name + "\\" + "EMDST_MP-A";
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            var fname = folder + "\\" + "EMDST_MP-A_" + StringExtentions.GetDateString(true) + "_" + Planshet.Name + "_" + "Корреляционный профилограф" + ".bin";
            FileStream file = null;
            try
            {
                file = new FileStream(fname, FileMode.Create);
                foreach (var r in RecordStorage)
                {
                    file.Write(r, 0, r.Length);
                }
            }
            finally { file?.Dispose(); }
            // Records are dropped after writing, so a second StopRecord would create an empty
            // file.
            RecordStorage.Clear();
            dataptr = Config1ptr = 0;
        }
        /// <summary>
        /// Получена информация
        /// </summary>
        /// <param name="raw">сырые данные</param>
        public override void RegDataReceived(RegData raw)
        {
            if (!StartRecordData)
                return;
            if (!raw.HasNewData)
                return;
            // The first record of a session stores its depth in dataptr, and every later record
            // overwrites Config1ptr, so together they hold the first and latest depths.
            if (RecordStorage.Count == 0)
                dataptr = raw.DepthCM;
            else
                Config1ptr = raw.DepthCM;
            using (var ms = new System.IO.MemoryStream())
            {
                var w = new System.IO.BinaryWriter(ms);
                w.Write((ushort)65535);
                var data = new byte[3];
                //Упаковываем
                int val = 0;
                // Negative depths are stored as zero.
                if (raw.DepthCM > 0)
                    val = raw.DepthCM;
                //Упаковываем в 24
                data[0] = (byte)((val >> 16)&0xFF);
                // Depth is stored big-endian in three bytes; for example, 70000 cm gives 01 11 70.
                data[1] = (byte)((val >> 8)&0xFF);
                data[2] = (byte)(val & 0xFF);
                //Если есть метка помечаем на записанной дате
                if (raw.Mark.MMPresent)
                    data[0] |= 1 << 7;
                // The top bit of the first depth byte carries the mark flag, and it shares that
                // bit with depth bit 23.
                w.Write(data);
                // Only the first 41 words of the frame are kept, and the cast needs DataB to be a
                // ushort array.
                for (int i = 0; i < 41; i++)
                    w.Write(((ushort[])raw.DataB)[i]);
                RecordStorage.Add(ms.ToArray());
            }
        }
        /// <summary>
        /// Получено расчётное событие
        /// </summary>
        /// <param name="data">данные</param>
        /// <param name="raw">сырые данные</param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            var wrds = (ushort[])raw.DataB;
            //Корвелограмма
            int val;
            for (int i = 0; i < 26; i++)
            {
                // Each group of three words from index 1 holds two 24-bit values, with k = 1 +
                // (i/2)*3. Even i takes word k and the high byte of word k+1. Odd i takes the low
                // byte of word k+1 and word k+2. For example, i=25 reads words 38 and 39.
                val = wrds[1 + (i / 2 * 3)] << 8 | wrds[1 + (i / 2 * 3) + 1] / 256;
                if (i % 2 != 0)
                    val = (wrds[1 + (i / 2 * 3) + 1] & 0xFF) << 16 | wrds[1 + (i / 2 * 3) + 2];
                // The 26th value goes to Amplitude unsigned and unscaled.
                if (i == 25)
                {
                    //Amp
                    Brideno.Utils.Set(data.Chanels, "Amplitude", val);
                    continue;
                }
                // The other values use sign and magnitude, where bit 23 means negative. For
                // example, 0x800400 becomes -1024, which is stored as -2.0 after dividing by 512.
                if ((val & 0x800000) == 0x800000)
                {
                    val &= 0x7FFFFF;
                    val *= -1;
                }
                Brideno.Utils.Set(data.Chanels, "Data" + (i + 1), val / 512.0);
            }
        }
    }
}
