/*
 * Fills Oven channels from an external log whenever channels are calculated. A settings file gives
 * the log's path; the log is split on '>', and its second section supplies a comma-separated list
 * of numbers stored as channels "Oven_1", "Oven_2" and so on.
 */
using System;
using System.IO;

namespace Brideno.Plugins
{
    public class Oven : BasePlugin
    {
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // The Oven channels are written into data before the base handler runs.
            ReadChannels(data);
            base.ChannelsCalculated(data, raw);
        }

        void ReadChannels(RegistredData data)
        {
            // If the settings file is absent, logFile stays empty, File.Exists fails on it, and
            // nothing is read.
            var file = RegPaths.App + "Oven.logset";
            var logFile = "";
            if (File.Exists(file))
                using (var reader = new StreamReader(file)) { logFile = reader.ReadToEnd(); }
            string buf = null;
            try
            {
                // FileShare.ReadWrite allows reading while another process holds the log open for
                // writing; an IOException leaves buf null.
                if (File.Exists(logFile))
                    using (var fs = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (var sr = new StreamReader(fs)) { buf = sr.ReadToEnd(); }
            }
            catch (IOException)
            {}
            if (buf == null || buf.Length == 0) return;
            var logSets = buf.Split('>');
            if (logSets.Length < 2) return;
            var strDetection = logSets[1].Trim('\n', '\r');
            var marker = "'";
            var start = strDetection.IndexOf(marker);
            if (start < 0) return;
            // The value list starts one character after the quote. Example: "a' 1.5,2',b" gives
            // start 3 and end 8, so fields "1.5" and "2" become Oven_1 and Oven_2.
            start = start + marker.Length + 1;
            var end = strDetection.IndexOf("',", start);
            if (end <= start) return;
            var fld = strDetection.Substring(start, end - start).Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < fld.Length; i++)
            {
                double val;
                // A field that fails to parse is skipped, but the index still advances, so channel
                // numbers keep each field's position.
                if (double.TryParse(fld[i].Trim().NormDecimal(), out val))
                    Utils.Set(data.Chanels, "Oven_" + (i + 1), val);
            }
        }
    }
}
