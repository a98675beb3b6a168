/*
 * Turns a recorded interval into a comma-separated depth/time file: the file-name overload loads
 * the interval, the interval overload builds the record list, and the list overload writes a
 * header plus one line per record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Brideno.Dialogs.Registration
{

    public class DepthTimeRecord
    {
        long depth;
        DateTime time;

        public static void MakeLas(string intervalFile, string lasName)
        {
            var interval = new Brideno.Registration.RecordInterval(intervalFile);
            MakeLas(interval, lasName);
        }

        public static void MakeLas(Brideno.Registration.RecordInterval interval, string lasName)
        {
            var records = new List<DepthTimeRecord>();
            bool onStart = true;
            foreach (var record in interval.Records)
            {
                // The first sample is written as depth 0, one millisecond before its recorded
                // time, so 10:00:00.000 at depth 500 becomes 0 at 09:59:59.999; later samples are
                // copied unchanged.
                records.Add(new DepthTimeRecord(onStart ? 0 : record.Depth, onStart ? record.Time.AddMilliseconds(-1) : record.Time));
                onStart = false;
            }

            MakeLas(records, lasName);
        }

        public static void MakeLas(List<DepthTimeRecord> records, string lasName)
        {
            var stream = File.CreateText(lasName);
            stream.WriteLine("Depth,Time");
            foreach (var r in records)
                stream.WriteLine(r.Depth + "," + r.Time.TimeOfDay.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

            stream.Flush();
            stream.Close();
        }

        public DepthTimeRecord(long depth, DateTime time) {
            this.depth=depth;
            this.time=time;
        }

        public long Depth { get { return depth; } set { depth = value; } }

        public DateTime Time { get { return time; } set { time = value; } }

    }

}
