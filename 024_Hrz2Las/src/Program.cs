/*
 * Converts one hrz file into LAS output and reports the outcome for a calling program. The first
 * command-line argument names a parameters file, and that file's first line gives the hrz file
 * path. HrzReaderUniversal then converts the hrz file, writing into the hrz file's folder. Every
 * outcome is written both to report.txt under RegPaths.App and to the console. The exit code is 0
 * on success and 1 when any exception is raised.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Brideno;
using Brideno.Registration;
using Brideno.HorizProcessors;

namespace Hrz2Las
{
    /// <summary>
    /// Первый параметр командной строки - путь к файлу с параметрами с содержимым: 
    /// "путь к hrz файлу" (пути указываются в кавычках, т.к. могут содержать пробелы).
    /// Результат обработки будет записан в файл report.txt. Для целей диагностики
    /// выводится лог на консоль.
    /// </summary>
    class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            RegPaths.ExecutablePath = Application.ExecutablePath;
            RegPaths.CreateRegistrationPaths();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            RecSession.ThrowSavingException = true;
            // The report path is built before the try block, after the registration paths are set
            // up, so the catch block can write the error report to the same file.
            string pathReport = Path.Combine(RegPaths.App, "report.txt");
            try
            {
                if (args.Length >= 1)
                {
                    // Quotes are trimmed from both ends because paths are passed in quotes when
                    // they contain spaces.
                    string crrParams = args[0].Trim(new char[] { '\"' });
                    if (!File.Exists(crrParams))
                        throw new Exception("Не найден файл с параметрами:\r\n" + crrParams);
                    // Code page 1251 is used so that Cyrillic characters in the path read
                    // correctly.
                    string[] pars = File.ReadAllLines(crrParams, System.Text.Encoding.GetEncoding(1251));
                    if (pars.Length == 0)
                        throw new Exception("Не найдена запись с указанием hrz файла в файле:\r\n" + crrParams);
                    // Only the first line is used and any further lines are ignored. An empty
                    // first line fails the File.Exists check below.
                    string file = pars[0].Trim(new char[] { '\"' });
                    if (!File.Exists(file))
                        throw new Exception("Не найден hrz файл:\r\n" + file);

                    // The LAS output goes into the same folder as the source hrz file.
                    string folder = Path.GetDirectoryName(file);
                    HrzReaderUniversal reader = new HrzReaderUniversal()
                    {
                        SaveLasGDT = true,
                        LasGdtPath = folder,
                        DoNotSaveInterval = true,
                    };
                    HrzFileInfo hrzinfo = new HrzFileInfo(file);
                    // A null Planshet means the device type was not recognised, so the message
                    // names both the device and the header's device type.
                    if (hrzinfo.Planshet == null)
                        throw new Exception("Тип прибора не определен\r\n" +
                            hrzinfo.DeviceName + " (" + hrzinfo.Header.PribType + ")");

                    PriborConfig cnf = new PriborConfig();
                    cnf.Name = hrzinfo.Settings.Name;
                    cnf.Chanels = hrzinfo.Planshet.Channels;
                    // Runs the processing class named in the file's settings on hrzinfo before the
                    // conversion reads it.
                    HorizDataProcessor.Create(hrzinfo.Settings.ProcessingClass).GetConditions(hrzinfo);
                    reader.ConvertToInterval(hrzinfo, null, null);
                    
                    // On success the report is "OK" followed by reader.ResultLasFile on the next
                    // line.
                    var result = new System.Text.StringBuilder();
                    result.AppendLine("OK");
                    result.AppendLine(reader.ResultLasFile);

                    File.WriteAllText(pathReport, result.ToString(), System.Text.Encoding.GetEncoding(1251));
                    Console.WriteLine(result.ToString());
                    return 0;
                }
                else
                    throw new Exception("Не указан файл с параметрами");
            }
            catch (Exception ex)
            {
                // On error the report is "ERROR", the short message, "DESCRIPTION", then the full
                // exception text with its stack trace.
                var result = new System.Text.StringBuilder();
                result.AppendLine("ERROR");
                result.AppendLine(ex.Message);
                result.AppendLine("DESCRIPTION");
                result.AppendLine(ex.ToString());
                File.WriteAllText(pathReport, result.ToString(), System.Text.Encoding.GetEncoding(1251));
                Console.WriteLine(result.ToString());
                return 1;
            }
        }
    }
}
