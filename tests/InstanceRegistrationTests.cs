extern alias Core;
using System;
using System.IO;
using System.Linq;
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

        /// <summary>The UI thread's wait: its messages (timers, the recorder's worker) run while the task goes on.</summary>
        static void Pump(Task task)
        {
            while (!task.IsCompleted)
                Application.DoEvents();
            task.GetAwaiter().GetResult();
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
            Pump(reg.SetPlanshet(Planshet.FromFile(pltFile)));
            reg.Session.Start(Made.TempFile("BackUp.temp"), false);
            Pump(reg.ConnectToRegistrator());
            Assert.True(Registrator.CurrentConnected);
            int steps = 0;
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
