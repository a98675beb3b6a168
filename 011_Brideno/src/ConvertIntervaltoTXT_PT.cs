/*
 * Converts recorded interval files into text files saved next to them. The parameterless Convert
 * repeatedly shows a multi-select open dialog and passes each batch of chosen files to the array
 * overload. That overload runs the single-file conversion for each file while a progress display
 * is shown. A single-file conversion writes header lines from the well info and start time. When a
 * session exists and the interval was registered by time, it also writes one formatted row per
 * session step before saving the text.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Brideno.Registration;

 namespace Brideno
{
    public class ConvertIntervaltoTXT_PT
    {
        private static string GetString(int id)
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(id);
        }

        public static void Convert()
        {
            Dialogs.Registration.OpenIntervalDlg openfd = new Dialogs.Registration.OpenIntervalDlg();
            openfd.MultiSelect = true;
            // The dialog reopens after each batch, so several batches can be converted; the loop
            // ends when the dialog returns anything but OK.
            while(openfd.ShowDialog()==DialogResult.OK)
            {
                string[] fnames = openfd.SelectedFiles;
                // A null selection leaves the whole method, not just this pass.
                if (fnames == null)
                    return;
                Convert(fnames);
            }
        }
        public static void Convert(string[] files)
        {
            bool first=false;
            try
            {
                // The finally block closes progress only when Show returned true; if Show throws,
                // first stays false and nothing is closed.
                first = Progress.Show(GetString(42510), false);
                foreach (string file in files)
                {
                    // An exception in one file skips the remaining files, but the finally block
                    // still runs.
                    Convert(file);
                }
            }
            finally
            {
                if(first)
                {
                    Progress.Close();
                }
            }
        }
        public static void Convert(string file)
        {
            RecordInterval RI=new RecordInterval(file,false);
            StringBuilder sb=new StringBuilder();

            int row=1;
            double speed=0;
            double depth=0;
            double time = 0;
            WellInfo WI=(WellInfo)RI.IntervalInfo.Well;
            DateTime TM=RI.IntervalInfo.StartDateTime;
            sb.AppendLine(GetString(42718) + WI.Well + GetString(42570));
            sb.AppendLine(GetString(42746) + WI.Operator + GetString(42570));
            sb.AppendLine(GetString(42532) + WI.Description + GetString(42570));
            sb.AppendLine(GetString(42576) + WI.Fld );
            sb.AppendLine(GetString(42632) + TM.ToShortTimeString() + GetString(1842) + TM.ToLongDateString() + GetString(42570));
            sb.AppendLine(GetString(42672));
            // Without a session, or when not registered by time, the output holds only the header
            // lines.
            if(RI.Session!=null && RI.IntervalInfo.RegistredByTime==true)
            {
            sb.AppendLine(GetString(42778));
            RecSession RS = (RecSession)RI.Session;
            long index = RS.MinIndex;
            sb.AppendLine(GetString(42792));
            sb.AppendLine(GetString(42882));
            OneStepRecord or;
            // MaxIndex itself is excluded; with MinIndex 0, MaxIndex 10 and Step 2, indices 0, 2,
            // 4, 6 and 8 give rows 1 to 5.
            while (index < RS.MaxIndex)
            {

                or = RS.GetData(index);

                // The values are reset every step, so a record missing a key writes 0 instead of
                // the previous record's value.
                speed = 0.0;
                depth = 0.0;
                time = 0.0;
                if (or.Chanels.ContainsKey(GetString(728)))
                {
                    // Depth is rounded to two decimals, so 12.3456 becomes 12.35; speed and time
                    // keep three.
                    depth = Math.Round(or.Chanels[GetString(728)], 2);                                                
                }
                if (or.CurvesData.ContainsKey(GetString(42904)))
                {
                    speed = Math.Round(or.CurvesData[GetString(42904)], 3);
                }
                if (or.CurvesData.ContainsKey(GetString(12546)))
                {
                    time = Math.Round(or.CurvesData[GetString(12546)], 3);
                }
                DateTime DT = or.Time;
                string strTime = string.Format(GetString(42964), DT.Day.ToString(GetString(9128)), DT.Month.ToString(GetString(9128)), DT.Year, DT.Hour.ToString(GetString(9128)), DT.Minute.ToString(GetString(9128)), DT.Second.ToString(GetString(9128)));
                sb.AppendLine(string.Format(GetString(42914),
                row,
                strTime,
                                depth,
                                speed,
                                time));
                row++;
                index += RS.Step;
            }
            sb.AppendLine(GetString(42602));
            }
            // The output path is the source path plus a suffix, and the text is written in code
            // page 1251, replacing any existing file.
            File.WriteAllText(file+GetString(30488), sb.ToString(), Encoding.GetEncoding(1251));
        }
    }
}
