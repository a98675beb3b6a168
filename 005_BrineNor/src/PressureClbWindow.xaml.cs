/*
 * Collects pressure calibration measurements for a Planshet and turns them into curve constants.
 * The Planshet constructor loads that Planshet's profile and saved results, selects the first
 * pressure and temperature points, builds the table columns from the profile, and binds the window
 * to itself. The registration event handlers keep CurrentPressureChannel and CurrentTemp at their
 * latest non-NaN readings. Measure_Button_Click averages these readings over MeasureTimeS seconds,
 * stores the result under the selected temperature and pressure values, and saves the results
 * file. CalcCoef computes constants from the stored results, and these can then be written to a
 * curve, a constants file or a text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

using Brideno;
using Brideno.PressureClb;
using Brideno.Registration;

using RalnoRia;

using BrineNor.PressureClb;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для PressureClbWindow.xaml
    /// </summary>
    public partial class PressureClbWindow : Window
    {
        /// <summary>
        /// Stays NaN until a non-NaN reading arrives; the measurement loop skips samples while it
        /// is NaN.
        /// </summary>
        public double CurrentPressureChannel { get; set; } = double.NaN;
        public double CurrentTemp { get; set; } = double.NaN;
        /// <summary>
        /// Length of one measurement, 10 seconds by default; the progress bar advances in whole
        /// seconds of this span.
        /// </summary>
        public int MeasureTimeS { get; set; } = 10;

        /// <summary>
        /// Results keyed first by temperature point value, then by pressure point value; the
        /// Planshet constructor replaces this instance with the loaded file.
        /// </summary>
        public PressureClbResults ClbResults { get; set; } = new PressureClbResults();

        public PressureClbWindow()
        {
            InitializeComponent();
        }

        private string GetResultsFileName()
        {
            var dir = Path.Combine(RegPaths.CalibrationsPath, "PressureClb");
            Directory.CreateDirectory(dir);

            return Path.Combine(dir, $"{Planshet.Name}_ClbResults.json");
        }

        public PressureClbWindow(Planshet plt)
        {
            InitializeComponent();
            this.Title += " для " + plt.Name;

            // Planshet must be set before LoadClbResults, whose file name comes from it, and
            // Profile before the two calls below, which read its lists.
            this.Planshet = plt;
            this.Profile = PressureClbProfile.LoadProfile(plt.Name);
            LoadClbResults();

            SetDefaultPressTemp();
            UpdateTableColumns();
            // Binding to the window itself lets XAML reach Profile, the selections and the current
            // readings.
            this.DataContext = this;
        }

        public PressureClbProfile Profile { get; set; }

        public PressureItem SelectedPressureItem { get; set; }
        public TempItem SelectedTempItem { get; set; }

        private void SaveClbResults()
        {
            ClbResults.SaveAsJson(GetResultsFileName());
        }

        private void LoadClbResults()
        {
            ClbResults = GetResultsFileName().TryLoadFromJson<PressureClbResults>(true);
        }

        Planshet Planshet { get; set; }

        public void Registration_RawDataReceived(object sender, RawDataReceivedEventArgs e)
        {       
            // Only the profile's pressure channel is read; a NaN reading keeps the previous value,
            // but the text block is updated either way.
            if(Profile.PressureChannelName != null && e.RegistredData.Chanels.ContainsKey(Profile.PressureChannelName))
            {
                var v = e.RegistredData.Chanels[Profile.PressureChannelName];
                if (!double.IsNaN(v))
                {
                    CurrentPressureChannel = v;
                }
                CurrentPressureChannel_TextBlock.UpdateTextBinding();
            }            
        }

        private void UpdateTempValue(OneStepRecord r)
        {
            // Temperature comes from computed records of both the depth and the timer events, with
            // the same NaN rule as pressure.
            if (Profile.TempChannelName != null && r.CurvesData.ContainsKey(Profile.TempChannelName))
            {
                var v = r.CurvesData[Profile.TempChannelName];
                if (!double.IsNaN(v))
                {
                    CurrentTemp = r.CurvesData[Profile.TempChannelName];
                }
                CurrentTempChannel_TextBlock.UpdateTextBinding();
            }
        }

        public void Registration_NewDataAtDepth(object sender, NewDataAtDepthEventArgs e)
        {
            UpdateTempValue(e.Record);
        }

        public void Registration_DataCalcByTimer(object sender, NewDataAtDepthEventArgs e)
        {
            UpdateTempValue(e.Record);
        }

        public bool IsClosed { get; private set; }

        protected override void OnClosed(EventArgs e)
        {
            // Set once the window closes and never reset.
            this.IsClosed = true;
            base.OnClosed(e);
        }

        private void SetDefaultPressTemp()
        {
            // Picks the first point of each list; an empty list leaves the previous selection as
            // it was.
            if (Profile.PressureList.Count > 0)
            {
                SelectedPressureItem = Profile.PressureList[0];
            }
            if (Profile.TempList.Count > 0)
            {
                SelectedTempItem = Profile.TempList[0];
            }
        }

        private void MekeTestResults()
        {
            for (double t = 0; t < 100; t += 20)
            {
                var temp = new PressureClbResult();
                for (double p = 100; p < 1000; p += 100)
                {
                    temp.PressureItems[p] = new PressureClbResultItem()
                    {
                        RealPressure = new PressureItem() { Value = p },
                        TempValue = t,
                        PressureCode = p * 99
                    };
                }

                ClbResults.TempItems[t] = temp;
            }
        }

        private void UpdateTableColumns()
        {
            // Builds one temperature column plus one column per profile pressure point, so it must
            // run again whenever the profile's pressure list changes.
            Results_GridView.Columns.Clear();
            Results_GridView.Columns.Add(new System.Windows.Controls.GridViewColumn()
            {
                Header = "Температура",
                DisplayMemberBinding = new System.Windows.Data.Binding("Value.AvgTemp")
                {
                    Converter = new DoubleToStringConverter()
                },
            });
            foreach (var p in Profile.PressureList)
            {
                // The key is written with "R" and the invariant culture so the indexer path holds
                // the exact double with a dot; 250.5 becomes [250.5], not [250,5], under a
                // comma-decimal culture.
                var gvc = new System.Windows.Controls.GridViewColumn()
                {
                    Header = p.Value.ToString(),
                    DisplayMemberBinding = new System.Windows.Data.Binding($"Value.PressureItems[{p.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)}].PressureCode")
                    {
                        Converter = new DoubleToStringConverter()
                    },
                };
                Results_GridView.Columns.Add(gvc);
            }
        }

        private void Params_Button_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits an XML deep copy, so Cancel leaves the current Profile untouched;
            // on OK the copy replaces it, is saved, and the columns and default selections are
            // rebuilt.
            var cloneProfile = this.Profile.CloneXml<PressureClbProfile>();
            var win = new PressureClbProfileWindow(cloneProfile) { Owner = this };
            var res = win.ShowDialog();
            if (res == true)
            {
                this.Profile = cloneProfile;
                Profile.Save();

                UpdateTableColumns();
                SetDefaultPressTemp();

                // Setting DataContext to null and back makes every binding re-read, including the
                // ones on the replaced Profile.
                this.DataContext = null;
                this.DataContext = this;
            }
        }

        private void CalcCoef_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If CalcConsts throws, the text is cleared and SaveConstsStackPanel is disabled,
                // so its save actions are enabled only after a successful calculation.
                ClbResults.CalcConsts(Profile);
                ConstResults_TextBox.Text = $"Формула:\r\n" +
                    $"{ClbResults.Expression}\r\n\r\n" +
                    $"{ClbResults.Consts}\r\n\r\n" +
                    $"Погрешность={ClbResults.Porg}";                
                SaveConstsStackPanel.IsEnabled = true;
            }
            catch(Exception ex)
            {
                ConstResults_TextBox.Text = "";
                SaveConstsStackPanel.IsEnabled = false;
                ExceptionWindow.ShowExceptionWindow(this, Title, "Не удалось выполнить расчет", ex);
            }
        }

        private void SaveConstsToCurve_Click(object sender, RoutedEventArgs e)
        {
            var txt = ClbResults.Consts;
            // Does nothing when no constants have been calculated; cancelling the curve choice
            // (null) also does nothing.
            if(txt.Length > 0 && Planshet != null)
            {
                var curvesNames = Planshet.LineCurves.Select(lc => lc.Name).ToList();
                var crv = OneItemSelectWindow.ShowSelectDialog(this, curvesNames, "Укажите кривую");
                if(crv != null)
                {
                    var curve = Planshet.LineCurves.FirstOrDefault(c => c.Name == crv);
                    // Only the curve object in memory changes; this handler writes nothing to
                    // disk.
                    curve.Constants = CurveConstants.FromStringList(txt);
                    MessageBoxWindow.InfoMessage(this, "Константы сохранены в кривую " + crv);
                }
            }            
        }

        private void SaveConstsToMetrology_Click(object sender, RoutedEventArgs e)
        {
            var txt = ClbResults.Consts;
            if (txt.Length > 0 && Planshet != null)
            {
                var curvesNames = Planshet.LineCurves.Select(lc => lc.Name).ToList();
                var crv = OneItemSelectWindow.ShowSelectDialog(this, curvesNames, "Укажите кривую");

                if (crv != null)
                {
                    var curve = Planshet.LineCurves.FirstOrDefault(c => c.Name == crv);
                    // The constants file is named after the curve's ConstantSourse or, when that
                    // is empty, after the Planshet's PriborName; with name X the file is ConstPath
                    // + "X.constants", and a missing file is first created empty.
                    var prbName = curve.ConstantSourse;
                    if(prbName.Length == 0)
                    {
                        prbName = Planshet.PriborName;
                    }
                    var fileName = RegPaths.ConstPath + prbName + ".constants";
                    var col = new ConstantsCollection() { FileName = fileName };
                    if (File.Exists(fileName))
                    {
                        col = ConstantsCollection.FromFile(fileName);
                    }
                    else
                    {
                        col.Save(fileName);
                    }

                    // Offers the device numbers already in the file, plus the Planshet's number
                    // for this device if absent, and preselects that number.
                    var numbers = col.Collection.Select(c => c.Number).ToList();
                    var defNumber = Planshet.PriborNumber.GetNumber( prbName);
                    if (!numbers.Contains(defNumber))
                    {
                        numbers.Add(defNumber);
                    }
                    int defInd = numbers.IndexOf(defNumber);
                    if(defInd < 0)
                    {
                        defInd = 0;
                    }

                    var deviceNumber = OneItemSelectWindow.ShowSelectDialog(this, numbers.ToList(), "Выберите номер прибора", defInd);

                    if(deviceNumber != null)
                    {
                        var cnst = CurveConstants.FromStringList(txt);
                        cnst.Name = curve.Name;
                        // Stores the constants under the chosen device number with the current
                        // time, then writes the collection to its file.
                        col.SetCurveConstants(deviceNumber, cnst, null, DateTime.Now);
                        col.Save();
                        MessageBoxWindow.InfoMessage(this, "Константы сохранены в метрологию для кривой " + crv + " для прибора №" + deviceNumber);
                    }
                }
            }

        }

        private void Clear_Button_Click(object sender, RoutedEventArgs e)
        {
            // After confirmation, removes all measurements and overwrites the saved results file
            // with the empty set.
            if(MessageBoxWindow.Question(this, "Очистить результаты измерений?", "Подтверждение") == true)
            {
                ClbResults.TempItems.Clear();
                Results_ListView.Items.Refresh();
                UpdateTableColumns();
                SaveClbResults();
            }
        }

        private async void Measure_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A profile that fails Validate blocks measurement, and its message is shown.
                Profile.Validate();
            }
            catch(Exception ex)
            {
                MessageBoxWindow.ErrorMessage(this, ex.Message);
                return;
            }

            try
            {
                // Disabling the whole window blocks other actions during the measurement; finally
                // re-enables it and resets the progress bar, even after an exception.
                this.IsEnabled = false;
                var startTime = DateTime.Now;
                var endTime = startTime.AddSeconds(MeasureTimeS);
                var temps = new List<double>();
                var presses = new List<double>();
                // Polls every 100 ms; with MeasureTimeS 10 that gives about 100 samples of each
                // value.
                while (DateTime.Now < endTime)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    var prs = (int)(DateTime.Now - startTime).TotalSeconds;
                    if (prs <= Measure_ProgressBar.Maximum)
                    {
                        Measure_ProgressBar.Value = prs;
                    }
                    // Each sample is whatever the event handlers last set, so one reading counts
                    // several times when events arrive more slowly than 100 ms.
                    if (!double.IsNaN(CurrentTemp))
                    {
                        temps.Add(CurrentTemp);
                    }
                    if (!double.IsNaN(CurrentPressureChannel))
                    {
                        presses.Add(CurrentPressureChannel);
                    }
                }

                // If either value stayed NaN for the whole span, nothing is stored. Otherwise,
                // readings of 20.1 and 20.3 with temperature point 20 selected store an average of
                // 20.2 under TempItems[20], replacing any earlier result at the same pressure.
                if(temps.Count > 0 && presses.Count > 0)
                {
                    var avgTemp = temps.Average();
                    var avgPressure = presses.Average();
                    if (!ClbResults.TempItems.ContainsKey(SelectedTempItem.Value))
                    {
                        ClbResults.TempItems[SelectedTempItem.Value] = new PressureClbResult();
                    }
                    ClbResults.TempItems[SelectedTempItem.Value].PressureItems[SelectedPressureItem.Value] = new PressureClbResultItem()
                    {
                        PressureCode = avgPressure,
                        TempValue = avgTemp,
                        RealPressure = SelectedPressureItem
                    };
                    Results_ListView.Items.Refresh();
                    SaveClbResults();
                }
            }
            catch (Exception ex)
            {
                ExceptionWindow.ShowExceptionWindow(this, Title, "Не удалось выполнить измерение", ex);
            }
            finally
            {
                Measure_ProgressBar.Value = 0;
                this.IsEnabled = true;
            }
        }

        private void SaveConstsToText_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "Text files|*.txt"
            };

            if (dlg.ShowDialog() == true)
            {
                // Writes the whole text box, including the formula and error lines, not only the
                // constants.
                File.WriteAllText(dlg.FileName, ConstResults_TextBox.Text);
            }
        }
    }
}
