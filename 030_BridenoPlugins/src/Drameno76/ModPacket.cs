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
     (object)Header.Address,
     (object)Header.Type,
     (object)Header.Stat,
     (object)Header.PartsNum,
     (object)Header.PartCurr,
     (object)CRC_OK
    };
    // PollPeriod, PacketSize and the payload are not part of the summary.
    return string.Format(format, args);
   }
  }
}
