using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using Brideno.Registrators;
using Brideno.WinForms;
using Xunit;

namespace Tests
{
    /// <summary>Issue 25: the Server registrator and Brideno's screens brought back (under Xvfb).</summary>
    public class Issue25Tests
    {
        /// <summary>
        /// RegType Server: TcpClientRegistrator connects to a server on 127.0.0.1 (a listener on port 0), hands
        /// on the records it sends, and Start record sends "#STARTREGISTRING" and waits for the reply.
        /// </summary>
        [Fact]
        public void ServerRegistrator_RegistersWhatTheServerSends()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string command = null;
            Task server = Task.Run(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    var w = new BinaryWriter(s);
                    var r = new BinaryReader(s);
                    for (int i = 0; i < 3; i++)
                    {
                        w.Write((byte)RegTcpClient.SerrializedDataType.RegData);
                        new RegData(new ushort[] { (ushort)(100 + i) }, new ushort[] { 7 }) { HasNewData = true, DepthCM = 500 + i }.Serrialize(s);
                    }
                    Assert.Equal(BridenoMetrologyServer.TextFrame, r.ReadByte());
                    command = r.ReadString();
                    w.Write(BridenoMetrologyServer.TextFrame);
                    w.Write("OK");
                    w.Flush();
                    s.ReadByte();   // until the client closes the link
                }
            });

            var got = new List<RegData>();
            Exception error = null;
            var t = new Thread(() =>
            {
                try
                {
                    GlobalUI.UI = new GlobalUIWinForms();
                    var reg = new TcpClientRegistrator();
                    Registrator.Current = reg;
                    reg.RegistratorUIHelper = GlobalUI.UI.GetRegistratorUIHelper(reg);
                    reg.DataReceived += (s, e) => got.Add(e.Data);
                    reg.Connect(new PriborConfig(), "127.0.0.1:" + port).Wait();
                    Assert.True(reg.Connected);
                    for (int i = 0; i < 500 && got.Count < 3; i++) { Application.DoEvents(); Thread.Sleep(10); }
                    reg.OnStartRegistration();
                    reg.Close(null).Wait();
                }
                catch (Exception ex) { error = ex; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(60000));
            if (error != null) throw new Exception("registrator job failed", error);
            Assert.Equal(new[] { 100, 101, 102 }, got.ConvertAll(d => (int)d.DataA[0]));
            Assert.Equal(502, got[2].DepthCM);
            Assert.True(server.Wait(10000));
            listener.Stop();
            Assert.Equal("#STARTREGISTRING", command);
        }
    }
}
