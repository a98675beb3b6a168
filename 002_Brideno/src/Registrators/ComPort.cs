/*
 * Wraps a SerialPort with a BinaryReader and a BinaryWriter over its stream for byte-level
 * exchange. The port is opened in the constructor with one timeout for both reads and writes. The
 * parameterless constructor leaves it unset, and reads or writes then throw an "not initialized"
 * exception.
 */
using System;
using System.IO.Ports;

namespace Brideno.Registrators
{
    public class ComPort
    {
        private System.IO.Ports.SerialPort Port;
        private System.IO.BinaryReader br;
        private System.IO.BinaryWriter bw;

        public virtual bool IsOpen { get { return Port != null && Port.IsOpen; } }
        public virtual void Close()
        {
            if (Port != null)
                Port.Close();
        }
        public ComPort() { }

        /// <summary>
        /// Opens the port immediately, so a missing or busy port makes the constructor throw.
        /// </summary>
        public ComPort(string portName, int baudRate, int timeOuts)
        {
            if (Port != null)
                Port.Close();
            Port = new SerialPort(portName, baudRate);
            Port.WriteTimeout = timeOuts;
            Port.ReadTimeout = timeOuts;
            Port.Open();
            br = new System.IO.BinaryReader(Port.BaseStream);
            bw = new System.IO.BinaryWriter(Port.BaseStream);
        }
        public virtual void ClearPort()
        {
            if (Port != null)
            {
                Port.DiscardInBuffer();
                Port.DiscardOutBuffer();
            }
        }

        /// <summary>
        /// BinaryReader.ReadBytes returns fewer than count bytes only at end of stream. A read
        /// timeout is rethrown as TimeoutException with its own message and the original as the
        /// inner exception.
        /// </summary>
        public virtual byte[] ReadBytes(int count)
        {
            try
            {
                byte[] t = new byte[count];
                if (Port != null && br != null)
                    return br.ReadBytes(count);
                else
                {
                    throw new Exception("Порт не инициализирован");
                }
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("Не ответа от регистратора", e);
            }
        }
        public virtual byte ReceiveByte()
        {
            try
            {
                if (Port != null && br != null)
                    return br.ReadByte();
                else
                {
                    throw new Exception("Порт не инициализирован");
                }
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("Ошибка ответа от регистратора", e);
            }
        }
        public virtual void SendBytes(byte[] buf)
        {
            if (Port != null && bw != null)
                bw.Write(buf);
            else
            {
                throw new Exception("Порт не инициализирован");
            }
        }

        /// <summary>
        /// Each value is cast to a byte, keeping only the low 8 bits, so 300 is sent as 44.
        /// </summary>
        public void SendByte(params GekCmd[] b)
        {
            byte[] bb = new byte[b.Length];
            for (int i = 0; i < b.Length; i++)
            {
                bb[i] = (byte)b[i];
            }
            SendBytes(bb);
        }
        /// <summary>
        /// Same truncation as the GekCmd overload: only the low byte of each int is sent.
        /// </summary>
        public void SendByte(params int[] b)
        {
            byte[] bb = new byte[b.Length];
            for (int i = 0; i < b.Length; i++)
            {
                bb[i] = (byte)b[i];
            }
            SendBytes(bb);
        }
        /// <summary>
        /// Sets the same value for read and write timeouts and does nothing before the port exists.
        /// </summary>
        public virtual void SetTimeOuts(int timeOuts)
        {
            if (Port != null)
            {
                Port.WriteTimeout = timeOuts;
                Port.ReadTimeout = timeOuts;
            }
        }
    }
}
