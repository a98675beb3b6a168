using System;
using System.Runtime.CompilerServices;
using System.IO;

namespace Brideno.Plugins.Drameno76
{

  
  public class ModPacket
  {
   private byte[] arr;
   
    public byte[] Arr
   {
    [MethodImpl(MethodImplOptions.NoInlining)] get
    {
     return arr;
    }

    [MethodImpl(MethodImplOptions.NoInlining)] set
    {
     arr = value;
    }
   }
   private bool crcOk;

   
    public bool CRC_OK
   {
    [MethodImpl(MethodImplOptions.NoInlining)] get
    {
     return crcOk;
    }

    // The setter is private, so the checksum result can only be recorded from inside this class.
    [MethodImpl(MethodImplOptions.NoInlining)] private set
    {
     crcOk = value;
    }
   }
   private MP_Header header;

   
    public MP_Header Header
   {
    [MethodImpl(MethodImplOptions.NoInlining)] get
    {
     return header;
    }

    [MethodImpl(MethodImplOptions.NoInlining)] set
    {
     header = value;
    }
   }
   private byte[] data;

   
    public byte[] Data
   {
    [MethodImpl(MethodImplOptions.NoInlining)] get
    {
     return data;
    }

    [MethodImpl(MethodImplOptions.NoInlining)] set
    {
     data = value;
    }
   }
   private uint time;

   
    public uint Time
   {
    [MethodImpl(MethodImplOptions.NoInlining)] get
    {
     return time;
    }

    [MethodImpl(MethodImplOptions.NoInlining)] set
    {
     time = value;
    }
   }

   /// <summary>
   /// Reads one module packet from the reader's position: the 12-byte header, the 4-byte time,
   /// the data and a trailing CRC16; Length is the whole packet length in bytes, so the data
   /// holds Length - 18 bytes. The CRC covers every byte before it.
   /// </summary>
   [MethodImpl(MethodImplOptions.NoInlining)] public ModPacket(BinaryReader br)
   {
    object stream = GetBaseStream(br);
    long start = GetPosition(stream);
    Header = new MP_Header
    {
     Length = MP_Header.ReadUInt16(br),
     Address = MP_Header.ReadByte(br),
     Type = MP_Header.ReadByte(br),
     Stat = (MP_Header_STAT)MP_Header.ReadByte(br),
     PollPeriod = MP_Header.ReadByte(br),
     PacketSize = MP_Header.ReadUInt16(br),
     PartsNum = MP_Header.ReadByte(br),
     PartCurr = MP_Header.ReadByte(br),
     CmdReply = MP_Header.ReadByte(br),
     Reserved = MP_Header.ReadByte(br)
    };
    Time = br.ReadUInt32();
    Data = (byte[])ReadBytes(br, Header.Length - MP_Header.Size - 6);
    ushort crc = br.ReadUInt16();
    long end = GetPosition(stream);
    SetPosition(stream, start);
    Arr = (byte[])ReadBytes(br, (int)(end - start));
    CRC_OK = ComputeCrc16(Arr, Arr.Length - 2) == crc;
   }

   /// <summary>
   /// These helpers take untyped arguments and cast them, so passing any other type throws
   /// InvalidCastException.
   /// </summary>
   [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetBaseStream(object a)
   {
    return ((BinaryReader)a).BaseStream;
   }

      [MethodImpl(MethodImplOptions.NoInlining)] internal static object ReadBytes(object a, int b)
   {
    return ((BinaryReader)a).ReadBytes(b);
   }

    [MethodImpl(MethodImplOptions.NoInlining)] internal static long GetPosition(object a)
   {
    return ((Stream)a).Position;
   }

      [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetPosition(object a, long b)
   {
    ((Stream)a).Position = b;
   }

      /// <summary>
      /// Computes the checksum over the first nbytes of the array only, not its whole length.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)] internal static ushort ComputeCrc16(object a, int nbytes)
   {
    return DramenoM76CRC.crc16((byte[])a, (int)nbytes);
   }

   [MethodImpl(MethodImplOptions.NoInlining)] public override string ToString()
   {
    // Without a header there is nothing to summarise, so this falls back to the default type-name
    // text.
    if (this.Header == null)
    {
     return base.ToString();
    }
    // The format string is fetched at runtime; it must accept the six arguments below, in this
    // order.
    string format = (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(162748);
    object[] args = new object[6]
    {
     Header.Address,
     Header.Type,
     Header.Stat,
     Header.PartsNum,
     Header.PartCurr,
     CRC_OK
    };
    // PollPeriod, PacketSize and the payload are not part of the summary.
    return string.Format(format, args);
   }
  }
}
