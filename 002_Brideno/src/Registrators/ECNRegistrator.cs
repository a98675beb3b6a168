/*
 * Reads data frames from a device on its own serial port. Connect opens the port, sends 0xAA
 * followed by bytes parsed from the configuration, and starts the exchange. Exchange then
 * repeatedly reads eight 16-bit words and forwards them as RegData through SendData.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class ECNRegistrator : Registrator
    {
        System.IO.Ports.SerialPort Port;
        System.IO.BinaryReader reader;
        System.IO.BinaryWriter writer;

        #region Properties
        int Baudrate = 9600;
        #endregion

        int WordCount = 8;


        public override void PriborTest(object param)
        {
            base.PriborTest(param);
            RegistratorUIHelper.PriborTest(param);
        }


        #region Algoritm
        /// <summary>
        /// Falls back to ECNParams defaults (COM1) when param is of another type. Any failure is
        /// shown as an error message and leaves the registrator disconnected.
        /// </summary>
        public override async Task Connect(PriborConfig config, object param)
        {
            await base.Connect(config, param);
            try
            {
                ECNParams com;
                if (param is ECNParams)
                    com = param as ECNParams;
                else
                    com = new ECNParams();
                if (Port != null)
                    Port.Close();
                Port = new System.IO.Ports.SerialPort(com.PortName, Baudrate);
                Port.ReadTimeout = 3000;
                Port.WriteTimeout = 3000;
                Port.Open();
                reader = new System.IO.BinaryReader(Port.BaseStream);
                writer = new System.IO.BinaryWriter(Port.BaseStream);

                List<byte> bytesToSend = new List<byte>();
                // Splits on spaces into decimal tokens, and a token that does not parse as 0–255
                // is skipped, so "1 2 x 300" sends 1 and 2.
                string[] cmds = config.ECNConnectParams.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                byte cmdByte = 0;
                foreach (var c in cmds)
                {
                    if (byte.TryParse(c.Trim(), out cmdByte))
                    {
                        bytesToSend.Add(cmdByte);
                    }
                }
                writer.Write((byte)0xaa);
                writer.Write(bytesToSend.ToArray());

                OnTextMessage("ЭЦН подключен");
                StartExchange();
                _Connected = true;
            }
            catch (Exception ex)
            {
                OnTextMessage("Не удалось подключиться\r\n" + ex.Message, NotifyIconType.Error);
            }

        }

        /// <summary>
        /// Each pass sleeps for DataReceiveInterval and then reads 16 bytes as eight little-endian
        /// words. Each read waits up to the 3 s port timeout.
        /// </summary>
        public override void Exchange(object param)
        {
            while (true)
            {
                System.Threading.Thread.Sleep(DataReceiveInterval);
                if (CancellationPending)
                {
                    SetCancelationStatus();
                    break;
                }
                if (!SuspendExchange)
                    if (reader != null)
                    {
                        ushort[] bufW = new ushort[WordCount];
                        for (int i = 0; i < WordCount; i++)
                        {
                            bufW[i] = reader.ReadUInt16();
                        }
                        // The first array is eight zero words, and the received words go in the
                        // second. Counter is the low byte of word 0, so 0x1234 gives 0x34.
                        var data = new RegData(new ushort[8], bufW);
                        data.HasNewData = true;
                        data.Counter = bufW[0] & 0xff;
                        SendData(data);
                    }
            }
        }

        #endregion

        /// <summary>
        /// Closes the base state first, then the port, then every registrator window.
        /// </summary>
        public override async Task Close(object param)
        {
            await base.Close(param);
            if (Port != null)
                Port.Close();
            RegistratorUIHelper.CloseAllWindows();
        }

        public override bool DepthSetAtStart
        {
            get => false;
        }

    }
    public class ECNParams
    {
        public ECNParams() { }
        public ECNParams(string port) { _PortName = port; }
        string _PortName = "COM1";
        public string PortName { get { return _PortName; } set { _PortName = value; } }
    }
}
