/*
 * Row model for one interval file in the upload list. It reads the file's header into Info and
 * exposes display strings and the cloud upload state. The static SearchIntervals scans the
 * intervals folder and asks the server, for each file, whether its record already exists. Loaded
 * and Selected raise no change events themselves, so callers must call NotifyLoadedChanged after
 * changing them.
 */
using Brideno;
using Brideno.GeoCloudClient;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace BrineNor
{
    public class IntervalItemModel : INotifyPropertyChanged
    {
        public static async Task<List<IntervalItemModel>> SearchIntervals(int days)
        {
            List<IntervalItemModel> foundIntervals = new List<IntervalItemModel>();
            // Progress.Close runs in the finally block, so the progress display is closed even
            // when reading a file or the folder throws.
            bool prShown = Progress.Show("Searching intervals".Loc("Поиск интервалов", "İntervalların axtarışı"), false);
            var errCheckStatus = false;
            try
            {
                
                var files = Directory.GetFiles(Path.Combine(RegPaths.IntervalsPath, Reg3Config.Instance.IntervalsFolder), "*.interval");
                for (int i = 0; i < files.Length; i++)
                {
                    // Cancelling stops the scan but still returns the items gathered so far.
                    if (Progress.Canceling)
                        break;
                    // Age is measured from the file's last write time. With days 7, a file written
                    // 8.5 days ago is skipped. With days 0 every file is kept.
                    if (days > 0 && (DateTime.Now - new FileInfo(files[i]).LastWriteTime).TotalDays > days)
                    continue;

                    Progress.SetValue(i, files.Length);
                    var item = new IntervalItemModel(files[i]);
                    foundIntervals.Add(item);
                    try
                    {
                        // After the first failed server check, the remaining items are not queried
                        // at all. They are only flagged as check errors, and their Loaded stays
                        // false.
                        if (errCheckStatus == false)
                        {
                            item.Loaded = await IntervalUploader.CheckRecord(item.Info.Guid);
                            item.NotifyLoadedChanged();
                        }
                        else
                            item.ErrorCheckStatus = true;
                    }
                    catch
                    {
                        item.ErrorCheckStatus = true;
                        errCheckStatus = true;
                    }
                }
            }
            finally
            {
                if (prShown)
                    Progress.Close();
            }
            return foundIntervals;
        }


        public IntervalItemModel(string fileName)
        {
            // The true argument is passed through to RecordInterval, and only its IntervalInfo is
            // kept.
            var interval = new RecordInterval(fileName, true);
            Info = interval.IntervalInfo;
            Description = Info.Well.Description;
            if (Description == null)
                Description = "";
            // The match ignores case, so "[RESTORE]run.interval" is shown as "[Restore] " plus the
            // well description.
            if (Path.GetFileName(fileName).ToLower().StartsWith("[restore]"))
                Description = "[Restore] " + Description;
        }

        public bool NotLoaded => !Loaded;

        public bool Loaded { get; set; }

        public IntervalInfo Info { get; set; }

        public string Date => Info.StartDateTime.ToShortDateString() + " " + Info.StartDateTime.ToShortTimeString();
       
        

        public string Diapason => Info.Diapason.ToStringM();

        public string Direction => Info.DirectionStr;
        public string DeviceName => Info.DeviceName;

        public string Well => Info.Well.Well;

        public string Description { get; set; }

        /// <summary>
        /// A failed check takes precedence over the Loaded flag, because Loaded is false after a
        /// failure and would otherwise read as not uploaded.
        /// </summary>
        public string LoadedStatus
        {
            get
            {
                if (ErrorCheckStatus)
                    return "Ошибка проверки";
                return Loaded ? "Выгружен" : "Не выгружен";
            }
        }
        public string DeviceNumber => Info.Device_Number.ToNumsString();

        public bool Selected { get; set; } = false;


        public bool ErrorCheckStatus { get; set; }


        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        /// <summary>
        /// Raises the events for every property that depends on Loaded, plus Selected, because none
        /// of them notifies on assignment.
        /// </summary>
        public void NotifyLoadedChanged()
        {
            NotifyPropertyChanged("Loaded");
            NotifyPropertyChanged("LoadedStatus");
            NotifyPropertyChanged("NotLoaded");
            NotifyPropertyChanged("Selected");
        }

    }
}
