/*
 * A Horiz registrator is driven through a test cycle: set a short recording task, wait, then check
 * that the recording exists and download it. Main acts on the first argument it recognises. "task"
 * connects, builds and writes a header and saves it as the current task. "check" reads the file
 * list, compares the recorded start with the saved task and downloads the recording. "cicle" loops
 * forever, starting this executable as a child process with "task" and then "check". All progress
 * goes to the console and a cp1251 log file, and errors also go to a separate error log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Brideno;
using System.Threading;
using System.Windows.Forms;
using Brideno.Registrators.Horiz;

namespace HorizTaskTester
{
    class Program
    {
        /// <summary>
        /// Used only by LoadFirmwareSetTask to pick one of the available device settings.
        /// </summary>
        static Random rand = new Random();

        /// <summary>
        /// Minutes from building the task to its recording start. With 10 and RecTimeMin 2,
        /// recording runs from now+10 to now+12 minutes.
        /// </summary>
        static int DelayTimeMin = 10;
        static int RecTimeMin = 2;
        static void Main(string[] args)
        {
            // Assigned before any handler runs, because those handlers read RegPaths.App and
            // RegPaths.CfgPath.
            RegPaths.ExecutablePath = Application.ExecutablePath;
            string usage = "'task' для постановки задания\r\n" +
                  "'check' для чтения файлов'\r\n" +
                  "'cicle' для циклической проверки'";

            // Arguments that match no case are skipped. Only the first matching one runs, and then
            // Main returns. If none match, the usage text is shown and the program waits for
            // input.
            foreach (string a in args)
            {
                switch (a.ToLower().Trim())
                {
                    case "task":
                        SetTask();
                        return;
                    case "check":
                        CheckRecordedFiles();
                        return;

                    case "cicle":
                        CheckCicle();
                        return;
                }
            }

            Console.WriteLine(usage);
            Console.Read();
        }

        /// <summary>
        /// Each step runs in its own child process, so an error or failure in one run cannot stop
        /// the loop. With the defaults, waitMin is 10 + 2 + 0.5 = 12.5 minutes, which lets the
        /// check start after the recording end. Exit codes are ignored. An exception from launching
        /// a child is printed, followed by the full wait before the next try.
        /// </summary>
        private static void CheckCicle()
        {
            //на полминуты больше времени записи
            double waitMin = (DelayTimeMin + RecTimeMin + 0.5);

            while (true)
            {
                try{
                    Console.WriteLine(Utils.GetDateString(false));
                    Console.WriteLine("Запуск процесса постановки задания");
                    RunProc("task");

                    Wait(waitMin);

                    Console.WriteLine(Utils.GetDateString(false));
                    Console.WriteLine("Запуск процесса проверки записи");
                    RunProc("check");

                    // A short pause before the next task is set.
                    Wait(0.5);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    Wait(waitMin);
                }
            }
        }

        /// <summary>
        /// Starts this same executable with one mode argument and blocks until that run exits.
        /// </summary>
        private static int RunProc(string arg)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = Application.ExecutablePath;
            process.StartInfo.Arguments = arg;
            process.Start();
            process.WaitForExit();

            return process.ExitCode;
        }

        /// <summary>
        /// Polls once a second and uses \r to overwrite a single countdown line. For min = 0.5 it
        /// shows about 30, 29 … 1 seconds. The line of spaces afterwards clears the leftover
        /// countdown text.
        /// </summary>
        private static void Wait(double min)
        {
            Console.WriteLine("Ожидание " + min + " мин");

            DateTime start = DateTime.Now;


            while ((DateTime.Now - start).TotalMinutes < min)
            {

                TimeSpan ts = start.AddMinutes(min) - DateTime.Now;
                Console.Write("\rОсталось " + (int)ts.TotalSeconds + " сек  ");
                Thread.Sleep(1000);
            }

            Console.WriteLine("\r                    ");
            Console.WriteLine();

        }


        #region




        /// <summary>
        /// Connects without requiring the device to be found. Only if a *.hex file exists in
        /// RegPaths.App does it load the first one returned, power off, wait, reconnect and set a
        /// task.
        /// </summary>
        private static void LoadFirmwareSetTask()
        {
            
            //первый раз запускаем на запись для загрузки прошивки
            HorizRegistrator reg = CreateRegistrator(false);

            //проверяем есть ли прошивка
            string[] files = Directory.GetFiles(RegPaths.App, "*.hex", SearchOption.TopDirectoryOnly);

            if (files.Length > 0)
            {
                AddLog("Загрузка прошивки");
                reg.LoadHex(files[0]);
                reg.TurnPowerOFF();
                reg.Close(null);
                

                Thread.Sleep(2000);


                //второй раз ставим задание. так для 4и каналов с одним датчиком работает надежнее
                reg = CreateRegistrator(false);
                List< HorizDeviceSettings> devs = HorizRegistrator.GetAllSettings();
                // Next(Count-1) returns 0 … Count-2. With three settings it picks index 0 or 1,
                // and with one setting Next(0) returns 0.
                HorizDeviceSettings current = devs[rand.Next(devs.Count-1)];

                HrzHeader header = GetTask(reg, current);

                AddLog("Постановка задания на " + header.RTC_time_to_start.ToString() +
                        "\r\nВремя окончания: " + header.RTC_time_to_stop.ToString());
                reg.MakeTask(header);
                HorizTaskDlg.SeveCurrentTask(header);

                reg.TurnPowerOFF();
                reg.Close(null);
            }
        }

        /// <summary>
        /// подключается и включает прибор 
        /// </summary>
        /// <returns></returns>
        private static HorizRegistrator CreateRegistrator()
        {
            return CreateRegistrator(true);
        }

        /// <summary>
        /// Reads the config file "Горизонталь.pcfg" from CfgPath, connects to the interface block,
        /// sets the voltage from UToDac(17) and powers on. After 1 s it polls eight times at 2 s
        /// intervals, with i from 2 to 9 and logged as 4 … 18 s. It returns on the first poll where
        /// the registrator is connected and, if waitPribor is true, the device is also found.
        /// Otherwise it throws after roughly 17 s.
        /// </summary>
        private static HorizRegistrator CreateRegistrator(bool waitPribor)
        {
            AddLog("-------------------------------------------------");

            string cfg = RegPaths.CfgPath + "Горизонталь.pcfg";

            PriborConfig pcfg = PriborConfig.FromFile(cfg);

            HorizRegistrator reg = new HorizRegistrator();

            AddLog("Подключение к интерфейсному блоку");

             reg.Connect(pcfg, null);
            if (!reg.Connected)
                throw new Exception("Не удалось подключиться к интерфейсному блоку");


            AddLog("Включение питания");
            reg.Set_U((ushort)HorizRegistrator.UToDac(17));
            reg.TurnPowerON();

            Thread.Sleep(1000);

            for (int i = 2; i < 10; i++)
            {
                Thread.Sleep(2000);

                AddLog("Ожидание определения прибора (" + (i * 2) + " сек)");

                if (!reg.RegConnected ||
                    (waitPribor  && !(reg.DeviceConnected && reg.CurrentModuleState.ConnectedDeviceInfo.DeviceFound)))
                    continue;

                else
                {
                    AddLog("Обнаружен регистратор " + reg.CurrentModuleState.Calibrations.FirmwareVer);
                    AddLog("Обнаружен прибор " + reg.CurrentModuleState.ConnectedDeviceInfo.Name);
                    return reg;
                }
            }

            throw new Exception("Не удалось подключится к прибору");

        }

        private static HrzHeader GetTask(HorizRegistrator reg)
        {
            return GetTask(reg, reg.CurrentModuleState.ConnectedDeviceInfo.Settings);
        }

        /// <summary>
        /// Start and stop times are offsets from one captured now. With the defaults, TimeStartSec
        /// = 600, TimeStopSec = 720 and RegDuration = 120. Calibration fields are copied only when
        /// Calibrations is not null, and otherwise keep their defaults.
        /// </summary>
        private static HrzHeader GetTask(HorizRegistrator reg, HorizDeviceSettings current)
        {
            //единственная калибровка
            HorizCalibrations cal = reg.CurrentModuleState.Calibrations;

            DateTime now = DateTime.Now;
            HrzHeader h = new HrzHeader();

            h.PribName = current.Name;
            h.Asm = new HorizAsm(); 
            h.RecordPointsDic = current.RecordPointsDic;
            h.Hole = "";
            h.Field = "";
            h.NLogging = 1;
            h.RTC_time_to_start = now.AddMinutes(DelayTimeMin);
            h.RTC_time_to_stop = now.AddMinutes(DelayTimeMin + RecTimeMin);
            // Reads the clock again, so this can be a few milliseconds after the now used for the
            // task times.
            h.SyncDateTime = DateTime.Now;
            h.TimeStartSec = (int)(h.RTC_time_to_start - now).TotalSeconds;
            h.TimeStopSec = (int)(h.RTC_time_to_stop - now).TotalSeconds;
            h.RegDuration = (int)(h.RTC_time_to_stop - h.RTC_time_to_start).TotalSeconds;
            h.PribType = current.DeviceTypeCode;
            h.PribSN = 77; //ТАКЖЕ КАК И В СТАРОМ ПРИЛОЖЕНИИ. СЕРИЙНЫЙ НОМЕР У ПРИБОРА МОЖЕТ БЫТЬ > 255
            h.RegFreq = current.Cicle;
            h.FileName = Translit.Translate(current.Name); 
            h.BlockSize = current.FileBlockSize;
            if (cal != null)
            {
                h.AI = (int)cal.Ai;
                h.AUBat = (int)cal.Aubat;
                h.AUSurf = (int)cal.Ausurf;
                h.RegSN = cal.RegSN;
            }
            h.Kb = 0.22f;
            h.PribParam = 12; //ТАКЖЕ КАК В СТАРОМ ПРИЛОЖЕНИИ
            h.PribCmd = 195; //ТАКЖЕ КАК В СТАРОМ ПРИЛОЖЕНИИ
            h.Decim = 170; //ТАКЖЕ КАК В СТАРОМ ПРИЛОЖЕНИИ
            h.ReceiveInfoCollection = current.ReceiveInfoCollection;

            // Called last, so it runs on the header after all of its fields have been assigned.
            h.CalcCRC_CS();
            
            return h;
        }

        /// <summary>
        /// Errors are logged rather than rethrown, so the child process still ends normally and the
        /// "cicle" loop carries on. Whatever happens, the finally block restores the previous
        /// SuspendExchange value.
        /// </summary>
        private static void SetTask()
        {
            bool oldS = false;
            HorizRegistrator reg = null;
            try
            {
                reg = CreateRegistrator();

                HrzHeader h = GetTask (reg);

                //приостанавливаем чтение
                oldS = reg.SuspendExchange;
                // Exchange is suspended and then paused for 3 s before MakeTask, so reading is
                // held off while the task is written.
                reg.SuspendExchange = true;
                Thread.Sleep(3000);               
                AddLog("Постановка задания на " + h.RTC_time_to_start.ToString() +
                            "\r\nВремя окончания: " + h.RTC_time_to_stop.ToString());
                reg.MakeTask(h);
                HorizTaskDlg.SeveCurrentTask(h);

                reg.TurnPowerOFF();
                reg.Close(null);

                HorizNotifyForm.OpenNotifyWindow();
                AddLog("\r\nЗадание добавлено успешно");

            }
            catch (Exception ex)
            {
                AddErr(ex.ToString ());
            }
            finally
            {
                if ( reg != null)
                    reg.SuspendExchange = oldS;
            }
        }

        /// <summary>
        /// последнее поставленное задание из файла
        /// </summary>
        /// <returns></returns>
        private static HrzHeader GetCurrentTask()
        {
            //до трех попыток (иногда бывает что приложение получает файл и сохраняет его в этот-же момент)
            if (File.Exists(HorizNotifyForm.LastTaskFileName))
            {
                // Only IOException is retried, with pauses of 500, 600 and 700 ms. It returns null
                // if the file is missing or all three attempts fail. Other exceptions reach the
                // caller.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        HrzHeader h = new HrzHeader(HorizNotifyForm.LastTaskFileName);

                        return h;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(500 + i * 100);

                        continue;
                        
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// Only a list of exactly two entries counts as success, and entry 1 is treated as the
        /// recording. The recording is downloaded and the device powered off only when a saved task
        /// could be read.
        /// </summary>
        private static void CheckRecordedFiles()
        {
            try
            {
                HorizRegistrator reg = CreateRegistrator();

                AddLog("Поиск файлов в памяти регистратора");
                List<HrzFileInfo> files = reg.ReadFileList();


                //не проверяем список файлов больше. опасно, файлов может быть очень много
                if (files.Count == 2)
                {
                   
                    HrzFileInfo fi = files [1];


                    // Size / 1024 is integer division, so 3000 bytes shows as 2 KB.
                    AddLog("Файл записи обнаружен:\r\n" + fi.FileName  + " (" + fi.Size / 1024 + " Кб)");


                    //проверяем правильность времени записи
                    HrzHeader task = GetCurrentTask();
                    if (task != null)
                    {
                        // The absolute difference allows the recording to start up to 60 s before
                        // or after the task start. For example, a recording that starts 90 s late
                        // is reported as an error.
                        double totalDelaySec = Math.Abs((task.RTC_time_to_start - fi.Start).TotalSeconds);
                        if (totalDelaySec > 60)
                            AddErr("Разница времени между заданием и записью больше минуты");

                        else
                            AddLog("Время записи соответсвует заданию");

                        // Saved into LogPath as device name plus the recording start date in
                        // brackets with the .hrz extension.
                        string file = LogPath + fi.DeviceName + " [" + Utils.GetDateString(fi.Start, true) + "].hrz" ;
                        AddLog("Считывание файла файла");
                        reg.ReadFileFromReg(fi, file);
                        AddLog("Файл считан по пути\r\n" + file);
                        Thread.Sleep(2000);
                        reg.TurnPowerOFF();
                        reg.Close(null);
                    }
                }
                else
                {
                    AddErr("Файл отсутствует");
                     
                }
            }
            catch (Exception ex)
            {
                AddErr(  ex.ToString ());
            }
        }

        /// <summary>
        /// Sends the message to the console and the main log through AddLog, then appends it again
        /// with a timestamp to the separate error log.
        /// </summary>
        private static void AddErr (string str)
        {
            //в консоль
            AddLog("!!!\r\n\nОшибка!\r\n" + str + "\r\n\n!!!");
            
            //в общий файл
            string fileterr = Utils.GetDateString(false) + "\r\n" + str + "\r\n\n";
            File.AppendAllText(LogErrFile,fileterr, Encoding.GetEncoding(1251));

        }

        /// <summary>
        /// The folder must already exist, because File.AppendAllText does not create missing
        /// directories.
        /// </summary>
        private static string LogPath
        {
            get{
                return RegPaths.App + "HorizLogs\\";

            }
        }

        private static string LogFile
        {
            get
            {
                return LogPath + "!TaskTesterLOG.txt";
            }
        }

        private static string LogErrFile
        {
            get
            {
                return LogPath + "!TaskTester_ERROR_LOG.txt";
            }
        }

        /// <summary>
        /// Appends a timestamped entry using code page 1251, which on .NET Core and later requires
        /// a registered code pages encoding provider.
        /// </summary>
        private static void AddLog(string str)
        {
            //в консоль
            Console.WriteLine(str);
            
            //в общий файл
            string file = Utils.GetDateString(false) + "\r\n" + str + "\r\n\n";
            File.AppendAllText(LogFile,file, Encoding.GetEncoding(1251));

        }

        #endregion

    }



}
