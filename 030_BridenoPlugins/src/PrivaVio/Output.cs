using System;
using System.IO;
using System.Linq;


using Brideno;
using Brideno.Plugins;

namespace PrivaVio
{
    /// <summary>
    /// The tool panel's output, as ReadMemoryParameters takes it (the panel writes through its AddOutput).
    /// </summary>
    public class Output
    {
    }

    /// <summary>
    /// Result of a memory block read, with flags from its checksum check. NotFF is false until it
    /// is set.
    /// </summary>
    public class ReadBlockResult
    {
        byte[] _Data;
        bool _SumOK;
        bool _NotFF = false;

        public ReadBlockResult()
        {
        }

        /// <summary>
        /// A block as the block read gives it: its number (first word) and its data.
        /// </summary>
        public ReadBlockResult(byte[] block)
        {
            block = block ?? new byte[0];
            BlockNumber = block.Length >= 2 ? BitConverter.ToUInt16(block, 0) : 0;
            BlockData = block.Length >= 2 ? System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(block, 2)) : new byte[0];
            Data = BlockData;
            SumOK = true;
            NotFF = System.Linq.Enumerable.Any(BlockData, b => b != 0xFF);
        }

        public int BlockNumber { get; set; }
        public byte[] BlockData { get; set; }

        public byte[] Data { get { return _Data; } set { _Data = value; } }
        public bool SumOK { get { return _SumOK; } set { _SumOK = value; } }
        public bool NotFF { get { return _NotFF; } set { _NotFF = value; } }
    }

    /// <summary>
    /// Table of recorded address ranges, three first/last pairs, followed by the last power-off
    /// time, the reason for it and a reserve.
    /// </summary>
    public class RecAdr
    {
        /// <summary>
        /// начальный адрес записи (с которого началась запись)
        /// </summary>
        uint _FirstAdr1;
        /// <summary>
        /// конечный адрес записи(до какого адреса записали)
        /// </summary>
        uint _LastAdr1;
        /// <summary>
        /// начальный адрес записи (с которого началась запись)
        /// </summary>
        uint _FirstAdr2;
        /// <summary>
        /// конечный адрес записи(до какого адреса записали)
        /// </summary>
        uint _LastAdr2;
        /// <summary>
        /// начальный адрес записи (с которого началась запись)
        /// </summary>
        uint _FirstAdr3;
        /// <summary>
        /// конечный адрес записи(до какого адреса записали)
        /// </summary>
        uint _LastAdr3;
        /// <summary>
        /// время отключения
        /// </summary>
        BUPTime _OffTime;
        /// <summary>
        /// причина последнего отключения
        /// </summary>
        byte _OffReason;
        /// <summary>
        /// резерв
        /// </summary>
        byte[] _Reserve;

        /// <summary>
        /// Reads six 32-bit addresses, then the power-off time, the reason byte and 15 reserve
        /// bytes. The time is read straight from the stream between reader calls, so the reader
        /// must not buffer ahead.
        /// </summary>
        public RecAdr(Stream s)
        {
            BinaryReader br = new BinaryReader(s);
            _FirstAdr1 = br.ReadUInt32();
            _LastAdr1 = br.ReadUInt32();
            _FirstAdr2 = br.ReadUInt32();
            _LastAdr2 = br.ReadUInt32();
            _FirstAdr3 = br.ReadUInt32();
            _LastAdr3 = br.ReadUInt32();
            _OffTime = new BUPTime(s);
            _OffReason = br.ReadByte();
            _Reserve = br.ReadBytes(15);
        }

        public RecAdr()
        {

        }


        public uint FirstAdr1 { get { return _FirstAdr1; } set { _FirstAdr1 = value; } }
        public uint LastAdr1 { get { return _LastAdr1; } set { _LastAdr1 = value; } }
        public uint FirstAdr2 { get { return _FirstAdr2; } set { _FirstAdr2 = value; } }
        public uint LastAdr2 { get { return _LastAdr2; } set { _LastAdr2 = value; } }
        public uint FirstAdr3 { get { return _FirstAdr3; } set { _FirstAdr3 = value; } }
        public uint LastAdr3 { get { return _LastAdr3; } set { _LastAdr3 = value; } }
        public BUPTime OffTime { get { return _OffTime; } set { _OffTime = value; } }
        public byte OffReason { get { return _OffReason; } set { _OffReason = value; } }
        public byte[] Reserve { get { return _Reserve; } set { _Reserve = value; } }
    }


    /// <summary>
    /// Recording settings that can be read from the device and written back. Read and ToArr must
    /// keep the same field order: start, end, clock-set time, then step whole, step fraction and
    /// mode bytes.
    /// </summary>
    public class REG_PARAMETER_ANS
    {
        DateTime _StartTime;
        DateTime? _EndTime;
        DateTime _ClockSetTime;
        byte _StepInt;
        byte _StepFract;
        byte _Mode;

        public REG_PARAMETER_ANS()
        {
        }

        public REG_PARAMETER_ANS(byte[] data)
        {
            Read(new MemoryStream(data));
        }

        /// <summary>
        /// The registration type (its mode byte) and the number of events the tool has registered.
        /// </summary>
        public byte RegTypeByte => _Mode;
        public int EventCount { get; set; }

        public override string ToString()
        {
            return String.Format("Время начала:{0}, Шаг:{1} мин, Режим:{2}, Время перевода часов:{3}", _StartTime, Step, _Mode, _ClockSetTime);
        }

        /// <summary>
        /// Reads in the same order ToArr writes, so a read block can be changed and sent back
        /// unchanged in layout.
        /// </summary>
        public void Read(Stream s)
        {
            BinaryReader br = new BinaryReader(s);
            BUPTime st = new BUPTime();
            st.Read(s);
            _StartTime = st.Time;

            BUPTime et = new BUPTime();
            et.Read(s);
            _EndTime = et.Time;

            BUPTime ct = new BUPTime();
            ct.Read(s);
            _ClockSetTime = ct.Time;

            _StepInt = br.ReadByte();
            _StepFract = br.ReadByte();
            _Mode = br.ReadByte();
        }

        /// <summary>
        /// The output layout matches Read. The end time goes through the nullable overload so that
        /// an empty end time can still be written.
        /// </summary>
        public byte[] ToArr()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(BUPTime.ToArr(_StartTime));
            bw.Write(BUPTime.ToArr(_EndTime));
            bw.Write(BUPTime.ToArr(_ClockSetTime));
            bw.Write(_StepInt);
            bw.Write(_StepFract);
            bw.Write(_Mode);
            return ms.ToArray();
        }

        public DateTime StartTime { get { return _StartTime; } set { _StartTime = value; } }
        public DateTime? EndTime { get { return _EndTime; } set { _EndTime = value; } }
        public DateTime ClockSetTime { get { return _ClockSetTime; } set { _ClockSetTime = value; } }


        public byte StepInt { get { return _StepInt; } set { _StepInt = value; } }
        public byte StepFract { get { return _StepFract; } set { _StepFract = value; } }

        public byte Mode { get { return _Mode; } set { _Mode = value; } }


        /// <summary>
        /// Step is StepInt whole minutes plus StepFract 256ths of a minute. For example, StepInt 1
        /// and StepFract 128 give 1.5 minutes. The setter truncates the value and keeps only the
        /// low byte of each part, so steps of 256 minutes or more wrap.
        /// </summary>
        public decimal Step { get { return StepInt + ((decimal)StepFract) / 256; } set { StepInt = (byte)value; StepFract = (byte)((value - StepInt) * 256); } }


    }

}
