/*
 * Decodes a logger's binary calibration block into typed fields and presents them for display. The
 * constructor reads the fixed-layout buffer once, and afterwards the SetRegInf, SetBatInf,
 * SetBatInf2 and SetChargeData methods fill in module, battery and charge details from separate
 * device answers. They may run in any order, and each overwrites only its own fields. Memory size
 * is stored as a page count, and the capacity properties derive bytes, megabytes and a short label
 * from it. GetParamsInfo collects the serial number, version, firmware and capacity into
 * name/value rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Калибровка прибора.
    /// </summary>
    public class HorizCalibrations
    {
        /// <summary>
        /// Типы батарей.
        /// </summary>
        public static List<HorizBateryType> BateryTypes;

        /// <summary>
        /// Runs once before the class is first used and fills the shared list of known battery
        /// types. SetBatInf finds its template in this list by exact name, so a name sent by the
        /// device that is not listed here is ignored.
        /// </summary>
        static HorizCalibrations()
        {
            BateryTypes = new List<HorizBateryType>();
            BateryTypes.Add(new HorizBateryType("BATTERY_TYPE_1", 14000, 0, 120, 3600));
            BateryTypes.Add(new HorizBateryType("BATTERY_TYPE_2", 8000, 500, 85, 1200));
        }

        string sdCardID;
        /// <summary>
        /// Идентификатор SD-карты.
        /// </summary>
        public string SDCardID
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return sdCardID; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { sdCardID = value; }
        }
        string firmwareVer;
        /// <summary>
        /// Версия прошивки.
        /// </summary>
        public string FirmwareVer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return firmwareVer; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { firmwareVer = value; }
        }
        /// <summary>
        /// AR-150?
        /// </summary>
        public bool IsAR150
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return RegVer?.Contains("AR150") ?? false; }
        }
        string firmwareDate;
        /// <summary>
        /// Дата сборки прошивки.
        /// </summary>
        public string FirmwareDate
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return firmwareDate; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { firmwareDate = value; }
        }
        DateTime date;
        /// <summary>
        /// Дата/время калибровки.
        /// </summary>
        public DateTime Date
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return date; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { date = value; }
        }
        string boardName;
        /// <summary>
        /// Идентификатор модуля.
        /// </summary>
        public string BoardName
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return boardName; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { boardName = value; }
        }
        HorizBateryType bateryInfo;
        /// <summary>
        /// Информация о батарее (из прибора).
        /// </summary>
        public HorizBateryType BateryInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return bateryInfo; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { bateryInfo = value; }
        }
        HorizBateryInfo2 bateryInfo2;
        /// <summary>
        /// Информация о батарее (из прибора) - аппаратная часть.
        /// </summary>
        public HorizBateryInfo2 BateryInfo2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return bateryInfo2; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { bateryInfo2 = value; }
        }
        bool noClb;
        /// <summary>
        /// Калибровка не найдена?
        /// </summary>
        public bool NoClb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return noClb; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { noClb = value; }
        }
        bool isBadSec;
        /// <summary>
        /// Присутствуют плохие секторы?
        /// </summary>
        public bool IsBadSec
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return isBadSec; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { isBadSec = value; }
        }
        ushort aubat;
        /// <summary>
        /// Напряжение батарейного питания, В, масштаб 10.
        /// </summary>
        public ushort Aubat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return aubat; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { aubat = value; }
        }
        ushort ausurf;
        /// <summary>
        /// Напряжение аккумулятора, В, масштаб 10.
        /// </summary>
        public ushort Ausurf
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ausurf; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { ausurf = value; }
        }
        ushort ai;
        /// <summary>
        /// Средний ток в интервале записи, С, масштаб 0.0003051
        /// </summary>
        public ushort Ai
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ai; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { ai = value; }
        }
        /// <summary>
        /// Holds the one-byte serial number from the buffer, or the following 16-bit value when
        /// that byte is zero (see the constructor).
        /// </summary>
        int regSN;
        /// <summary>
        /// Серийный номер прибора, регистратора.
        /// </summary>
        public int RegSN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return regSN; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { regSN = value; }
        }
        int crg_cnt;
        /// <summary>
        /// Число циклов зарядки.
        /// </summary>
        public int Crg_cnt
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return crg_cnt; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { crg_cnt = value; }
        }
        int integrI;
        /// <summary>
        /// Интеграл тока, мА*с.
        /// </summary>
        public int IntegrI
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return integrI; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { integrI = value; }
        }
        int iTime;
        /// <summary>
        /// Время работы, в сек.
        /// </summary>
        public int ITime
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return iTime; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { iTime = value; }
        }
        /// <summary>
        /// Counts 512-byte pages. All three capacity properties derive their values from this
        /// field.
        /// </summary>
        int memPageCount;
        /// <summary>
        /// Емкость памяти прибора в блоках по 512 байт.
        /// </summary>
        public int MemPageCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return memPageCount; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { memPageCount = value; }
        }
        string regVer;
        /// <summary>
        /// Версия регистратора.
        /// </summary>
        public string RegVer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return regVer; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { regVer = value; }
        }
        string regVerClb;
        /// <summary>
        /// Версия регистратора (из калибровки).
        /// </summary>
        public string RegVerClb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return regVerClb; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { regVerClb = value; }
        }
        /// <summary>
        /// Емкость памяти прибора, в байтах.
        /// </summary>
        public long CapacityBytes
        {
            // The 512L literal makes the multiplication run in long, so even int.MaxValue pages
            // gives about 1.1e12 bytes without overflowing int.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return memPageCount * 512L; }
        }
        /// <summary>
        /// Емкость памяти прибора, в Mbytes.
        /// </summary>
        public decimal CapacityMb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return new decimal(CapacityBytes) / new decimal(1024) / new decimal(1024); }
        }
        /// <summary>
        /// Емкость памяти прибора, в Mbytes, строкой.
        /// </summary>
        public string CapacityStr
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Below 1024 MB the megabytes are truncated to a whole number, so 1.5 MB shows as
                // "1M". From 1024 MB upward the value is divided again and formatted with
                // Global.NumericFormat in the current culture. For example, 4,194,304 pages are
                // 2048 MB, which become gigabyte value 2 followed by "G".
                if (CapacityMb < 1024)
                {
                    int mb = (int)CapacityMb;
                    return mb.ToString() + "M";
                }
                else
                {
                    decimal gb = CapacityMb / 1024;
                    return gb.ToString(Global.NumericFormat, System.Globalization.CultureInfo.CurrentCulture) + "G";
                }
            }
        }
        int chargeCapacity;
        /// <summary>
        /// Ёмкость при зарядке.
        /// </summary>
        public int ChargeCapacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return chargeCapacity; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { chargeCapacity = value; }
        }
        int disChargeCapacity;
        /// <summary>
        /// Ёмкость при разрядке.
        /// </summary>
        public int DisChargeCapacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return disChargeCapacity; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { disChargeCapacity = value; }
        }
        DateTime chargeDate;
        /// <summary>
        /// Дата полной Ёмкости.
        /// </summary>
        public DateTime ChargeDate
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return chargeDate; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { chargeDate = value; }
        }

        /// <summary>
        /// Строки сведений о регистраторе для боковой панели.
        /// </summary>
        public List<HorizInfoItem> GetParamsInfo()
        {
            // The version row prefers the version reported by the device and falls back to the one
            // from the calibration block when RegVer is null. The serial number always comes from
            // RegSN, which the constructor may have widened to 16 bits.
            return new List<HorizInfoItem>
            {
                new HorizInfoItem() { Name = "Logger SN".Loc("Номер регистратора"), Value = RegSN.ToString() },
                new HorizInfoItem() { Name = "Logger version".Loc("Версия регистратора"), Value = RegVer ?? RegVerClb },
                new HorizInfoItem() { Name = "Firmware".Loc("Прошивка"), Value = FirmwareVer },
                new HorizInfoItem() { Name = "Memory".Loc("Память"), Value = CapacityStr },
            };
        }

        /// <summary>
        /// Установка аппаратной информации о батарее.
        /// </summary>
        /// <param name="ans">Ответ прибора</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBatInf2(string ans)
        {
            // Replaces the whole object on every call. Parsing of the answer is left entirely to
            // the HorizBateryInfo2 constructor.
            BateryInfo2 = new HorizBateryInfo2(ans);
        }

        /// <summary>
        /// Установка информации о типе батареи.
        /// </summary>
        /// <param name="batInf">Серийный номер; дата (дд.мм.гггг); тип батареи</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBatInf(string batInf)
        {
            // Expects "serial;dd.mm.yyyy;type name". Empty segments are dropped, so ";;" does not
            // shift the fields. Any missing or non-numeric part returns early and leaves
            // BateryInfo as it was.
            string[] cfg = batInf.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (cfg.Length < 3)
                return;

            int sn;
            // int.TryParse accepts leading and trailing whitespace by default, so " 17" still
            // parses even though only the type name is trimmed explicitly.
            if (!int.TryParse(cfg[0], out sn))
                return;
            
            string[] date = cfg[1].Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (date.Length != 3)
                return;
            
            int day;
            if (!int.TryParse(date[0], out day))
                return;
            
            int mounth;
            if (!int.TryParse(date[1], out mounth))
                return;
            
            int year;
            if (!int.TryParse(date[2], out year))
                return;
            
            // Only the format of the date parts is checked before this point. A day or month
            // outside the calendar, such as month 13, reaches the DateTime constructor, which
            // throws ArgumentOutOfRangeException to the caller.
            var dt = new DateTime(year, mounth, day);
            
            string name = cfg[2].Trim();

            // The match is exact and case-sensitive. With no match, BateryInfo is left unchanged.
            foreach (var bf in BateryTypes)
                if (name == bf.Name)
                {
                    // A clone is made so that writing SN and Date does not change the shared
                    // template in BateryTypes, which other instances also match against.
                    BateryInfo = bf.CloneXml() as HorizBateryType;
                    BateryInfo.SN = sn;
                    BateryInfo.Date = dt;
                    break;
                }
        }

        /// <summary>
        /// Установка информации о модуле.
        /// </summary>
        /// <param name="regInf">Дата (дд.мм.гггг); идентификатор модуля</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetRegInf(string regInf)
        {
            // Expects "dd.mm.yyyy;module id". Date and BoardName are assigned together, and only
            // after all three date parts parse. Any earlier failure leaves both properties
            // unchanged.
            string[] cfg = regInf.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (cfg.Length < 2)
                return;

            string name = cfg[1].Trim(new[] { ';' });
            // The day, month and year are read in that order. An out-of-range value throws from
            // the DateTime constructor, as in SetBatInf.
            string[] date = cfg[0].Trim(new[] { ';' }).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (date.Length != 3)
                return;

            int day;
            if (!int.TryParse(date[0], out day))
                return;

            int mounth;
            if (!int.TryParse(date[1], out mounth))
                return;

            int year;
            if (!int.TryParse(date[2], out year))
                return;

            Date = new DateTime(year, mounth, day);
            BoardName = name;
        }

        /// <summary>
        /// Установка информации о зарядке батареи.
        /// </summary>
        /// <param name="buf">Буфер</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetChargeData(byte[] buf)
        {
            // Layout: a little-endian Int32 discharge capacity, then an Int32 charge capacity,
            // then a timestamp decoded by HrzHeader.ReadTime. The empty catch absorbs every
            // failure, including a null buffer, but values read before the failure stay assigned.
            // For example, a 6-byte buffer sets DisChargeCapacity, and the second read then throws
            // and is swallowed, leaving ChargeCapacity and ChargeDate at their previous values.
            try
            {
                var br = new BinaryReader(new MemoryStream(buf));
                DisChargeCapacity = br.ReadInt32();
                ChargeCapacity = br.ReadInt32();
                ChargeDate = HrzHeader.ReadTime(br);
            }
            catch { }
        }
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="buf">Буфер</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HorizCalibrations(byte[] buf)
        {
            // Reads little-endian fields at fixed offsets: 0 Aubat, 2 Ausurf, 4 Ai, 6 RegSN as a
            // single byte, 7 Crg_cnt, 9 IntegrI, 13 ITime, 17 MemPageCount, 21 seven version
            // bytes, and 28 sixteen reserved bytes. An optional 16-bit serial follows at 44. There
            // is no try/catch here, so a buffer that ends before MemPageCount is complete throws
            // EndOfStreamException out of the constructor.
            var br = new BinaryReader(new MemoryStream(buf));
            Aubat = br.ReadUInt16();
            Ausurf = br.ReadUInt16();
            Ai = br.ReadUInt16();
            RegSN = br.ReadByte();
            Crg_cnt = br.ReadUInt16();
            IntegrI = br.ReadInt32();
            ITime = br.ReadInt32();
            MemPageCount = br.ReadInt32();
            var ver = br.ReadBytes(7);
            // Decodes the version bytes with code page 1251, then strips spaces and NUL padding
            // from both ends. Seven bytes such as "V2" followed by five zeros become "V2".
            RegVerClb = Encoding.GetEncoding(1251).GetString(ver).Trim(new[] { ' ', (char) 0 });
            // ReadBytes does not throw at the end of the stream, so these 16 bytes are skipped
            // only as far as the buffer reaches. They must be consumed so that the extended serial
            // is read from offset 44.
            br.ReadBytes(16);// reserv = 16 (5)
            // A zero in the one-byte serial field means the real serial follows the reserved block
            // as a 16-bit value. If the buffer stops before offset 46, this read throws
            // EndOfStreamException.
            if (RegSN == 0)
                RegSN = br.ReadUInt16();
            // Starts as an empty string rather than null, so callers can use it without a null
            // check until a real card id is set.
            SDCardID = "";
        }
    }
}
