/*
 * Saves the current recorded interval of a RegistredData to a numbered file in a per-well data
 * folder, picking the file extension from the instrument configuration name, and passes status
 * text through the NotifyProc callback. Process maps cfg.Name to a format code, 49 or 65. Each
 * format block builds the same folder path, takes a starting pass number from WpiPass.xml or from
 * a file count, and then probes upward for the first unused three-digit number. For CFG_WPI a .wpi
 * file is written first, and the code then also enters the 49 block, so a .lwpx file is written
 * too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public partial class DelayProcessor
    {
        /// <summary>
        /// Receives status strings: "Delay/"-prefixed splash text, and "!" when the timer handler
        /// runs.
        /// </summary>
        NotifyProc _NotifyProc;

        public NotifyProc NotifyProc
        {
            get { return _NotifyProc; }
            set { _NotifyProc = value; }
        }

        /// <summary>
        /// Created along with the instance; Stop sets it to null, after which further Stop calls do
        /// nothing.
        /// </summary>
        Timer _Timer1 = new Timer();
        DateTime _StartDate;
        bool _needPrint;
        Dictionary<string, double> _CasingPosByType;
        Dictionary<string, List<double>> _CasingData;

        public DelayProcessor()
        {
        }

        public void Stop()
        {
            if (_Timer1 != null)
            {
                _Timer1.Stop();
                _Timer1.Tick -= Timer_Elapsed;
                _Timer1 = null;
            }
        }

        /// <summary>
        /// Runs as a Windows Forms Tick handler, so it executes on the UI thread. It sets
        /// _needPrint, stops the timer and detaches itself so that it runs once per subscription,
        /// and only then sends "!" through NotifyProc.
        /// </summary>
        void Timer_Elapsed(object sender, EventArgs e)
        {
            _needPrint = true;
            _Timer1.Stop();
            _Timer1.Tick -= Timer_Elapsed;
            NotifyProc("!"); 
        }

        public bool ShowSplash { get; set; }

        /// <summary>
        /// Prefixes the text with "Delay/" so the receiver can tell splash messages apart from the
        /// "!" signal.
        /// </summary>
        void Splash(string text)
        {
            NotifyProc("Delay/" + text);
        }

        volatile int is_Start = 0;
        volatile int is_Finish = 0;

        int _MinutesToDelay;
        int _MinutesScores;
        public void Process(RegistredData data, PriborConfig cfg)
        {
            // Stays 0 when the configuration name matches none of the four checks, and then no
            // file is written.
            int loComDataFormat = 0;
            if (cfg.Name == CFG_WPI)
            {
                // записываем данные в файл
                string dir = EWDC_Main.Get(FEWDCOptions.Data) + EWDC_Main.PlstSN + @"\" +
                    data.WellGas1 + @"(" + EWDC_Main.IK5WellInfo.WellNumber + @")" + @"\";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                int pass = 0;
                // The first line of WpiPass.xml, read as an integer, takes precedence over the
                // file count as the starting pass. An empty file gives a null line, which
                // Convert.ToInt32 turns into 0, while non-numeric text makes it throw.
                if (File.Exists(dir + "WpiPass.xml"))
                {
                    StreamReader r = File.OpenText(dir + "WpiPass.xml");
                    pass = Convert.ToInt32(r.ReadLine());
                    r.Close();
                }
                else
                {
                    if (Directory.GetFiles(dir, "*.wpi") != null)
                    {
                        pass = Directory.GetFiles(dir, "*.wpi").Length;
                    }
                }

                int logCount = 1;
                // Takes the first number from pass+1 up to 999 that has no existing file. For
                // example, pass 3 with <well>004.wpi present and 005 absent gives 5, which is
                // formatted as "005". If every candidate exists, or pass is 999 or more, logCount
                // keeps its default of 1.
                for (int i = pass + 1; i <= 999; i++)
                {
                    if (!File.Exists(dir + data.WellGas1 + i.ToString("000") + ".wpi"))
                    {
                        logCount = i;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                string enumPass = logCount.ToString("000");
                string format = ".wpi";
                loComDataFormat = 49;
                // A negative CurInterval such as -1 falls back to interval 0.
                int curInt = data.CurInterval >= 0 ? data.CurInterval : 0;
                RecordInterval dataInterval = data.Record[curInt];
                // Returns from the whole method, so in the CFG_WPI case the .lwpx block below is
                // skipped as well.
                if (dataInterval == null) { return; }
                dataInterval.SaveToWPI(dir + data.WellGas1 + enumPass + format);
            }
            else if(cfg.Name == CFG_WPIEX)
            {
                loComDataFormat = 49;
            }
            else if (cfg.Name == CFG_WPIACMC)
            {
                loComDataFormat = 65;
            }
            else if(cfg.Name == CFG_WPIEX_UM)
            {
                loComDataFormat = 65;
            }

            // Reached with code 49 either from CFG_WPIEX or after the CFG_WPI branch above.
            if (loComDataFormat == 49)
            {
                // записываем данные в файл
                string dir = EWDC_Main.Get(FEWDCOptions.Data) + EWDC_Main.PlstSN + @"\" + data.WellGas1 +
                    @"(" + EWDC_Main.IK5WellInfo.WellNumber + @")" + @"\";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                
                // This block is the only one that checks Record for null before indexing it.
                if (data.Record == null)
                    return;

                int pass = 0;
                if (File.Exists(dir + "WpiPass.xml"))
                {
                    StreamReader r = File.OpenText(dir + "WpiPass.xml");
                    pass = Convert.ToInt32(r.ReadLine());
                    r.Close();
                }
                else
                {
                    if (Directory.GetFiles(dir, "*.lwpx ") != null)
                    {
                        pass = Directory.GetFiles(dir, "*.lwpx").Length;
                    }
                }

                int logCount = 1;
                // Same probing as in the .wpi branch, but it tests for existing .lwpx names.
                for (int i = pass + 1; i <= 999; i++)
                {
                    if (!File.Exists(dir + data.WellGas1 + i.ToString("000") + ".lwpx"))
                    {
                        logCount = i;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                
                string enumPass = logCount.ToString("000");
                string format = ".lwpx";
                int curInt = data.CurInterval >= 0 ? data.CurInterval : 0;
                RecordInterval dataInterval = data.Record[curInt];
                if (dataInterval == null) { return; }
                dataInterval.SaveToWPI(dir + data.WellGas1 + enumPass + format);
            }

            // Code 65 comes from CFG_WPIACMC or CFG_WPIEX_UM. Output gets the .lasex extension,
            // while the fallback starting pass is counted from *.wpi files.
            if (loComDataFormat == 65)
            {
                // записываем данные в файл
                string dir = EWDC_Main.Get(FEWDCOptions.Data) + EWDC_Main.PlstSN + @"\" + data.WellGas1 +
                    @"(" + EWDC_Main.IK5WellInfo.WellNumber + @")" + @"\";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                int pass = 0;
                if (File.Exists(dir + "WpiPass.xml"))
                {
                    StreamReader r = File.OpenText(dir + "WpiPass.xml");
                    pass = Convert.ToInt32(r.ReadLine());
                    r.Close();
                }
                else
                {
                    if (Directory.GetFiles(dir, "*.wpi") != null)
                    {
                        pass = Directory.GetFiles(dir, "*.wpi").Length;
                    }
                }

                int logCount = 1;
                // The probe checks .lasex names, so the starting pass taken from the .wpi count
                // only sets where the search begins.
                for (int i = pass + 1; i <= 999; i++)
                {
                    if (!File.Exists(dir + data.WellGas1 + i.ToString("000") + ".lasex"))
                    {
                        logCount = i;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                string enumPass = logCount.ToString("000");

                string format = ".lasex";
                int curInt = data.CurInterval >= 0 ? data.CurInterval : 0;
                RecordInterval dataInterval = data.Record[curInt];
                if (dataInterval == null) { return; }
                dataInterval.SaveToWPI(dir + data.WellGas1 + enumPass + format);
            }
        }
    }
}
