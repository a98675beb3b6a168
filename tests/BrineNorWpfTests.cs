using System;
using System.IO;
using System.Linq;
using Brideno;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The non-WPF logic behind BrineNor's Horiz side panel and service window
    /// (HorizSidePanelControlModel's rows) and Reg3HostWpf's start (App.GetWindow).
    /// </summary>
    public class BrineNorWpfTests
    {
        // The side panel lists the registrator's rows from its calibration block and its operating
        // time (ITime, seconds) in hours; a module swap clears both; the tool rows name the tool
        // the module reports and both serials of an assembly.
        [Fact]
        public void SidePanelRowsComeFromTheCalibrationBlockAndTheConnectedTool()
        {
            var buf = new MemoryStream();
            var w = new BinaryWriter(buf);
            w.Write((ushort)120); w.Write((ushort)150); w.Write((ushort)30);
            w.Write((byte)37);                  // RegSN
            w.Write((ushort)5);                 // charge cycles
            w.Write(0); w.Write(5400); w.Write(2048);   // IntegrI, ITime (s), memory pages
            w.Write(new byte[] { (byte)'V', (byte)'1', (byte)'.', (byte)'2', 0, 0, 0 });
            w.Write(new byte[16]);
            var state = new HorizModuleState { Calibrations = new HorizCalibrations(buf.ToArray()) };

            Assert.Equal(1.5, state.RunningTime.Value.TotalHours);
            var rows = state.Calibrations.GetParamsInfo().Select(r => r.Value).ToArray();
            Assert.Equal(new[] { "37", "V1.2", null, "1M" }, rows);

            state.ResetOnNewModule();
            Assert.Null(state.RunningTime);

            var tool = new HorizConnectedDeviceInfo("GK-42", 123, 0, 7, new System.Collections.Generic.List<HorizDeviceSettings>());
            Assert.Equal(new[] { "GK-42", "123" }, tool.GetParamsInfo().Select(r => r.Value));
            tool.Serial2 = 124;
            Assert.Equal("123 / 124", tool.GetParamsInfo()[1].Value);
        }

        // The side panel and the service window make their model as they open, also while no
        // registrator is current; the first charge mode is then selected without a device.
        [Fact]
        public void SidePanelModelIsMadeWithNoCurrentRegistrator()
        {
            var model = new Brideno.Registrators.Horiz.HorizSidePanelControlModel();
            Assert.Equal(model.ChargeModes[0], model.SelectedChargeMode);
        }

        // Reg3HostWpf opens the editor for the last existing file named on its command line, by
        // its extension in any case; an unknown extension or no existing file gives no window
        // (the program then shuts down).
        [Fact]
        public void Reg3HostWpfPicksTheEditorByTheFilesExtension()
        {
            var interval = Made.TempFile("WELL.INTERVAL");
            File.WriteAllText(interval, "");
            var txt = Made.TempFile("notes.txt");
            File.WriteAllText(txt, "");

            var window = Reg3HostWpf.App.GetWindow(new[] { txt, interval, interval + ".missing" });
            Assert.Equal(interval, Assert.IsType<BrineNor.IntervalViewWindow>(window).FileName);

            Assert.Null(Reg3HostWpf.App.GetWindow(new[] { interval, txt }));
            Assert.Null(Reg3HostWpf.App.GetWindow(new string[0]));
        }
    }
}
