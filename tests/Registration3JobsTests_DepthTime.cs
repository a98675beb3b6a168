using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Brideno;
using Brideno.Controls;
using Brideno.Registration;
using Registration3;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's registration by time (RegByTimeDlg.WriteTimeSession) and the recorder test
    /// form's event log (Registrator / device test).
    /// </summary>
    public class Registration3JobsTests_DepthTime
    {
        /// <summary>
        /// Stopping a registration by time names its interval file from the shipped settings' mask
        /// and puts it in their intervals folder.
        /// </summary>
        [Fact]
        public void TimeRegisteredIntervalGetsItsFileNameFromTheShippedSettings()
        {
            var cfg = XmlSerrializedObject.FromFile<Reg3Config>(Path.Combine(Run.Bin, "Reg3Config.xml"));
            var plt = new Planshet { Name = "R3", PriborName = "R3" };
            var info = new IntervalInfo(plt, new DepthDiapason(100L, 250L), new RecSession(10), new WellInfo()) { RegistredByTime = true };

            string name = FileNameFormatter.GetName(info, cfg.FileNameMask);
            string u = StringExtentions.CurrentDepthUnits.ToLower();
            Assert.Contains(1m.ToString("F2") + u + "." + 2.5m.ToString("F2") + u, name);
            Assert.Contains("R3", name);
            Assert.Equal(RegPaths.IntervalsPath, Path.Combine(RegPaths.IntervalsPath, cfg.IntervalsFolder));
        }

        [Fact]
        public void RecorderEventLogShowsTheRecordersEvents()
        {
            using (var log = new RegistratorEventsControl())
            {
                log.SetEvents(new List<RegEvent> { new RegEvent("driver loaded", NotifyIconType.Info) });
                Assert.Contains("driver loaded", ((System.Windows.Forms.RichTextBox)log.Controls[0]).Text);
            }
        }
    

        /// <summary>
        /// Stretch mode with two stops 5 cm apart (less than one 10 cm output step) writes the
        /// session instead of dividing by zero.
        /// </summary>
        [Fact]
        public void StretchedIntervalsLessThanOneStepApartAreWritten()
        {
            Run.UI(() =>
            {
                IGlobalUI bakUI = GlobalUI.UI;
                string bakFile = Reg3Config.FileName;
                Reg3Config bakCfg = Reg3Config.Instance;
                GlobalUI.UI = new Brideno.WinForms.GlobalUIWinForms();
                var cfg = Reg3Config.GetClone();
                cfg.RegByTimeMode = RegByTimeMode.AutoOneFile;
                cfg.RegByTimeStretchToDepth = true;
                Reg3Config.FileName = Made.TempFile("Reg3Config.xml");
                Reg3Config.NewConfig(cfg);
                Directory.CreateDirectory(RegPaths.BackUpPath); // made at the program's start (BackUpWorker)
                try
                {
                    using (var dlg = new RegByTimeDlg(new Planshet { Name = "R3", PriborName = "R3" }, new PriborConfig(), (IRegistration)Activator.CreateInstance(typeof(RegByTimeDlg).Assembly.GetType("Registration3.Registration"))))
                    {
                        var intervals = (List<RegistredOnPoint>)typeof(RegByTimeDlg).GetField("Intervals", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
                        foreach (long depth in new[] { 100000L, 100005L })
                        {
                            var point = new RegistredOnPoint { Depth = depth };
                            for (int i = 0; i < 5; i++)
                                point.Add(new OneStepRecord(0));
                            intervals.Add(point);
                        }
                        dlg.CurrentDepth = 100100;

                        dlg.WriteTimeSession();

                        Assert.Empty(intervals);
                    }
                }
                finally
                {
                    Reg3Config.FileName = bakFile;
                    Reg3Config.NewConfig(bakCfg);
                    GlobalUI.UI = bakUI;
                }
            });
        }

        /// <summary>
        /// The time registration's movement detector takes a tool standing at 1000 m from the
        /// first reading as standing; a jump of more than 2 cm starts moving.
        /// </summary>
        [Fact]
        public void TimeRegistrationDetectorTakesTheFirstReadingAsTheStandingDepth()
        {
            IGlobalUI bakUI = GlobalUI.UI;
            GlobalUI.UI = new Brideno.WinForms.GlobalUIWinForms();
            try
            {
                var detector = new Registration3.MovementDetector();
                int starts = 0;
                detector.StartMoving += (s, e) => starts++;
                var t = new DateTime(2024, 5, 6, 10, 0, 0);

                detector.SetDepth(100000, t);
                detector.SetDepth(100001, t.AddSeconds(1));
                Assert.Equal(0, starts);

                detector.SetDepth(100050, t.AddSeconds(2));
                Assert.Equal(1, starts);
            }
            finally
            {
                GlobalUI.UI = bakUI;
            }
        }

        /// <summary>
        /// Applying a new min/max to a palette whose opaque entries all share the highest value
        /// puts them at the new minimum instead of crashing.
        /// </summary>
        [Fact]
        public void AcousticPaletteMinMaxWithOneOpaqueValueDoesNotCrash()
        {
            using (var dlg = new AcousticPalletDialog())
            {
                var set = new PalettIntervals();
                set.Add(new AcPalettInterval(100, Color.Red));
                set.Add(new AcPalettInterval(100, Color.Blue));
                dlg.Intervals = set;

                typeof(AcousticPalletDialog).GetMethod("ApplyMinMax_button_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { null, EventArgs.Empty });

                Assert.Equal(2, dlg.Intervals.Count);
                Assert.All(dlg.Intervals, i => Assert.Equal((int)((System.Windows.Forms.NumericUpDown)dlg.Controls.Find("Min_numericUpDown", true)[0]).Value, i.Value));
            }
        }
    }
}
