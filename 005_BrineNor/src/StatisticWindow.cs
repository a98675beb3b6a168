/*
 * Computes per-curve statistics over a depth range of a Planshet and RecSession through
 * StatisticWindowHelper and lists them: average, maximum, minimum, spread and sum. The range is
 * typed in or taken from two successive cursor positions passed to OnCursor, and the second
 * position triggers the calculation. The user can then search the selected curves for a maximum
 * and move the cursor there via the SetCursor event, copy an average, save a spec through the
 * helper, or export the table to an Excel file. Depths are held as decimal metres and passed to
 * the helper in hundredths.
 */
using Brideno;
using Brideno.Dialogs.Registration;
using Brideno.Office;
using Brideno.Registration;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BrineNor
{
    /// <summary>
    /// Окно статистики
    /// </summary>
    public partial class StatisticWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised by FindMax to ask the listener to move the cursor to the position returned by the
        /// helper.
        /// </summary>
        public event EventHandler<SetCursorEventArgs> SetCursor;
        public ObservableCollection<ResultDataItem> Results { get; set; } = new ObservableCollection<ResultDataItem>();

        public StatisticWindow(Planshet plt, RecSession session)
        {
            InitializeComponent();
            Helper.Planshet = plt;
            Helper.RecSession = session;

            this.DataContext = this;
        }

        /// <summary>
        /// Holds the planshet, session and click state shared by every calculation; the constructor
        /// fills it before any event can use it.
        /// </summary>
        StatisticWindowHelper Helper = new StatisticWindowHelper();

        /// <summary>
        /// The depth properties raise PropertyChanged, so values set by cursor clicks show up in
        /// the bound fields.
        /// </summary>
        decimal _DepthFrom;
        public decimal DepthFrom
        {
            get => _DepthFrom;
            set
            {
                _DepthFrom = value;
                OnPropertyChanged();
            }
        }

        decimal _DepthTo;
        public decimal DepthTo
        {
            get => _DepthTo;
            set
            {
                _DepthTo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Search width in metres, 1 by default; FindMax scales it to hundredths like the depths.
        /// </summary>
        private decimal _SearchWidht = 1;
        public decimal SearchWidht
        {
            get => _SearchWidht;
            set
            {
                _SearchWidht = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Built anew on each read from the list view's current selection.
        /// </summary>
        public List<ResultDataItem> SelectedItems => ResultListView.SelectedItems.Cast<ResultDataItem>().ToList();

        public void OnCursor(object sender, SetCursorEventArgs e)
        {
            // Cursor events that arrive before the window is loaded are ignored and do not advance
            // the click state.
            if (!IsLoaded) return;
            switch (Helper.Situation)
            {
                // The first click stores the start depth and the second stores the end depth and
                // computes, then the cycle restarts; e.g. clicks at 1200.5 and 1250 compute the
                // 1200.5–1250 range.
                case StatisticWindowHelper.CursoSituation.ReadyFoFirstDepth:
                    DepthFrom = e.DepthM;
                    Helper.Situation = StatisticWindowHelper.CursoSituation.ReadyFoLastDepth;
                    break;
                case StatisticWindowHelper.CursoSituation.ReadyFoLastDepth:
                    DepthTo = e.DepthM;
                    FillValues();
                    Helper.Situation = StatisticWindowHelper.CursoSituation.ReadyFoFirstDepth;
                    break;
            }
            Activate();
        }

        public class ResultDataItem
        {
            public ResultDataItem(LineCurve lc, Stat st)
            {
                St = st;
                Curve = lc;
            }

            public LineCurve Curve { get; set; }
            public string Name
            {
                get
                {
                    string name = Curve.Name;
                    // The unit is appended only when not blank, e.g. "GR, API"; a blank unit
                    // leaves just the name.
                    if (Curve.Unit.Trim().Length > 0) name += ", " + Curve.Unit;
                    return name;
                }
            }
            public string Avg => St.Avg.ToString("0.000");
            public string Max => St.Max.ToString("0.000");
            public string Min => St.Min.ToString("0.000");
            /// <summary>
            /// Spread is Max minus Min, e.g. 5.2 and 1.7 give "3.500".
            /// </summary>
            public string Dev => (St.Max - St.Min).ToString("0.000");
            public string Sum => St.Sum.ToString("0.000");
            public Stat St { get; }
        }

        private void FillValues()
        {
            // Show returns whether this call opened the progress display, and only in that case
            // does the finally block close it.
            bool cp = Brideno.Progress.Show("Обработка", false, false);
            try
            {
                // Converts metres to hundredths, truncating toward zero: 1234.567 becomes 123456.
                long from = (long)(DepthFrom * 100);
                long to = (long)(DepthTo * 100);
                Dictionary<LineCurve, Stat> data = Helper.Calc(from, to);
                Results.Clear();
                foreach (LineCurve lc in data.Keys)
                {
                    Results.Add(new ResultDataItem(lc, data[lc]));
                }
            }
            finally
            {
                if (cp) Brideno.Progress.Close();
            }
        }

        private void CalcButton_Click(object sender, RoutedEventArgs e)
        {
            FillValues();
        }

        private void FindMaxButton_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedItems.Count == 0) return;
            long from = (long)(DepthFrom * 100);
            long to = (long)(DepthTo * 100);
            // Same scaling for the search width: the default 1 becomes 100.
            long searchWidth = (int)(SearchWidht * 100);
            List<LineCurve> selecteds = SelectedItems.Select(sel => sel.Curve).ToList();
            string res = Helper.FindMax(from, to, searchWidth, selecteds, out long pos);
            if (!string.IsNullOrEmpty(res))
            {
                MessageBoxWindow.InfoMessage(this, res);
                // An empty result shows nothing. The cursor moves only when a single curve is
                // selected; with several, only the message appears.
                if (SelectedItems.Count == 1)
                {
                    SetCursor?.Invoke(this, new SetCursorEventArgs((int)pos));
                }
            }
        }

        private void CopyAvgMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Copies the formatted three-decimal text, not the raw value.
            if (SelectedItems.Count == 1)
                Clipboard.SetText(SelectedItems[0].Avg);
        }

        private void SaveAvgSpecMenuItem_Click(object sender, RoutedEventArgs e)
        {
            long from = (long)(DepthFrom * 100);
            long to = (long)(DepthTo * 100);
            Helper.SaveSpec(from, to);
        }

        private void SaveToExcelMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string fileName = GlobalUI.UI.SaveFile("Укажите имя файла", "Excel files (*.xlsx)|*.xlsx");
            if (fileName == null) return;

            ExcelProvider xls = ExcelProvider.CreateProvider();
            bool cp = Brideno.Progress.Show("Сохранение", false, false);
            try
            {
                xls.Create();
                // The column index comes first and the row second: row 1 holds headers and data
                // starts at row 3.
                xls[0, 1] = "Кривая";
                xls[1, 1] = "Среднее";
                xls[2, 1] = "Максимальное";
                xls[3, 1] = "Минимальное";
                xls[4, 1] = "Разброс";
                xls[5, 1] = "Сумма";
                int row = 3;
                foreach (var res in Results)
                {
                    xls[0, row] = res.Name;
                    xls[1, row] = res.Avg;
                    xls[2, row] = res.Max;
                    xls[3, row] = res.Min; 
                    xls[4, row] = res.Dev;
                    xls[5, row] = res.Sum;
                    row += 1;
                }
                xls.Save(fileName);
                // Starts a process for the saved file path so it opens after export.
                new Process() { StartInfo = { FileName = fileName } }.Start();
            }
            finally
            {
                // Also runs when saving fails, releasing the provider and the progress display.
                xls.Close();
                if (cp) Brideno.Progress.Close();
            }
        }
    }
}
