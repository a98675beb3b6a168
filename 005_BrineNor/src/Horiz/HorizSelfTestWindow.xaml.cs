/*
 * A window runs a list of self-test entries against a recorder object, adds a control for each
 * test to a stack panel, and writes a text log for each pass. The constructor restores the chosen
 * subset of tests from user settings, and SelectTest edits and saves that subset. The XAML binds
 * to the command properties because the window is its own DataContext, and these commands call
 * RunTests. RunTests turns off starting, suspends the recorder's exchange, and restores both in a
 * finally block. Cancel sets a flag that is checked after each test and forwards the cancel to the
 * test that is running.
 */
using System;
using static Brideno.GlobalUI;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brideno;
using BrineNor;
using RalnoRia;
using Brideno.Registrators.Horiz;
using System.IO;
using System.Text;
using System.Windows;
using System.ComponentModel;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Interaction logic for HorizSelfTestWindow.xaml
    /// </summary>
    public partial class HorizSelfTestWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Tests holds every entry passed in, and SelectedTests is the subset that RunSelectedTests
        /// runs.
        /// </summary>
        HorizSelfTestEntry[] Tests;
        HorizSelfTestEntry[] SelectedTests;

        HorizRegistrator Horiz;
        /// <summary>
        /// Reset at the start of each run, set by Cancel, and read after each test and in the
        /// repeat condition.
        /// </summary>
        bool Cancelation;
        /// <summary>
        /// Non-null only while a run is in progress, so Cancel forwards to an entry only when a
        /// test is active.
        /// </summary>
        HorizSelfTestEntry CurrentHorizSelfTestEntry;
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            // Проверьте событие на null
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        bool _CanStartTests = true;

        public HorizSelfTestWindow(HorizRegistrator horiz,HorizSelfTestEntry[] tests)
        {
            InitializeComponent();
            this.Horiz = horiz;
            Tests = tests;

            // The setting holds the ToString texts of the chosen tests. For example, a saved value
            // of ["A","C"] with tests A, B and C selects A and C. A missing setting, or one of
            // another type, selects all tests.
            var settings = UserSettings.Get(Title + "_SelectedTests");
            if(settings is string[])
            {
                var s = settings as string[];
                var selected = new List<HorizSelfTestEntry>();
                foreach (var t in tests)
                {
                    if (s.ToList().Contains(t.ToString()))
                    {
                        selected.Add(t);
                    }
                }
                SelectedTests = selected.ToArray();
            }
            else
            {
                SelectedTests = tests.ToArray();
            }

            // Lets the XAML bindings reach the commands, CanStartTests and DoRepeat.
            this.DataContext = this;
        }
        public WindowCommand SelectTestCmd
        {
            get
            {
                // Each read of the property builds a new WindowCommand.
                return new WindowCommand(() =>
                {
                    SelectTest();
                    return;
                });

            }
        }

        public bool CanStartTests
        {
            get { return _CanStartTests; }
            set { _CanStartTests = value; OnPropertyChanged(nameof(CanStartTests)); }
        }
        public bool DoRepeat
        {
            get { return _DoRepeat; }
            set { _DoRepeat = value; OnPropertyChanged(nameof(DoRepeat)); }
        }
        public WindowCommand RunAllTestsCmd
        {
            get
            {
                return new WindowCommand(async () =>
                {
                    await RunAllTests();
                    return;
                });

            }
        }
        public WindowCommand RunSelectedTestsCmd
        {
            get
            {
                return new WindowCommand(async () =>
                {
                    await RunSelectedTests();
                    return;
                });

            }
        }
        async Task RunAllTests()
        {
            await RunTests(Tests);

        }

        async Task RunSelectedTests()
        {
            await RunTests(SelectedTests);

        }
        bool _DoRepeat;

        async Task RunTests(HorizSelfTestEntry[] tests)
        {
            CanStartTests = false;
            Cancel_button.IsEnabled = true;
            Cancelation = false;
            progressBar1.Visibility = Visibility.Visible;
            // The previous value is saved here and restored in the finally block, so the exchange
            // state comes back even if a test throws.
            var old = Horiz.SuspendExchange;
            Horiz.SuspendExchange = true;
            try
            {
                // Each pass runs the whole list again. DoRepeat is read only when a pass ends, so
                // changing it takes effect after the current pass.
                do
                {
                    StringBuilder report = new StringBuilder();
                    report.AppendLine(Brideno.StringExtentions.GetDateString());
                    report.AppendLine("Start Autonomous Recorder Self-Test".Loc("Старт самодиагностики автономного регистратора"));
                    report.AppendLine();
                    this.TestsStackPanel.Children.Clear();
                    // The progress bar's maximum is the sum of the delays. For example, delays of
                    // 3, 5 and 2 give a maximum of 10 and values of 3, 8 and 10.
                    var Duration = tests.Sum(t => t.Delay);
                    progressBar1.Maximum = Duration;
                    int Elapsed = 0;
                    await Task.Delay(2000);
                    foreach (var t in tests)
                    {
                        report.AppendLine(Brideno.StringExtentions.GetDateString());
                        report.AppendLine(t.Desc);
                        CurrentHorizSelfTestEntry = t;
                        var f = new SelfTestItemControlWpf(t);
                        this.TestsStackPanel.Children.Add(f);
                        System.Threading.Thread.Sleep(500);
                        var res = await t.RunTest(Horiz,f);
                        await UI.DoEventsAsync();
                        report.AppendLine(res);
                        report.AppendLine();
                        // The flag is checked only after the awaited test returns, so the
                        // cancelled test's result is still logged before the loop breaks.
                        if (Cancelation)
                        {

                            report.AppendLine(Brideno.StringExtentions.GetDateString());
                            report.AppendLine("Test canceled".Loc("Проверка отменена"));
                            break;
                        }
                        Elapsed += t.Delay;
                        // Keeps Value from going past Maximum.
                        if (Elapsed <= progressBar1.Maximum)
                        {
                            progressBar1.Value = Elapsed;
                        }
                    }
                    // Writes one log per pass, including a cancelled pass, to the backup folder.
                    // The date goes in the file name and the text uses code page 1251.
                    File.WriteAllText(Path.Combine(RegPaths.BackUpPath, $"[{Brideno.StringExtentions.GetDateString(true)}] HorizSelfTest.log"), report.ToString(), Encoding.GetEncoding(1251));
                } while (DoRepeat && !Cancelation);
            }
            finally
            {
                CurrentHorizSelfTestEntry = null;
                CanStartTests = true;
                Cancel_button.IsEnabled = false;
                progressBar1.Visibility = Visibility.Hidden;
                Horiz.SuspendExchange = old;
            }
        }

        void SelectTest()
        {
            // The dialog lists every test with the current subset already checked. Only on OK does
            // the choice replace SelectedTests and get saved by its ToString texts.
            var dlg = new ItemsSelectionWindow(Tests.ToList(), false);
            dlg.SetSelected(SelectedTests.Cast<object>().ToList());
            dlg.Title = "Select tests to run".Loc("Выберите тесты для запуска");
            var res = dlg.ShowDialogGetOwner();
            if (res == true)
            {
                var selected = dlg.SelectedObjects.Select(t => t as HorizSelfTestEntry).ToArray();
                var result = selected.Select(t => t.ToString()).ToArray();
                UserSettings.Set(Title + "_SelectedTests", result);
                this.SelectedTests = selected;
            }
                

        }

        public WindowCommand CancelCmd
        {
            get
            {
                return new WindowCommand(() =>
                {
                    Cancel();
                    return;
                });

            }
        }

        /// <summary>
        /// The button is disabled at once, and the running entry gets its own Cancel call. RunTests
        /// still waits for that test to return before it stops.
        /// </summary>
        private void Cancel()
        {
            Cancelation = true;
            Cancel_button.IsEnabled = false;
            if (CurrentHorizSelfTestEntry != null)
            {
                CurrentHorizSelfTestEntry.Cancel();
            }
        }
    }
}
