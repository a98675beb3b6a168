/*
 * Holds the settings and state of a drilling session, serialized through the XmlSerrializedObject
 * base, and exports the collected report frames to an Excel workbook. The constructor sets
 * defaults, CurrentDepth adds Position to StartDepth, and MToPix converts metres to points using
 * Scale. MakeExcelReport loads a template, fills well-info cells on its first sheet, writes one
 * row per report frame and a header row, then saves and can open the result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using System.Xml.Serialization;
using Brideno;
using GarteDex;


namespace Brideno.Plugins
{
  public class DrilResults : XmlSerrializedObject
  {
        public DrilResults ()
        {
            Results = new List<DrilResult> ();
            ReportFrames = new List<ReportFrame> ();
            RegInterval = 60;
            Scale = 2;
            DrilSize = 3;
            MaxNoise = 1800;
            NoiseDelay = 3;
        }

        [Browsable(false)]
        public List<ReportFrame> ReportFrames { get ; set ; }

        [Browsable (false)]
        public bool NowDriling { get ; set ; }

        [Browsable (false)]
        public decimal NowDrilingDepth { get ; set ; }

        [Browsable (false)]
        public decimal NowDrilingSize { get ; set ; }

        [Browsable(false)]
        public decimal NowDrilingPos { get ; set ; }

        [Browsable (false)]
        public List<DrilResult> Results { get ; set ; }

        [Browsable(false)]
        public decimal Position { get ; set ; }

        /// <summary>
        /// Computed on each read rather than stored; e.g. StartDepth 100 and Position 2.5 give
        /// 102.5.
        /// </summary>
        [Browsable(false)]
        public decimal CurrentDepth { get { return StartDepth+Position; } }

        [Browsable(false)]
        public decimal StartDepth { get ; set ; }

        public override string FileFilter
        {
            get
            {
                return "";
            }
        }

        public override string DefaultDir
        {
            get
            {
                return "";
            }
        }

      [GDisplayName ("Длина штанги, м")]
      [TypeConverter (typeof(NormDecimalConverter))]
      public decimal DrilSize { get ; set ; }

      [GDisplayName ("Масштаб глубины (точек на мм)")]
      [TypeConverter (typeof(NormDecimalConverter))]
      public decimal Scale { get ; set ; }

      [GDisplayName ("Интервал регистрации, с")]
      public int RegInterval { get ; set ; }


        [GDisplayName("Порог шумомера")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double MaxNoise { get; set; }

        [Browsable(false)]
        [GDisplayName ("Задержка показания шумомера, с")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal NoiseDelay { get; set; }

        /// <summary>
        /// Metres times 1000 gives millimetres, times Scale (points per mm) gives points; with the
        /// default Scale of 2, 0.5 m gives 1000. The decimal-to-int cast drops the fraction and
        /// throws OverflowException when the result does not fit in an int.
        /// </summary>
        public int MToPix(decimal m)
        {
            return (int)(m*1000*Scale);
        }

        public  override XmlSerrializedObject CreateNew()
        {
            return new DrilResults();
        }


    public override string EditorCaption
    {
      get { return ""; }
    }

        public void MakeExcelReport(string templateFile, string fileName, bool open)
        {
            GarteDex.Excel excel = new GarteDex.Excel();
            try
            {
                excel.Load(templateFile);
                // The first entry returned by GetLists names the sheet that every later SetValue
                // and SetArray call writes to.
                string index = (string)((object[])excel.GetLists())[0];

                excel.SetValue("H1", index, WellInfo.CurrentWellInfo.Mest);
                excel.SetValue("B2", index, WellInfo.CurrentWellInfo.Kust);
                excel.SetValue("H2", index, WellInfo.CurrentWellInfo.Well);
                excel.SetValue("B3", index, WellInfo.CurrentWellInfo.Fld);
                excel.SetValue("H3", index, WellInfo.CurrentWellInfo.Operator);
                int rowsOffset = 9;
                char last;
                string llast;

                for (int i = 0; i < ReportFrames.Count; i++)
                {
                    ReportFrame f = ReportFrames[i];
                    // Frame i goes to row i + 9, so the first frame lands on row 9.
                    int row = i + rowsOffset;
                    string[] vals = f.GetValues();
                    // The last column letter comes from the value count; e.g. 5 values give 'E',
                    // so the range is A9:E9 for the first frame.
                    last = (char)('A' + vals.Length - 1);
                    llast = last.ToString();
                    excel.SetArray(("A" + row.ToString()), llast + row.ToString(), index, vals);
                }

                string[] headers = ReportFrame.GetHeaders();
                last = (char)('A' + headers.Length - 1);
                llast = last.ToString();
                // Headers go to row rowsOffset - 2 = 7, two rows above the first frame row.
                excel.SetArray("A" + (rowsOffset - 2).ToString(), llast + (rowsOffset - 2).ToString(), index, headers);


                excel.SaveAs(fileName);
            }
            finally
            {
                // Runs even when loading or writing throws, in which case SaveAs is skipped and
                // the exception propagates.
                excel.Close();
            }
            // Reached only when saving succeeded, after the workbook has been closed.
            if (open)
            {
                Process proc = new Process();
                proc.StartInfo.FileName = fileName;
                proc.Start();
            }
        }

        
    }
}
