using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls.Registration;
using Brideno.Registration;
using Registration3;
using Xunit;

namespace Tests
{
    public class Slips54BTests
    {
        // Find 56: Cancel on the save prompt keeps the device list and its edits on the device shown.
        [Fact]
        public void CancelOnDeviceSwitchKeepsEditsOnTheDeviceShown()
        {
            var consts = new ConstantsCollection { Name = "T" };
            var first = new DeviceConstants("1");
            var second = new DeviceConstants("2");
            first.Collection.Add(new CurveConstants("GK"));
            second.Collection.Add(new CurveConstants("GK"));
            consts.Collection.Add(first);
            consts.Collection.Add(second);
            Run.UI(() =>
            {
                using (var form = new Form())
                {
                    var ctl = new ConstantManagerControl(consts, null) { Dock = DockStyle.Fill };
                    form.Controls.Add(ctl);
                    form.Show();
                    var devices = Registration3SlipsTests.Field<Brideno.Controls.ItemsListConrtol>(ctl, "DeviceNumbers_itemsListConrtol");
                    devices.Items_listBox.SelectedItem = first;
                    Registration3SlipsTests.Field<Brideno.Controls.ItemsListConrtol>(ctl, "Curves_itemsListConrtol").Items_listBox.SelectedIndex = 0;
                    ctl.ConstantsChanged = true;
                    // The operator edits the curve, picks the second device and cancels the save prompt.
                    using (var timer = new Timer { Interval = 300 })
                    {
                        timer.Tick += (s, e) =>
                        {
                            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                                AksTests.All(f).OfType<Button>().First(b => b.Text == "Cancel").PerformClick();
                        };
                        timer.Start();
                        devices.Items_listBox.SelectedItem = second;
                    }

                    Assert.Same(first, devices.Items_listBox.SelectedItem);
                    Registration3SlipsTests.Field<TextBox>(ctl, "DeviceLength_textBox").Text = "5";
                    Assert.Equal(5m, first.DeviceLength);
                    Assert.Null(second.DeviceLength);
                }
            });
        }

        // Find 57: the oscilloscope window opens while the current registrator is no Vulcan.
        [Fact]
        public void OscilloscopeOpensWithoutVulcanRegistrator()
        {
            var current = Registrator.Current;
            Registrator.Current = null;
            try
            {
                Run.UI(() => { using (var f = new OSCForm()) f.Show(); });
            }
            finally { Registrator.Current = current; }
        }

        // Find 58: a folder copy that fails is not reported as all data exported.
        [Fact]
        public void FailedFolderCopyShowsNoSuccessMessage()
        {
            RegPaths.ExecutablePath = Made.TempFile("Registration3.exe");
            string archive = Path.Combine(Path.GetDirectoryName(RegPaths.ExecutablePath), "archive");
            Directory.CreateDirectory(Path.Combine(archive, "W1"));
            // The planshet folder holds a file of the folder's name, so its copy cannot make the folder.
            Directory.CreateDirectory(RegPaths.PlanshPath);
            File.WriteAllText(RegPaths.PlanshPath + "W1", "");
            int messages = 0;
            IGlobalUI savedUI = GlobalUI.UI;
            GlobalUI.UI = new Brideno.WinForms.GlobalUIWinForms();
            try
            {
                using (var form = new Main_Form())
                using (var timer = new Timer { Interval = 300 })
                {
                    // The operator picks the archive folder; each message is confirmed.
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        {
                            if (f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) is FolderBrowserDialog fb)
                            {
                                typeof(FolderBrowserDialog).GetField("selectedPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fb, archive);
                                f.DialogResult = DialogResult.OK;
                            }
                            else
                            {
                                messages++;
                                f.Close();
                            }
                        }
                    };
                    timer.Start();
                    var ex = Assert.Throws<TargetInvocationException>(() => typeof(Main_Form).GetMethod("CopyFoldersWithProgress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty }));
                    Assert.True(ex.InnerException is IOException, ex.InnerException.ToString());
                }
            }
            finally { GlobalUI.UI = savedUI; }
            Assert.Equal(0, messages);
        }
    }
}
