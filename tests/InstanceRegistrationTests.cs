extern alias Core;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Xunit;
using InstanceRegistration = Core::Registration3.Registration;

namespace Tests
{
    /// <summary>
    /// The instance Registration that Registration32 creates and its main window, commands and
    /// plug-ins drive (Registration.Instance), registering from the Vulcan-3 training recorder.
    /// </summary>
    public class InstanceRegistrationTests
    {
        static InstanceRegistrationTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        /// <summary>The WinForms UI whose warnings (the training recorder's notice) the operator answers with OK.</summary>
        class OperatorUI : Brideno.WinForms.GlobalUIWinForms
        {
            public override void ShowWarningMessageBox(string msg, string caption) { }
        }

        /// <summary>The operator picks the given file and reads the closing message.</summary>
        class FilePickingUI : Brideno.WinForms.GlobalUIWinForms, IGlobalUI
        {
            public string File;
            Task<string> IGlobalUI.OpenFileAsync(string title, string filter, string initDir) => Task.FromResult(File);
            public override Task ShowMessageBoxAsync(string msg, string caption) => Task.CompletedTask;
        }

        /// <summary>
        /// Convert → recovering a damaged RD file (FileUtils.RecoverRD): the frames that read whole
        /// go to name_recovered.rd, the torn last frame is left out.
        /// </summary>
        [Fact]
        public void RecoverRdKeepsTheWholeFramesOfATornFile()
        {
            string rd = Made.TempFile("raw.rd");
            using (var f = File.Create(rd))
            {
                for (int i = 0; i < 3; i++)
                    new RegData(new ushort[8], new ushort[16]) { DepthCM = 100 * i }.Serrialize(f);
                f.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            var saved = GlobalUI.UI;
            GlobalUI.UI = new FilePickingUI { File = rd };
            try { Pump(FileUtils.RecoverRD()); }
            finally { GlobalUI.UI = saved; }

            using (var f = File.OpenRead(Path.Combine(Path.GetDirectoryName(rd), "raw_recovered.rd")))
            {
                var depths = new System.Collections.Generic.List<int>();
                while (f.Position < f.Length)
                    depths.Add(RegData.Deserialize(f).DepthCM);
                Assert.Equal(new[] { 0, 100, 200 }, depths);
            }
        }

        /// <summary>The UI thread's wait: its messages (timers, the recorder's worker) run while the task goes on.</summary>
        internal static void Pump(Task task)
        {
            while (!task.IsCompleted)
                Application.DoEvents();
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the job with this thread as the program's UI thread: what the recorder's worker posts
        /// (its progress, its end, which Registrator.Close waits for) runs here while it pumps. Mono's
        /// WinForms context posts through one control made on the thread of the process's first
        /// control, in a test run another test's thread that nothing pumps.
        /// </summary>
        internal static void AsUIThread(Action job)
        {
            var saved = SynchronizationContext.Current;
            bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            try
            {
                using (var marshal = new Control())
                {
                    marshal.CreateControl();
                    SynchronizationContext.SetSynchronizationContext(new ControlContext(marshal));
                    job();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
                WindowsFormsSynchronizationContext.AutoInstall = autoInstall;
            }
        }

        /// <summary>Posts to the thread that made the control, as the WinForms context does on Windows.</summary>
        class ControlContext : SynchronizationContext
        {
            readonly Control control;
            public ControlContext(Control control) { this.control = control; }
            public override void Post(SendOrPostCallback d, object state) => control.BeginInvoke(d, state);
            public override void Send(SendOrPostCallback d, object state) => control.Invoke(d, state);
            public override SynchronizationContext CreateCopy() => this;
        }

        [Fact]
        public void RegistersTheTrainingRecorderIntoTheSessionAndWritesTheRecordedInterval()
        {
            var plt = new Planshet { Name = "IR", PriborName = "IR" };
            string pltFile = Made.TempFile("IR.planshet");
            plt.Save(pltFile);
            Directory.CreateDirectory(RegPaths.CfgPath);
            new PriborConfig { V3DriverB = "train" }.Save(RegPaths.CfgPath + "IR.pcfg");
            Directory.CreateDirectory(RegPaths.DrvPath);
            File.WriteAllBytes(Path.Combine(RegPaths.DrvPath, "v3a.bit"), new byte[0]);
            GlobalUI.UI = new OperatorUI();
            Reg3Config.Instance.RegType = RegistratorType.Vulcan3Train;
            Reg3Config.Instance.V3TrainImmSpeed = 500;
            Reg3Config.Instance.IntervalsFolder = "IRTEST";
            string intervals = RegPaths.IntervalsPath + "IRTEST";
            if (Directory.Exists(intervals))
                Directory.Delete(intervals, true);

            var reg = new InstanceRegistration();
            int steps = 0;
            AsUIThread(() =>
            {
                Pump(reg.SetPlanshet(Planshet.FromFile(pltFile)));
                reg.Session.Start(Made.TempFile("BackUp.temp"), false);
                Pump(reg.ConnectToRegistrator());
                Assert.True(Registrator.CurrentConnected);
                reg.NewDataAtDepth += (s, e) => steps++;
                try
                {
                    Pump(reg.Start());
                    Pump(reg.StartRecording(0));
                    for (var t = DateTime.Now; DateTime.Now - t < TimeSpan.FromSeconds(4);)
                        Application.DoEvents();
                    Pump(reg.Stop());
                }
                finally
                {
                    Pump(reg.DisconnectFromRegistrator());
                }
            });

            Assert.True(steps > 1, "depth steps: " + steps);
            Assert.True(reg.Session.Count > 1, "records in the session: " + reg.Session.Count);
            Assert.False(reg.Recording);
            Assert.False(Registrator.CurrentConnected);
            Assert.Single(Directory.GetFiles(intervals, "*.interval"));
        }
    
        /// <summary>
        /// The plug-ins reach the running registration through Registration.Instance: the
        /// Saphir AKS assembly's exchange parameters cannot be opened while recording.
        /// </summary>
        [Fact]
        public void AksAssemblyParamsAreClosedWhileTheInstanceRecords()
        {
            var saved = InstanceRegistration.Instance;
            var reg = new InstanceRegistration();
            InstanceRegistration.Instance = reg;
            try
            {
                var command = Made.Plugin("Brideno : Plugins.MeltelinAKSAsm : 0").GetPluginMenus().Single().Command;
                Assert.True(command.CanExecute(null));
                reg.Recording = true;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                InstanceRegistration.Instance = saved;
            }
        }
    }
}
