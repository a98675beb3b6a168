/*
 * Exports recorded intervals to tab-separated text files. The parameterless Convert asks the UI
 * for interval files, and the array overload keeps a progress window open around the batch. The
 * single-file overload writes a well header and then one row per session record, holding elapsed
 * seconds, pressure and temperature.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Text;



namespace Brideno;

public class ConvertIntervaltoTXT_PT
{

    public static void Convert()
    {
        // OpenIntervals returns null when nothing is chosen, and then nothing is converted.
        var files = GlobalUI.UI.OpenIntervals(false);

        if (files != null)
        {
            Convert(files);
        }
    }

    public static void Convert(string[] files)
    {
        // Show returns whether this call opened the window, and the finally block closes it only
        // in that case. Files are converted one after another; the first exception stops the rest,
        // but the window is still closed.
        var closeProgress = Progress.Show("Обработка", false, false);
        try
        {
            foreach (var file in files)
            {
                Convert(file);
            }
        }
        finally
        {
            if (closeProgress)
                Progress.Close();
        }
    }

    public static void Convert(string file)
    {
        var intStr = new StringBuilder();
        var interval = new RecordInterval(file, false);
        // Only intervals registered by time produce output. For any other interval no text file is
        // written and the method returns without a message.
        if (interval.IntervalInfo.RegistredByTime)
        {
            var sess = interval.Session;
            var i = 1;
            // These keep the last value seen, so a record that lacks a channel repeats the
            // previous record's value, or 0 if no value has been seen yet.
            double tm = 0;
            double p = 0;
            double t = 0;

            var w = interval.IntervalInfo.Well;
            var dt = interval.IntervalInfo.StartDateTime;

            intStr.AppendLine("Номер скважины\t\t\t" + w.Well + "\t");
            intStr.AppendLine("\tПлощадь\t\t\t" + w.Fld);
            intStr.AppendLine("\tЗаказчик\t\t\t\t");
            intStr.AppendLine("\tДата испытания\t\t\t" + dt.ToShortTimeString() + " " + dt.ToLongDateString() + "\t");
            intStr.AppendLine("\tЦель исследования\t\t\t");
            intStr.AppendLine("\tОператор\t\t\t" + w.Operator + "\t");
            intStr.AppendLine("\tПримечание\t\t\t" + w.Description + "\t");

            intStr.AppendLine("\t\t\t\t\t");
            intStr.AppendLine("\t\t\t\t\t");
            intStr.AppendLine("\t\t\t\t\t");

            // The leading tab leaves the first column for the row number. The time string in each
            // data row contains its own tab, so date and time fill two columns.
            intStr.AppendLine("\tДата\tВремя\tВремя, сек\tДавление\tТемпература");
            intStr.AppendLine("\t\t\t\tат\t°С");
            intStr.AppendLine("\t\t\t\t\t");

            // MaxIndex itself is excluded and the walk advances by Step. Null records are skipped
            // and do not use up a row number.
            for (long j = sess.MinIndex; j < sess.MaxIndex; j += sess.Step)
            {
                var rec = sess.GetData(j);
                if (rec != null)
                {
                    if (rec.Chanels.ContainsKey("k_time_s"))
                    {
                        tm = Math.Round(rec.Chanels["k_time_s"], 2);
                    }
                    if (rec.CurvesData.ContainsKey("Man"))
                    {
                        p = Math.Round(rec.CurvesData["Man"], 3);
                    }
                    if (rec.CurvesData.ContainsKey("T"))
                    {
                        t = Math.Round(rec.CurvesData["T"], 3);
                    }

                    var dd = rec.Time;
                    // Built by hand as dd.MM.yyyy, a tab, then HH:mm:ss; for example 5 March 2021
                    // 09:07:03 becomes 05.03.2021, a tab, then 09:07:03.
                    var time = dd.Day.ToString("00") + "." + dd.Month.ToString("00") + "." + dd.Year + "\t" + dd.Hour.ToString("00") + ":" + dd.Minute.ToString("00") + ":" + dd.Second.ToString("00");

                    // The numbers are interpolated with the current culture, so the decimal
                    // separator follows the machine's settings.
                    intStr.AppendLine($"{i}\t{time}\t{tm}\t{p}\t{t}");
                    i += 1;
                }
            }
            // The output sits beside the input with .txt appended to the full name, so data.int
            // becomes data.int.txt, and it is written in Windows code page 1251.
            File.WriteAllText(file + ".txt", intStr.ToString(), Encoding.GetEncoding(1251));
        }

    }


}
