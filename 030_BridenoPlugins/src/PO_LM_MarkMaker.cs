/*
 * Places marks automatically at fixed depth or time intervals. The plugin hands one static model
 * to every side panel it creates and forwards each data frame to it. The model always tracks the
 * current depth, and after Start it sends the registrator's mark command whenever depth has moved
 * by MarkDistance or MarkTime seconds have passed since the last mark. End, also called on a
 * registrator disconnect during marking, stops marking and writes the mark history to a log file.
 */
using Brideno.Registration;
using System;

namespace Brideno.Plugins
{
    public class PO_LM_MarkMaker : BasePlugin
    {
        /// <summary>
        /// Static, so every plugin instance and panel shares one marking state and history.
        /// </summary>
        static PO_LM_MarkMakerModel Model = new PO_LM_MarkMakerModel();

        public override object GetSidePanelControl()
        {
            var sidePanel = PluginUIService.Instance.CreateSidePanel<IPO_LM_MarkMakerControl>("");
            sidePanel.SetModel(Model);
            return sidePanel;
        }

        public override void RegDataReceived(RegData raw)
        {
            Model.RegDataReceived(raw);
        }

        public override void RegistratorDisconnected()
        {
            // Only an active session is ended, so a disconnect while idle writes no log.
            if (Model?.MarkingEnabled ?? false)
                Model.End();
        }
    }
}
namespace Brideno.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;

    public class PO_LM_MarkMakerModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every property setter calls this on each assignment, even when the value does not
        /// change.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private bool _DepthMode = true;
        public bool DepthMode
        {
            get => _DepthMode;
            set { _DepthMode = value; OnPropertyChanged(nameof(DepthMode)); }
        }

        private string _Status;
        public string Status
        {
            get => _Status;
            set { _Status = value; OnPropertyChanged(nameof(Status)); }
        }

        private double _MarkDistance = 10;
        public double MarkDistance
        {
            get => _MarkDistance;
            set { _MarkDistance = value; OnPropertyChanged(nameof(MarkDistance)); }
        }

        private int _MarkTime = 10;
        public int MarkTime
        {
            get => _MarkTime;
            set { _MarkTime = value; OnPropertyChanged(nameof(MarkTime)); }
        }

        private bool _MarkingEnabled;
        public bool MarkingEnabled
        {
            get => _MarkingEnabled;
            set { _MarkingEnabled = value; OnPropertyChanged(nameof(MarkingEnabled)); }
        }

        public List<MarkHistItem> History { get; set; } = new List<MarkHistItem>();

        /// <summary>
        /// The first mark uses the depth of the latest received frame, or 0 if none has arrived,
        /// and interval counting starts from it.
        /// </summary>
        public void Start()
        {
            History.Clear();
            MakeMark();
            MarkingEnabled = true;
        }

        public void End()
        {
            Status = "";
            MarkingEnabled = false;
            WriteLOG();
        }

        /// <summary>
        /// Writes one line per mark to BackUpPath/LOG, with a date string in the file name; an
        /// empty history produces an empty file.
        /// </summary>
        private void WriteLOG()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in History)
                sb.AppendLine(item.ToString());

            File.WriteAllText(Path.Combine(RegPaths.BackUpPath, "LOG", $"[{StringExtentions.GetDateString(true)}] PO_LM_MarkMaker.txt"), sb.ToString());
        }

        /// <summary>
        /// The mark enters History even when the registrator is not a VulcanRegistrator or has no
        /// matching command; Status changes only when the command is sent.
        /// </summary>
        private void MakeMark()
        {
            LastMarkDepth = CurrentDepth;
            LastMarkTime = DateTime.Now;
            History.Add(new MarkHistItem { Depth = LastMarkDepth, Time = LastMarkTime });
            var rg = Registrator.Current as VulcanRegistrator;
            if (rg != null)
            {
                // The first command whose lower-cased name starts with the given prefix is used,
                // so letter case in the command list does not matter.
                var com = rg.GetCommandsCollection().FirstOrDefault(c => c.CommandName.ToLower().StartsWith("поставить метку"));
                if (com != null)
                {
                    rg.PerformComand(new RegCommand(com.Command), null);
                    Status = $"Метка установлена\r\n{LastMarkTime.ToLongTimeString()}\r\nНа глубине: {LastMarkDepth:0.00} м";
                }
            }
        }

        private double CurrentDepth { get; set; }
        private double LastMarkDepth { get; set; }
        private DateTime LastMarkTime { get; set; }

        public void RegDataReceived(RegData raw)
        {
            // Depth updates on every frame, marking or not, so Start always has the latest value.
            CurrentDepth = raw.Depth_M;
            if (MarkingEnabled)
            {
                if (DepthMode)
                {
                    // The distance is absolute, so after a mark at 100.00 with MarkDistance 10 the
                    // next one fires at 110.00 or at 90.00.
                    if (Math.Abs(CurrentDepth - LastMarkDepth) >= MarkDistance)
                        MakeMark();
                }
                else
                {
                    // Wall-clock time is measured only when a frame arrives, so with MarkTime 10
                    // the first frame 10 s or more after the last mark triggers the next.
                    if ((DateTime.Now - LastMarkTime).TotalSeconds >= MarkTime)
                        MakeMark();
                }

            }
        }

        public class MarkHistItem
        {
            public double Depth { get; set; }
            public DateTime Time { get; set; }

            public override string ToString()
            {
                return $"[{Time.ToShortDateString()} {Time.ToLongTimeString()}] {Depth:0.00}";
            }
        }
    }

}
