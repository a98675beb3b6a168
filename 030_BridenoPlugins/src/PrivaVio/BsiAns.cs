using System;
using System.IO;

namespace PrivaVio
{
    public class BsiAns
    {
        #region Поля класса
        private byte toolAdr;
        private byte bsiAdr;
        private Kvit kvit;
        private UInt16 dataSize;
        private byte[] data;
        private byte sum;
        #endregion
        #region Свойства
        //Адрес инструмента
        public byte ToolAdr
        {
            get
            {
                return toolAdr;
            }
            set
            {
                toolAdr = value;
            }
        }
        //Адрес БСИ
        public byte BsiAdr
        {
            get { return bsiAdr; }
            set { bsiAdr = value; }
        }
        //Квитанция
        public Kvit Kvit
        {
            get
            {
                return kvit;
            }
            set
            {
                kvit = value;
            }
        }
        //Размер блока данных
        public UInt16 DataSize
        {
            get
            {
                return dataSize;
            }
            set
            {
                dataSize = value;
            }
        }
        //Блок данных
        public byte[] Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }
        //Контрольная сумма
        public byte Sum
        {
            get
            {
                return sum;
            }
            set
            {
                sum = value;
            }
        }
        #endregion
        #region Методы
        // Read From Stream
        public void Read(Stream s)
        {
            // The reader is left undisposed, so the caller's stream stays open and positioned
            // after this reply.
            BinaryReader br = new BinaryReader(s);
            ToolAdr = br.ReadByte();
            BsiAdr = br.ReadByte();
            Kvit = new Kvit(br.ReadByte());
            // BinaryReader reads the length little-endian, the same order BSIRequest writes it in.
            DataSize = br.ReadUInt16();
            // ReadBytes returns a shorter array if the stream ends first, so Data.Length can be
            // less than DataSize.
            Data = br.ReadBytes(DataSize);
            // The checksum is stored as received and is not compared with CalcSum here.
            Sum = br.ReadByte();
            //Завершающий байт
            br.ReadByte();
        }
        #endregion
            /// <summary>
        /// Result of the request (the acknowledge byte); a caller may clear it after handling an error.
        /// </summary>
        BsiResult? result;
        public BsiResult Result
        {
            get { return result ?? (BsiResult)(Kvit == null ? 0 : Kvit.Value); }
            set { result = value; }
        }

        /// <summary>
        /// The answer's payload (the value or block that was asked for).
        /// </summary>
        public byte[] ExtraData => Data;

        /// <summary>
        /// The tool has more of the answer to send (SEND_NEXT).
        /// </summary>
        public bool Receiving => Kvit != null && Kvit.ToBeContinue;
}
}
