using System;
using System.IO;

namespace PrivaVio
{
    /// <summary>
    /// Ответ БУП
    /// </summary>
    public class BUPAns
    {
        /// <summary>
        /// BUP Station number
        /// </summary>
        private byte m_ToolAdr;

        /// <summary>
        /// BSI internal number
        /// </summary>
        private byte m_BsiAdr;

        /// <summary>
        /// Kvit
        /// </summary>
        private Kvit m_Kvit;

        /// <summary>
        /// Sizeof flags + data.
        /// </summary>
        private ushort m_DataSize;

        /// <summary>
        /// Flags
        /// </summary>
        private Flag1State m_Flag1;
        /// <summary>
        /// Работа БУП
        /// </summary>
        private Flag2State m_Flag2;
        /// <summary>
        /// флаги тревог, работа телеметрии
        /// </summary>
        private Flag3State m_Flag3;

        /// <summary>
        /// Данные.
        /// </summary>
        private byte[] m_Data;

        /// <summary>
        /// Контрольная сумма
        /// </summary>
        private byte m_Sum;

        /// <summary>
        /// Подсчитанная контрольная сумма
        /// </summary>
        private byte m_CalculatedSum;

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="s"></param>
        public void Read(Stream s)
        {
            // Reads one reply in wire order: two address bytes, the acknowledgement byte, a
            // two-byte little-endian size, three flag bytes, the data, the checksum and one
            // trailing byte. The stream must hold the whole reply, or BinaryReader throws
            // EndOfStreamException.
            var br = new BinaryReader(s);
            ToolAdr = br.ReadByte();
            BsiAdr = br.ReadByte();
            Kvit = new Kvit(br.ReadByte());
            // DataSize counts the three flag bytes plus the data, so a size of 10 leaves 7 data
            // bytes.
            DataSize = br.ReadUInt16();
            Flag1 = new Flag1State(br.ReadByte());
            Flag2 = new Flag2State(br.ReadByte());
            Flag3 = new Flag3State(br.ReadByte());
            // A DataSize below 3 gives a negative count, and ReadBytes then throws. A short stream
            // returns fewer bytes than asked, and that shortfall shows up as a checksum mismatch
            // or a failed read further on.
            Data = br.ReadBytes(DataSize - 3);
            // The sum is computed from the decoded fields before the received sum byte is read.
            // The stream position and the re-encoded bytes must match what was received.
            CalculatedSum = CalcSum();
            Sum = br.ReadByte();
            // This trailing byte is consumed only to keep the stream aligned. It is not checked.
            br.ReadByte();
        }
        /// <summary>
        /// Re-encodes the header, flags and data in the same order and widths as Read, so the
        /// checksum covers exactly the bytes that came before the sum byte. Changing the field
        /// order or a type here changes every computed sum.
        /// </summary>
        private byte CalcSum()
        {
            var s = new MemoryStream();
            var bw = new BinaryWriter(s);
            bw.Write(ToolAdr);
            bw.Write(BsiAdr);
            bw.Write(Kvit.Value);
            // Written as ushort, so both size bytes count toward the sum, little-endian as read.
            bw.Write(DataSize);
            bw.Write(Flag1.Value);
            bw.Write(Flag2.Value);
            bw.Write(Flag3.Value);
            bw.Write(Data);
            return BSIRequest.CalcSum(s.ToArray());
        }
        /// <summary>
        /// BUP Station number
        /// </summary>
        public byte ToolAdr
        {
            get
            {
                return this.m_ToolAdr;
            }
            set
            {
                this.m_ToolAdr = value;
            }
        }
        /// <summary>
        /// BSI internal number
        /// </summary>
        public byte BsiAdr
        {
            get
            {
                return this.m_BsiAdr;
            }
            set
            {
                this.m_BsiAdr = value;
            }
        }
        /// <summary>
        /// Kvit
        /// </summary>
        public Kvit Kvit
        {
            get
            {
                return this.m_Kvit;
            }
            set
            {
                this.m_Kvit = value;
            }
        }

        /// <summary>
        /// Sizeof flags + data.
        /// </summary>
        public ushort DataSize
        {
            get
            {
                return this.m_DataSize;
            }
            set
            {
                this.m_DataSize = value;
            }
        }
        /// <summary>
        /// Flags
        /// </summary>
        public Flag1State Flag1
        {
            get
            {
                return this.m_Flag1;
            }
            set
            {
                this.m_Flag1 = value;
            }
        }
        /// <summary>
        /// Работа БУП
        /// </summary>
        public Flag2State Flag2
        {
            get
            {
                return this.m_Flag2;
            }
            set
            {
                this.m_Flag2 = value;
            }
        }
        /// <summary>
        /// флаги тревог, работа телеметрии
        /// </summary>
        public Flag3State Flag3
        {
            get
            {
                return this.m_Flag3;
            }
            set
            {
                this.m_Flag3 = value;
            }
        }

        /// <summary>
        /// Данные.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return this.m_Data;
            }
            set
            {
                this.m_Data = value;
            }
        }
        /// <summary>
        /// Контрольная сумма
        /// </summary>
        public byte Sum
        {
            get
            {
                return this.m_Sum;
            }
            set
            {
                this.m_Sum = value;
            }
        }

        /// <summary>
        /// Подсчитанная контрольная сумма
        /// </summary>
        public byte CalculatedSum
        {
            get
            {
                return this.m_CalculatedSum;
            }
            set
            {
                this.m_CalculatedSum = value;
            }
        }
        /// <summary>
        /// Контрольная сумма сошлась
        /// </summary>
        public bool SumOK
        {
            // Only meaningful after Read. On a fresh object both sums are zero, so this reports
            // true.
            get
            {
                return CalculatedSum == Sum;
            }
        }
    
        public BUPAns()
        {
        }

        /// <summary>
        /// A BUP answer carried as the data of another answer; extra: a following part of its data.
        /// </summary>
        public BUPAns(byte[] data)
        {
            Read(new MemoryStream(data));
        }

        public BUPAns(byte[] data, byte[] extra)
            : this(data)
        {
            Data = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Data, extra));
        }

        /// <summary>
        /// The tool took the command (acknowledge 0).
        /// </summary>
        public bool Accepted => Kvit != null && Kvit.Value == 0;
}
}
