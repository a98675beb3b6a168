extern alias Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Brideno;
using Brideno.Registration;
using Xunit;
using InstanceRegistration = Core::Registration3.Registration;

namespace Tests
{
    /// <summary>
    /// Registration32's main window (MainReg3Window) joined to the instance Registration:
    /// the side panel, time registration and the window's state texts.
    /// </summary>
    public class Registration32JoinsTests
    {
        static Registration32JoinsTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        /// <summary>
        /// A main window as MainReg3Window joins it: ResetSidePanel loads the plug-ins again, and
        /// time registration (its RegByTime window) takes the frames.
        /// </summary>
        class Window : IMainRegWindow
        {
            public InstanceRegistration Reg;
            public bool TimeRegistring;
            public List<RegData> ByTimeFrames = new List<RegData>();
            public int SidePanelResets;

            public async void ResetSidePanel() { SidePanelResets++; await Reg.LoadPlugins(); }
            public bool IsTimeRegistring() => TimeRegistring;
            public void AddRegByTimeData(RegData rd, RegistredData data, bool newData) { if (newData) ByTimeFrames.Add(rd); }

            public void SetAzerMode() { }
            public void EnableMenues() { }
            public string WindowCaption => "Registration32";
            public void ShowMessageBox(string msg, string caption) { }
            public bool ShowQuestionMessageBox(string msg, string caption, bool warning = false) => false;
            public void ShowWarningMessageBox(string msg, string caption) { }
            public void ShowErrorMessageBox(string msg, string caption) { }
            public void DisableToolBox() { }
            public void EnableToolBox() { }
            public void LoadPlanshet(Planshet plt) { }
            public void SetPriborNumber(string num) { }
            public void CloseChannelsView() { }
            public void CloseAcousticWindow() { }
            public void UpdateBigDepth() { }
            public void SetCaptionText(string caption) { }
            public void SetReceiveErrorState(string text, bool blinkSate) { }
            public void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time) { }
            public void MainPanelRender() { }
            public void MainPanelTablePaneRender() { }
            public void MainPanelTablePaneDrawDataToTable(OneStepRecord osr) { }
            public void MainPanelDrawData(OneStepRecord odr, RecSession session) { }
            public void SetPlanshet(Planshet plt) { }
            public void SetRegistring(bool registring) { }
            public void CloseRegByTimeWindow() { }
            public void SetRegByTimeStabTime(int time) { }
            public byte[] GetFormImageData() => null;
            public PixelImageData GetFormImagePixelData() => null;
            public bool IsDisposed => false;
            public object Invoke(Delegate method) => method.DynamicInvoke();
        }

        /// <summary>The WinForms UI whose warnings (the training recorder's notice) the operator answers with OK.</summary>
        class OperatorUI : Brideno.WinForms.GlobalUIWinForms
        {
            public override void ShowWarningMessageBox(string msg, string caption) { }
        }

        static Planshet MadePlanshet(string name)
        {
            var plt = new Planshet { Name = name, PriborName = name };
            string file = Made.TempFile(name + ".planshet");
            plt.Save(file);
            Directory.CreateDirectory(RegPaths.CfgPath);
            new PriborConfig { V3DriverB = "train" }.Save(RegPaths.CfgPath + name + ".pcfg");
            return Planshet.FromFile(file);
        }

        /// <summary>
        /// Loading the plug-ins no longer calls the window's ResetSidePanel (which loads them
        /// again), so a planshet is set; a frame received while the window registers by time goes
        /// to it, with the time channel counting.
        /// </summary>
        [Fact]
        public async Task SetPlanshetReturnsAndTimeRegistrationGetsTheFrames()
        {
            var reg = new InstanceRegistration();
            var window = new Window { Reg = reg, TimeRegistring = true };
            reg.MainForm = window;
            await reg.SetPlanshet(MadePlanshet("JW"));
            double seconds = 0;
            reg.RawDataReceived += (s, e) => seconds = e.RegistredData.Chanels["SECUNDOMER"];
            reg.StartRecordTime = DateTime.Now.AddSeconds(-5);

            var frame = new RegData(new ushort[8], new ushort[16]) { HasNewData = true };
            await reg.Receive(frame);

            Assert.Equal("JW", reg.Planshet.Name);
            Assert.Equal(0, window.SidePanelResets);
            Assert.Same(frame, Assert.Single(window.ByTimeFrames));
            Assert.True(seconds >= 5, "SECUNDOMER: " + seconds);
        }

        /// <summary>
        /// The window's state follows the registration: the training recorder connected (the
        /// power indicator takes it), registering started and stopped, the recorder disconnected.
        /// </summary>
        [Fact]
        public void TheWindowHearsConnectStartStopAndDisconnect()
        {
            GlobalUI.UI = new OperatorUI();
            Reg3Config.Instance.RegType = RegistratorType.Vulcan3Train;
            Directory.CreateDirectory(RegPaths.DrvPath);
            File.WriteAllBytes(Path.Combine(RegPaths.DrvPath, "v3a.bit"), new byte[0]);
            var reg = new InstanceRegistration();
            var heard = new List<string>();
            reg.RegistratorConnected += (s, e) => heard.Add("connected " + (s == Registrator.Current));
            reg.Started += (s, e) => heard.Add("started");
            reg.Stopped += (s, e) => heard.Add("stopped");
            reg.RegistratorDisconnected += (s, e) => heard.Add("disconnected");

            InstanceRegistrationTests.AsUIThread(() =>
            {
                InstanceRegistrationTests.Pump(reg.SetPlanshet(MadePlanshet("JS")));
                InstanceRegistrationTests.Pump(reg.ConnectToRegistrator());
                try
                {
                    InstanceRegistrationTests.Pump(reg.Start());
                    InstanceRegistrationTests.Pump(reg.Stop());
                }
                finally
                {
                    InstanceRegistrationTests.Pump(reg.DisconnectFromRegistrator());
                }
            });

            Assert.Equal(new[] { "connected True", "started", "stopped", "disconnected" }, heard);
        }
    }
}
