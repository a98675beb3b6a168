/*
 * Holds the two application-wide serial links: an A485 bus shared by controllers and a Bluetooth
 * port for the AC power source. Each class keeps one static SerialPort at 9600 baud with a 200 ms
 * read timeout. Each also has a Mutex object that callers lock around a full request and reply.
 * For the A485 bus an IOException, and for Bluetooth any exception, raises Disconnected, closes
 * the port and is rethrown as TimeoutException.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public static class CommonA485Exchange
    {
        const int Speed = 9600;
        const int Read_TimeOut = 200;

        /// <summary>
        /// Not taken by these methods themselves; callers lock it around a request and its reply.
        /// </summary>
        public static object Mutex { get; set; } = new object();
        public static Exception LastConnectException;
        /// <summary>
        /// Once set by V6Connected it is never cleared here, and Connect does nothing afterwards.
        /// </summary>
        static bool V6Conneted = false;

        public static SerialPort Port { get; set; }
        /// <summary>
        /// Derived from the port state, so it turns false as soon as the port closes.
        /// </summary>
        public static bool Connected { get { return Port != null && Port.IsOpen; } }
        public static event EventHandler<EventArgs> Disconnected;

        private static void CloseThread()
        {
            if (Port != null && Port.IsOpen)
            {
                try
                {
                    Port.DiscardInBuffer();
                    Port.DiscardOutBuffer();
                    Port.Close();
                    Port = null;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Closes the port on a separate thread, waits up to 500 ms (10 × 50 ms) for CloseThread to
        /// set Port to null, then tries to abort that thread and ignores any exception.
        /// </summary>
        private static void ClosePortOnifferentTread()
        {
            var th = new Thread(CloseThread);
            th.Start();
            for (int i = 0; i < 10; i++)
            {
                if (Port == null)
                    break;
                Thread.Sleep(50);
            }
            try { th.Abort(); } catch { }
        }
        /// <summary>
        /// Closes the port but keeps the Port reference, unlike CloseThread; errors are ignored.
        /// </summary>
        public static void Close()
        {
            try
            {
                if (Port != null && Port.IsOpen)
                {
                    Port.Close();
                }
            }
            catch
            { }
        }
        public static void ClearBuffers()
        {
            if (Port != null && Port.IsOpen)
            {
                Port.DiscardInBuffer();
                Port.DiscardOutBuffer();
            }
        }

        /// <summary>
        /// When the port is not open the write is skipped, and no exception is raised.
        /// </summary>
        public static void Write(byte[] buf)
        {
            try
            {
                if (Port?.IsOpen==true)
                    Port?.BaseStream.Write(buf, 0, buf.Length);
            }
            catch (System.IO.IOException)
            {
                Disconnected?.Invoke(null, EventArgs.Empty);
                Close();
                throw new TimeoutException();
            }
        }
        public static int ReadByte()
        {
            try
            {
                return Port.BaseStream.ReadByte();
            }
            catch (System.IO.IOException)
            {
                Disconnected?.Invoke(null, EventArgs.Empty);
                Close();
                throw new TimeoutException();
            }
        }
        /// <summary>
        /// Wraps a new BinaryReader around the stream on each call. A SerialPort read timeout
        /// already throws TimeoutException and passes through unchanged; only IOException is
        /// converted.
        /// </summary>
        public static byte[] ReadBytes(int count)
        {
            try
            {
                var br = new System.IO.BinaryReader(Port.BaseStream);
                return br.ReadBytes(count);
            }
            catch (System.IO.IOException)
            {
                Disconnected?.Invoke(null, EventArgs.Empty);
                Close();
                throw new TimeoutException();
            }
        }

        public static async Task ConnectAsync()
        {
            await Task.Run(()=> { Connect(); });
        }
        public static void V6Connected()
        {
            V6Conneted=true;
            Close();
        }
        /// <summary>
        /// Does nothing when the config turns the shared bus off or after V6Connected. The port
        /// name comes from A485PortReader without a rescan, and a null name opens nothing. An open
        /// failure is kept in LastConnectException instead of being thrown.
        /// </summary>
        public static void Connect()
        {
            if (!Reg3Config.Instance.UseCommonA485 || V6Conneted)
                return;
            bool requireScan = false;
            Close();
            var portName = A485PortReader.GetPortNumber(requireScan);
            if (portName != null)
            {
                try
                {
                    Close();
                    Port = new SerialPort(portName, Speed);
                    Port.ReadTimeout = Read_TimeOut;
                    Logger.LogInfo($"Попытка подключения к COM порту {portName}");
                    Port.Open();
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    LastConnectException = ex;
                }
            }
        }
    }
    public static class CommonBluetoothExchange
    {
        const int Speed = 9600;
        const int Read_TimeOut = 200;
        public static object Mutex { get; set; } = new object();
        public static SerialPort Port { get; set; }
        public static bool Connected { get { return Port != null && Port.IsOpen; } }
        public static event EventHandler<EventArgs> Disconnected;

        /// <summary>
        /// Unlike the A485 Close, this discards both buffers and sets Port to null, so Connected
        /// stays false until Connect creates a new port.
        /// </summary>
        public static void Close()
        {
            if (Port != null && Port.IsOpen)
            {
                try
                {
                    Port.DiscardInBuffer();
                    Port.DiscardOutBuffer();
                    Port.Close();
                    Port = null;
                }
                catch
                {
                }
            }
        }
        public static void ClearBuffers()
        {
            if (Port != null && Port.IsOpen)
            {
                Port.DiscardInBuffer();
                Port.DiscardOutBuffer();
            }
        }

        /// <summary>
        /// A closed port becomes an exception here, so the write fails with TimeoutException and
        /// raises Disconnected.
        /// </summary>
        public static void Write(byte[] buf)
        {
            try
            {
                if (Port == null || !Port.IsOpen)
                    throw new System.IO.IOException("Порт не открыт");
                Port.BaseStream.Write(buf, 0, buf.Length);
            }
            catch (Exception)
            {
                Disconnected?.Invoke(null, EventArgs.Empty);
                Close();
                throw new TimeoutException();
            }
        }

        public static async Task ConnectAsync()
        {
            await Task.Run(()=> { Connect(); });
        }
        public static int ReadByte()
        {
            try
            {
                if (Port == null || !Port.IsOpen)
                    throw new System.IO.IOException("Порт не открыт");
                return Port.BaseStream.ReadByte();
            }
            catch (Exception)
            {
                Disconnected?.Invoke(null, EventArgs.Empty);
                Close();
                throw new TimeoutException();
            }
        }
        public static byte[] ReadBytes(int count)
        {
            try
            {
                if (Port == null || !Port.IsOpen)
                    throw new System.IO.IOException("Порт не открыт");
                var br = new System.IO.BinaryReader(Port.BaseStream);
                return br.ReadBytes(count);
            }
            catch (Exception)
            {
                Disconnected?.Invoke(null, EventArgs.Empty);
                Close();
                throw new TimeoutException();
            }
        }

        /// <summary>
        /// Takes the port name from Reg3Config.BluetoothComPort, and writes time out after 1 s.
        /// Open failures are only printed, which leaves Connected false.
        /// </summary>
        public static void Connect()
        {
            Close();
            var portName = Reg3Config.Instance.BluetoothComPort;
            if (portName != null)
            {
                try
                {
                    Close();
                    Port = new SerialPort(portName, Speed);
                    Port.ReadTimeout = Read_TimeOut;
                    Port.WriteTimeout = 1000;
                    Port.Open();
                    Console.WriteLine("Bluetooth connected");
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Bluetooth connecting error: " + ex.Message);
                }
            }

        }
    }
}
