/*
 * Decodes raw registrator byte buffers into arrays of 16-bit words, with one class per channel
 * encoding. Each entry declares a fixed byte size per instance and a word count per instance.
 * ReadData checks that the buffer holds exactly Count instances, cuts it into equal slices and
 * concatenates what ProcessDataOneCh returns for each slice. AcousticBase places a zero-shift
 * subtraction after its subclasses' bit unpacking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Brideno.Registrators.Horiz
{
  public abstract class HorizChannelEntry : IHasName
  {
    [DisplayName("Размер входных данных (байт)")]
    public abstract int ChSizeBytes { get; }

    [DisplayName("Количество выходных слов на канал")]
    public abstract int ResultWordCountPerCh { get; }

    protected abstract ushort[] ProcessDataOneCh(byte[] buf);


    [DisplayName("Точка записи, м")]
    public decimal RecPointМ { get; set; }

    [DisplayName("Название канала")]
    public string Name { get; set; }

    [DisplayName("Количество экземпляров канала")]
    public int Count { get; set; }

    [DisplayName("Общее количество выходных слов")]
    public int TotalWordCount { get { return ResultWordCountPerCh * Count; } }

    [DisplayName("Общее количество байт")]
    public int TotalByteCount { get { return ChSizeBytes * Count; } }

    public override string ToString()
    {
      return Name + " (" + TotalByteCount + " байт)";
    }

    [DisplayName("Тип канала")]
    public string TypeName
    {
      get { return GetType().Name; }
    }

    public HorizChannelEntry()
    {
      Name = "Канал";
      Count = 1;
    }

    /// <summary>
    /// A buffer for four 3-byte instances must be exactly 12 bytes long, and here it yields eight
    /// words. Slices are read in order, so the output keeps the instance order.
    /// </summary>
    public virtual ushort[] ReadData(byte[] buf)
    {
      if (buf.Length != (ChSizeBytes * Count))
        throw new Exception("Неправильная длина буфера данных!");

      List<ushort> res = new List<ushort>();
      BinaryReader r = new BinaryReader(new MemoryStream(buf));
      byte[] b;
      for (int i = 0; i < Count; i++)
      {
        b = r.ReadBytes(ChSizeBytes);
        res.AddRange(ProcessDataOneCh(b));
      }

      return res.ToArray();
    }
  }

  public abstract class AcousticBase : HorizChannelEntry
  {

    [DisplayName("Смещение нуля")]
    public int ZeroShift { get; set; }

    protected abstract ushort[] ProcessDataOneChAc(byte[] buf);

    /// <summary>
    /// The cast wraps the subtraction modulo 65536, so a decoded 5 with ZeroShift 10 becomes 65531.
    /// </summary>
    protected override ushort[] ProcessDataOneCh(byte[] buf)
    {
      ushort[] r = ProcessDataOneChAc(buf);
      for (int i = 0; i < r.Length; i++)
        r[i] = (ushort)(r[i] - ZeroShift);
      return r;
    }
  }

  /// <summary>
  /// 12 бит на 2 измерения / 3 байта
  /// байты: 1111 1111, 1111 1111, 1111 1111
  /// биты : 1234 5678, 9ABC DEFG, HIJK LMNO
  /// </summary>
  public class Acoustic_12Bit_2in3 : AcousticBase
  {
    public override int ChSizeBytes
    {
      get { return 3; }
    }

    public override int ResultWordCountPerCh
    {
      get { return 2; }
    }

    protected override ushort[] ProcessDataOneChAc(byte[] buf)
    {
      int x1, x2;
      // The middle byte's low nibble gives the top four bits of the first value, and its high
      // nibble gives them for the second. For example, bytes 0x34, 0x21, 0x56 give 0x134 and
      // 0x256.
      x1 = (buf[0] | (((buf[1] & 0x0F)) << 8));
      x2 = (buf[2] | (((buf[1] >> 4)) << 8));
      return new ushort[] { (ushort)x1, (ushort)x2 };
    }
  }

  /// <summary>
  /// байты: 1111 1111, 1111 1111, 1111 1111
  /// биты : 1234 5678, 9ABC DEFG, HIJK LMNO
  /// </summary>
  public class SAP_10bit_2in3 : AcousticBase
  {
    public override int ChSizeBytes
    {
      get { return 3; }
    }

    public override int ResultWordCountPerCh
    {
      get { return 2; }
    }

    protected override ushort[] ProcessDataOneChAc(byte[] buf)
    {
      int x1, x2;
      // Bits 0–6 of byte 0 become bits 3–9 of the first value and bits 4–6 of byte 1 become its
      // bits 0–2. Bits 0–2 of byte 1 become bits 7–9 of the second value and the low 7 bits of
      // byte 2 fill its bits 0–6. This gives two 10-bit values.
      x1 = (buf[0] & 127) << 3 & 1016;
      x2 = (buf[1] & 127) << 7 & 896;
      x1 |= (buf[1] >> 4) & 7;
      x2 |= (buf[2] & 127);
      return new ushort[] { (ushort)x1, (ushort)x2 };
    }
  }

  public class Acoustic7Bit : AcousticBase
  {
    public override int ChSizeBytes
    {
      get { return 2; }
    }

    public override int ResultWordCountPerCh
    {
      get { return 1; }
    }

    /// <summary>
    /// Decodes straight from the whole buffer at offset i*2 instead of copying slices, using the
    /// same formula as ProcessDataOneChAc with ZeroShift subtracted.
    /// </summary>
    public override ushort[] ReadData(byte[] buf)
    {
      if (buf.Length != (ChSizeBytes * Count))
        throw new Exception("Неправильная длина буфера данных!");

      ushort[] res = new ushort[this.Count];
      for (int i = 0; i < Count; i++)
      {
        res[i] = DecodeValue(buf, i * ChSizeBytes);
      }

      return res;
    }

    protected override ushort[] ProcessDataOneChAc(byte[] b)
    {
      int x1;
      // Bits 2–5 of byte 0 go to bits 8–11, bits 0–1 of byte 0 go to bits 6–7, and bits 1–6 of
      // byte 1 go to bits 0–5, giving a 12-bit value.
      x1 = ((b[0] >> 2) & 15) * 256 + ((b[0] << 6) & 255) + ((b[1] & 126) >> 1);
      return new ushort[] { (ushort)x1 };
    }
    private ushort DecodeValue(byte[] x, int pos)
    {
      return (ushort)(((x[pos] >> 2) & 15) * 256 + ((x[pos] << 6) & 255) + ((x[pos + 1] & 126) >> 1) - ZeroShift);
    }
  }

  public class TwoBytes7BitUnSig : HorizChannelEntry
  {
    public override int ChSizeBytes
    {
      get { return 2; }
    }

    public override int ResultWordCountPerCh
    {
      get { return 1; }
    }

    protected override ushort[] ProcessDataOneCh(byte[] buf)
    {
      int x1;
      // Bits 1–6 of byte 0 go to bits 8–13, bit 0 of byte 0 goes to bit 7, and the low 7 bits of
      // byte 1 fill bits 0–6, giving a 14-bit value.
      x1 = ((buf[0] >> 1) & 63) * 256 + ((buf[0] << 7) & 255) + (buf[1] & 127);
      return new ushort[] { (ushort)x1 };
    }
  }

  public class TwoBytes7BitSig : TwoBytes7BitUnSig
  {
    protected override ushort[] ProcessDataOneCh(byte[] buf)
    {
      ushort res = base.ProcessDataOneCh(buf)[0];
      // Sign-extends the 14-bit result by copying a set bit 13 into bits 14–15, so 0x3FFF becomes
      // 0xFFFF.
      if ((res & 0x2000) == 0x2000)
        res |= 0xc000;
      return new ushort[] { res };
    }
  }

  public class TwoBytes8BitUnSig : HorizChannelEntry
  {
    public override int ChSizeBytes
    {
      get { return 2; }
    }

    public override int ResultWordCountPerCh
    {
      get { return 1; }
    }

    protected override ushort[] ProcessDataOneCh(byte[] buf)
    {
      int x1;
      // Little-endian: bytes 0x34, 0x12 give 0x1234.
      x1 = (buf[1] << 8) | buf[0];
      return new ushort[] { (ushort)x1 };
    }
  }

  public class TwoBytes8BitSig : TwoBytes8BitUnSig
  {
  }

  public class OneByte : HorizChannelEntry
  {
    public override int ChSizeBytes
    {
      get { return 1; }
    }

    public override int ResultWordCountPerCh
    {
      get { return 1; }
    }

    protected override ushort[] ProcessDataOneCh(byte[] buf)
    {
      return new ushort[] { buf[0] };
    }
  }

  /// <summary>
  /// three bytes 7 bits (1 - 7; 8, 9-15; 16-21)
  /// </summary>
  public class ThreeBytes7Bit : HorizChannelEntry
  {
    public override int ChSizeBytes
    {
      get { return 3; }
    }
    public override int ResultWordCountPerCh
    {
      get { return 1; }
    }

    protected override ushort[] ProcessDataOneCh(byte[] buf)
    {
      return new ushort[] { DecodeValue(buf) };
    }
    private ushort DecodeValue(byte[] x)
    {
      byte b = x[0];
      byte b0 = x[1];
      byte b1 = x[2];
      // Bits 0–1 of byte 0 go to bits 14–15, bits 1–6 of byte 1 go to bits 8–13, bit 0 of byte 1
      // goes to bit 7, and the low 7 bits of byte 2 fill bits 0–6, giving a full 16-bit word.
      return (ushort)(((b << 6) & 192) * 256 + ((b0 >> 1) & 0x003f) * 256 + ((b0 << 7) & 255) + (b1 & 127));
    }
  }
}
