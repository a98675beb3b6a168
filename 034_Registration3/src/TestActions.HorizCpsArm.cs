/*
 * Shows a progress window, runs the progress steps on a thread-pool thread with that window's
 * reporter, then closes it; separately, waits for one UDP datagram on a fixed local port.
 */
using System;
using System.Collections.Concurrent;
using Brideno.Plugins;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using System.Net.Sockets;
using Brideno.Registration;
using BrineNor;

namespace Registration3
{
    public abstract partial class TestActions
    {
        public static async Task TestHorizCpsArm()
        {
            Brideno.Progress.Show("\u041f\u043e\u0437\u0438\u0446\u0438\u043e\u043d\u0438\u0440\u043e\u0432\u0430\u043d\u0438\u0435 \u0437\u0430\u043f\u0443\u0449\u0435\u043d\u043e... ", false);
            ProgressReporter reporter = Brideno.Progress.GetProgressReporter();
            // Task.Run keeps the steps off the calling thread; Close runs only after they finish,
            // and is not reached if they throw.
            await Task.Run(() => RunProgressSteps(reporter));
            Brideno.Progress.Close();
        }

        public static async Task ReceiveUdpMessageAsync()
        {
            int port = 50000;
            using (UdpClient client = new UdpClient())
            {
                client.Client.Blocking = false;
                client.Client.Bind(new IPEndPoint(IPAddress.Any, port));
                // Completes when one datagram arrives on any local address at the bound port; its
                // contents are discarded and the client is disposed.
                await client.ReceiveAsync();
            }
        }
    }
}
