/*
 * Logs spectra to a CSV file next to each recorded interval. While recording, each frame with new
 * data and a Spec float array adds one row to an in-memory buffer: depth, the mark flag and the
 * integer channel counts. WritingInterval writes a header built from the current well info, then
 * appends those rows to fileName.csv and clears the buffer. StartRecord reads LastData, so it must
 * follow at least one RegDataReceived.
 */
using System;
using System.Linq;
using System.Text;
using Brideno.Standard;
using Brideno.Registration;
using System.IO;

namespace Brideno.Plugins
{
    public class ARC7C : BasePlugin
    {

        private RegData LastData;

        public override void RegDataReceived(RegData raw)
        {
            LastData = raw;
            raw.Counter = -1;
        }

        private bool Recording;

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (Recording && raw.HasNewData)
            {
                StringBuilder sb = new StringBuilder();

                if (data.FloatArray.ContainsKey("Spec"))
                {
                    if (CsvLines.Length == 0)
                    {
                        // The first row's depth replaces the depth taken at StartRecord.
                        StartDepth = raw.Depth_M;
                    }

                    var spc = data.FloatArray["Spec"].Select(v => (int)v);
                    // A decimal comma is turned into a dot, so the separator never splits the
                    // depth field.
                    sb.Append(raw.Depth_M.ToString("0.00").Replace(',', '.') + ",");
                    sb.Append(raw.Mark.MMPresent ? "1," : "0,");
                    sb.Append(String.Join(",", spc));

                    CsvLines.AppendLine(sb.ToString());
                }
            }
        }

        private DateTime StartTime;
        private double StartDepth;

        public override void StartRecord()
        {
            StartTime = LastData.Time;
            StartDepth = LastData.Depth_M;
            Recording = true;
            CsvLines = new StringBuilder();
            base.StartRecord();
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);

            string csvFileName = fileName + ".csv";
            // The CSV is registered with the interval before it is written.
            info.OtherFormatFiles.Add(csvFileName);
            WriteCsv(csvFileName);
        }

        private StringBuilder CsvLines = new StringBuilder();

        private void WriteCsv(string fileName)
        {

            var wi = WellInfo.CurrentWellInfo;
            // Recording stops here, so rows are collected again only after the next StartRecord.
            Recording = false;
            // The header depth keeps a decimal comma, unlike the data rows.
            string depth = StartDepth.ToString("0.00").Replace('.', ',');
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("# Площадь      : " + wi.Fld);
            sb.AppendLine("# Скважина     : " + wi.Well);
            sb.AppendLine("# Оператор     : " + wi.Operator);
            sb.AppendLine($"# Дата         : {StartTime:yyyy-MM-dd}");
            sb.AppendLine("# Время начала : " + StartTime.ToLongTimeString());
            sb.AppendLine("# Время конца  : " + DateTime.Now.ToLongTimeString());
            sb.AppendLine("# Нач. глубина : " + depth + " м");

            StringBuilder cs = new StringBuilder();
            cs.Append("Depth,MM,");
            // The header always lists 1024 channel columns, Ch0..Ch1023, whatever the length of
            // the spectrum.
            for (int i = 0; i < 1024; i++)
            {
                cs.Append(String.Format("Ch{0},", i));
            }
            sb.AppendLine(cs.ToString().TrimEnd(','));

            // The header replaces any existing file, then the buffered rows are appended.
            File.WriteAllText(fileName, sb.ToString());
            File.AppendAllText(fileName, CsvLines.ToString());

            CsvLines = new StringBuilder();
        }


    }
}
