using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;

namespace Registration3
{
    /// <summary>
    /// The recorded data of a folder (the browse folder, kept as Reg3Config.SynchroMapDir) drawn
    /// with a planshet: the folder's latest recorded interval opens in the interval viewer with
    /// the planshet of the given file.
    /// </summary>
    public static class Synchro
    {
        /// <summary>
        /// isLoadRegDataFromFile recalculates the curves with the planshet from the data recorded
        /// in the interval file (otherwise the recorded curves are drawn as they are); isTopMost
        /// keeps the viewer above the main window; isLazy opens it when the program is next idle
        /// rather than at once. A folder without a recorded interval is reported.
        /// </summary>
        public static void SetPlanshet(string planshetFile, string folder, bool isLazy, bool isTopMost, bool isLoadRegDataFromFile)
        {
            string interval = Directory.GetFiles(folder, "*.interval").OrderBy(File.GetLastWriteTime).LastOrDefault();
            if (interval == null)
            {
                GlobalUI.UI.ShowWarningMessageBox(StringExtentions.Loc("No recorded interval in ", "Нет записанного интервала в папке ") + folder, "Synchro");
                return;
            }

            if (!isLazy)
            {
                Open(planshetFile, interval, isTopMost, isLoadRegDataFromFile);
                return;
            }

            EventHandler onIdle = null;
            onIdle = (s, e) =>
            {
                Application.Idle -= onIdle;
                Open(planshetFile, interval, isTopMost, isLoadRegDataFromFile);
            };
            Application.Idle += onIdle;
        }

        static void Open(string planshetFile, string interval, bool isTopMost, bool isLoadRegDataFromFile)
        {
            var viewer = new IntervalViewerDlg(interval) { TopMost = isTopMost };
            viewer.ViewerHelper.Planshet = Planshet.FromFile(planshetFile);
            if (isLoadRegDataFromFile)
                viewer.ViewerHelper.Recalculate();
            viewer.Show();
        }
    }
}
