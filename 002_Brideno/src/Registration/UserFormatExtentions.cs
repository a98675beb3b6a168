/*
 * Converts registered data into binary frames laid out by a UserFormat and writes them to disk.
 * Each frame is built by walking the format's entries in order and appending every value, using
 * that entry's numeric format, to an in-memory buffer through a shared writer helper. Frames go
 * either to a live file opened with OpenCurrentFile, appended one at a time and closed with
 * CloseCurrentFile, or to a separate file filled from a depth interval of a recorded session. The
 * size helpers give the byte length an entry takes in a frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno.Registration
{
  public static class UserFormatExtentions
  {

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Int32 GetSize( this UserFormatEntry e, ValueFormat f )
    {
      // Gives the byte width of one value; any format not listed falls back to 4 bytes.
      switch ( f )
      {
        case ValueFormat.Int32:
        case ValueFormat.UInt32:
        case ValueFormat.Float:                 return 4;
        case ValueFormat.Int16:
        case ValueFormat.UInt16:                return 2;
        case ValueFormat.Double:                return 8;
      }
      return 4;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Int32 GetSize(this UserFormatEntry e, Planshet p )
    {
      // Starts from one element's width; channel and curve entries stay one value wide.
      Int32 res = e.GetSize(e.Format);
      if (e.SourseType != ValueSourseType.Curve && e.SourseType != ValueSourseType.Spectr)
        return res;
      // A spectrum is matched by trimmed, case-insensitive name, so a Double spectrum of length
      // 256 takes 256 * 8 = 2048 bytes; with no matching spectrum, one element's width is
      // returned.
      if (e.SourseType == ValueSourseType.Spectr)
        foreach (Spectr s in p.Spectrs)
          if (s.Name.Trim().ToLower() == e.SourseName.Trim().ToLower())
            return s.SpectrLength * res;

      return res;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void OpenCurrentFile( this UserFormat f, String name )
    {

      // Each name gets its own folder under the recorded-data path, created on first use.
      String path = RegPaths.RecordedDataPath + name + "\\";
      if(!Directory.Exists(path) )
        Directory.CreateDirectory(path);
      String fn = path + StringExtentions.GetDateString( true ) + "_" + f.Extantion;
      f.CurrentFile = fn;
      // FileMode.Create truncates a file that already has the same date-based name.
      f.CurrentFileStream = new FileStream(fn, FileMode.Create);
      
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CloseCurrentFile( this UserFormat f )
    {
      if (f.CurrentFileStream != null)
      {
        f.CurrentFileStream.Close();
        // Clearing the field makes a second close do nothing and makes AddFrameToCurrentFile write
        // nothing.
        f.CurrentFileStream = null;
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void AddFrameToCurrentFile( this UserFormat f, RegistredData d )
    {
      // The frame is built even when no file is open; it is then dropped.
      Byte[] data = GetUserFormatFrame(f, d);
      if (f.CurrentFileStream != null)
        if (f.CurrentFileStream.CanWrite)
          f.CurrentFileStream.Write(data, 0, data.Length);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void WriteInterval( this UserFormat f, String fileName, DepthDiapason diap, RecSession s )
    {
      // The progress window is closed in finally only if Show returned true.
      Boolean pressall = Progress.Show(Resources.WritingSession, false);

      try
      {
        using (FileStream fs = new FileStream(fileName, FileMode.Create))
        {

          // Depths run from Up up to Down, with Down excluded, in steps of the session step.
          for (Int64 i = diap.Up; i < diap.Down; i += s.Step)
          {
            // The 100L product keeps the multiplication in 64 bits; with Up 1000, Down 3000 and i
            // 1500 the value is 100 * 500 / 2000 = 25 percent.
            Progress.SetValue((Int32)((100L * (i - diap.Up)) / (diap.Down - diap.Up)));
            OneStepRecord r = s.GetData(i);
            // Depths with no record are skipped, so the file holds one frame per depth that has
            // data.
            if (r != null)
            {
              Byte[] data = GetUserFormatFrame(f, r);
              fs.Write(data, 0, data.Length);
            }
            
          }

        }
      }
      finally
      {
        if (pressall)
        {
          Progress.Close();
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void WriteValueToArray( Double value, ValueFormat form, BinaryWriter br )
    {
      // Casts to integer formats drop the fraction, so 3.9 is written as 3; a format not listed
      // writes no bytes.
      switch (form)
      {
        case ValueFormat.UInt32:
          br.Write( (UInt32)value );
          return;
        case ValueFormat.UInt16:
          br.Write( (UInt16)value );
          return;
        case ValueFormat.Int32:
          br.Write( (Int32)value );
          return;
        case ValueFormat.Int16:
          br.Write( (Int16)value );
          return;
        case ValueFormat.Float:
          br.Write( (Single)value );
          return;
        case ValueFormat.Double:
          br.Write( (Double)value );
          return;

      }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] GetUserFormatFrame( this UserFormat f, RegistredData r)
    {

      MemoryStream ms = new MemoryStream();
      BinaryWriter br = new BinaryWriter( ms );

      foreach (UserFormatEntry e in f.Entries)
      {
        // TryGetValue sets v to 0 on a miss, so an unknown channel is written as zero.
        Double v = 0;
        switch (e.SourseType)
        {
          case ValueSourseType.Channel:
            string ns1 = e.SourseName.Trim().ToLower();
            r.Chanels.TryGetValue(ns1, out v);
            WriteValueToArray(v, e.Format, br);
            break;
          case ValueSourseType.Spectr:
            // Spectrum names are looked up as written, not trimmed or lowercased; a missing
            // spectrum adds no bytes and makes the frame shorter.
            if (r.FloatArray.ContainsKey(e.SourseName))
            {
              float[] f1 = r.FloatArray[e.SourseName];

              for (int i = 0; i < f1.Length; i++)
                WriteValueToArray(f1[i], e.Format, br);
            }              
            break;
          case ValueSourseType.Curve:
            // Curve values cannot come from a registered-data frame.
            throw new InvalidOperationException(Resources.UserFormatIsNotForIntervals);
        }

      }

      return ms.ToArray();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] GetUserFormatFrame( this UserFormat f, OneStepRecord r )
    {

      MemoryStream ms = new MemoryStream();
      BinaryWriter br = new BinaryWriter(ms);

      foreach (UserFormatEntry e in f.Entries)
      {
        switch (e.SourseType)
        {
          case ValueSourseType.Channel:
            Double k = 0;
            string ns = e.SourseName.Trim().ToLower();
            r.Chanels.TryGetValue(ns, out k);
            WriteValueToArray(k, e.Format, br);
            break;
          case ValueSourseType.Spectr:
            if (r.FloatArray.ContainsKey(e.SourseName))
            {
              float[] f1 = r.FloatArray[e.SourseName];

              for (int i = 0; i < f1.Length; i++)
                WriteValueToArray(f1[i], e.Format, br);
            }
            break;
          case ValueSourseType.Curve:
            Double g = 0;
            // In EveryFrame mode curve entries are rejected; in other modes a missing curve is
            // written as zero.
            if (f.RecMode != UserDataRocordMode.EveryFrame)
            {
              string ns1 = e.SourseName.Trim().ToLower();
              r.CurvesData.TryGetValue(ns1, out g);
              WriteValueToArray(g, e.Format, br);
            } else
              throw new InvalidOperationException(Resources.UserFormatIsNotForIntervals);
            break;
        }

      }

      return ms.ToArray();
    }

  }
}
