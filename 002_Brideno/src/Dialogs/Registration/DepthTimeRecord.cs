/*
 * Holds one depth and time sample with an optional tension value, and turns lists of such samples
 * into a LAS file. The file-path overload opens a RecordInterval, hands it to the interval
 * overload and always closes it. The interval overload samples the session from the bottom of the
 * range upward into records. The list overload then builds the curve table and writes it. Records
 * built from an interval keep Tense at its default 0.
 */
using System;
using System.Collections.Generic;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
   public class DepthTimeRecord
   {
      long depth;
      DateTime time;
      double tense;

      public long Depth
      {
         get => depth;
         set => depth = value;
      }

      /// <summary>
      /// Время в GMT+0
      /// </summary>
      public DateTime Time
      {
         get => time;
         set => time = value;
      }
      public double Tense
      {
         get => tense;
         set => tense = value;
      }

      public DepthTimeRecord( long depth, DateTime time )
      {
         this.depth = depth;
         this.time = time;
      }

      public static void MakeLas( string intervalFile, string lasName )
      {
         RecordInterval interval = new RecordInterval( intervalFile, false );
         try
         {
            MakeLas( interval, lasName );
         }
         finally
         {
            if ( interval != null )
               interval.Close();
         }
      }

      public static void MakeLas( RecordInterval interval, string lasName )
      {
         IntervalInfo info = interval.IntervalInfo;
         long depth = info.Diapason.Down;
         List<DepthTimeRecord> records = new List<DepthTimeRecord>();
         // The comparison is strict, so the Up bound itself is never sampled: with Down=1000,
         // Up=900 and Step=50, depths 1000 and 950 are read and 900 is not.
         while ( depth > info.Diapason.Up )
         {
            OneStepRecord os = interval.Session.GetData( depth );
            // Depths for which the session returns no data are skipped, so the list can have gaps
            // and can end up empty, in which case no file is written.
            if ( os != null )
               records.Add( new DepthTimeRecord( depth, os.Time ) );
            depth -= info.Step;
         }
         if ( records.Count > 0 )
            MakeLas( records, lasName );
      }
      public static void MakeLas( List<DepthTimeRecord> records, string lasName )
      {
         if ( records.Count == 0 )
            return;

         Progress.SetCaption( "Создание файла *.las" );
         LASReader l = new LASReader();
         l.LasWriteCodePage = 1251;
         l.AddStandardInfo();
         // Start and end times come from the first and last list elements, so the list is expected
         // in time order.
         l.ApplyStartEndTime( records[ 0 ].Time, records[ records.Count - 1 ].Time );

         l.LasParams.CurvesInfo.Clear();
         l.LasParams.CurvesInfo.Add( new LasInfo( "DEPTH", "Depth", "", "cm" ) );
         l.LasParams.CurvesInfo.Add( new LasInfo( "TIME", "", "", "чч:мм:сс.мсмсмсмс" ) );
         l.LasParams.CurvesInfo.Add( new LasInfo( "DEPT", "m", "", "Depth" ) );
         l.LasParams.CurvesInfo.Add( new LasInfo( "SECCS", "s", "", "s" ) );
         l.LasParams.CurvesInfo.Add( new LasInfo( "TENSE", "kg", "", "Н" ) );

         int curNum = 0;

         DateTime startTime = records[ 0 ].Time;
         foreach ( DepthTimeRecord rec in records )
         {
            float[] vals = new float[ l.LasParams.CurvesInfo.Count ];
            // The first column is the row index divided by 100, not the recorded depth: row 250
            // gets 2.5.
            vals[ 0 ] = curNum / 100.0f;

            // Milliseconds are cut to hundredths, so 456 ms becomes 45.
            int sss06 = rec.Time.Millisecond / 10;
            // The time is packed into one number of the form HHmmss.cc: 14:05:09.456 gives
            // "140509.45". The text goes through NormalizeDecimal before Convert.ToSingle parses
            // it.
            string fff = rec.Time.Hour.ToString( "00" ) +
               rec.Time.Minute.ToString( "00" ) +
               rec.Time.Second.ToString( "00" ) + "." + sss06.ToString( "00" );      // секунда
            vals[ 1 ] = Convert.ToSingle( fff.NormalizeDecimal() );
            vals[ 2 ] = rec.Depth / 100.0f;
            // Seconds are counted from the first record, so the first row is 0.
            vals[ 3 ] = ( float ) ( rec.Time - startTime ).TotalSeconds;
            vals[ 4 ] = ( float ) rec.Tense;
            l.DataArray.Add( vals );
            curNum++;
         }

         // STOP is taken from the last row's first column, which is (count - 1) / 100.
         l.LasParams.WellInfo.ChangeVal( "STOP", l.DataArray[ l.DataArray.Count - 1 ][ 0 ].ToString() );

         l.WriteLAS( lasName, Progress.GetProgressReporter() );
      }
   }
}
