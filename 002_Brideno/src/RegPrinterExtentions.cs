/*
 * Fills an RTF header template for an interval by replacing pipe-delimited placeholders with
 * values taken from the interval, the current well information and the well's reference variables.
 * The result is null when the template file for the tablet is missing.
 */
using System;
using System.Text;
using System.IO;
using Brideno.Registration;


namespace Brideno
{
    public static class RegPrinterExtentions
    {
        private static void SetRtfVarible(StringBuilder sb, string name, string data)
        {
            // Placeholders are upper-case names between pipes; the name is trimmed and upper-cased
            // first, so "well " matches |WELL|. A null value removes the placeholder.
            sb.Replace("|" + name.ToUpper().Trim() + "|", data);
        }

        public static string GetRTFHEader(this IntervalInfo info)
        {
            var plans = info.Planshet;
            var w = info.Well;


            // The template is read as Windows-1251 text.
            var enc = Encoding.GetEncoding(1251);
            var fn = RegPaths.App + "REPORT\\" + plans.RtfHeaderTemplate + ".rtf";
            if (!File.Exists(fn)) return null;
            var sb = new StringBuilder(File.ReadAllText(fn, enc));

            SetRtfVarible(sb, "ALLMM", info.GetMarksList());
            if (info.M_Marks != null)
            {
                // Without M_Marks, the |MM_COUNT| placeholder stays in the output as literal text.
                SetRtfVarible(sb, "MM_COUNT", info.M_Marks.Count.ToString());
            }
            SetRtfVarible(sb, "NABEGM", info.NabegM.ToString("0.00"));
            SetRtfVarible(sb, "RECNABEGM", info.RecNabegM.ToString("0.00"));
            SetRtfVarible(sb, "SPEEDALL", info.AvgSpeed.ToString("0"));
            string timeStr = info.StartDateTime.ToLongDateString() + " " + info.StartDateTime.ToShortTimeString() + " - " + info.EndDateTime.ToShortTimeString();
            SetRtfVarible(sb, "TIMEBEGINEND", timeStr);
            SetRtfVarible(sb, "TOOL", plans.PriborName);
            SetRtfVarible(sb, "WELL", WellInfo.CurrentWellInfo.Well);
            SetRtfVarible(sb, "OPER", WellInfo.CurrentWellInfo.Operator);
            SetRtfVarible(sb, "COMM", WellInfo.CurrentWellInfo.Description);
            SetRtfVarible(sb, "KUST", WellInfo.CurrentWellInfo.Kust);
            SetRtfVarible(sb, "MEST", WellInfo.CurrentWellInfo.Mest);
            SetRtfVarible(sb, "FIELD", WellInfo.CurrentWellInfo.Fld);
            SetRtfVarible(sb, "ZABOY", WellInfo.CurrentWellInfo.Zaboy.ToString());
            SetRtfVarible(sb, "DEPTH_UP", info.Diapason.UpM.ToString());
            // The lower depth is the range bottom plus the tablet's MaxRecordPoint. For example,
            // DownM 1500 with MaxRecordPoint 2 gives 1502.
            SetRtfVarible(sb, "DEPTH_DOWN", (info.Diapason.DownM + info.Planshet.MaxRecordPoint).ToString());


            // Reference variables are applied after the fixed fields, so a variable sharing a
            // fixed field's name finds no placeholder left to fill.
            foreach (var v in w.ReferInfo.Varibles)
            {
                SetRtfVarible(sb, v.Name.Trim(), v.Data);
            }
            if (w.ReferInfo.CustomVaribles != null)
                foreach (var v in w.ReferInfo.CustomVaribles)
                {
                    SetRtfVarible(sb, v.Name.Trim(), v.Data);
                }
            // NUL characters are stripped from the result, including any brought in by substituted
            // values.
            return sb.ToString().Replace("\0", "");
        }
    }

}
