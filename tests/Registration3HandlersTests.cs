extern alias R3;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;
using Registration3;
using Registration = R3::Registration3.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's handlers whose members were written from their callers: Stop (the plug-ins
    /// running beside the registration), Browse folder (Synchro), the licence-checked calibration
    /// update, Refresh (devices report) and F2 (the common libraries' arguments), each through the
    /// member as Main_Form calls it.
    /// </summary>
    public class Registration3HandlersTests
    {
        static Registration3HandlersTests()
        {
            // The plug-ins load from the program's folder.
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        /// <summary>Main_Form.Stop(): every plug-in the handler gives is stopped, the concurrent worker too.</summary>
        [Fact]
        public void StopStopsThePluginsThatRegisteringStarted()
        {
            IRegPlugin zero = Made.Plugin("Brideno : Plugins.ZeroClb : key=ka1");
            var panel = (Control)zero.GetSidePanelControl();
            IRegPlugin mrk = Made.Plugin("Brideno : Plugins.Mrk_9t : 0");
            Registration.Plugins = new[] { zero, mrk };
            try
            {
                // As Main_Form starts them when registering starts.
                foreach (var p in Registration.Plugins)
                    p.StartRegistring();
                Assert.True(panel.Enabled);

                IRegPlugin[] plugs = Registration.HandlerCuncurentPlugin.GetPlugins();
                for (int i = 0; i < plugs.Length; ++i)
                    Registration.StopPlugin(plugs[i]);

                Assert.False(panel.Enabled);
                Assert.False((bool)mrk.GetType().GetField("Registring", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mrk));
            }
            finally
            {
                Registration.Plugins = new IRegPlugin[0];
            }
        }

        /// <summary>Browse folder: the folder's recorded interval opens on top, drawn with the saved planshet.</summary>
        [Fact]
        public void BrowseFolderOpensTheFoldersIntervalWithThePlanshet()
        {
            if (Reg3Config.Instance.ColorSettings == null)
                Reg3Config.Instance.ColorSettings = new PlanshColorSettings();
            string interval = Made.GkInterval();
            string folder = Path.GetDirectoryName(interval);
            var plt = new Planshet { Name = "R3" };
            plt.Roads.Clear();
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1, Expression = "GK" });
            string pltFile = Path.Combine(folder, "R3.planshet");
            plt.Save(pltFile);

            Synchro.SetPlanshet(pltFile, folder, isLazy: false, isTopMost: true, isLoadRegDataFromFile: true);

            var viewer = Application.OpenForms.OfType<IntervalViewerDlg>().Single();
            try
            {
                Assert.True(viewer.TopMost);
                Assert.Equal(interval, viewer.ViewerHelper.FileName);
                Assert.Equal("R3", viewer.ViewerHelper.Planshet.Name);
                Assert.Same(viewer.ViewerHelper.Planshet, viewer.ViewerHelper.Interval.IntervalInfo.Planshet);
            }
            finally
            {
                viewer.Close();
            }
        }

        /// <summary>
        /// The background update (behind its SyncRestart licence check): a calibration missing here
        /// or newer on the main unit is copied, a newer local one is kept.
        /// </summary>
        [Fact]
        public void CalibrationUpdateCopiesOnlyTheMainUnitsNewerFiles()
        {
            string bakExe = RegPaths.ExecutablePath, bakDir = Reg3Config.Instance.SynchroMapDir;
            string app = Path.GetDirectoryName(Made.TempFile("x"));
            string main = Path.GetDirectoryName(Made.TempFile("x"));
            try
            {
                RegPaths.ExecutablePath = Path.Combine(app, "Registration3.exe");
                Reg3Config.Instance.SynchroMapDir = main;
                File.WriteAllText(Path.Combine(main, "new.clb"), "main");
                File.WriteAllText(Path.Combine(main, "kept.clb"), "main");
                File.SetLastWriteTimeUtc(Path.Combine(main, "kept.clb"), DateTime.UtcNow.AddDays(-1));
                Directory.CreateDirectory(RegPaths.CalibrationsPath);
                File.WriteAllText(RegPaths.CalibrationsPath + "kept.clb", "local");

                Assert.Equal(1, PlanshetConfigs.UpdateFromComputerMainUnitToCalib());
                Assert.Equal("main", File.ReadAllText(RegPaths.CalibrationsPath + "new.clb"));
                Assert.Equal("local", File.ReadAllText(RegPaths.CalibrationsPath + "kept.clb"));
            }
            finally
            {
                RegPaths.ExecutablePath = bakExe;
                Reg3Config.Instance.SynchroMapDir = bakDir;
            }
        }

        /// <summary>Refresh: each device configuration with its plug-ins, written and shown.</summary>
        [Fact]
        public void RefreshReportsEachDeviceConfigWithItsPlugins()
        {
            string bakExe = RegPaths.ExecutablePath;
            IGlobalUI bakUI = GlobalUI.UI;
            string app = Path.GetDirectoryName(Made.TempFile("x"));
            var closer = new Timer { Interval = 500 };
            // The operator closes the report box.
            closer.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) f.Close(); };
            try
            {
                RegPaths.ExecutablePath = Path.Combine(app, "Registration3.exe");
                GlobalUI.UI = new Brideno.WinForms.GlobalUIWinForms();
                Directory.CreateDirectory(RegPaths.CfgPath);
                new PriborConfig { Libs = new[] { "Brideno : Plugins.ZeroClb : key=ka1", " " } }.Save(RegPaths.CfgPath + "R3.pcfg");
                new PriborConfig().Save(RegPaths.CfgPath + "Empty.pcfg");
                closer.Start();

                Assert.Equal(new[] { "Empty", "", "R3", "  Brideno : Plugins.ZeroClb : key=ka1", "" },
                    File.ReadAllLines(Main_FormDevicesReport(), Encoding.GetEncoding(1251)));
            }
            finally
            {
                closer.Dispose();
                GlobalUI.UI = bakUI;
                RegPaths.ExecutablePath = bakExe;
            }
        }

        /// <summary>Main_Form.CreateDevicesReport, the Refresh handler's call.</summary>
        static string Main_FormDevicesReport()
        {
            typeof(Main_Form).GetMethod("CreateDevicesReport", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            return RegPaths.App + "DevicesReport.txt";
        }

        /// <summary>F2: an edited common library's arguments reach the running plug-in made from it, and only it.</summary>
        [Fact]
        public void ConfigureHandsTheCommonLibrariesArgumentsToTheirRunningPlugins()
        {
            string[] bakLibs = Reg3Config.Instance.CommonLibs;
            IRegPlugin common = Made.Plugin("Brideno : Plugins.StdSpecAcum : min=1; max=300");
            IRegPlugin other = Made.Plugin("Brideno : Plugins.ZeroClb : key=ka1");
            var reg = new ConnectedRegistrator { Plugins = new IRegPluginBase[] { common, other } };
            try
            {
                Registrator.Current = reg;
                Reg3Config.Instance.CommonLibs = new[] { "Brideno : Plugins.StdSpecAcum : min=5; max=50" };

                typeof(Main_Form).GetMethod("ApplyStandardLibVariables", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

                Assert.Equal("50", ((BasePlugin)common).ArgParams["max"]);
                Assert.Equal("key=ka1", other.Argument);
            }
            finally
            {
                reg.Disconnect();
                Registrator.Current = null;
                Reg3Config.Instance.CommonLibs = bakLibs;
            }
        }

        /// <summary>A recorder that counts as connected (the plug-ins' holder while registering).</summary>
        class ConnectedRegistrator : Registrator
        {
            public ConnectedRegistrator() { _Connected = true; }
            public void Disconnect() { _Connected = false; }
        }
    }
}
