/*
 * Keeps process-wide state for a serial-port exchange: a lock object and a SerialPort, both held
 * in static fields behind settable properties so every caller shares the same instances. The
 * static constructor runs Init first and then creates the lock. Connected always reports true,
 * ReadByte returns 0, ReadBytes returns null whatever the count, and the other operations return
 * at once.
 */
using System;
using System.IO.Ports;
using System.Management;
using System.Net.Sockets;
using System.Threading;
using Brideno.Registrators.Forms;
using Brideno.Registrators.Forms.Dialogs;
using Brideno.Registrators.Properties;
using MinimalisticTelnet;

namespace Brideno.Registrators
{
    public static class CommonA485Exchange
    {
        private static object mutex;

        /// <summary>
        /// The setter replaces the shared lock, so callers still holding the old object would lock
        /// something different.
        /// </summary>
        public static object Mutex
        {
            get => mutex;
            set => mutex = value;
        }

        public static SerialPort Port
        {
            get => port;
            set => port = value;
        }

        private static SerialPort port;

        public static bool Connected => true;

        public static event EventHandler<EventArgs> Disconnected;

        static CommonA485Exchange()
        {
            Init();
            Mutex = new object();
        }

        private static void Init()
        {
        }

        private static void Wait()
        {
        }

        public static void Close()
        {
        }

        public static void ClearBuffers()
        {
        }

        public static void Write(byte[] buf)
        {
        }

        public static int ReadByte()
        {
            return 0;
        }

        public static byte[] ReadBytes(int count)
        {
            return null;
        }

        /// <summary>
        /// Устанавливает соединиение по COM-порту
        /// </summary>
        public static void Connect()
        {
        }
    }
}
