/*
 * Registrator for the A485 interface. Connect checks the licence, finds the serial port,
 * configures an A485PortReader from the device config and starts the exchange worker. Frames
 * arrive on the reader's DataReceived event, are shifted by DataShift words and queued under a
 * lock. Exchange runs on the worker and drains the queue to SendData every DataReceiveInterval
 * until cancellation or until the reader reports that it has stopped. String commands can replace
 * the bytes the reader sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class A485Registrator : Registrator
    {
        public A485PortReader Reader;
        private Queue<RegData> CurrentData = new Queue<RegData>();

        /// <summary>
        /// Registry location read for the port name when the config leaves the port blank.
        /// </summary>
        private const string RegistryRoot = 
            "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Enum\\USB\\Vid_10c4&Pid_ea60\\0001\\Device Parameters";
        private const string RegistryKey = "PortName";

        /// <summary>
        /// Set from the config on each Connect; ReaderComplited is reset there and set by the
        /// reader's stop event to end the Exchange loop.
        /// </summary>
        private int DataShift;
        private bool ReaderComplited;

        public override PriborCommandCollecton GetCommandsCollection()
        {
            return CurrentConfig.A485Commands;
        }

        public void ChangeRequestBytes(byte[] cmd)
        {
            Reader.InputBytes = cmd;        
        }

        public override bool DepthSetAtStart
        {
            get { return false; }
        }

        public override bool DeviceControlSuported
        {
            get { return true; }
        }

        public override string RegistratorName
        {
            get { return "Интерфейс А485"; }
        }

        public override PriborCommand[] GetCommands()
        {
            return CurrentConfig.A485Commands.ToArray();
        }


        public override void PriborTest(object param)
        {
            base.PriborTest(param);
            RegistratorUIHelper.PriborTest(param);
        }

        /// <summary>
        /// Runs on the reader's side while Exchange drains the queue on the worker, hence the
        /// shared lock on CurrentData. A positive DataShift prepends that many zero words: 10 words
        /// with shift 2 give 12, with data[2] = DataB[0]. A negative shift drops leading words
        /// instead.
        /// </summary>
        private void OnDataReceive(object sender, A485DataEventArgs e)
        {
            if (e.HasData)
            {
                lock (CurrentData)
                {
                    var rd = e.GetRegData();
                    ushort[] data = new ushort[rd.DataB.Length + DataShift];
                    for (int i = 0; i < data.Length; i++)
                    {
                        int j = i - DataShift;
                        if (j >= 0 && j < rd.DataB.Length)
                            data[i] = rd.DataB[j];
                    }
                    rd.DataB = data;
                    if (CurrentConfig.V3Mode == VulkanMode.Spectrum)
                        rd.Counter = -1;
                    CurrentData.Enqueue(rd);
                }
            }
        }

        private void OnReaderComplited(object sender, EventArgs e)
        {
            ReaderComplited = true;
        }

        /// <summary>
        /// Handles "setcmdbytes &lt;bytes&gt;" and "setcmdbytes16 &lt;words&gt;" only while
        /// connected; the keyword is case-insensitive and split off at the first space, and other
        /// keywords are ignored. The echoed message prints bytes in hex without padding, so 5 shows
        /// as 0x5.
        /// </summary>
        public override void PerformComand(RegCommand command, object param)
        {
            base.PerformComand(command, param);

            if (Connected && command.CommandType == RegCommandType.StringCommand && command.Param is string)
            {
                string[] cn = command.Param.ToString().Split(new[] { ' ' }, 2);
                if (cn.Length == 2)
                {
                    string s1 = cn[0].ToLower().Trim(), s2 = cn[1].Trim();
                    switch (s1)
                    {
                        case "setcmdbytes":
                            {
                                var cmd = GetBytes(s2);
                                Reader.SetCmdInputBytes(cmd);
                                string message = "Отправка команды:";
                                foreach (var b in cmd)
                                    message += " 0x" + Convert.ToString(b, 16).ToUpper();
                                OnTextMessage(message);
                            }
                            break;
                        case "setcmdbytes16":
                            {
                                var cmd = GetBytes16(s2);
                                Reader.SetCmdInputBytes(cmd);
                                string message = "Отправка команды:";
                                foreach (var b in cmd)
                                    message += " 0x" + Convert.ToString(b, 16).ToUpper();
                                OnTextMessage(message);
                            }
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Any failure, including a missing licence or port, is reported as an error message and
        /// not rethrown, so _Connected is not set on that path.
        /// </summary>
        public override async Task Connect(PriborConfig config, object param)
        {
            try
            {
                if (!BridenoLicence.LicenceHasFeature(BridenoLicenceFeature.A485))
                    throw new Exception("Для работы с интерфейсом А485 необходима соответствующая лицензия.");
                await base.Connect(config, param);
                CurrentConfig = config;
                string port = config.Lannolix2Port;
                
                if (port.Trim() == "")
                {
                    port = Microsoft.Win32.Registry.GetValue(RegistryRoot, RegistryKey, null) as string;
                    if (port == null)
                        throw new Exception("Не удалось считать номер порта.\r\nВозможно, не установлены драйверы устройства.");
                }

                // On reconnect, the previous reader is closed before a new one replaces it.
                if (Reader != null)
                    Reader.Close();
                DataShift = config.Lannolix2DataShift;
                ReaderComplited = false;

                Reader = new A485PortReader();
                Reader.InputBytes = GetBytes(config.Lannolix2InputBytes);
                Reader.CheckCRC8 = config.CheckCRC8;
                Reader.FirstWordIsCount = config.FirstWordIsCount;
                Reader.DoNotSendCRC8 = !config.AddCrcToQuery;
                Reader.DoWriteLatch = false;
                Reader.WorkerStoped += OnReaderComplited;
                Reader.TimeOut = (uint)config.LannolixTimeOut;
                Reader.InvertBytes = config.A485InvertBytes;
                Reader.SleepInterval = config.LannolixTimeOut;
                Reader.ReceiveByteCount = config.Lannolix2ByteCount;
                // Frames still queued from an earlier session are discarded before the new reader
                // can deliver any.
                CurrentData.Clear();
                Reader.DataReceived += OnDataReceive;
                Reader.Connect(port, config.Lannolix2BaudRate);
                StartExchange();
                _Connected = true;
            }
            catch (Exception ex)
            {
                string message = "Не удалось подключиться\r\n" + ex.Message;
                OnTextMessage(message, NotifyIconType.Error);
            }
        }

        public override async Task Close(object param)
        {
            RegistratorUIHelper.CloseAllWindows();
            await base.Close(param);
            if (Reader != null)
                Reader.Close();
        }

        /// <summary>
        /// Cancellation is checked once per sleep, so stopping can take up to DataReceiveInterval;
        /// after the reader stops, the current pass still drains the queue before the loop
        /// condition ends the loop.
        /// </summary>
        public override void Exchange(object param)
        {
            do
            {
                Thread.Sleep(DataReceiveInterval);
                if (CancellationPending)
                {
                    SetCancelationStatus();
                    return;
                }
                lock (CurrentData)
                {
                    while (CurrentData.Count > 0)
                        SendData(CurrentData.Dequeue());
                }
            }
            while (!ReaderComplited);
        }

        /// <summary>
        /// Parses space-separated tokens, hex with a 0x prefix or decimal otherwise, keeping only
        /// the low byte of each: "0x1A 300" gives 0x1A, 0x2C. Tokens that fail to parse are skipped
        /// silently.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            List<byte> bytes = new List<byte>();
            foreach (var s in str.ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int val = 0;
                try
                {
                    if (s.StartsWith("0x"))
                        val = Convert.ToInt32(s, 16);
                    else
                        val = Convert.ToInt32(s);
                    bytes.Add((byte)val);
                }
                catch { }
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Same parsing, but each value becomes two bytes, high byte first: "0x1234 5" gives 0x12,
        /// 0x34, 0x00, 0x05.
        /// </summary>
        public static byte[] GetBytes16(string str)
        {
            List<byte> bytes = new List<byte>();
            foreach (var s in str.ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int val = 0;
                try
                {
                    if (s.StartsWith("0x"))
                        val = Convert.ToInt32(s, 16);
                    else
                        val = Convert.ToInt32(s);
                    bytes.Add((byte)((val >> 8) & 0xFF));
                    bytes.Add((byte)((val) & 0xFF));
                }
                catch { }
            }
            return bytes.ToArray();
        }
    }
}
