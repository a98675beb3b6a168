/*
 * A static TCP server keeps shared settings (Port, ClientNames, CurrentDeviceName) and one
 * BackgroundWorker that the static constructor wires to its listen, progress and completion
 * handlers. ListenForConnections runs on that worker; it resolves the host's addresses and builds
 * one TcpListener per address using the current Port, so Port must be set before the worker runs.
 * TextMessage and ClientConnected forward subscriptions to private backing events. The event-args
 * classes carry a received payload or a completed RegTcpClient.
 */
using System.Net.Sockets;
using System.Net;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;

namespace Brideno
{
    public static class TCPServer
    {
        public static string CurrentDeviceName { get; set; } = "";
        static string Pass;

        public static System.ComponentModel.BackgroundWorker BGWoker;

        static event EventHandler<TextMessageEventArgs> TextMessageEvent;
        /// <summary>
        /// Subscribers attach through this accessor, while only TCPServer can raise the private
        /// backing event.
        /// </summary>
        public static event EventHandler<TextMessageEventArgs> TextMessage
        {
            add { TextMessageEvent += value; }
            remove { TextMessageEvent -= value; }
        }

        static event EventHandler<ClientConnectedEventArgs> ClientConnectedEvent;
        public static event EventHandler<ClientConnectedEventArgs> ClientConnected
        {
            add { ClientConnectedEvent += value; }
            remove { ClientConnectedEvent -= value; }
        }

        public static bool SendClientList { get; set; } = true;

        public static int Port;
        public static string[] ClientNames = new string[] { };

        static bool Alive;

        static TCPServer()
        {
            // This static constructor initializes the TCP server with a background worker
            // to handle incoming client connections.
            BGWoker = new System.ComponentModel.BackgroundWorker();
            // Both flags are needed: without them, BackgroundWorker throws
            // InvalidOperationException on CancelAsync or ReportProgress.
            BGWoker.WorkerSupportsCancellation = true;
            BGWoker.WorkerReportsProgress = true;
            BGWoker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(BGWorkerProgressChanged);
            BGWoker.RunWorkerCompleted += BGWorkerCompleted;
            // ListenForConnections runs on a pool thread once RunWorkerAsync is called.
            BGWoker.DoWork += ListenForConnections;
        }

        public static void Close()
        {
        }

        public static void Start(int port)
        {
        }

        static void BGWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
        }

        static void BGWorkerProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        static void ReceiveThread(object p)
        {
        }

        static void StreamThread(object p)
        {
        }

        static void OnClientClosed(object sender, EventArgs e)
        {
        }

        public static void ListenForConnections(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Get the available NIC addresses and create a listener for each of them
            System.Net.IPAddress[] IPAs = System.Net.Dns.GetHostEntry(".").AddressList.ToArray();
            // Port is read when this line runs. For example, two addresses and Port 5000 give two
            // listeners on address:5000; they are created here but not started.
            TcpListener[] Lstnr = IPAs.Select(ip => new TcpListener(ip, Port)).ToArray();
        }
    }
    public class RegTcpClientException : Exception { }
    /// <summary>
    /// Wraps any payload; Data is set once in the constructor and is read-only afterwards.
    /// </summary>
    public class TCPDataReceivedEventArgs : EventArgs
    {
        object data;
        public object Data => data;

        public TCPDataReceivedEventArgs(object data)
        {
            this.data = data;
        }
    }


    public class RegTcpClientComplitedEventArgs : EventArgs
    {
        RegTcpClient myclient;
        public RegTcpClient Client => myclient;

        public RegTcpClientComplitedEventArgs(RegTcpClient client)
        {
            myclient = client;
        }
    }
}
