/*
 * Keeps a shared lock object and a SerialPort in static fields behind settable properties, so
 * every caller sees the same instances. Unlike the A485 class, the static constructor only creates
 * the lock and has no Init step. Connected always reports true, ReadByte returns 0, ReadBytes
 * returns null, and Connect, Write, Close and ClearBuffers return immediately.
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
    public static class CommonBluetoothExchange
    {
        private static object mutex;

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

        /// <summary>
        /// Runs once before any member is first used, so Mutex is non-null for every reader.
        /// </summary>
        static CommonBluetoothExchange()
        {
            Mutex = new object();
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
        /// Восстанавливает соединение
        /// </summary>
        public static void Connect()
        {
        }
    }
}
