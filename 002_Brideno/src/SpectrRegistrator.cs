/*
 * Talks to a serial-port registrator and turns its stream into RegData records. Connect opens the
 * port at a baud rate chosen by BGType, checks the device with two echo probes, uploads a driver
 * file and starts streaming. The Exchange loop then reads checksummed frames with ReadFrame and
 * passes each one to SendData. Depth commands queued by PerformComand run on that same thread
 * between frames. Nabeg, StartOffset, oldDiff, InWindow and MarkWasInWindow carry state from frame
 * to frame. The file also holds a small exception type and a per-driver store of gain and
 * threshold arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno
{
    public class SpectrRegistrator : Registrator
    {
        /// <summary>
        /// Stays null until Connect reaches the non-imitation path, so Close checks it before use.
        /// </summary>
        private SerialPort _Port;
        public SerialPort Port => _Port;
        public SpecBGType BGType;
        private int BaudRate;
        private const int BG3_Speed = 19200;
        private const int BG6_Speed = 57600;
        /// <summary>
        /// br and bw wrap the port's BaseStream, so every read and write in this class goes through
        /// the open port and obeys its 3000 ms timeouts.
        /// </summary>
        private BinaryReader br;
        private BinaryWriter bw;
        /// <summary>
        /// Full width of the depth window; DepthInWindow uses half of it (50) on each side of
        /// StartOffset.
        /// </summary>
        private int WindowSize = 100;
        private int Offset;
        /// <summary>
        /// Set by SetDepth(depth, false); the depth in DepthToSet is then applied at the next frame
        /// that carries any mark.
        /// </summary>
        private bool MustSetDepth = false;
        private int DepthToSet = 0;
        private int StartOffset = 0;
        private bool Sova3;
        /// <summary>
        /// Depth units in one met step: a frame's depth is the met count times this value plus the
        /// sub-met distance.
        /// </summary>
        public static int CmBetweenMM = 1000;
        private const byte DriverKey = 0xAA;
        /// <summary>
        /// Running correction, summed from the deltas computed at marks seen inside the window;
        /// reset to 0 whenever a depth is set.
        /// </summary>
        private int Nabeg;
        private int oldDiff;
        private bool MarkWasInWindow;
        private bool InWindow;
        /// <summary>
        /// Filled by PerformComand from any thread and drained by Exchange under a lock on the list
        /// itself.
        /// </summary>
        private List<RegCommand> CommandsToPerform = new List<RegCommand>();

        public override bool MMCorrectionEnabled
        {
            get { return false; }
        }

        public override void PriborTest(object param)
        {
            base.PriborTest(param);
            RegistratorUIHelper.PriborTest(param);
        }

        /// <summary>
        /// Any failure, including a missing licence, bad parameters, a failed echo check or a
        /// missing driver file, is caught here. The catch closes the port and reports the message
        /// instead of throwing to the caller.
        /// </summary>
        public override async Task Connect(PriborConfig config, object param)
        {
            try
            {
                await base.Connect(config, param);
                CurrentConfig = config;
                // Imitation mode marks the registrator connected without opening a port, so the
                // exchange loop produces random data.
                if (ImitationMode)
                {
                    _Connected = true;
                    StartExchange();
                    return;
                }

                if (!BridenoLicence.LicenceHasFeature(BridenoLicenceFeature.Spectr))
                {
                    throw new Exception("Для работы с регистратором 'СПЕКТР' необходима соответствующая лицензия.");
                }
                SpectrInitParams initParams = param as SpectrInitParams;
                if (initParams == null)
                {
                    throw new ArgumentException("Неверные параметры подключения Спектра");
                }
                BGType = initParams.BGType;
                string driver = BGType == SpecBGType.BG03 ? config.Spectr3Driver : config.Spectr6Driver;
                Sova3 = Path.GetFileNameWithoutExtension(driver).ToLower() == "spm14";

                BGType = initParams.BGType;
                BaudRate = BGType == SpecBGType.BG03 ? BG3_Speed : BG6_Speed;
                _Port = new SerialPort(initParams.PortName, BaudRate);
                Port.WriteTimeout = 3000;
                Port.ReadTimeout = 3000;
                Port.Open();
                br = new BinaryReader(Port.BaseStream);
                bw = new BinaryWriter(Port.BaseStream);

                // CheckConnect stops streaming and leaves it stopped; it is restarted only after
                // the driver upload succeeds.
                if (!CheckConnect())
                    throw new RegistratorException("Ошибка при проверке соеденения со Спектром");
                if (driver == null || driver.Length == 0)
                    throw new RegistratorException("Не указан файл драйвера для Спектра");

                string fileName = RegPaths.DrvPath + driver;
                if (!File.Exists(fileName))
                    throw new RegistratorException(String.Format("Файл \r\n'{0}'\r\n не найден", fileName));
                // The driver must be uploaded before StartComPortExchange, because the upload
                // writes raw bytes onto the same stream.
                LoadDriver(fileName);
                _Connected = true;
                StartComPortExchange();
                StartExchange();
            }
            catch (Exception Ex)
            {
                await Close(null);
                OnTextMessage("Не удалось подключится к Спектру\r\n" + Ex.Message, NotifyIconType.Error);
            }
        }

        /// <summary>
        /// Subtracts the key and then swaps the nibbles. For example, data 0xBC with key 0xAA gives
        /// tmp 0x12, which returns 0x21.
        /// </summary>
        private byte unkey(byte key, byte data)
        {
            byte tmp = (byte)(data - key);
            return (byte)((byte)(tmp << 4) + (tmp >> 4));
        }

        /// <summary>
        /// Sends a four-byte header, then the file length as two bytes, high then low, then each
        /// file byte passed through unkey. SendByte keeps only the low 8 bits of each value, so
        /// only the low 16 bits of the length reach the device.
        /// </summary>
        public void LoadDriver(String fileName)
        {
            bool needClose = Progress.Show("Загрузка драйвера " + Path.GetFileName(fileName), false, false);
            try
            {
                GlobalUI.UI.DoEvents();
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    SendByte(0x06, 0x08, 0x00, 0x08);
                    int len = (int)fs.Length;
                    SendByte(len >> 8, len);
                    for (int i = 0; i < len; i++)
                    {
                        Progress.SetValue((int)(100L * fs.Position / fs.Length));
                        SendByte(unkey(DriverKey, (byte)fs.ReadByte()));
                    }
                }
            }
            finally
            {
                if (needClose)
                    Progress.Close();
            }

        }

        /// <summary>
        /// Two echo probes to device address 39: each command byte must come back unchanged, or the
        /// check fails. If nothing comes back, ReadByte throws RegistratorException rather than
        /// returning false.
        /// </summary>
        public bool CheckConnect()
        {
            byte DEV = 0x27;//39 адрес прибора
            StopComPortExchange();
            SendByte(2, DEV, 0xAB, 1, DEV);
            if (ReadByte() != 0xAB)
                return false;
            SendByte(2, DEV, 0xBA, 1, DEV);
            if (ReadByte() != 0xBA)
                return false;
            return true;
        }

        /// <summary>
        /// Streaming is stopped and followed by a 500 ms pause before the port closes; then the
        /// reader and writer are closed.
        /// </summary>
        public override async Task Close(object param)
        {
            await base.Close(param);
            if (Port != null && Port.IsOpen)
            {
                StopComPortExchange();
                Thread.Sleep(500);
                Port.Close();
            }
            RegistratorUIHelper.CloseAllWindows();

            if (bw != null) bw.Close();
            if (br != null) br.Close();
        }

        /// <summary>
        /// Runs at highest thread priority until cancelled. Each pass first performs a snapshot of
        /// the queued commands, then reads one frame.
        /// </summary>
        public override void Exchange(object param)
        {
            base.Exchange(param);
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
            while (true)
            {
                try
                {
                    Thread.Sleep(DataReceiveInterval);
                    if (CancellationPending)
                    {
                        SetCancelationStatus();
                        break;
                    }
                    if (SuspendExchange) continue;

                    if (ImitationMode)
                    {
                        SendData(Registrator.GetRamdomRegData(12 * 2));
                        continue;
                    }

                    List<RegCommand> commands;
                    lock (CommandsToPerform)
                    {
                        // The queue is copied and cleared inside the lock, so commands added while
                        // these are running wait for the next pass.
                        commands = new List<RegCommand>(CommandsToPerform);
                        CommandsToPerform.Clear();
                    }
                    if(commands != null)
                        foreach (var command in commands)
                        {
                            PerformComandOnExchangeThread(command);
                        }

                    // Up to three attempts per frame, with a stream restart after each failure;
                    // the third failure is rethrown and ends the loop.
                    for (int i = 0; i < 3; i++)
                    {
                        try
                        {
                            RegData data = ReadFrame();

                            SendData(data);
                            break;
                        }
                        catch
                        {
                            //error with frame
                            RestartExchange();
                            if (i == 2)
                                throw;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Sum of all bytes modulo 256. For example, {0x10, 0xF5} sums to 0x105, which truncates to
        /// 0x05.
        /// </summary>
        private bool CheckSum(byte sum, byte[] Bytes)
        {
            int calcSum = 0;
            for (int i = 0; i < Bytes.Length; i++)
            {
                calcSum += Bytes[i];
            }
            return sum == (byte)calcSum;
        }

        /// <summary>
        /// Pairs the bytes big-endian into 16-bit values: 0x01, 0x2C gives 300. An odd last byte is
        /// ignored.
        /// </summary>
        private short[] GetChanels(byte[] Bytes)
        {
            short[] chanels = new short[Bytes.Length / 2];
            for (int i = 0; i < chanels.Length; i++)
            {
                chanels[i] = (short)((Bytes[i * 2] << 8) + Bytes[i * 2 + 1]);
            }
            return chanels;
        }

        /// <summary>
        /// Looks for two consecutive DriverKey bytes within 45 reads; the frame's checksum byte
        /// follows them.
        /// </summary>
        private void GetSyncByteBG3()
        {
            byte prev = 0;
            for (int i = 0; i < 45; i++)
            {
                byte curr = ReadByte();
                if (curr == DriverKey && prev == DriverKey)
                {
                    return;
                }
                prev = curr;
            }
            throw new Exception("Не найдены байты синхронизации");
        }

        /// <summary>
        /// The BG6 frame start is a single DriverKey byte, searched for within 60 reads.
        /// </summary>
        private void GetSyncByteBG6()
        {
            for (int i = 0; i < 60; i++)
            {
                if (ReadByte() == DriverKey) return;
            }
            throw new Exception("Не найден байт синхронизации");
        }

        /// <summary>
        /// Frame layout after the sync bytes: one checksum byte, then channelCount bytes. BG03 has
        /// 42 bytes, giving 21 channels, of which 16 are data after the first 5 header channels.
        /// BG6 has 58 bytes, giving 29 channels and 24 data values.
        /// </summary>
        public RegData ReadFrame()
        {
            int channelCount;
            if (BGType == SpecBGType.BG03)
            {
                channelCount = 42;
            }
            else
            {
                channelCount = 58;
            }
            int addDataLenght = 5;
            int resultChannelCount = channelCount / 2 - addDataLenght;

            if (BGType == SpecBGType.BG03)
            {
                GetSyncByteBG3();
            }
            else
            {
                GetSyncByteBG6();
            }

            byte sum = br.ReadByte();
            byte[] bytes = br.ReadBytes(channelCount);
            if (bytes.Length != channelCount)
                throw new Exception("Неполный ответ");
            bool checkResult = CheckSum(sum, bytes);
            if (!checkResult)
                throw new Exception("Неверная контрольная сумма");

            short[] chanels = GetChanels(bytes);

            int tenz = chanels[0];

            int counter = chanels[2];
            int mmDist = chanels[3];
            // Channel 4 packs the met count in its low 13 bits and the mark type in its top 2
            // bits.
            int mmMetca = chanels[4] & 0x1fff;
            SpecMark metca = (SpecMark)((ushort)chanels[4] >> 14);

            // For example, met count 12 and distance 345 give a depth of 12345.
            int reg = mmMetca * CmBetweenMM + mmDist;
            // A distance beyond ±30000 resets the device counters to the current depth through
            // SetDepth.
            if (Math.Abs(mmDist) > 30000)
            {
                SetDepth(reg, true);
            }

            var curInWindow = DepthInWindow(mmDist);
            // On entry into the window, MarkWasInWindow is cleared, so each window pass must see
            // its own mark or the frame is flagged as an error.
            var becameInWindow = InWindow != curInWindow;
            InWindow = DepthInWindow(mmDist);
            if (becameInWindow && InWindow)
            {
                MarkWasInWindow = false;
            }

            if (metca != SpecMark.No)
            {
                if (metca == SpecMark.InWindow)
                {
                    MarkWasInWindow = true;
                    // C# % keeps the dividend's sign, so delta starts in (-1000, 1000) and is then
                    // folded. With StartOffset 200 and oldDiff 180, delta is 20. With oldDiff 950
                    // it is -750, which gets +1000 to give 250 and is then negated to -250.
                    int delta = (StartOffset - oldDiff) % CmBetweenMM;
                    if (delta > CmBetweenMM / 2) delta -= CmBetweenMM;
                    if (delta < -CmBetweenMM / 2)
                    {
                        delta += CmBetweenMM;
                        delta = -delta;
                    }
                    Nabeg += delta;
                }

                // A deferred depth takes effect on a marked frame, and this frame reports it
                // instead of the computed value.
                if (MustSetDepth)
                {
                    MustSetDepth = false;
                    SetDepth(DepthToSet, true);
                    reg = DepthToSet;
                }
            }
            // Kept so that the next mark measures its delta against the distance of the preceding
            // frame.
            oldDiff = mmDist;

            ushort[] res = new ushort[resultChannelCount];
            for (int i = 0; i < resultChannelCount; i++)
            {
                // The data channels are stored in reverse: with BG03, res[15] is channel 5 and
                // res[0] is channel 20.
                res[resultChannelCount - i - 1] = (ushort)chanels[i + addDataLenght];
            }
            RegData result = new RegData(
                    new ushort[] { 0, 0, 0, 0, 0, 0, 0, (ushort)tenz },
                    res);
            result.Counter = counter;
            result.DepthCM = reg;
            result.Time = DateTime.Now;
            result.Nabeg = Nabeg;
            result.HasData = checkResult;
            result.HasNewData = true;
            result.Mark = new MMark();
            result.Mark.MMPresent = metca != SpecMark.No;
            result.Mark.Window = InWindow;
            // An error is reported on every frame since the last window entry until a mark is seen
            // inside the window.
            result.Mark.Error = !MarkWasInWindow;
            result.Tense = tenz;
            return result;
        }

        /// <summary>
        /// True when |distance mod 1000| is within 50 of StartOffset or of StartOffset+1000. It is
        /// also true for a negative distance lying between 950 and 1050 away from StartOffset. With
        /// StartOffset 200: 230 and -800 are in the window, and 600 is not.
        /// </summary>
        private bool DepthInWindow(int mmDist)
        {
            mmDist %= CmBetweenMM;
            int d = WindowSize / 2;
            var dist = Math.Abs(mmDist);
            if ((dist <= -d + StartOffset || dist >= d + StartOffset) && (dist <= -d + StartOffset + CmBetweenMM || dist >= d + StartOffset + CmBetweenMM))
            {
                return mmDist < 0 && Math.Abs(mmDist - StartOffset) > CmBetweenMM - d && Math.Abs(mmDist - StartOffset) < CmBetweenMM + d;
            }
            return true;
        }

        private void RestartExchange()
        {
            StopComPortExchange();
            Thread.Sleep(100);
            StartComPortExchange();
        }

        /// <summary>
        /// Empties both port buffers before sending the start sequence, so no stale bytes are read
        /// as a frame.
        /// </summary>
        public void StartComPortExchange()
        {
            Clear();
            SendByte(10, 7);
        }

        /// <summary>
        /// The stop byte is sent twice, with the buffers cleared in between, so data already in
        /// flight is dropped before the next command reply.
        /// </summary>
        public void StopComPortExchange()
        {
            SendByte(0x06);
            Thread.Sleep(100);
            Clear();
            SendByte(0x06);
        }

        private void Clear()
        {
            Port.DiscardInBuffer();
            Port.DiscardOutBuffer();
        }

        /// <summary>
        /// A read timeout becomes RegistratorException. Any other failure, such as end of stream,
        /// passes through unchanged.
        /// </summary>
        private byte ReadByte()
        {
            try
            {
                return br.ReadByte();
            }
            catch (TimeoutException Ex)
            {
                throw new RegistratorException("Нет ответа от регистратора", Ex);
            }
        }


        private void SendByte(params int[] b)
        {
            try
            {
                for (int i = 0; i < b.Length; i++)
                {
                    bw.Write((byte)b[i]);
                }
            }
            catch (IOException IE)
            {
                throw new RegistratorException("Cannot write data to COM port", IE);
            }
        }

        /// <summary>
        /// Stops streaming for the query and restarts it afterwards. With count 2, adr holds the
        /// low byte and adr+1 the high byte: 0x59 then 0x01 gives 345.
        /// </summary>
        public int GetParam(Byte adr, int count)
        {
            StopComPortExchange();
            int res;
            if (count == 1)
            {
                SendByte(1, adr);
                res = ReadByte();
            }
            else if (count == 2)
            {
                SendByte(1, adr);
                res = ReadByte();
                SendByte(1, adr + 1);
                res += ReadByte() << 8;
            }
            else
                throw new ArgumentException("Значение параметра count может быть только 1 или 2");
            StartComPortExchange();
            return res;
        }

        /// <summary>
        /// Mirrors GetParam. With count 2, the low byte of param goes to adr and the high byte to
        /// adr+1, despite the local variable names.
        /// </summary>
        public void SetParam(int param, byte adr, int count)
        {
            StopComPortExchange();
            if (count == 1)
            {
                SendByte(0x02, adr, param);
            }
            else if (count == 2)
            {
                int hi = (param & 0xff);
                int lo = ((param >> 8) & 0xff);
                SendByte(0x02, adr, hi);
                SendByte(0x02, adr + 1, lo);

            }
            else
                throw new ArgumentException("Значене параметра count может быть только 1 или 2");

            StartComPortExchange();
        }

        /// <summary>
        /// An immediate set splits the depth into met count and remainder, for example 12345 into
        /// 12 at addresses 74/75 and 345 at 76/77. The writes are bracketed by 0x0d and 0x0c, and
        /// StartOffset and Nabeg are reset.
        /// </summary>
        public void SetDepth(int depth, bool now)
        {
            if (now)
            {
                Offset = depth % 1000;
                StartOffset = Offset;
                SendByte(0x0d);
                int met = depth / 1000;
                SetParam(met, 74, 2);
                SetParam(Offset, 76, 2);
                SendByte(0x0c);
                MustSetDepth = false;
                Nabeg = 0;
            }
            else
            {
                DepthToSet = depth;
                MustSetDepth = true;
            }
        }

        /// <summary>
        /// Converts the first decimal argument to depth units by multiplying by 100 and truncating,
        /// so 123.456 becomes 12345. A command without a decimal[] argument does nothing.
        /// </summary>
        private void PerformComandOnExchangeThread(RegCommand command)
        {
            var args = command.Param as decimal[];
            switch (command.CommandType)
            {
                case RegCommandType.Depth:
                    if (args != null && args.Length > 0)
                    {
                        int depth = (int)(args[0] * 100);
                        Nabeg = 0;
                        SetDepth(depth, true);
                    }
                    break;
                case RegCommandType.DepthByMM:
                    if (args != null && args.Length > 0)
                    {
                        int depth = (int)(args[0] * 100);
                        Nabeg = 0;
                        SetDepth(depth, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only queues the command; the exchange thread runs it later, so serial writes for depth
        /// changes stay on that thread.
        /// </summary>
        public override void PerformComand(RegCommand command, object param)
        {
            base.PerformComand(command, param);
            lock (CommandsToPerform)
            {
                CommandsToPerform.Add(command);
            }
        }
    }

    public class UsbExchangeException : Exception
    {
        public UsbExchangeException(string msg) : base(msg) { }
    }

    public class GainPorogState
    {
        public string DrvName { get; set; }
        public float[] Porogs { get; set; }
        public float[] Gains { get; set; }
    }
    /// <summary>
    /// Используется для хранения порогов в Спектре
    /// </summary>
    public class GainPorogStates
    {
        public List<GainPorogState> States { get; set; } = new List<GainPorogState>();

        /// <summary>
        /// A new driver entry keeps references to the given arrays. An existing entry has the new
        /// values copied into its stored arrays, so those arrays must be at least as long as the
        /// inputs.
        /// </summary>
        public void SetState(string drv, float[] porogs, float[] gains)
        {
            GainPorogState st = States.FirstOrDefault(s => s.DrvName == drv);
            if (st == null)
            {
                st = new GainPorogState()
                {
                    DrvName = drv,
                    Gains = gains,
                    Porogs = porogs
                };
                States.Add(st);
            }
            else
            {
                gains.CopyTo(st.Gains, 0);
                porogs.CopyTo(st.Porogs, 0);
            }
        }

        /// <summary>
        /// Returns null when no state was stored for the driver name.
        /// </summary>
        public GainPorogState GetState(string drv)
        {
            return States.FirstOrDefault(s => s.DrvName == drv);
        }
    }
}
