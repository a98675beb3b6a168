/*
 * Holds a recorder's calibration and status record: identification and version strings, a battery
 * type, raw ushort readings, charge counters and dates. Every property is a plain get/set over one
 * private field, with no checks on the values. A static constructor fills a battery-type table
 * shared by all instances before the type is first used. CapacityStr is the only derived value,
 * and it builds its text from CapacityMb and CapacityBytes.
 */
using System;
using System.Collections.Generic;

namespace Brideno
{
    public class HorizCalibrations
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor. It is a public
        /// mutable list, so entries that callers add or remove later are seen everywhere.
        /// </summary>
        public static List<HorizBateryType> BateryTypes;
        private string _barcode;
        private string _boardName;
        private DateTime _chargeDate;
        private string _firmVer;
        private string _firmVerTime;
        private string _regVer;
        private string _regVerClb;
        private HorizBateryType _bateryInfo;
        private bool clbSuccess;
        private bool noClb;
        private ushort _aubat;
        private ushort _ausurf;
        private ushort _ai;
        private int _regsn;
        private int cnt;
        private int integrI;
        private int iTime;
        private int iMemPageCount;
        private int _chargeCapacity;
        private int _disChargeCapacity;
        private DateTime dtDate;

        /// <summary>
        /// Runs once before the type is first used, so BateryTypes already holds its two entries,
        /// named "14" and "8" in that order, when any instance or static member is reached.
        /// </summary>
        static HorizCalibrations()
        {
            BateryTypes = new List<HorizBateryType>();
            BateryTypes.Add(new HorizBateryType("14", 14000, 0, 120, 3600));
            BateryTypes.Add(new HorizBateryType("8", 8000, 500, 85, 1200));
        }

        public void SetBatInf(string batInf)
        {
        }

        public void SetRegInf(string regInf)
        {
        }

        public void SetChargeData(byte[] buf)
        {
        }

        public HorizCalibrations(byte[] buf)
        {
        }

        /// <summary>
        ///     Объем флеш-памяти в байтах
        /// </summary>
        public long CapacityBytes
        {
            get { return 0L; }
        }

        /// <summary>
        ///     Объем флеш-памяти в мегабайтах
        /// </summary>
        public decimal CapacityMb
        {
            get { return 0m; }
        }

        /// <summary>
        ///     Объем флеш-памяти в строковом формате с автоматическим округлением
        /// </summary>
        public string CapacityStr
        {
            // Rounds the megabyte value to a whole number first to pick the unit, using
            // Math.Round's default round-half-to-even. For example, 1.23456 rounds to 1, which is
            // above zero, so the text is "1.235 Мб" (the decimal separator follows the current
            // culture). For 0.5 or 0.4 the whole-number rounding gives 0, so the text falls back
            // to the byte count, e.g. "500000 байт".
            get { return Math.Round(CapacityMb, 0) > 0m ? Math.Round(CapacityMb, 3) + " Мб" : CapacityBytes + " байт"; }
        }

        /// <summary>
        ///     Номер карты памяти
        /// </summary>
        public string SDCardID
        {
            get { return _barcode; }
            set { _barcode = value; }
        }

        public string FirmwareVer
        {
            get { return _firmVer; }
            set { _firmVer = value; }
        }

        public string FirmwareDate
        {
            get { return _firmVerTime; }
            set { _firmVerTime = value; }
        }

        /// <summary>
        /// Kept in its own field, separate from ChargeDate. It stays DateTime.MinValue until it is
        /// assigned.
        /// </summary>
        public DateTime Date
        {
            get { return dtDate; }
            set { dtDate = value; }
        }

        /// <summary>
        ///     Имя платы беспроводной записи
        /// </summary>
        public string BoardName
        {
            get { return _boardName; }
            set { _boardName = value; }
        }

        /// <summary>
        /// Holds whatever reference is assigned, which need not be one of the BateryTypes entries.
        /// It is null until set.
        /// </summary>
        public HorizBateryType BateryInfo
        {
            get { return _bateryInfo; }
            set { _bateryInfo = value; }
        }

        public bool NoClb
        {
            get { return noClb; }
            set { noClb = value; }
        }

        /// <summary>
        /// Reads and writes the clbSuccess field, which no other member uses.
        /// </summary>
        public bool IsBadSec
        {
            get { return clbSuccess; }
            set { clbSuccess = value; }
        }

        /// <summary>
        /// Like Ausurf and Ai, this is limited to 0–65535 by its ushort type, so a caller
        /// converting a larger int must check or truncate first.
        /// </summary>
        public ushort Aubat
        {
            get { return _aubat; }
            set { _aubat = value; }
        }

        public ushort Ausurf
        {
            get { return _ausurf; }
            set { _ausurf = value; }
        }

        public ushort Ai
        {
            get { return _ai; }
            set { _ai = value; }
        }

        public int RegSN
        {
            get { return _regsn; }
            set { _regsn = value; }
        }

        public int Crg_cnt
        {
            get { return cnt; }
            set { cnt = value; }
        }

        public int IntegrI
        {
            get { return integrI; }
            set { integrI = value; }
        }

        public int ITime
        {
            get { return iTime; }
            set { iTime = value; }
        }

        public int MemPageCount
        {
            get { return iMemPageCount; }
            set { iMemPageCount = value; }
        }

        /// <summary>
        ///     Строка с версией регистратора
        /// </summary>
        public string RegVer
        {
            get { return _regVer; }
            set { _regVer = value; }
        }

        /// <summary>
        ///     Строка с версией калибровки регистратора
        /// </summary>
        public string RegVerClb
        {
            get { return _regVerClb; }
            set { _regVerClb = value; }
        }

        public int ChargeCapacity
        {
            get { return _chargeCapacity; }
            set { _chargeCapacity = value; }
        }

        public int DisChargeCapacity
        {
            get { return _disChargeCapacity; }
            set { _disChargeCapacity = value; }
        }

        public DateTime ChargeDate
        {
            get { return _chargeDate; }
            set { _chargeDate = value; }
        }
    }
}
