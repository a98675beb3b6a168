/*
 * Drives a serial-port instrument over a small text protocol, with all state held in static
 * fields. TryConnect opens the port on a background thread and runs Init. Init sends a mode
 * command, reads the device's info string, then checks echoed replies for a setup code, the day
 * and the month. Connected becomes true only after those checks pass. Run then sends the period
 * and starts a polling thread that turns each received string into CurrentFrame until Stop or
 * Close. Outgoing commands pass through Encode and received strings through Decode, which escape
 * control bytes around a zero terminator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;


namespace Brideno.Plugins
{
    public abstract class LOM2
    {
        static Thread _thread;
        static bool _runing = false;
        static SerialPort _serialPort;
        static BinaryWriter _writer;
        static string PortName = "";
        static bool IsConnected = false;
        static readonly Encoding _encoding = Encoding.GetEncoding(1251);

        #region Property

        /// <summary>
        /// Sent after "Run " when polling starts, so the default 1 produces the command "Run 1".
        /// </summary>
        public static int Period { get; set; } = 1;

        public static string ToolInfo { get; set; }

        public static bool Connecting { get; set; }

        public static string ConnectingError { get; set; }

        /// <summary>
        /// True only after Init finishes its handshake and while the port and writer still exist;
        /// Close resets it.
        /// </summary>
        public static bool Connected
        {
            get
            {
                return PortOpened && IsConnected;
            }
        }

        public static bool Runing
        {
            get
            {
                return _thread != null && _thread.IsAlive && _runing;
            }
        }

        public static LOM2Frame CurrentFrame { get; set; }

        static bool PortOpened
        {
            get
            {
                return _serialPort != null && _serialPort.IsOpen && _writer != null;
            }
        }

        #endregion

        #region Connect

        /// <summary>
        /// A call made while an attempt is in progress starts no thread but still replaces the
        /// stored name.
        /// </summary>
        public static void TryConnect(string portName)
        {
            PortName = portName;

            if (Connecting)
                return;

            Thread thread = new Thread(ConnectThread);
            thread.Start();
        }

        /// <summary>
        /// Reports its result through Connecting, ConnectingError and Connected. Any exception,
        /// including the handshake errors thrown by Init, ends in Close with the exception message
        /// kept.
        /// </summary>
        static void ConnectThread()
        {
            CurrentFrame = null;
            ToolInfo = "";
            Connecting = true;
            IsConnected = false;
            ConnectingError = null;

            try
            {
                if (_serialPort != null)
                    _serialPort.Close();

                // The 1000 ms timeouts make a silent device raise a TimeoutException in reads or
                // writes instead of blocking.
                SerialPort serialPort = new SerialPort(PortName, 9600, Parity.None, 8, StopBits.One)
                {
                    ReadTimeout = 1000,
                    WriteTimeout = 1000
                };
                _serialPort = serialPort;
                _serialPort.Open();
                _writer = new BinaryWriter(_serialPort.BaseStream);
                Init();
            }
            catch (Exception e)
            {
                ConnectingError = e.Message;
                Close();
            }
            finally
            {
                Connecting = false;
            }
        }

        public static void Close()
        {
            if (_serialPort != null)
                _serialPort.Close();

            _serialPort = null;
            _writer = null;
            IsConnected = false;
            ToolInfo = "";
            CurrentFrame = null;
            Stop();
        }
        #endregion

        #region Run

        public static void Run()
        {
            Send("Run " + Period);
            _runing = true;
            _thread = new Thread(ReadThread);
            _thread.Start();
        }

        /// <summary>
        /// Clearing the flag first lets ReadThread leave on its next pass; the 200 ms wait gives it
        /// that chance before it is aborted.
        /// </summary>
        public static void Stop()
        {
            _runing = false;

            if (_thread == null)
                return;

            if (!_thread.IsAlive)
                return;

            Thread.Sleep(200);

            if (_thread.IsAlive)
                _thread.Abort();
        }

        /// <summary>
        /// Returns 0 when no frame exists; otherwise the local-time seconds elapsed since the
        /// frame's ReceiveTime.
        /// </summary>
        public static double TimeFromLastFrameSec
        {
            get
            {
                if (CurrentFrame == null)
                    return 0;

                var span = DateTime.Now - CurrentFrame.ReceiveTime;
                return span.TotalSeconds;
            }
        }
        /// <summary>
        /// Polls every 100 ms and skips polls where ReadString returns null or an empty string. Any
        /// exception, such as a read timeout in the middle of a message, closes the whole
        /// connection.
        /// </summary>
        static void ReadThread()
        {
            string s;
            CurrentFrame = null;
            try
            {
                while (Connected)
                {
                    if (!_runing)
                        break;

                    Thread.Sleep(100);
                    s = ReadString();

                    if (s == null)
                        continue;
                    if (s.Length <= 0)
                        continue;
                    LOM2Frame newFrame = new LOM2Frame(s);
                    CurrentFrame = newFrame;

                    Console.WriteLine(s);
                }
            }
            catch (Exception)
            {
                Close();
            }
        }
        #endregion

        #region Function

        /// <summary>
        /// The 0x05 0x00 mode bytes are written raw, not through Encode. The reply is read after a
        /// fixed 100 ms pause, and an empty reply triggers Close and an exception that
        /// ConnectThread reports.
        /// </summary>
        public static void Init()
        {
            Clear();

            // ***Ставим режим
            Write(new byte[] { 0x05, 0x00 });// ***Передаем символы 0x05 0x00

            // ***Читаем информацию о приборе
            Thread.Sleep(100);

            ToolInfo = ReadString();// ***Информацция о приборе

            if (ToolInfo == null || ToolInfo.Length == 0)
            {
                Close();
                throw new Exception("Error serial");
            }

            Clear();

            // Each step sends a code and expects the device to echo exactly the same text back.
            Init("000\r", "000\r", 300);

            Thread.Sleep(100);

            SetDateTime();

            IsConnected = true;
        }

        static void SetDateTime()
        {
            var time = DateTime.Now;

            // The day and month are sent as "0" plus two digits, so the 7th gives "007". The day
            // step waits 2500 ms for its echo.
            Init("0" + time.ToString("dd"), "0" + time.ToString("dd"), 2500);

            Thread.Sleep(100);

            Init("0" + time.ToString("MM"), "0" + time.ToString("MM"), 300);
        }

        /// <summary>
        /// Reads only once, after the fixed delay, so the whole echo must have arrived by then. A
        /// null, empty or differing reply throws with the sent text in the message.
        /// </summary>
        static void Init(string message, string ansvert, int delay)
        {
            Send(message);

            Thread.Sleep(delay);

            string ans = ReadString();

            if (ans == null)
                throw new Exception("Ошибка отправки символов " + message);
            if (ans.Length == 0)
                throw new Exception("Ошибка отправки символов " + message);

            if (ans != ansvert)
                throw new Exception("Ответ на символы " + message + " - " + ans);
        }

        static void Send(string message)
        {
            Write(Encode(_encoding.GetBytes(message)));
        }

        static void Write(byte[] data)
        {
            _writer.Write(data);
        }

        /// <summary>
        /// After discarding both buffers, drains any bytes still reported so the next ReadString
        /// starts on a fresh message.
        /// </summary>
        public static void Clear()
        {
            if (!PortOpened)
                return;

            _serialPort.DiscardInBuffer();
            _serialPort.DiscardOutBuffer();
            while (_serialPort.BytesToRead > 0)
            {
                _serialPort.ReadByte();
            }
        }

        /// <summary>
        /// Reverses Encode: byte 26 is dropped and the byte after it is lowered by 128, so 26, 141
        /// gives 13.
        /// </summary>
        static byte[] Decode(byte[] data)
        {
            bool escaped = false;
            byte b;
            List<byte> list = new List<byte>();
            for (int i = 0; i < data.Length; i++)
            {
                b = data[i];
                if (b == 26)
                {
                    escaped = true;
                }
                else
                {
                    if (escaped)
                    {
                        escaped = false;
                        b -= 128;
                    }
                    list.Add(b);
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Any byte below 32 becomes 26 followed by the byte plus 128, so '\r' (13) becomes 26,
        /// 141. This keeps the appended 0 as the only zero byte sent.
        /// </summary>
        static byte[] Encode(byte[] data)
        {
            List<byte> list = new List<byte>();
            for (int i = 0; i < data.Length; i++)
            {
                byte b = data[i];
                if (b < 32)
                {
                    list.Add(26);
                    b += 128;
                }
                list.Add(b);
            }
            list.Add(0);
            return list.ToArray();
        }
        /// <summary>
        /// Чтение строки с COM порта
        /// </summary>
        /// <returns></returns>
        public static string ReadString()
        {
            // Returns null when the port is closed or nothing is waiting. Otherwise it reads byte
            // by byte until the terminator.
            if (!PortOpened)
                return null;

            if (_serialPort.BytesToRead == 0)
                return null;

            List<byte> list = new List<byte>();
            while (true)
            {
                int nextByte = _serialPort.ReadByte();
                // ReadByte gives 0 for the terminator and -1 at end of stream; both end the
                // message.
                if (nextByte < 1)
                    return _encoding.GetString(Decode(list.ToArray()));

                list.Add((byte)nextByte);
            }
        }
        #endregion
    }
}
