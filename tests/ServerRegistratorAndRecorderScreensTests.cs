using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.WinForms;
using Xunit;

namespace Tests
{
    /// <summary>The Server registrator and Brideno's screens (under Xvfb).</summary>
    public class ServerRegistratorAndRecorderScreensTests
    {
        /// <summary>
        /// RegType Server, from the program's start (script mode): Registration3 connects to the server set in
        /// ServerAdress (a listener on 127.0.0.1, port 0) and the records it sends reach the script's monitor,
        /// which counts each record outside its range (the exit code); no step fails, and the link is closed.
        /// </summary>
        [Fact]
        public void Registration3WithRegTypeServerRegistersWhatTheServerSends()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            int sent = 0;
            Task server = Task.Run(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    try
                    {
                        for (; ; sent++)
                        {
                            s.WriteByte((byte)RegTcpClient.SerrializedDataType.RegData);
                            new RegData(new ushort[] { 1 }, new ushort[] { 5, 6, 7, 8 }) { HasNewData = true }.Serrialize(s);
                            Thread.Sleep(50);
                        }
                    }
                    catch (IOException) { }   // the program closed the link
                }
            });

            var (exit, report) = Registration3Tests.RunScript("<RegType>Server</RegType><ServerAdress>127.0.0.1:" + port + "</ServerAdress>",
                "kb_monitor 2 70000-80000", "connect", "sleep 3000", "close");
            Assert.True(server.Wait(10000), "the program did not close the link");
            listener.Stop();
            Assert.DoesNotContain("****ERROR", report);
            Assert.True(exit > 10 && exit <= sent, "records counted by the monitor: " + exit + " of " + sent);
        }

        /// <summary>
        /// The Spectr recorder's test window opens from the recorder's device test (PriborTest, through the
        /// WinForms UI helper the program hands it), for the recorder it was opened for; the Server
        /// registrator's test window opens for its registrator; the Horiz and PKK30 windows open.
        /// </summary>
        [Fact]
        public void RecorderTestWindowsOpenForTheirRecorders()
        {
            Run.UI(() =>
            {
                GlobalUI.UI = new GlobalUIWinForms();
                var spectr = new SpectrRegistrator { ImitationMode = true };
                Registrator.Current = spectr;
                spectr.RegistratorUIHelper = GlobalUI.UI.GetRegistratorUIHelper(spectr);
                spectr.Connect(new PriborConfig(), null).Wait();
                spectr.PriborTest(null);
                Application.DoEvents();
                var form = FindOpen<Brideno.Registrators.Forms.SpectrTestForm>();
                Assert.Same(spectr, typeof(Brideno.Registrators.Forms.SpectrTestForm).GetField("dev", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form));
                spectr.Close(null).Wait();
                Assert.True(form.IsDisposed);

                var tcp = new TcpClientRegistrator();
                using (var test = new Brideno.Dialogs.Registrators.TCPTestForm(tcp))
                {
                    test.Show();
                    Application.DoEvents();
                    Assert.Same(tcp, test.TcpClientRegistrator);
                }

                // The Horiz and PKK30 windows nothing opens: they open without their device.
                Registrator.Current = null;
                foreach (Form f in new Form[] { new Brideno.Registrators.Horiz.HorizReadFilesDlg(), new Brideno.Registrators.Forms.PKK30ControlForm(null) })
                    using (f) { f.Show(); Application.DoEvents(); }
                using (var f = new Form())
                {
                    f.Controls.Add(new Brideno.Controls.Registrators.HorizPowerControl());
                    f.Show();
                    Application.DoEvents();
                }
            });
        }

        static T FindOpen<T>() where T : Form
        {
            foreach (Form f in Application.OpenForms)
                if (f is T found) return found;
            throw new Exception(typeof(T).Name + " is not open");
        }
    }
}
