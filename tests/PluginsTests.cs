using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plug-ins as the program makes them: PluginCreator loads Brideno.Plugins.dll from the
    /// program's folder and creates the class a config string names.
    /// </summary>
    public class PluginsTests
    {
        static PluginsTests()
        {
            // The program's folder: the tests' bin folder, where Brideno.Plugins.dll is copied.
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        static IRegPlugin Create(string prm) => Made.Plugin(prm);

        [Fact]
        public void KndInvertFlipsTheBitsOfBothStateWords()
        {
            IRegPlugin plugin = Create("Brideno : Plugins.KND_Invert : 0");
            RegData raw = new RegData(new ushort[0], new ushort[170]);
            raw.DataB[165] = 0x00F0;
            raw.DataB[166] = 0xFFFF;

            plugin.RegDataReceived(raw);

            Assert.Equal(0xFF0F, raw.DataB[165]);
            Assert.Equal(0, raw.DataB[166]);
        }

        [Fact]
        public void KbToCounterTakesTheCounterFromTheConfiguredColumn()
        {
            IRegPlugin plugin = Create("Brideno : Plugins.KbToCounter : Interface.Keyboard.Column=3;Interface.Keyboard.CoEff=0.5");
            RegData raw = new RegData(new ushort[0], new ushort[] { 7, 8, 41, 9 });

            plugin.RegDataReceived(raw);

            Assert.Equal(20, raw.Counter);
        }

        [Fact]
        public void UnknownPluginClassIsReported()
        {
            Assert.ThrowsAny<Exception>(() => Create("Brideno : Plugins.NoSuchPlugin : 0"));
        }
    }
}
