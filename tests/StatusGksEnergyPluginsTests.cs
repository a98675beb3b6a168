using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plug-ins made as the program makes them (PluginCreator from a config string) and
    /// run on frames the tests build: the Lannolix2 automatic-tool status with its WinForms window,
    /// the BaseGKS family and EnergyAutonom.
    /// </summary>
    public class StatusGksEnergyPluginsTests
    {
        static StatusGksEnergyPluginsTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        static RegData Frame(int size, params (int index, ushort value)[] words)
        {
            var rd = new RegData(new ushort[0], new ushort[size]) { HasNewData = true };
            foreach (var w in words)
                rd.DataB[w.index] = w.value;
            return rd;
        }

        /// <summary>
        /// On connect the status plug-in opens the WinForms Lannolix2 Auto form through the UI providers
        /// (as Registration3's start registers them); each frame it hands on shows the telemetry's
        /// receive state, read from the high byte of word 0 (0xD0 received).
        /// </summary>
        [Fact]
        public void Lannolix2AutoStatusOpensItsFormOnConnectAndTheFormReadsTheReceiveState()
        {
            RegPaths.IsWinForms = true;
            // Plugins.UI.WPF lies in the program's folder (bin/), above the tests' own.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                e.Name.Split(',')[0] == "Plugins.UI.WPF" ? Assembly.Load(File.ReadAllBytes(Path.Combine(Run.Bin, "Plugins.UI.WPF.dll"))) : null;
            PluginUIService.Instance.RegisterPluginsUI("Plugins.UI.WPF");
            var status = (Lannolix2AutoStatus)Made.Plugin("Brideno : Plugins.Lannolix2AutoStatus : 0");
            status.RegistratorConnected();
            var form = (Lannolix2AutoForm)typeof(Lannolix2AutoStatus).GetField("Form", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            try
            {
                Assert.NotNull(form);
                Assert.Same(status, form.Lannolix2AutoStatus);
                var label = (Label)typeof(Lannolix2AutoForm).GetField("statusLabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

                status.RegDataReceived(Frame(64, (0, 0xD000)));
                Assert.Equal("MT: OK", label.Text);
                status.RegDataReceived(Frame(64, (0, 0xD100)));
                Assert.Equal("MT: error", label.Text);
            }
            finally
            {
                status.Close();
            }
            Assert.True(form.IsDisposed);
        }

        /// <summary>
        /// A BaseGKS plug-in (GKS_43) records one frame per depth step and on stop writes the run's
        /// .inf (header and data offsets from the frame count) and .dat (two headers, then the
        /// frames in the tool's layout: depth twice, word 0, mark, status channel 257, channels 1-256).
        /// </summary>
        [Fact]
        public void Gks43WritesOneFramePerDepthStepIntoItsRunFiles()
        {
            var gks = (BaseGKS)Made.Plugin("Brideno : Plugins.GKS_43 : 0");
            int step = Math.Max(1, Reg3Config.Instance.Step);
            gks.StartRecord();
            for (int n = 1; n <= 3; n++)
            {
                var rd = Frame(258, (0, 5), (257, (ushort)(100 + n)), (1, 7));
                rd.DepthCM = n * step;
                gks.JustReceived(rd);
                gks.RegDataReceived(rd);
            }
            gks.StopRecord();
            string file = (string)typeof(BaseGKS).GetField("CurrentFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gks);
            try
            {
                byte[] dat = File.ReadAllBytes(file + ".dat");
                int header = gks.GetHeader().Length;
                const int frame = 4 + 4 + 2 + 2 + 2 + 256 * 2;
                Assert.Equal(2 * header + 3 * frame, dat.Length);
                int first = 2 * header;
                Assert.Equal(step, BitConverter.ToInt32(dat, first));
                Assert.Equal(101, BitConverter.ToUInt16(dat, first + 12));
                Assert.Equal(7, BitConverter.ToUInt16(dat, first + 14));
                Assert.Equal(103, BitConverter.ToUInt16(dat, first + 2 * frame + 12));
                // 3 frames of 2048 bytes or less: no whole packet, offset (0 * 258 + 18) * 2 = 36.
                string inf = System.Text.Encoding.GetEncoding(866).GetString(File.ReadAllBytes(file + ".inf"));
                Assert.Contains("C\n36;36;", inf);
            }
            finally
            {
                foreach (var ext in new[] { ".dat", ".inf" })
                    File.Delete(file + ext);
            }
        }

        /// <summary>
        /// A BaseGKS plug-in's speed (written into the .dat header) is the depth step over the minutes
        /// since the previous step: one step a minute gives the step.
        /// </summary>
        [Fact]
        public void Gks43SpeedIsTheStepPerMinute()
        {
            var gks = (BaseGKS)Made.Plugin("Brideno : Plugins.GKS_43 : 0");
            int step = Reg3Config.Instance.Step;
            gks.StartRecord();
            typeof(BaseGKS).GetField("StartTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gks, DateTime.Now.AddMinutes(-1));
            var rd = Frame(258, (0, 5));
            rd.DepthCM = step;
            gks.JustReceived(rd);
            gks.RegDataReceived(rd);
            float speed = (float)typeof(BaseGKS).GetField("Speed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gks);
            Assert.InRange(speed, 0.9f * step, 1.1f * step);
        }

        /// <summary>
        /// The EnergyAutonom GGK-LP plug-in's config string points the tool's TCP link (by default the
        /// tool's own 192.168.1.1:23) at a listener on this machine; the tool made as the panel's
        /// connect makes it sends its gain there (address byte, command, 1, the 16-bit gain) and
        /// returns the gain from the tool's answer frame.
        /// </summary>
        [Fact]
        public async Task EnergyAutonomGgklpSendsItsGainToTheLinkItsConfigStringNames()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                Made.Plugin("Brideno : Plugins.EnergyAutonom_GGKLP_Plugin : host=127.0.0.1; port=" + port);
                var tool = new PrivaVio.EnergyAutonom_GGKLP();
                var server = Task.Run(() =>
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        var s = client.GetStream();
                        var request = new byte[8];
                        for (int n = 0; n < request.Length;)
                            n += s.Read(request, n, request.Length - n);
                        // The answer: tool 2, BSI 2, acknowledge 0, 2 data bytes (299), sum, end.
                        var answer = new byte[] { 2, 2, 0, 2, 0, 0x2B, 0x01, 0, 0xFF };
                        s.Write(answer, 0, answer.Length);
                        return request;
                    }
                });
                await tool.Connect("TCP");
                ushort gain = await tool.SetGain(300, false);
                Assert.Equal(new byte[] { 2, (byte)PrivaVio.BsiCommand.WriteCodeDiscr, 1, 0, 0, 0, 0x2C, 0x01 }, await server);
                Assert.Equal(299, gain);
            }
            finally
            {
                listener.Stop();
                PrivaVio.EnergyAutonom.DefaultTcpHost = "192.168.1.1";
                PrivaVio.EnergyAutonom.DefaultTcpPort = 23;
            }
        }

        /// <summary>
        /// ReadToolID sends its import-result command over the link that Connect opened, before it
        /// closes that link for the port scan.
        /// </summary>
        [Fact]
        public async Task EnergyAutonomReadToolIdSendsItsCommandOverTheOpenLink()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var tool = new PrivaVio.EnergyAutonom_GGKLP { TcpHost = "127.0.0.1", TcpPort = ((IPEndPoint)listener.LocalEndpoint).Port };
                var server = Task.Run(() =>
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        // The tool's answer: addresses, acknowledge 0 (OK), no data, sum, end byte.
                        client.GetStream().Write(new byte[7], 0, 7);
                        // The whole 8-byte request is read before the link closes, so no write of it fails.
                        return new BinaryReader(client.GetStream()).ReadBytes(8);
                    }
                });
                await tool.Connect("TCP");
                await tool.ReadToolID();
                Assert.Equal((byte)PrivaVio.BsiCommand.SetOldImportResultCmd, (await server)[1]);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
