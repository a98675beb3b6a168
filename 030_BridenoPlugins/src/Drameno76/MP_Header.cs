using System;
using System.Runtime.CompilerServices;
using System.IO;

namespace Brideno.Plugins.Drameno76
{

   public class MP_Header
  {
   [MethodImpl(MethodImplOptions.NoInlining)] internal static ushort ReadUInt16(object a)
   {
    return ((BinaryReader)a).ReadUInt16();
   }

   [MethodImpl(MethodImplOptions.NoInlining)] internal static byte ReadByte(object a)
   {
    return ((BinaryReader)a).ReadByte();
   }

   /// <summary>
   /// The header occupies twelve bytes at the start of each packet.
   /// </summary>
   public const int Size = 12;
   public ushort Length;
   public byte Address;
   public byte Type;
   /// <summary>
   /// The status is kept as a typed value rather than a raw byte.
   /// </summary>
   public MP_Header_STAT Stat;
   public byte PollPeriod;
   public ushort PacketSize;
   /// <summary>
   /// PartsNum and PartCurr together give this part's place in a multi-part packet.
   /// </summary>
   public byte PartsNum;
   public byte PartCurr;
   public byte CmdReply;
   public byte Reserved;
  }

  /// <summary>
  /// Status of a module packet: module data, or a part of the flash memory dump.
  /// </summary>
  public enum MP_Header_STAT : byte
  {
   VALID,
   FLASH
  }
}
