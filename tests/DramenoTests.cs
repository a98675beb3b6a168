using System;
using System.IO;
using System.Linq;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using DramenoM;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Drameno plug-ins as the program makes them (PluginCreator from a config string), and the
    /// Reed-Solomon correction of the 255-byte telemetry frames they receive.
    /// </summary>
    public class DramenoTests
    {
        static DramenoTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        static IRegPlugin Create(string prm)
        {
            return PluginCreator.CreateRegPlugin(prm, new Planshet { PriborName = "Test" }, new PriborConfig());
        }

        // A codeword of the frame code: its generator polynomial prod (x - a^i), i = 0..31, over
        // GF(2^8) with 0x11D, byte i holding the coefficient of x^i.
        static byte[] GeneratorCodeword()
        {
            Func<int, int, int> mul = (a, b) =>
            {
                int r = 0;
                for (; b != 0; b >>= 1, a = (a << 1) ^ ((a & 0x80) != 0 ? 0x11D : 0))
                    if ((b & 1) != 0) r ^= a;
                return r;
            };
            int[] g = { 1 };
            int root = 1;
            for (int i = 0; i < 32; i++, root = mul(root, 2))
            {
                var n = new int[g.Length + 1];
                for (int k = 0; k < g.Length; k++) { n[k + 1] ^= g[k]; n[k] ^= mul(g[k], root); }
                g = n;
            }
            var frame = new byte[255];
            for (int k = 0; k < g.Length; k++) frame[k] = (byte)g[k];
            return frame;
        }

        [Fact]
        public void Drameno255FrameCorrectsWrongBytesBeforeReadingItsFields()
        {
            byte[] sent = GeneratorCodeword();
            byte[] got = (byte[])sent.Clone();
            foreach (int i in new[] { 3, 32, 100, 200, 254 })
                got[i] ^= 0x5A;

            var frame = new Drameno255Frame(got, false);

            Assert.False(frame.CantDecodeRS);
            Assert.Equal(5, frame.RecoverBytesCount);
            Assert.Equal(sent, frame.Body);
            Assert.Equal(1, frame.O);

            byte[] lost = (byte[])sent.Clone();
            for (int i = 0; i < 40; i++)
                lost[i * 6] ^= (byte)(i + 1);
            var bad = new Drameno255Frame(lost, false);
            Assert.True(bad.CantDecodeRS);
            Assert.Equal(0, bad.RecoverBytesCount);
        }

        [Fact]
        public void Akc73RepacksTheSignalWordsOfADataFrame()
        {
            IRegPlugin plugin = Create("Brideno : Plugins.Drameno_Akc73 : 0");
            var b = new ushort[8000];
            b[53] = 7;
            b[54] = 0x0201; b[55] = 0x0403; b[56] = 0x0605; b[57] = 0x0807;
            var raw = new RegData(new ushort[0], b) { HasNewData = true };

            plugin.RegDataReceived(raw);

            Assert.Equal(7, raw.DataB[53]);
            Assert.Equal(0x0605, raw.DataB[54]);
            Assert.Equal(0x0807, raw.DataB[55]);
        }
    }
}
