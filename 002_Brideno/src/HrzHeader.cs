using Brideno.Registrators.Horiz;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno
{
    /// <summary>
    /// The 1024-byte head of an .hrz file and of a Horiz task: the tool, the well, the schedule and
    /// clock times, the recording parameters and the tool string, closed by a CRC8 in the last byte.
    /// </summary>
    public class HrzHeader
    {
        public const int Size = 1024;

        public int StructVer { get; set; } = 2;
        public string PribName { get; set; } = "";
        public string FileName { get; set; } = "";
        public string Field { get; set; } = "";
        public string Hole { get; set; } = "";
        public int PribType { get; set; }
        public int PribSN { get; set; }
        public int PribSN1 { get; set; }
        public int PribSN2 { get; set; }
        public int RegSN { get; set; }
        public int NLogging { get; set; }
        public int PribParam { get; set; }
        public int PribCmd { get; set; }
        public int RegFreq { get; set; }
        public int BlockSize { get; set; }
        public int RegDuration { get; set; }
        public int TimeStartSec { get; set; }
        public int TimeStopSec { get; set; }
        public int TimeCurSec { get; set; }
        public int TimeCurSecAfter { get; set; }
        public int Decim { get; set; }
        public int DataBOffset { get; set; }
        public int Gain1 { get; set; }
        public int Gain2 { get; set; }
        public float Kb { get; set; }
        public int AI { get; set; }
        public int AUBat { get; set; }
        public int AUSurf { get; set; }
        public bool NoClb { get; set; }
        public bool SyncError { get; set; }
        public string RegFirmwareVer { get; set; } = "";
        public string RegVer { get; set; } = "";
        public DateTime SyncDateTime { get; set; }
        public DateTime RTC_time_to_start { get; set; }
        public DateTime RTC_time_to_stop { get; set; }
        public DateTime RTC_time_started { get; set; }
        public DateTime RTC_time_stopped { get; set; }
        public DateTime RTC_time_postsync { get; set; }
        public DateTime SyncDateTimeAfter { get; set; }
        public Dictionary<string, int> RecordPointsDic { get; set; } = new Dictionary<string, int>();
        public ReceiveInfoCollection ReceiveInfoCollection { get; set; }
        public HorizAsm Asm { get; set; } = new HorizAsm();
        public byte CRC { get; set; }

        /// <summary>
        /// The file the header was read from, or null.
        /// </summary>
        public string HrzFilePath { get; set; }

        public bool IsAR150 => RegVer?.Contains("AR150") ?? false;

        public HrzHeader()
        {
        }

        public HrzHeader(string fileName)
        {
            HrzFilePath = fileName;
            byte[] buf = new byte[Size];
            using (var f = File.OpenRead(fileName))
                f.Read(buf, 0, Size);
            Read(buf);
        }

        public HrzHeader(byte[] buf)
        {
            Read(buf);
        }

        static readonly Encoding Text = Encoding.GetEncoding(1251);

        static void WriteStr(BinaryWriter w, string s, int len)
        {
            byte[] b = new byte[len];
            Text.GetBytes(s ?? "", 0, Math.Min((s ?? "").Length, len), b, 0);
            w.Write(b);
        }

        static string ReadStr(BinaryReader r, int len) => Text.GetString(r.ReadBytes(len)).TrimEnd('\0');

        /// <summary>
        /// 8 bytes: year (2), month, day, hour, minute, second, hundredths.
        /// </summary>
        public static void WriteTime(BinaryWriter w, DateTime t)
        {
            w.Write((ushort)t.Year);
            w.Write((byte)t.Month);
            w.Write((byte)t.Day);
            w.Write((byte)t.Hour);
            w.Write((byte)t.Minute);
            w.Write((byte)t.Second);
            w.Write((byte)(t.Millisecond / 10));
        }

        /// <summary>
        /// Reads the 8 bytes WriteTime writes; an impossible date throws.
        /// </summary>
        public static DateTime ReadTime(BinaryReader r)
        {
            int year = r.ReadUInt16(), month = r.ReadByte(), day = r.ReadByte(), hour = r.ReadByte(), minute = r.ReadByte(), second = r.ReadByte(), hs = r.ReadByte();
            if (year == 0 && month == 0)
                return default(DateTime);
            return new DateTime(year, month, day, hour, minute, second, hs * 10);
        }

        /// <summary>
        /// CRC-8 (polynomial x^8+x^5+x^4+1, reflected, start 0); over data followed by its CRC the
        /// result is 0.
        /// </summary>
        public static byte Calc_CRC8(byte[] data, int start, int len)
        {
            byte crc = 0;
            for (int i = start; i < start + len; i++)
            {
                byte b = data[i];
                for (int j = 0; j < 8; j++)
                {
                    bool mix = ((crc ^ b) & 1) != 0;
                    crc >>= 1;
                    if (mix)
                        crc ^= 0x8C;
                    b >>= 1;
                }
            }
            return crc;
        }

        public static byte Calc_CRC8(byte[] data, int len) => Calc_CRC8(data, 0, len);

        public byte[] ToArray()
        {
            var ms = new MemoryStream(new byte[Size]);
            var w = new BinaryWriter(ms);
            w.Write((byte)StructVer);
            WriteStr(w, PribName, 32);
            WriteStr(w, FileName, 16);
            WriteStr(w, Field, 32);
            WriteStr(w, Hole, 16);
            foreach (int v in new[] { PribType, PribSN, PribSN1, PribSN2, RegSN, NLogging, PribParam, PribCmd, RegFreq, BlockSize,
                RegDuration, TimeStartSec, TimeStopSec, TimeCurSec, TimeCurSecAfter, Decim, DataBOffset, Gain1, Gain2 })
                w.Write(v);
            w.Write(Kb);
            w.Write((ushort)AI);
            w.Write((ushort)AUBat);
            w.Write((ushort)AUSurf);
            w.Write(NoClb);
            w.Write(SyncError);
            WriteStr(w, RegFirmwareVer, 16);
            WriteStr(w, RegVer, 16);
            foreach (var t in new[] { SyncDateTime, RTC_time_to_start, RTC_time_to_stop, RTC_time_started, RTC_time_stopped, RTC_time_postsync, SyncDateTimeAfter })
                WriteTime(w, t);
            var points = (RecordPointsDic ?? new Dictionary<string, int>()).Take(16).ToList();
            w.Write((byte)points.Count);
            foreach (var p in points)
            {
                WriteStr(w, p.Key, 8);
                w.Write(p.Value);
            }
            byte[] asm = (Asm ?? new HorizAsm()).ToByteArray();
            w.Write(asm, 0, Math.Min(asm.Length, Size - 1 - (int)ms.Position));
            byte[] buf = ms.ToArray();
            buf[Size - 1] = Calc_CRC8(buf, Size - 1);
            return buf;
        }

        void Read(byte[] buf)
        {
            if (buf.Length < Size)
                Array.Resize(ref buf, Size);
            var r = new BinaryReader(new MemoryStream(buf));
            StructVer = r.ReadByte();
            PribName = ReadStr(r, 32);
            FileName = ReadStr(r, 16);
            Field = ReadStr(r, 32);
            Hole = ReadStr(r, 16);
            int[] v = new int[19];
            for (int i = 0; i < v.Length; i++)
                v[i] = r.ReadInt32();
            PribType = v[0]; PribSN = v[1]; PribSN1 = v[2]; PribSN2 = v[3]; RegSN = v[4]; NLogging = v[5]; PribParam = v[6]; PribCmd = v[7];
            RegFreq = v[8]; BlockSize = v[9]; RegDuration = v[10]; TimeStartSec = v[11]; TimeStopSec = v[12]; TimeCurSec = v[13];
            TimeCurSecAfter = v[14]; Decim = v[15]; DataBOffset = v[16]; Gain1 = v[17]; Gain2 = v[18];
            Kb = r.ReadSingle();
            AI = r.ReadUInt16();
            AUBat = r.ReadUInt16();
            AUSurf = r.ReadUInt16();
            NoClb = r.ReadBoolean();
            SyncError = r.ReadBoolean();
            RegFirmwareVer = ReadStr(r, 16);
            RegVer = ReadStr(r, 16);
            SyncDateTime = ReadTime(r);
            RTC_time_to_start = ReadTime(r);
            RTC_time_to_stop = ReadTime(r);
            RTC_time_started = ReadTime(r);
            RTC_time_stopped = ReadTime(r);
            RTC_time_postsync = ReadTime(r);
            SyncDateTimeAfter = ReadTime(r);
            RecordPointsDic = new Dictionary<string, int>();
            int n = r.ReadByte();
            for (int i = 0; i < n && i < 16; i++)
            {
                string key = ReadStr(r, 8);
                RecordPointsDic[key] = r.ReadInt32();
            }
            Asm = new HorizAsm();
            int items = r.ReadByte();
            for (int i = 0; i < items && r.BaseStream.Position + 16 <= Size - 1; i++)
            {
                ushort devId = r.ReadUInt16(), devLen = r.ReadUInt16(), len = r.ReadUInt16();
                r.ReadUInt16();
                ushort type = r.ReadUInt16();
                r.ReadBytes(6);
                Asm.Items.Add(new HorizAsmItem { DevID = devId, DeviceLengthM = devLen / 1000m, ContainerLengthM = len / 1000m, IsInContainer = len != devLen, IsAdapter = type == 1 });
            }
            CRC = buf[Size - 1];
        }

        /// <summary>
        /// Sets the CRC over the header as it now stands.
        /// </summary>
        public void CalcCRC_CS()
        {
            CRC = ToArray()[Size - 1];
        }

        public void Write(BinaryWriter w)
        {
            w.Write(ToArray());
        }

        public string GetCurrentTool() => PribName;

        /// <summary>
        /// Real seconds per second of the recorder's counter, measured between the start
        /// synchronization and the post-synchronization; 1 when no post-synchronization was made.
        /// </summary>
        public double GetSyncKoefForSec()
        {
            double real = (SyncDateTimeAfter - SyncDateTime).TotalSeconds;
            int counted = TimeCurSecAfter - TimeCurSec;
            if (!SyncError || real <= 0 || counted <= 0)
                return 1;
            return real / counted;
        }

        /// <summary>
        /// Length of the tool string below this tool: the items listed after it.
        /// </summary>
        public decimal GetAsmOffsetM()
        {
            if (Asm?.Items == null)
                return 0;
            int i = Asm.Items.FindIndex(a => a.DevID == PribType || string.Equals(a.Name, PribName, StringComparison.OrdinalIgnoreCase));
            return i < 0 ? 0 : Asm.Items.Skip(i + 1).Sum(a => a.LengthM);
        }

        /// <summary>
        /// The header's values by group (tool, recorder, task, times), as the header viewer lists
        /// them.
        /// </summary>
        public List<GroupedValueItems> GetValuesList()
        {
            GroupedValueItems G(string group, params (string, object)[] values) =>
                new GroupedValueItems(group, values.Select(v => new KeyValuePair<string, string>(v.Item1, v.Item2?.ToString() ?? "")));
            return new List<GroupedValueItems>
            {
                G("Прибор", ("Имя", PribName), ("Тип", PribType), ("Зав. №", PribSN), ("Зав. № 1", PribSN1), ("Зав. № 2", PribSN2), ("Параметр", PribParam), ("Команда", PribCmd)),
                G("Регистратор", ("Зав. №", RegSN), ("Версия", RegVer), ("Прошивка", RegFirmwareVer), ("Частота", RegFreq), ("Размер блока", BlockSize), ("Децимация", Decim), ("Усиление 1", Gain1), ("Усиление 2", Gain2), ("Kb", Kb), ("Без калибровки", NoClb)),
                G("Задание", ("Месторождение", Field), ("Скважина", Hole), ("Файл", FileName), ("№ каротажа", NLogging), ("Длительность, с", RegDuration)),
                G("Время", ("Синхронизация", SyncDateTime), ("Старт (задано)", RTC_time_to_start), ("Стоп (задано)", RTC_time_to_stop), ("Старт", RTC_time_started), ("Стоп", RTC_time_stopped), ("Постсинхронизация", SyncDateTimeAfter), ("Ошибка синхронизации", SyncError)),
            };
        }

        public override string ToString() => PribName + " " + PribSN;
    }
}

namespace Brideno
{
    /// <summary>
    /// One group of named values, shown as the group name over its "name: value" lines.
    /// </summary>
    public class GroupedValueItems
    {
        public GroupedValueItems(string group, IEnumerable<KeyValuePair<string, string>> items)
        {
            Group = group;
            Items = items.ToList();
        }

        public string Group { get; }

        public List<KeyValuePair<string, string>> Items { get; }

        public override string ToString() => Group + Environment.NewLine + string.Join(Environment.NewLine, Items.Select(i => "    " + i.Key + ": " + i.Value));
    }
}
