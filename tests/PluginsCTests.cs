using System;
using System.IO;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plug-ins made as the program makes them: PluginCreator creates the class a planshet's
    /// config string names, then the recorder's frames or the written interval are handed to it.
    /// </summary>
    public class PluginsCTests
    {
        static PluginsCTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        [Fact]
        public void Lannolix2Auto485BuildsTheQueryFromThePlanshetNameAndMarksEveryFrameRaw()
        {
            var plt = new Planshet { PriborName = "Test", Name = "АИР-13", Lannolix2PortName = "0x0b " };
            var cfg = new PriborConfig();
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.Lannolix2Auto485 : 0", plt, cfg);

            // АИР-13 is device code 21: its hex form and "C" follow the planshet's query start.
            Assert.Equal("0x0b 15C", cfg.Lannolix2InputBytes);

            RegData raw = new RegData(new ushort[0], new ushort[12]);
            plugin.RegDataReceived(raw);
            Assert.Equal(0xB000, raw.DataB[0]);
            ChanelInfo info = cfg.Chanels.Find(c => c.ChanelName == "raw");
            Assert.Equal("raw12", info.ChanelSource);
        }

        [Fact]
        public void KatkoTomDepthWritesTheSavedCpmIntoTheIntervalsWellVariables()
        {
            // The key Activate reads CPM from (a hidden string; the stand-in gives "#" and its number).
            UserSettings.Set("#83556", 0.8m);
            var plt = new Planshet { PriborName = "Test" };
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.KatkoTomDepth : 0", plt, new PriborConfig());

            var info = new IntervalInfo { Well = new WellInfo() };
            info.Well.ReferInfo.CustomVaribles = null;
            plugin.WritingInterval("x.interval", info, null);

            Assert.Equal(0.8m.ToString(), info.Well.ReferInfo.CustomVaribles.Get("#83640").Data);
        }
        [Fact]
        public void HorizPluginWritesTheWholeToolAsTheIntervalsOneModule()
        {
            var plt = new Planshet { PriborName = "Test", Name = "HZ-1" };
            plt.HorizDeviceSettings = new HorizDeviceSettings { Name = "HZ-1", DeviceLengthM = 3.5m };
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.HorizPlugin : 0", plt, new PriborConfig());

            var info = new IntervalInfo { Planshet = new Planshet(), DeviceLengthes = new DeviceLengthes() };
            info.DeviceLengthes.Modules.Add(new DeviceLength("A", 1m));
            info.DeviceLengthes.Modules.Add(new DeviceLength("B", 2m));
            plugin.WritingInterval("x.interval", info, null);

            Assert.Equal("HZ-1", info.DeviceName);
            DeviceLength module = Assert.Single(info.DeviceLengthes.Modules);
            Assert.Equal(3.5m, module.Length);
        }
        [Fact]
        public void DialogAsmShowsAnOpenClosePanelForEachRelayOrOpeningModuleOfItsAssembly()
        {
            string dir = Path.Combine(Path.GetTempPath(), "PluginsCTests.DialogAsm");
            Directory.CreateDirectory(dir);
            var asm = new Asm();
            asm.Selected.Add(new PltAsmEntry { Planshet = new Planshet { Name = "M1" }, Adress = 3, AdditionalParams = "Rele=1" });
            asm.Selected.Add(new PltAsmEntry { Planshet = new Planshet { Name = "M2" }, Adress = 4, AdditionalParams = "Open=1" });
            asm.Selected.Add(new PltAsmEntry { Planshet = new Planshet { Name = "M3" }, Adress = 5 });
            asm.SaveCopy(Path.Combine(dir, "a.asm"));
            var plt = new Planshet { PriborName = "Test", FileName = Path.Combine(dir, "x.planshet"), AssemblyFile = "a", IsAssembly = true };
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.DialogAsm : 0", plt, new PriborConfig());

            // The module parameters are read by their mixed-case names (Rele, Open).
            var panel = Assert.IsType<DialogAsmOpenCloseControl>(plugin.GetSidePanelControl());
            Assert.Equal(2, panel.Controls[0].Controls.Count);
        }
    }
}
