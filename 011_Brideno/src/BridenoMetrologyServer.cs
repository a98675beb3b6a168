using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Brideno
{
    /// <summary>
    /// The link TCPClient forwards to: a control client on the monitoring server (commands such as
    /// "#STARTREGISTRING" and their replies) and the queues the records the server sends are kept in.
    /// Frames on the link: one tag byte, then a string (TextFrame: a command or its reply) or a
    /// record in RegData's own binary format (RegTcpClient.SerrializedDataType.RegData), a station's
    /// planshet with its configuration (SerrializedDataType.PlanshCfgComplect) or a settings request
    /// (SettingsRequestFrame: the station's name as BinaryWriter writes a string).
    /// </summary>
    public static class BridenoMetrologyServer
    {
        public const byte TextFrame = 1;
        public const byte SettingsRequestFrame = 50;

        public static ControlClient PriborControlClient { get; } = new ControlClient();

        public static DataServer BridenoServer { get; } = new DataServer();

        /// <summary>
        /// Records received from the server: fresh ones while the monitor is on, the others in
        /// ErrorRData.
        /// </summary>
        public class DataServer
        {
            public volatile bool DataMonitorOn;
            public RecordQueue RegData = new RecordQueue();
            public RecordQueue ErrorRData = new RecordQueue();

            internal void Add(RegData d)
            {
                (DataMonitorOn ? RegData : ErrorRData).Enqueue(d);
            }
        }

        /// <summary>
        /// A queue the receiving thread fills and the registrator's thread empties.
        /// </summary>
        public class RecordQueue : Queue<RegData>
        {
            public new int Count { get { lock (this) return base.Count; } }
            public new void Enqueue(RegData d) { lock (this) base.Enqueue(d); }
            public new RegData Dequeue() { lock (this) return base.Dequeue(); }
        }

        /// <summary>
        /// One open connection to the server.
        /// </summary>
        public class Connection
        {
            internal TcpClient Tcp;
            public string remoteIP;
            public bool Connected => Tcp != null && Tcp.Connected;
        }

        public class ControlClient
        {
            private string host;
            private int port;
            private BinaryWriter writer;
            private readonly Queue<string> replies = new Queue<string>();
            private PlanshCfgComplect settings;

            public Connection Client { get; private set; }

            /// <summary>
            /// Server address "host" or "host:port"; without a port the project's own listener's
            /// port (TCPServer.Port) is taken.
            /// </summary>
            public void SetAddress(string adr)
            {
                string[] parts = (adr ?? "").Split(':');
                host = parts[0].Trim();
                port = parts.Length > 1 ? int.Parse(parts[1]) : TCPServer.Port;
            }

            public bool TryToConnect()
            {
                try
                {
                    Shutdown();
                    TcpClient tcp = new TcpClient(host, port);
                    writer = new BinaryWriter(tcp.GetStream());
                    Client = new Connection { Tcp = tcp, remoteIP = host };
                    new Thread(Receive) { IsBackground = true, Name = "BridenoMetrologyServer" }.Start(Client);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Opens the connection to the control program at the set address.
            /// </summary>
            public void RunProgram()
            {
                TryToConnect();
            }

            /// <summary>
            /// Sends the command and waits up to 3 s for its reply; null when none came.
            /// </summary>
            public string SendCommand(string cmd)
            {
                if (Client == null || !Client.Connected) return null;
                lock (replies)
                {
                    replies.Clear();
                    lock (writer)
                    {
                        writer.Write(TextFrame);
                        writer.Write(cmd);
                        writer.Flush();
                    }
                    if (replies.Count == 0) Monitor.Wait(replies, 3000);
                    return replies.Count > 0 ? replies.Dequeue() : null;
                }
            }

            /// <summary>
            /// Sends the settings request and waits up to 3 s for the planshet and configuration the
            /// station it names answers with; null when none came.
            /// </summary>
            public PlanshCfgComplect AskSettings(Brideno.Dialogs.Registrators.TcpClientSettingsRequest request)
            {
                if (Client == null || !Client.Connected) return null;
                lock (replies)
                {
                    settings = null;
                    lock (writer)
                    {
                        writer.Write(SettingsRequestFrame);
                        request.WriteTo((NetworkStream)writer.BaseStream);
                        writer.Flush();
                    }
                    if (settings == null) Monitor.Wait(replies, 3000);
                    return settings;
                }
            }

            public void Shutdown()
            {
                if (Client != null) Client.Tcp.Close();
            }

            private void Receive(object state)
            {
                Connection c = (Connection)state;
                try
                {
                    BinaryReader reader = new BinaryReader(c.Tcp.GetStream());
                    while (true)
                    {
                        byte tag = reader.ReadByte();
                        if (tag == (byte)RegTcpClient.SerrializedDataType.RegData)
                        {
                            BridenoServer.Add(Brideno.RegData.Deserialize(reader.BaseStream));
                        }
                        else if (tag == (byte)RegTcpClient.SerrializedDataType.PlanshCfgComplect)
                        {
                            PlanshCfgComplect complect = PlanshCfgComplect.Deserialize(reader.BaseStream);
                            lock (replies)
                            {
                                settings = complect;
                                Monitor.PulseAll(replies);
                            }
                        }
                        else if (tag == TextFrame)
                        {
                            string text = reader.ReadString();
                            lock (replies)
                            {
                                replies.Enqueue(text);
                                Monitor.PulseAll(replies);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // The server closed the link or sent what is not a frame: the connection ends.
                }
                c.Tcp.Close();
            }
        }
    }
}
