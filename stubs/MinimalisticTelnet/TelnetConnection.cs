// Stand-in for the MinimalisticTelnet library (TelnetConnection): a telnet client over TcpClient, with the
// members the V6 registrator calls: connect, Login, WriteLine, Read, IsConnected, Dispose.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MinimalisticTelnet
{
    public class TelnetConnection : IDisposable
    {
        const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;

        readonly TcpClient _client;
        readonly NetworkStream _stream;

        /// <summary>Milliseconds Read waits for the first data and then for more.</summary>
        public int TimeOutMs { get; set; } = 100;

        public TelnetConnection(string hostname, int port)
        {
            _client = new TcpClient(hostname, port);
            _stream = _client.GetStream();
        }

        public bool IsConnected => _client.Connected;

        /// <summary>
        /// Answers the login and password prompts (each one waited for up to loginTimeOutMs) and returns all the
        /// text the device sent. Throws when no prompt ending in ':' comes.
        /// </summary>
        public string Login(string username, string password, int loginTimeOutMs)
        {
            int old = TimeOutMs;
            try
            {
                TimeOutMs = loginTimeOutMs;
                var text = Read();
                if (!text.TrimEnd().EndsWith(":"))
                    throw new IOException("Failed to connect : no login prompt");
                WriteLine(username);

                var more = Read();
                text += more;
                if (!more.TrimEnd().EndsWith(":"))
                    throw new IOException("Failed to connect : no password prompt");
                WriteLine(password);

                text += Read();
                return text;
            }
            finally
            {
                TimeOutMs = old;
            }
        }

        public void WriteLine(string cmd) => Write(cmd + "\n");

        public void Write(string cmd)
        {
            if (!_client.Connected) return;
            var bytes = Encoding.ASCII.GetBytes(cmd);
            _stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The text that has come, read until nothing more comes within TimeOutMs.</summary>
        public string Read()
        {
            if (!_client.Connected) return null;
            var sb = new StringBuilder();
            do
            {
                ParseTelnet(sb);
                Thread.Sleep(TimeOutMs);
            } while (_client.Available > 0);
            return sb.ToString();
        }

        /// <summary>Copies the data bytes to sb and refuses every option the other side offers or asks for.</summary>
        void ParseTelnet(StringBuilder sb)
        {
            while (_client.Available > 0)
            {
                int b = _stream.ReadByte();
                if (b < 0) return;
                if (b != IAC)
                {
                    sb.Append((char)b);
                    continue;
                }
                int verb = _stream.ReadByte();
                switch (verb)
                {
                    case IAC:
                        sb.Append((char)verb);
                        break;
                    case DO:
                    case DONT:
                    case WILL:
                    case WONT:
                        int option = _stream.ReadByte();
                        if (option < 0) return;
                        byte answer = verb == DO || verb == DONT ? WONT : DONT;
                        _stream.Write(new[] { IAC, answer, (byte)option }, 0, 3);
                        break;
                    case SB:
                        // A sub-negotiation runs to IAC SE; nothing was agreed, so it is skipped.
                        int prev = 0, cur;
                        while ((cur = _stream.ReadByte()) >= 0 && !(prev == IAC && cur == SE))
                            prev = cur;
                        break;
                }
            }
        }

        public void Dispose()
        {
            _stream.Dispose();
            _client.Close();
        }
    }
}
