using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>WinForms dialogs of 031_Brideno, opened as the program opens them (under Xvfb).</summary>
    public class Brideno031Tests
    {
        static T Find<T>(Control root, string name) where T : Control
            => (T)root.Controls.Find(name, true).Single();

        /// <summary>
        /// The depth-shift dialog (main form, interval viewer and GlobalUIWinForms open it with
        /// ShowDialog and read SelectedDepth): its resources lay it out, the arrow follows the
        /// direction, and OK gives the typed metres, negative for Up.
        /// </summary>
        [Fact]
        public void ShiftDepthDialogGivesTheTypedShiftSignedByDirection()
        {
            DialogResult upResult = DialogResult.None, downResult = DialogResult.None;
            decimal upDepth = 0, downDepth = 0;
            string upArrow = null, downArrow = null, boxAfterSet = null;
            bool downCheckedAfterSet = false, controlsLaidOut = false;
            Run.UI(() =>
            {
                using (var dlg = new ShiftDepthDlg())
                {
                    dlg.Shown += (s, e) =>
                    {
                        var box = Find<TextBox>(dlg, "Depth_textBox");
                        controlsLaidOut = box.Width > 0 && Find<Button>(dlg, "OK_button").Text == "OK"
                            && dlg.ClientRectangle.Contains(Find<Button>(dlg, "OK_button").Bounds);
                        box.Text = "2.5";
                        Find<RadioButton>(dlg, "Up_radioButton").Checked = true;
                        upArrow = Find<Label>(dlg, "Wing_label").Text;
                        Find<Button>(dlg, "OK_button").PerformClick();
                    };
                    upResult = dlg.ShowDialog();
                    upDepth = dlg.SelectedDepth;
                }
                using (var dlg = new ShiftDepthDlg())
                {
                    dlg.Shown += (s, e) =>
                    {
                        // The setter shows the magnitude and picks the direction from the sign.
                        dlg.SelectedDepth = 1.5m;
                        boxAfterSet = Find<TextBox>(dlg, "Depth_textBox").Text;
                        downCheckedAfterSet = Find<RadioButton>(dlg, "Down_radioButton").Checked;
                        downArrow = Find<Label>(dlg, "Wing_label").Text;
                        Find<TextBox>(dlg, "Depth_textBox").Text = "0.75";
                        Find<Button>(dlg, "OK_button").PerformClick();
                    };
                    downResult = dlg.ShowDialog();
                    downDepth = dlg.SelectedDepth;
                }
            });

            Assert.True(controlsLaidOut);
            Assert.Equal(DialogResult.OK, upResult);
            Assert.Equal(-2.5m, upDepth);
            Assert.Equal("\uF0E9", upArrow);
            Assert.Equal("1.5", boxAfterSet);
            Assert.True(downCheckedAfterSet);
            Assert.Equal("\uF0EA", downArrow);
            Assert.Equal(DialogResult.OK, downResult);
            Assert.Equal(0.75m, downDepth);
        }

        /// <summary>
        /// The constants manager (main form and planshet editor open it on the planshet): a
        /// planshet whose curves name no instrument has them pointed at its own instrument, whose
        /// missing constants file is created; otherwise one tab per named instrument, case folded.
        /// </summary>
        [Fact]
        public void ConstantManagerOpensATabPerInstrumentAndCreatesMissingConstants()
        {
            string dir = Path.Combine(Path.GetTempPath(), "c031_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string bak = RegPaths.ExecutablePath;
            // The program joins its folders with backslashes; on Linux they land in dir as names.
            RegPaths.ExecutablePath = Path.Combine(dir, "app", "Registration3.exe");
            RegPaths.CreateRegistrationPaths();
            try
            {
                var plain = new Planshet { PriborName = "Vulkan" };
                plain.Curves.Add(new LineCurve());
                var named = new Planshet { PriborName = "Vulkan" };
                foreach (var src in new[] { "ak", "AK", "gk" })
                    named.Curves.Add(new LineCurve { ConstantSourse = src });
                string[] plainTabs = null, namedTabs = null;
                Run.UI(() =>
                {
                    using (var f = new ConstantManager(plain))
                        plainTabs = Find<TabControl>(f, "modules_tabControl").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
                    using (var f = new ConstantManager(named))
                        namedTabs = Find<TabControl>(f, "modules_tabControl").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
                });

                Assert.Equal(new[] { "VULKAN" }, plainTabs);
                Assert.Equal("Vulkan", plain.LineCurves.Single().ConstantSourse);
                Assert.True(File.Exists(RegPaths.ConstPath + "VULKAN.constants"));
                Assert.Equal(new[] { "AK", "GK" }, namedTabs);
                Assert.True(File.Exists(RegPaths.ConstPath + "AK.constants"));
            }
            finally
            {
                RegPaths.ExecutablePath = bak;
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The planshet editor (main form's planshet menu): the grid shows the planshet it was
        /// given, Apply hands that planshet to the redraw handler, and OK closes a changed
        /// planshet without the save prompt.
        /// </summary>
        [Fact]
        public void PlanshetEditorAppliesAndClosesWithOkWithoutPrompt()
        {
            var plt = new Planshet { PriborName = "Vulkan" };
            plt.Curves.Add(new LineCurve());
            object shown = null;
            Planshet applied = null;
            DialogResult result = DialogResult.None;
            Run.UI(() =>
            {
                using (var f = new Registration3.PlanshEditor_Form(plt))
                {
                    f.RenderPlanshet += (s, e) => applied = e.PlanshToApply;
                    f.Shown += (s, e) =>
                    {
                        shown = Find<PropertyGrid>(f, "propertyGrid").SelectedObject;
                        Find<Button>(f, "Apply_button").PerformClick();
                        plt.Changed = true;
                        Find<Button>(f, "OK_button").PerformClick();
                    };
                    result = f.ShowDialog();
                }
            });

            Assert.Same(plt, shown);
            Assert.Same(plt, applied);
            Assert.Equal(DialogResult.OK, result);
        }

        /// <summary>
        /// Depth correction by magnetic marks (interval viewer → IntervalMMCorrectionForm, Correct):
        /// marks at 10 and 20 m lie the set 10 m apart, so every record keeps its depth, the last
        /// one too.
        /// </summary>
        [Fact]
        public void MMCorrectionKeepsTheIntervalsLastRecord()
        {
            var plt = new Planshet { Name = "gk" };
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1 });
            var session = new RecSession(10);
            session.Start(Made.TempFile("session.dat"), false);
            for (long d = 1000; d <= 2000; d += 10)
            {
                var rec = new OneStepRecord(d);
                rec.CurvesData["GK"] = d / 100.0;
                if (d == 1000 || d == 2000)
                    rec.MM = new MMark { MMPresent = true };
                session.AddRecord(rec);
            }
            var file = Made.TempFile("well.interval");
            RecordInterval.WriteInterval(session, new IntervalInfo(plt, new DepthDiapason(1000, 2000), session), file, false, false);
            session.Close();
            var interval = new RecordInterval(file, false);

            DialogResult result = DialogResult.None;
            Run.UI(() =>
            {
                using (var dlg = new IntervalMMCorrectionForm(interval))
                {
                    dlg.Show();
                    Find<Button>(dlg, "Correct_button").PerformClick();
                    result = dlg.DialogResult;
                }
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(2000, interval.Session.MaxIndex);
            Assert.Equal(20.0, interval.Session.GetData(2000).CurvesData["GK"]);
        }

        /// <summary>
        /// Automatic voltage control (Vulcan's AVC_ON): the first sample after Start asks for the
        /// configured start voltage, so the registrator sends it.
        /// </summary>
        [Fact]
        public void VoltageAutoControlAsksForTheStartVoltageOnTheFirstSample()
        {
            string bak = RegPaths.ExecutablePath;
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "avc" + Path.GetRandomFileName())).FullName;
            RegPaths.ExecutablePath = Path.Combine(dir, "Registration3.exe");
            var avc = new VoltageAutoControl();
            new VoltageControlConfig { StartU = 40, DisaredU = 50, Tolerance = 2, VoltageChangeStep = 3, AccumFrameCount = 4, MaxRegistratorU = 62 }
                .Save(Path.Combine(dir, "AvtoVoltageConfig", "dev.xml"));
            try
            {
                Assert.True(avc.Start("dev"));
                avc.SetData(30, 45, 10);
                Assert.True(avc.NeedToSet);
                Assert.Equal(40, avc.NewU);
            }
            finally
            {
                avc.Stop();
                RegPaths.ExecutablePath = bak;
            }
        }

        /// <summary>
        /// The port dialog of GlobalUIWinForms (the A485 reader asks it when no port is stored):
        /// the port chosen with OK is handed back.
        /// </summary>
        [Fact]
        public void ComPortDialogHandsBackThePortChosenWithOk()
        {
            string port = null;
            Run.UI(() =>
            {
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var dlg = Application.OpenForms.OfType<ComPortSelectForm>().FirstOrDefault();
                    if (dlg == null || !dlg.Visible)
                        return;
                    timer.Stop();
                    var box = Find<ComboBox>(dlg, "comboBox");
                    box.SelectedIndex = box.Items.Add("COM3");
                    Find<Button>(dlg, "OK_button").PerformClick();
                };
                timer.Start();
                port = new Brideno.WinForms.GlobalUIWinForms().GetComPort();
                timer.Dispose();
            });

            Assert.Equal("COM3", port);
        }

        /// <summary>
        /// The PPK30 panel before a device is given to it: mode boxes and buttons do nothing.
        /// </summary>
        [Fact]
        public void Pkk30PanelWithoutDeviceTakesClicksQuietly()
        {
            Run.UI(() =>
            {
                using (var f = new Form())
                {
                    var panel = new Brideno.Registrators.Forms.PKK30ControlPanel();
                    f.Controls.Add(panel);
                    f.Show();
                    Find<CheckBox>(panel, "выход_метки_checkBox").Checked ^= true;
                    foreach (var name in new[] { "SpeedPlus_button", "ImmOn_button", "Query_button", "Set_button" })
                        Find<Button>(panel, name).PerformClick();
                }
            });
        }

        /// <summary>
        /// The list editors' clipboard (copy and paste of items): the items the program's lists
        /// hold, of Brideno and of Brideno.Plugins, come back; an object of another type that
        /// another program put in the same format (here a Point) is not read.
        /// </summary>
        [Fact]
        public void ClipboardGivesBackOnlyTheProgramsOwnItems()
        {
            object[] own = null, plugin = null, other = null;
            Run.UI(() =>
            {
                MyClipBoard.SetObjects(new Warning { Name = "w1" });
                own = MyClipBoard.GetObjects();
                MyClipBoard.SetObjects(new Brideno.Plugins.SourseActParam { Num = "12" });
                plugin = MyClipBoard.GetObjects();
                MyClipBoard.SetObjects(new System.Drawing.Point(1, 2));
                other = MyClipBoard.GetObjects();
            });

            Assert.Equal("w1", Assert.IsType<Warning>(Assert.Single(own)).Name);
            Assert.Equal("12", Assert.IsType<Brideno.Plugins.SourseActParam>(Assert.Single(plugin)).Num);
            Assert.Empty(other);
        }

        /// <summary>
        /// The voltage window with the supply switch shown (V3 in DC mode) takes device data while
        /// the current registrator is no Vulcan.
        /// </summary>
        [Fact]
        public void VoltageFormWithSupplySwitchTakesDataWithoutVulcan()
        {
            var current = Registrator.Current;
            Registrator.Current = null;
            try
            {
                Run.UI(() =>
                {
                    using (var f = new VoltageSetForm(0, 0, true, ToolPowerMode.DC))
                    {
                        f.Show();
                        f.OnDataReceived(null, new DataReceiveEventArgs(new RegData(), 0));
                    }
                });
            }
            finally { Registrator.Current = current; }
        }
    }
}
