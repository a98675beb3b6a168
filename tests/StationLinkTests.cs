extern alias R3;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Brideno;
using Brideno.Dialogs.Registrators;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.WinForms;
using Registration3;
using Registration = R3::Registration3.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The link to the monitoring server: Registration3's station side (RegTcpClient, as Main_Form's
    /// connection loop runs it) and the watcher's settings request (TcpClientRegistrator), each
    /// against a listener on 127.0.0.1.
    /// </summary>
    public class StationLinkTests
    {
        static void Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        /// <summary>
        /// The station (Main_Form's link) connects and sends its enter info, its planshet and
        /// configuration and a record in the frame the watcher's TCPClient reads; it answers a settings
        /// request naming it with its planshet and configuration; when the server closes the link,
        /// Connected turns false and the link ends.
        /// </summary>
        [Fact]
        public void StationSendsItsSetupAndRecordsUntilTheServerCloses()
        {
            RegPaths.ExecutablePath = Made.TempFile("Registration3.exe");
            Directory.CreateDirectory(RegPaths.CfgPath);
            new PriborConfig().Save(RegPaths.CfgPath + "R3.pcfg");
            string netName = Reg3Config.Instance.NetName;
            Reg3Config.Instance.NetName = "Station1";
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                using (var form = new Main_Form())
                {
                    Registration.MainForm = form;
                    Registration.Planshet = new Planshet { Name = "Link", PriborName = "R3" };

                    // As RunConnectionLoop makes it (the server's port is the listener's here) and
                    // queues the setup at once; the form answers what comes back.
                    var link = new RegTcpClient(port, "127.0.0.1", new ClientEnterInfo { Name = Reg3Config.Instance.NetName, Watcher = false }, null);
                    Assert.True(link.Connected);
                    typeof(Main_Form).GetField("tcpClient", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, link);
                    Call(form, "OnPlanshetChanged", null, null);
                    var ended = new ManualResetEventSlim();
                    link.TCPDataReceived += (s, e) => Call(form, "OnTcpDataReceived", s, e);
                    link.RegTcpClientComplited += (s, e) => ended.Set();
                    // Started on a thread of its own (a task's Wait may run it inline on the test's
                    // thread, whose context nothing pumps), so what comes back is raised on a pool thread.
                    var start = new Thread(link.StartWork);
                    start.Start();
                    start.Join();
                    Call(form, "SendToTcpClient", new RegData(new ushort[] { 1 }, new ushort[] { 5, 6, 7, 8 }) { HasNewData = true });

                    using (TcpClient server = listener.AcceptTcpClient())
                    {
                        NetworkStream s = server.GetStream();
                        s.ReadTimeout = 10000;
                        ClientEnterInfo info = ClientEnterInfo.Read(s);
                        Assert.Equal("Station1", info.Name.TrimEnd('\0'));
                        Assert.False(info.Watcher);

                        Assert.Equal((int)RegTcpClient.SerrializedDataType.PlanshCfgComplect, s.ReadByte());
                        PlanshCfgComplect setup = PlanshCfgComplect.Deserialize(s);
                        Assert.Equal("Link", setup.Planshet.Name);
                        Assert.Equal("R3", setup.Planshet.PriborName);
                        Assert.Equal("R3", setup.PriborCfg.Name);

                        Assert.Equal((int)RegTcpClient.SerrializedDataType.RegData, s.ReadByte());
                        Assert.Equal(new ushort[] { 5, 6, 7, 8 }, RegData.Deserialize(s).DataB);

                        s.WriteByte(BridenoMetrologyServer.SettingsRequestFrame);
                        new BinaryWriter(s).Write("Station1");
                        Assert.Equal((int)RegTcpClient.SerrializedDataType.PlanshCfgComplect, s.ReadByte());
                        Assert.Equal("Link", PlanshCfgComplect.Deserialize(s).Planshet.Name);
                        Assert.True(link.Connected);
                    }
                    Assert.True(ended.Wait(10000), "the link did not end");
                    Assert.False(link.Connected);
                }
            }
            finally
            {
                listener.Stop();
                Reg3Config.Instance.NetName = netName;
            }
        }

        /// <summary>
        /// Registrator → Connect tcp client...: the Server registrator, once connected, is a watcher;
        /// asked for the station's settings it sends a request naming the station (NetName) and hands
        /// the planshet and configuration that come back to ObjectReceived.
        /// </summary>
        [Fact]
        public void WatcherAsksTheStationForItsPlanshetAndConfig()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string asked = null;
            Task server = Task.Run(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    var reader = new BinaryReader(s);
                    if (reader.ReadByte() != BridenoMetrologyServer.SettingsRequestFrame)
                        return;
                    asked = reader.ReadString();
                    s.WriteByte((byte)RegTcpClient.SerrializedDataType.PlanshCfgComplect);
                    new PlanshCfgComplect(new Planshet { Name = "Remote", PriborName = "R3" }, new PriborConfig { Name = "R3" }).Serrialize(s);
                    try { reader.ReadByte(); } catch (IOException) { }   // until the watcher closes
                }
            });

            string netName = Reg3Config.Instance.NetName;
            Run.UI(() =>
            {
                try
                {
                    Reg3Config.Instance.NetName = "Station1";
                    GlobalUI.UI = new GlobalUIWinForms();
                    var reg = new TcpClientRegistrator();
                    reg.RegistratorUIHelper = GlobalUI.UI.GetRegistratorUIHelper(reg);
                    reg.Connect(new PriborConfig(), "127.0.0.1:" + port).Wait();
                    try
                    {
                        Assert.True(reg.IsWatcher);
                        object sender = null;
                        reg.ObjectReceived += (s, e) => sender = s;
                        reg.AskClientSettings();
                        Assert.Equal("Station1", asked);
                        var got = Assert.IsType<PlanshCfgComplect>(sender);
                        Assert.Same(got, reg.PlanshCfgComplect);
                        Assert.Equal("Remote", got.Planshet.Name);
                        Assert.Equal("R3", got.PriborCfg.Name);
                    }
                    finally
                    {
                        reg.Close(null).Wait();
                    }
                }
                finally { Reg3Config.Instance.NetName = netName; }
            }, 30000);
            Assert.True(server.Wait(10000), "the watcher did not close the link");
            listener.Stop();
        }
    }
}
