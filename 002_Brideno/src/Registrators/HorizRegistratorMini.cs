/*
 * Talks to a registrator through an interface block reached over TCP and wraps every request in a
 * small framed protocol. Connect runs an external helper to learn the block's address, opens the
 * socket, reads AdapID and checks the version taken from it, reads module state, and then starts
 * the exchange unless BasicExchangeMode is set. Each exchange method locks on the instance, so a
 * request and its reply never interleave with another thread's traffic. Replies are either a
 * two-byte acknowledgement or a header byte followed by a length-prefixed payload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class HorizRegistratorMini : HorizRegistrator
    {
        BinaryReader PortBinaryReader;
        BinaryWriter PortBinaryWriter;
        private const int DefaultPortTimeOut = 2000;

        void WriteBytesToPort(byte[] data)
        {

            Console.WriteLine("Writing data to port: " + string.Join(", ", data) + " " + Encoding.ASCII.GetString(data));
            PortBinaryWriter.Write(data);
        }

        byte[] ReadBytesFromPort(int count)
        {
            var a = PortBinaryReader.ReadBytes(count);
            Console.WriteLine("Reading data form port: " + string.Join(", ", a));
            return a;
        }

        /// <summary>
        /// Decodes the two bytes as little-endian, as BinaryReader does: the bytes 0x10, 0x00 give
        /// 16.
        /// </summary>
        ushort ReadUInt16FromPort()
        {
            return new BinaryReader(new MemoryStream(ReadBytesFromPort(2))).ReadUInt16();
        }

        /// <summary>
        /// Expects 0xAA followed by the echoed direction byte. Any other reply throws.
        /// </summary>
        void ReadCmdAns(byte request)
        {
            var a = ReadBytesFromPort(2);
            if(a[0] != 0xAA || a[1] != request)
            {
                throw new Exception("Неверный ответ на команду");
            }
        }

        /// <summary>
        /// Drops the first byte of buf, ignores pipe, and sends the rest as a direction-4 frame,
        /// then waits for the acknowledgement.
        /// </summary>
        protected override void SendBytes(byte[] buf, int pipe)
        {
            lock(this)
            {
                buf = buf.Skip(1).ToArray();
                WriteDataToPort(4, buf);
                ReadCmdAns(4);
            }
        }

        /// <summary>
        /// Reads the 0xAA header, then a little-endian 16-bit length, then that many payload bytes.
        /// A length of 0 returns an empty array.
        /// </summary>
        byte[] ReadDataFromPort()
        {
            byte header = ReadBytesFromPort(1)[0];
            if(header != 0xAA)
            {
                throw new Exception("Неверный заголовок ответа");
            }
            var count = ReadUInt16FromPort();
            return ReadBytesFromPort(count);

        }

        TcpClient TcpClient { get; set; }

        void WriteDataToPort(byte dir, params byte[] data)
        {
            // The frame layout is: direction byte, payload length low byte, length high byte,
            // payload. For example, direction 4 with payload {5, 1} gives {4, 2, 0, 5, 1}.
            List<byte> lst = new List<byte>() { dir, (byte)(data.Length & 0xFF), (byte)((data.Length >> 8) & 0xFF) };
            lst.AddRange(data);
            WriteBytesToPort(lst.ToArray());
        }

        protected override byte[] ReadAdapAnswer()
        {
            lock(this)
            {
                WriteDataToPort(3);
                return ReadDataFromPort();
            }
        }

        protected override void SendCommand(byte code, ushort value)
        {
            lock(this)
            {
                // value is cast to byte, so only its low 8 bits are sent; 0x0102 is sent as 0x02.
                WriteDataToPort(4, code, (byte)(value));
                ReadCmdAns(4);
            }
        }

        protected override void SendCommand(byte code)
        {
            lock(this)
            {
                WriteDataToPort(4, code);
                ReadCmdAns(4);
            }
        }

        public override void SendDataToReg(byte[] buf)
        {
            lock(this)
            {
                WriteDataToPort(2, buf);
                ReadCmdAns(2);
            }
        }

        /// <summary>
        /// Encodes str with code page 1251 and places it between a leading 0x08 and a trailing
        /// 0x0A. For example, "AB" becomes {0x08, 0x41, 0x42, 0x0A}.
        /// </summary>
        public override void SendStringToReg(string str)
        {
            var buf = Encoding.GetEncoding(1251).GetBytes(str);
            byte[] data = new byte[buf.Length + 2];
            data[0] = 0x08;
            data[data.Length - 1] = 0x0A;
            for (int i = 0; i < buf.Length; i++)
            {
                data[i + 1] = buf[i];
            }
            SendDataToReg(data);
        }
        public override byte[] ReadDataFromReg()
        {
            return ReadDataFromReg(64);
        }

        /// <summary>
        /// Requests data with a direction-1 frame. A reply longer than two bytes loses its first
        /// two bytes, and the rest is copied into a zeroed buffer of the requested size, so extra
        /// bytes are dropped and missing ones stay 0. For example, size 4 with reply {9, 9, 1, 2,
        /// 3, 4, 5} gives {1, 2, 3, 4}.
        /// </summary>
        public override byte[] ReadDataFromReg(int size)
        {
            lock(this)
            {

                try
                {
                    byte[] res = new byte[size];
                    WriteDataToPort(1);
                    var buf = ReadDataFromPort();
                    if (buf.Length > 2)
                    {
                        buf = buf.Skip(2).ToArray();
                    }
                    for (int i = 0; i < buf.Length; i++)
                    {
                        if (i < res.Length)
                        {
                            res[i] = buf[i];
                        }
                    }
                    return res;

                }
                catch (TimeoutException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The base close runs first. The socket is closed afterwards only if one was opened.
        /// </summary>
        public override async Task Close(object param)
        {
            await base.Close(param);
            if (TcpClient != null)
            {
                TcpClient.Close();
            }
        }

        public override int ModulesCount { get { return 1; } }
        /// <summary>
        /// Reads the adapter data into a 64-register frame and copies its power flag to module 1
        /// only. Modules must therefore have an entry at index 1.
        /// </summary>
        protected override void CheckAllModuleStates()
        {
            const int RegCount = 64;
            const int NumModule = 1;
            var fr = new RegData(new ushort[RegCount], new ushort[RegCount]) { HasNewData = true };
            ReadAdapData(fr);
            var smtpf = new HorizInfoFrame(fr);
            Modules[NumModule].IsPowerOn = smtpf.PowerOn;
        }

        /// <summary>
        /// Runs UDPInit.exe and waits for it to exit, then reads the address from
        /// UDPInitResult.json in the current directory; a missing file throws. Any earlier client
        /// is closed first, and the progress window is closed only if this call opened it.
        /// </summary>
        void ConnectTcp()
        {
            bool closeind = Progress.Show("Подключение по TCP", false, false);
            HorizInitTCPAns res = null;
            try
            {
                if (TcpClient != null)
                {
                    TcpClient.Close();
                }
                Progress.SetCaption("Получение адреса");
                var process = new Process
                {
                    StartInfo =
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = @"UDPInit.exe"
                }
                };
                process.Start();
                process.WaitForExit();
                string res_filename = "UDPInitResult.json";

                if (File.Exists(res_filename))
                {
                    res = HorizInitTCPAns.FromJson(File.ReadAllText(res_filename));
                    AddLogData($"Получены параметры TCP {res.IpAddr}:{res.ComPort}", HorizLogEventType.Adap);
                }
                else
                {
                    throw new Exception("Не удалось получить параметры TCP");
                }

                if (res != null)
                {
                    TcpClient = new TcpClient(res.IpAddr, res.ComPort);
                    TcpClient.ReceiveTimeout = DefaultPortTimeOut;
                    AddLogData($"Подключен к TCP {res.IpAddr}:{res.ComPort}", HorizLogEventType.Adap);
                }
            }
            finally
            {
                if (closeind)
                {
                    Progress.Close();
                }
            }
        }


        /// <summary>
        /// The order of steps matters: the streams need the TCP client, and the version check needs
        /// AdapID. The version is the ID text after its first three characters. A parsed value
        /// below 3 throws, and unparsable text leaves AdapVer unchanged. Every failure closes the
        /// socket and is reported through OnTextMessage instead of being thrown.
        /// </summary>
        public override async Task Connect(PriborConfig config, object param)
        {
            try
            {
                await Task.FromResult(0);


                InitLog();
                CurrentConfig = config;
                AddLogData("Подключение интерфейсного блока мини", HorizLogEventType.Adap);
                ConnectTcp();

                PortBinaryReader = new BinaryReader(TcpClient.GetStream());
                PortBinaryWriter = new BinaryWriter(TcpClient.GetStream());
                ReadAdapID();
                var verstr = AdapID.Substring(3);
                if (decimal.TryParse(verstr.NormDecimal(), out var ver))
                {
                    AdapVer = ver;
                }
                if (AdapVer < 3)
                {
                    throw new Exception("Версия интерфейсного блока: " + AdapID + " не поддерживается");
                }
                CheckAllModuleStates();

                _Connected = true;


                if (!BasicExchangeMode)
                {
                    StartExchange();
                }

            }
            catch (Exception ex)
            {
                if (TcpClient != null)
                {
                    TcpClient.Close();
                }
                string s = "Не удалось подключиться\r\n" + ex.Message;
                OnTextMessage(s, NotifyIconType.Error);
            }
        }


    }
}
