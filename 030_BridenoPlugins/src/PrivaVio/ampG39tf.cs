using System;
using System.IO;

namespace PrivaVio
{
    /// <summary>
    /// Result code of a BSI answer (its acknowledge byte): 0 is OK.
    /// </summary>
    public enum BsiResult : ushort
    {
        BSI_RES_OK = 0
    }

    /// <summary>
    /// State of a packet read from the bus.
    /// </summary>
    public enum DXSTATUS
    {
        OK,
        Error
    }
}

namespace PrivaVio.ampG39tf
{
    /// <summary>
    /// The answer to a command with a 16-bit value, and its status word (the acknowledge).
    /// </summary>
    public class ValueAnswer
    {
        public BsiAns Answer;
        public StatusWord Status = new StatusWord(0);
    }

    public class StatusWord
    {
        public StatusWord(ushort value)
        {
            Item2 = value;
            ByteArray = BitConverter.GetBytes(value);
        }

        public ushort Item2 { get; }
        public byte[] ByteArray { get; }
    }

    /// <summary>
    /// A packet of a read command's answer: OK when its acknowledge is 0; its data is the value read.
    /// </summary>
    public class ReadPacket
    {
        readonly byte[] data;

        public ReadPacket(BsiAns ans)
        {
            data = ans.Data ?? new byte[0];
            Result = ans.Kvit.Value == 0;
            packetType = Result ? DXSTATUS.OK : DXSTATUS.Error;
        }

        public DXSTATUS packetType { get; }
        public bool Result { get; }

        public T ParseValue<T>()
        {
            var r = new BinaryReader(new MemoryStream(data));
            object v = typeof(T) == typeof(ushort) ? (object)r.ReadUInt16()
                : typeof(T) == typeof(short) ? r.ReadInt16()
                : typeof(T) == typeof(uint) ? r.ReadUInt32()
                : typeof(T) == typeof(int) ? (object)r.ReadInt32()
                : throw new NotSupportedException(typeof(T).Name);
            return (T)v;
        }
    }
}
