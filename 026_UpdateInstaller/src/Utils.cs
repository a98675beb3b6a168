/*
 * Keeps one shared WinForms progress bar, downloads data synchronously from a URI while the UI
 * message loop keeps running, checks the OS major version and the .NET 4 registry release number
 * against thresholds, and updates planshet constants from a web service. Download progress goes to
 * Progress and is reset to 0 when the download ends.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace UpdateInstaller
{
    public static class Progress
    {
        /// <summary>
        /// Stays null until SetProgressBar is called, and SetValue does nothing until then.
        /// </summary>
        static ProgressBar _ProgressBar;

        public static void SetProgressBar(ProgressBar pb)
        {
            _ProgressBar = pb;
        }

        public static void SetValue(int p)
        {
            if (_ProgressBar != null)
            {
                // Maximum is fixed at 100 so percentages map directly, and values above it are
                // ignored: 120 leaves the bar unchanged.
                _ProgressBar.Maximum = 100;
                if (p <= _ProgressBar.Maximum)
                    _ProgressBar.Value = p;
            }
        }

    }
}

namespace Brideno
{
    using System;
    using System.Net;
    using System.Threading;
    using System.Windows.Forms;

    // Brideno.Utils (the rest is in 002_Brideno/src/Utils.cs); the download reports to Brideno.Progress.
    public partial class Utils
    {
        public static byte[] DownloadDataFromWeb(string uri)
        {
            WebClient wc = new WebClient();

            byte[] rslt = null;
            // Set only by the completion handler; the wait loop below polls it.
            bool complited = false;


            wc.DownloadDataCompleted += (sender, e) =>
            {
                complited = true;
                // On error or cancellation rslt stays null, so the caller gets null instead of an
                // exception.
                if (e.Error == null && !e.Cancelled)
                    rslt = e.Result;
            };

            wc.DownloadProgressChanged += (sender, e) => { Progress.SetValue(e.ProgressPercentage); };
            try
            {
                wc.DownloadDataAsync(new Uri(uri));
                while (!complited)
                {
                    // Pumps the message loop so queued WebClient events can run while this thread
                    // waits, checking again every 100 ms.
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                return rslt;
            }
            finally
            {
                // Runs after both a return and an exception, so the bar is always cleared.
                Progress.SetValue(0);
            }
        }


        public static bool IsWindowsXP()
        {
            // True for any major version of 5 or lower.
            return Environment.OSVersion.Version.Major <= 5;
        }

        /// <summary>
        /// Проверить, установлен ли Framework 4.5+
        /// </summary>
        /// <returns></returns>
        public static bool HasFramework45()
        {
            var ver = GetFramework4VersionFromRegistry();
            return ver.HasValue && ver.Value >= 378389;
        }

        /// <summary>
        /// Проверить, установлен ли Framework 4.8+
        /// </summary>
        /// <returns></returns>
        public static bool HasFramework48()
        {
            var ver = GetFramework4VersionFromRegistry();
            return ver.HasValue && ver.Value >= 528040;
        }


        public static int? GetFramework4VersionFromRegistry()
        {
            var reg = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Release", null);
            // A missing key or a value that is not an int gives null, so both framework checks
            // return false.
            if(reg is int)
                return (int)reg;

            return null;
        }

        /// <summary>
        /// Updates the device constants of the planshet from the web-service export; returns the
        /// report (updated devices, then failed ones).
        /// </summary>
        public static string UpdateWS(string planshetFile) => Registration.ConstatntsExtentions.UpdateConstsWs(Registration.Planshet.FromFile(planshetFile));

        /// <summary>
        /// Reads the planshet from a fixed file name appended to RegPaths.PlanshPath.
        /// </summary>
        public static string UpdateWS() => UpdateWS(RegPaths.PlanshPath + "IxveRex");
    }
}
