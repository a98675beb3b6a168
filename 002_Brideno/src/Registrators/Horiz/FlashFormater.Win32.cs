/*
 * Formats a removable drive as FAT32 by running the system's format.com after the user picks the
 * drive from a list. FormatDriveByWindows collects the removable drives and offers a choice only
 * when some drive's text contains "HRZ". It then starts format.com hidden, with input and output
 * redirected, and polls it until it exits. OutputHandler runs for each output line on its own
 * thread. It stores percentages in CurPercent and collects other lines in report, and the polling
 * loop reads both. These fields are static and shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management; //  добавляем ссылку на сборку System.Management!!!
using System.Text;
using System.Threading.Tasks;

namespace Brideno.Registrators.Horiz
{
    public class FlashFormater
    {
        public static async Task FormatDriveByWindows()
        {
            var drives = DriveInfo.GetDrives();
            List<DriveInfo> removableDrives = new List<DriveInfo>();

            List<string> removableDriveLetters = new List<string>();
            // A drive that throws while being inspected is skipped rather than ending the whole
            // listing.
            foreach (DriveInfo d in drives)
            {
                try
                {
                    if (d.DriveType == DriveType.Removable)
                    {
                        // The text list and the drive list are filled together, so a chosen text
                        // can later be matched back to its DriveInfo by computing GetDriveText
                        // again.
                        removableDriveLetters.Add(GetDriveText(d));
                        removableDrives.Add(d);
                    }
                }
                catch { }
            }

            string? selectedRemovableDriveText = null;
            // The comparison is upper-case, so any drive text containing "hrz" in any case enables
            // the choice. If none matches, the selection stays null and the method returns without
            // formatting anything.
            if (removableDriveLetters.FirstOrDefault(n => n.ToUpper().Contains("HRZ")) != null)
                selectedRemovableDriveText = GlobalUI.UI.OneItemSelection(removableDriveLetters.ToArray(), null, "Выберите устройство")?.ToString();

            if (selectedRemovableDriveText != null)
            {
                bool cancel = false;
                // pr records whether the progress window was opened, and every CloseAsync below is
                // guarded by it.
                bool pr = await Progress.ShowAsync("Форматирование карты памяти", false, false);
                try
                {
                    try
                    {
                        // If two drives produce the same text, the first one in the list is used.
                        var d = removableDrives.FirstOrDefault(r => selectedRemovableDriveText == FlashFormater.GetDriveText(r));

                        Process proc = new Process();
                        proc.StartInfo.FileName = Path.Combine(Environment.SystemDirectory, "format.com");
                        // The drive's root such as "E:\" loses its backslash, giving arguments
                        // like "E: /fs:FAT32 /A:8192 /V:HRZ": FAT32, 8192-byte clusters, volume
                        // label HRZ.
                        proc.StartInfo.Arguments = d.ToString().Trim('\\') + $" /fs:FAT32 /A:8192 /V:HRZ";

                        proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        proc.StartInfo.CreateNoWindow = true;
                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.RedirectStandardInput = true;
                        proc.StartInfo.RedirectStandardOutput = true;
                        // Output is decoded with code page 866, the OEM Cyrillic console encoding
                        // that format.com writes in.
                        proc.StartInfo.StandardOutputEncoding = System.Text.Encoding.GetEncoding(866);

                        proc.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);
                        proc.Start();

                        // From here on, lines arrive asynchronously through OutputHandler while
                        // this method keeps polling.
                        proc.BeginOutputReadLine();

                        System.Threading.Thread.Sleep(2000); // Ожидание, чтобы появился запрос про метку диска
                        // The empty line presses Enter at that prompt, so format.com can continue
                        // without a visible console.
                        proc.StandardInput.WriteLine();

                        report = new StringBuilder();

                        // Every 100 ms the loop forwards the last parsed percentage and pumps UI
                        // events, so the progress window stays responsive and its cancel request
                        // is seen.
                        while (!proc.HasExited)
                        {
                            System.Threading.Thread.Sleep(100);
                            await Progress.SetValueAsync(CurPercent);
                            GlobalUI.UI.DoEvents();
                            if (Progress.Canceling)
                            {
                                cancel = true;
                                proc.Kill();
                                // Setting cancel first keeps the collected output out of the error
                                // message, because the process was killed on purpose.
                                throw new Exception("Действие отменено");
                            }
                        }
                        // Any non-zero exit code counts as a failure and is reported with the
                        // collected output.
                        if (proc.ExitCode != 0)
                        {
                            throw new Exception("Ошибка при форматировании");
                        }

                        if (pr) await Progress.CloseAsync();

                        await GlobalUI.UI.ShowMessageBoxAsync("Форматирование завершено" + "\r\n\n" + report, "Форматирование");
                    }
                    catch (Exception ex)
                    {
                        if (pr) await Progress.CloseAsync();

                        string message = "Не удалось завершить форматирование." + "\r\n" + ex.Message;
                        if (!cancel)
                            message += "\r\n" + report;

                        await GlobalUI.UI.ShowErrorMessageBoxAsync(message, "Форматирование");
                    }
                }
                finally
                {
                    if (pr) await Progress.CloseAsync();
                }
            }

        }

        /// <summary>
        /// report holds the non-progress output lines, CurMsg holds the last raw line, and
        /// CurPercent holds the last percentage in the range 0–100.
        /// </summary>
        static StringBuilder report = new StringBuilder();
        static string CurMsg = null;
        static int CurPercent = 0;

        /// <summary>
        /// A line whose first space-separated token parses as 0–100 (and which has more tokens
        /// after it) is a progress update. For example, "45 ..." sets CurPercent to 45 and adds
        /// nothing to report. Any other line goes to report unless it contains "ENTER", which drops
        /// the key prompts. A null Data marks the end of the stream and is ignored.
        /// </summary>
        static void OutputHandler(object sendingProcess,
                       DataReceivedEventArgs outLine)
        {
            var dataStr = outLine.Data;
            if (dataStr != null)
            {
                string[] msgs = dataStr.Split(' ');
                int newPercent = 0;
                if (msgs.Length > 1)
                {
                    string f = msgs[0].Trim();
                    if (Int32.TryParse(f, out newPercent) && newPercent >= 0 && newPercent <= 100)
                        CurPercent = newPercent;
                    else
                    {
                        if (!dataStr.Contains("ENTER"))
                            report.AppendLine(dataStr);
                    }
                }
                else
                {
                    if (!dataStr.Contains("ENTER"))
                        report.AppendLine(dataStr);
                }
                CurMsg = outLine.Data;
                Console.WriteLine(dataStr);
            }
        }

        /// <summary>
        /// Builds the display text from the label and root, such as "HRZ (E:\)". A missing or
        /// unreadable label is replaced by a fixed placeholder, because VolumeLabel can throw for
        /// drives that are not ready.
        /// </summary>
        static string GetDriveText(DriveInfo d)
        {
            string label = "";
            try
            {
                label = d.VolumeLabel;
            }
            catch { }

            if (label == null || label.Length == 0)
                label = "Съемный диск";

            return label + " (" + d.RootDirectory?.ToString() + ")";
        }
    }
}
