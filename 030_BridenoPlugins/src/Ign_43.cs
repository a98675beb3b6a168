/*
 * Decodes frames of 42 ushort words from a RegData record, taken at the offsets 0 and 42 that
 * Offsets reports. AddFrame passes a frame to the base class only when its CRC-16 comes out zero.
 * GetSpecs unpacks two 54-channel spectra from bit-packed words, and GetFonData and GetDataTime
 * read fixed words that follow them. Between StartRegistring and StopRegistring a form hosting an
 * IGN43Comp control is shown, and each GetSpecs call feeds the raw spectra to it. The last
 * non-null result is kept in CompResult, and ChannelsCalculated copies it into named channels.
 */
using Brideno;
using IGN43Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public partial class Ign_43 : IgnBase
  {
    /// <summary>
    /// Null until StartRegistring runs; while null, GetSpecs returns the spectra without calling
    /// the calculator.
    /// </summary>
    protected IGN43Comp IGN43Comp;
    private Form Frm;
    /// <summary>
    /// Replaced only by non-null results, so a failed calculation leaves the previous values in
    /// place.
    /// </summary>
    protected IGN43OutData CompResult;
    private Ign_43.IgnTime theTime;
    /// <summary>
    /// Static, so one instance serves every Ign_43 object.
    /// </summary>
    private static Crc16Ccitt Crc16 = new Crc16Ccitt(InitialCrcValue.NonZero1);

    public override void ChannelsCalculated(RegistredData data, RegData raw)
    {
      base.ChannelsCalculated(data, raw);
      IGN43OutData compResult = this.CompResult;
      if (compResult == null)
        return;
      Utils.Set(data.Chanels, "Ig_Ign_fon", compResult.TAU1);
      Utils.Set(data.Chanels, "Ignigen_Chas_Vperyod", compResult.TAU2);
      Utils.Set(data.Chanels, "Ignigen_Davlen_Vperyod", compResult.AM1);
      Utils.Set(data.Chanels, "Ignigen_Minut_Vperydod", compResult.AM2);
      // Only the first element of each zone array is written; a null or empty array leaves that
      // channel unchanged.
      if (compResult.BZ400 != null && compResult.BZ400.Length != 0)
        Utils.Set(data.Chanels, "Bz_400", compResult.BZ400[0]);
      if (compResult.MZ400 != null && compResult.MZ400.Length != 0)
        Utils.Set(data.Chanels, "Mz_400", compResult.MZ400[0]);
      if (compResult.BZ600 != null && compResult.BZ600.Length != 0)
        Utils.Set(data.Chanels, "Bz_600", compResult.BZ600[0]);
      if (compResult.MZ600 != null && compResult.MZ600.Length != 0)
        Utils.Set(data.Chanels, "Mz_600", compResult.MZ600[0]);
      Utils.Set(data.Chanels, "Pokazatel_400", compResult.PH400);
      Utils.Set(data.Chanels, "Pokazatel_600", compResult.PH600);
    }

    public override void StartRegistring()
    {
      base.StartRegistring();
      this.IGN43Comp = new IGN43Comp();
      this.IGN43Comp.CurrentType = default(IgnProcessingType);
      this.Frm = new Form();
      this.Frm.FormBorderStyle = FormBorderStyle.Fixed3D;
      this.Frm.Text = "ИГН-43";
      this.Frm.AutoSize = true;
      this.Frm.Controls.Add(this.IGN43Comp);
      this.Frm.Show();
    }

    public override void StopRegistring()
    {
      base.StopRegistring();
      // Guards against a stop that had no matching start.
      if (this.Frm == null)
        return;
      this.Frm.Close();
    }

    public override int[] Offsets
    {
      get
      {
        // The second offset equals FrameSize, so the two offsets point at back-to-back frames.
        return new int[2]{ 0, 42 };
      }
    }

    public override int SpecSize
    {
      get
      {
        return 54;
      }
    }

    protected override int SumStart
    {
      get
      {
        return 7;
      }
    }

    protected override int SumEnd
    {
      get
      {
        return 54;
      }
    }

    protected override IgnBase.z30z60 GetSpecs(RegData raw, int offset)
    {
      // Each range is 16 words, or 256 bits, which the three loops below use up exactly: 20×5 +
      // 10×6 + 24×4 = 100 + 60 + 96.
      Ign_43.Bits z30Bits = new Ign_43.Bits(raw.DataB, offset, 16 + offset);
      Ign_43.Bits z60Bits = new Ign_43.Bits(raw.DataB, 16 + offset, 32 + offset);
      int[] z30Source = new int[this.SpecSize];
      int[] z60Source = new int[this.SpecSize];
      float[] z30Spectrum = new float[this.SpecSize];
      float[] z60Spectrum = new float[this.SpecSize];
      for (int index = 0; index < 20; ++index)
      {
        int z30Value = z30Bits.GetVal(5);
        int z60Value = z60Bits.GetVal(5);
        z30Source[index] = z30Value;
        z60Source[index] = z60Value;
        z30Spectrum[index] = (float) z30Value;
        z60Spectrum[index] = (float) z60Value;
      }
      for (int index = 20; index < 30; ++index)
      {
        int z30Value = z30Bits.GetVal(6);
        int z60Value = z60Bits.GetVal(6);
        z30Source[index] = z30Value;
        z60Source[index] = z60Value;
        // The 6-bit channels are halved, so a raw 37 becomes 18.5; the 4-bit channels below are
        // quartered, so a raw 15 becomes 3.75.
        z30Spectrum[index] = (float) z30Value / 2f;
        z60Spectrum[index] = (float) z60Value / 2f;
      }
      for (int index = 30; index < 54; ++index)
      {
        int z30Value = z30Bits.GetVal(4);
        int z60Value = z60Bits.GetVal(4);
        z30Source[index] = z30Value;
        z60Source[index] = z60Value;
        z30Spectrum[index] = (float) z30Value / 4f;
        z60Spectrum[index] = (float) z60Value / 4f;
      }
      IgnBase.z30z60 z30z60 = new IgnBase.z30z60()
      {
        z30 = z30Spectrum,
        z60 = z60Spectrum,
        Z30Source = z30Source,
        Z60Source = z60Source
      };
      if (this.IGN43Comp == null)
        return z30z60;
      IgnBase.fonData fonData = this.GetFonData(raw, offset);
      IGN43InData data = new IGN43InData();
      // BZ is taken from the second (z60) range and MZ from the first (z30); ToArray hands the
      // calculator its own copies.
      data.BZ = z30z60.Z60Source.Select<int, int>(value => value).ToArray<int>();
      data.MZ = z30z60.Z30Source.Select<int, int>(value => value).ToArray<int>();
      data.F1 = fonData.f30;
      data.F2 = fonData.f60;
      data.Depth = raw.DepthCM;
      IGN43OutData ign43OutData = this.IGN43Comp.CalcIgn43(data);
      if (ign43OutData != null)
        this.CompResult = ign43OutData;
      return z30z60;
    }

    protected override IgnBase.fonData GetFonData(RegData raw, int offset)
    {
      // The background values are words 32 to 37 of the frame, right after the two 16-word
      // spectrum ranges.
      return new IgnBase.fonData()
      {
        f30 = (int) raw.DataB[32 + offset],
        f60 = (int) raw.DataB[33 + offset],
        f2000 = (int) raw.DataB[34 + offset],
        knam30 = (int) raw.DataB[35 + offset],
        knam60 = (int) raw.DataB[36 + offset],
        knam2000 = (int) raw.DataB[37 + offset]
      };
    }

    protected override string GetDataTime(RegData raw, int offset)
    {
      // Bits 8 to 12 give a slot index from 0 to 31, and the low byte gives its value; for
      // example, 0x0145 gives slot 1 and byte 0x45.
      int address = (int) raw.DataB[40 + offset] >> 8 & 31;
      int timeByte = (int) raw.DataB[40 + offset] & (int) byte.MaxValue;
      this.theTime.SetData((byte) address, (byte) timeByte);
      return StringExtentions.Loc("GmtTime") + this.theTime.GetTime();
    }

    public virtual int FrameSize
    {
      get
      {
        return 42;
      }
    }

    protected override void AddFrame(RegData raw, int offset)
    {
      MemoryStream memoryStream = new MemoryStream();
      BinaryWriter bw = new BinaryWriter((Stream) memoryStream);
      for (int index = 0; index < this.FrameSize; ++index)
        bw.Write(IgnBase.Swap(raw.DataB[index + offset]));
      // A frame that fails the check clears HasNewData and skips base.AddFrame.
      if ((int) Ign_43.Crc16.ComputeChecksum(memoryStream.ToArray()) != 0)
        raw.HasNewData = false;
      else
        base.AddFrame(raw, offset);
    }

    public class IgnTime
    {
      private byte[] Times;

      public void SetData(byte adr, byte d)
      {
        // Slot indexes from 24 to 31 can come from the 5-bit field but are dropped here.
        if ((int) adr < this.Times.Length)
          this.Times[(int) adr] = d;
        else
          return;
      }

      public string GetTime()
      {
        // Each byte is read as two decimal digits, high nibble first, so 0x45 gives 45.
        int first = ((int) this.Times[0] & 15) + ((int) this.Times[0] >> 4 & 15) * 10;
        int second = ((int) this.Times[1] & 15) + ((int) this.Times[1] >> 4 & 15) * 10;
        // Slot 1 is printed before slot 0, so Times[0] = 0x45 and Times[1] = 0x12 give " 12:45".
        return string.Concat(" ", second.ToString("00"), ":", first.ToString("00"));
      }

      public IgnTime()
      {
        this.Times = new byte[24];
      }
    }

    public partial class Bits
    {
      private Queue<byte> Q;

      /// <summary>
      /// Bit stream of the words from start up to end, each word from its highest bit down.
      /// </summary>
      public Bits(ushort[] data, int start, int end)
      {
        this.Q = new Queue<byte>();
        for (int index = start; index < end; ++index)
        {
          // Bits are queued from the highest bit down, so values that GetVal reads can span word
          // boundaries.
          for (int bit = 15; bit >= 0; --bit)
            this.Q.Enqueue((byte) ((data[index] >> bit) & 1));
        }
      }

      public int GetVal(int bitCount)
      {
        int value = 0;
        for (int index = 0; index < bitCount; ++index)
        {
          byte bit = this.Q.Dequeue();
          // Bits are read most significant first, so the bits 1, 0, 1 with bitCount 3 give 4 + 0 +
          // 1 = 5; Dequeue throws once the queue is empty.
          value += (int) bit * (int) Math.Pow(2.0, (double) (bitCount - index - 1));
        }
        return value;
      }
    }
  }
}
