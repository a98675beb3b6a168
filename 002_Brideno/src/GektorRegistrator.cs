/*
 * Drives a Gektor registrator over a serial port. The async Connect builds a 128-word parameter
 * block from the config and the connection parameters, then opens a ComPort. The string overload
 * of Connect synchronises with the device, uploads a driver file one nibble at a time, then
 * uploads the parameters, after which the async Connect starts the exchange. Exchange loops on its
 * own thread: it polls full frames (and 34-byte small frames in Spectrum mode), checks and decodes
 * them into RegData, and passes them to SendData. PerformComand only queues UI commands; Exchange
 * sends them to the device between reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Brideno.Registrators;
using Brideno.Standard.Properties;

namespace Brideno
{
    /// <summary>
    /// Holds the port, the frame size learned from the driver file and the parameter block between
    /// the connection phase and the exchange loop.
    /// </summary>
    public class GektorRegistrator : Registrator
    {
        /// <summary>
        /// Lazily built cache behind GainCodes; it stays null until the property is first read.
        /// </summary>
        static Dictionary<byte, decimal> _GainCodes;
        /// <summary>
        /// Exact number of ushort words LoadParams accepts; any other length is rejected before
        /// anything is sent.
        /// </summary>
        private const int ParamsLength = 128;
        /// <summary>
        /// Port timeout in effect during normal exchange; Connect raises it to ConnectionTimeOut
        /// while loading and restores this value only after CMD_EOF is acknowledged.
        /// </summary>
        private const int TimeOuts = 1000;
        private const int ConnectionTimeOut = 3000;
        /// <summary>
        /// Created by the async Connect; stays non-null after Close, so later calls test IsOpen
        /// rather than null alone.
        /// </summary>
        protected ComPort _Port;
        /// <summary>
        /// длинна возвращаемых от Гектора данных
        /// </summary>
        private int _FrameSize;
        /// <summary>
        ///  текущие параметры работы Гектора
        /// </summary>
        ushort[] CurrrentParams;
        /// <summary>
        /// значения из предыдущего пакета данных (для точеки)
        /// </summary>
        ushort[] PrevDataB;

        /// <summary>
        /// Always false, so the async Connect always builds a plain ComPort rather than a
        /// GektorTrainPort.
        /// </summary>
        private bool ImmitationMode => false;

        public override string RegistratorName =>
            "Gektor".Loc("Гектор");

        public override PriborCommandCollecton GetCommandsCollection()
        {
            return CurrentConfig.GektorCommands;
        }

        public static Dictionary<byte, decimal> GainCodes
        {
            get
            {
                // Built on first access: gains for codes 0..63 are rendered to two decimals, and a
                // code is kept only if its rounded value has not been seen yet, so the first
                // (lowest) code wins. For example, codes 62 and 63 both give "0.16" (about 0.1649
                // and 0.1623), so 63 is left out of the dictionary.
                if (_GainCodes == null)
                {
                    _GainCodes = new Dictionary<byte, decimal>();
                    List<byte> gains = new List<byte>();
                    List<string> valuesStr = new List<string>();
                    for (byte code = 0; code < 0b01000000; code++)
                    {
                        decimal gain = CodeToGain(code);
                        var strValue = gain.ToString("0.00");
                        if (!valuesStr.Contains(strValue))
                            _GainCodes.Add(code, gain);
                        valuesStr.Add(strValue);
                    }
                }
                return _GainCodes;
            }
        }
        /// <summary>
        /// Serves both as the largest chunk ReadFullData asks for at once and as the modulus of the
        /// byte-sum check in CheckValidData.
        /// </summary>
        const int maxFrame = 0x100;
        private bool _ImmitationMode = true;
        private byte _CurrentGainCode = 8;
        private string _CurrentDriver = "";
        private List<RegCommand> CommandsToPerform = new List<RegCommand>();

        /// <summary>
        /// Расчитывает усилиение по коду
        /// </summary>
        public static decimal CodeToGain(byte code)
        {
            // The byte is promoted to int before the shift, so the divisor is 16·code+15. Code 0
            // gives 166.054/15 ≈ 11.07, the default code 8 gives 166.054/143 ≈ 1.161, and code 63
            // gives 166.054/1023 ≈ 0.162.
            return 166.05405405405405405405405409m / ((code << 4) + 15);
        }

        public override LasInfoCollection GetRecordInfo()
        {
            return new LasInfoCollection
            {
                new LasInfo("R_TYPE", "", "GEKTOR", "Тип регистратора"),
                new LasInfo("GAIN", "V", CurrentAcGain.ToString("0.000"), "Усиление"),
                new LasInfo("LAST_CMD", "", LastDeviceCommand, "Последняя команда"),
                new LasInfo("DRV", "", GetDriverDescription(CurrentDriver), "Версия драйвера"),
                new LasInfo("SkIn1M", "", SkIn1M.ToString(), "SK in 1 M".Loc("Импульсов датчика глубины на 1 метр"))
            };
        }
        public ComPort Port => _Port;
        public int FrameSize => _FrameSize;
        public byte CurrentGainCode
        {
            get => _CurrentGainCode;
            set => _CurrentGainCode = value;
        }
        public string CurrentDriver => _CurrentDriver;
        public override decimal CurrentAcGain
        {
            get => CodeToGain(CurrentGainCode);
        }
        /// <summary>
        /// останавливает сбор данных и закрывет соедиение
        /// </summary>
        public override async Task Close(object param)
        {
            // The base class shuts down first. The reset is wrapped in an empty catch so that a
            // failing send still lets the port be closed and the windows be released.
            await base.Close(param);
            try
            {
                if (Port != null && Port.IsOpen)
                    Port.SendByte(GekCmd.CMD_RESET);
            }
            catch { }
            if (Port != null)
                Port.Close();
            RegistratorUIHelper.CloseAllWindows();
        }
        /// <summary>
        /// Поддерживает ли варегистратор упаравление Гектором
        /// </summary>
        public override bool DeviceControlSuported => true;

        public override object GetGainControl()
        {
            return RegistratorUIHelper.GetGainControl();
        }

        /// <summary>
        /// загружает драйвер в Гектор
        /// </summary> 
        private void LoadDriver(string driver)
        {
            // Each driver byte is sent as two nibbles, low nibble first. The device must echo
            // every nibble back; a wrong echo aborts the upload with the no-answer error.
            // Cancelling from the progress window also aborts the upload mid-file.
            using (FileStream SourceFile = new FileStream(driver, FileMode.Open, FileAccess.Read))
            {
                string errstr = ComLoc.ErrDrvLoadNoAnswer;
                int Leng = (int)SourceFile.Length;
                for (int n = 0; n < Leng; n++)
                {
                    Progress.SetValue(n, Leng);
                    if (Progress.Canceling)
                        throw new RegistratorException("Операция отменена");
                    int read = SourceFile.ReadByte();
                    if (read == -1)
                        throw new RegistratorException("Ошибка при чтении файла " + driver);
                    byte b = (byte)read;
                    byte bi = (byte)(b & 0b00001111);
                    Port.SendByte(bi);
                    if (Port.ReceiveByte() != bi)
                        throw new RegistratorException(errstr);
                    byte bi2 = (byte)((b & 0b11110000) >> 4);
                    Port.SendByte(bi2);
                    if (Port.ReceiveByte() != bi2)
                        throw new RegistratorException(errstr);
                }
                // читаем длину фрейма
                SourceFile.Seek(-3, SeekOrigin.End);
                var br = new BinaryReader(SourceFile);
                _FrameSize = br.ReadUInt16();
            }
        }
        /// <summary>
        /// загружает параметры в Гектор
        /// </summary>
        private void LoadParams(ushort[] Params)
        {
            // Word 6 is overwritten with the current gain code, so whatever the caller placed
            // there is replaced. Each word then goes out low byte first (the variable named msb
            // holds the low byte), and each byte goes out as two nibbles. That makes 512 nibble
            // sends in total.
            if (Params.Length != ParamsLength)
                throw new RegistratorException("Неверная длина массива параметров");
            Params[6] = CurrentGainCode;
            for (int n = 0; n < ParamsLength; n++)
            {
                byte msb = (byte)(Params[n] & 0x00FF);
                byte lsb = (byte)((Params[n] & 0xFF00) >> 8);
                SendParamByte(msb);
                SendParamByte(lsb);
            }
        }

        /// <summary>
        /// Sends the low nibble, then the high nibble, and reads one reply byte after each. Unlike
        /// LoadDriver, the replies are read but not compared.
        /// </summary>
        private void SendParamByte(byte toSend)
        {
            byte msb = (byte)(toSend & 0b00001111);
            Port.SendByte(msb);
            Port.ReceiveByte();
            byte lsb = (byte)((toSend & 0b11110000) >> 4);
            Port.SendByte(lsb);
            Port.ReceiveByte();
        }

        /// <summary>
        /// A command is acknowledged by the device echoing the same byte. A timeout is turned into
        /// a RegistratorException so that callers see one exception type.
        /// </summary>
        private void SendCmdCheck(GekCmd cmd)
        {
            try
            {
                Console.WriteLine("send: " + cmd.ToString());
                Port.SendByte(cmd);
                var resp = Port.ReceiveByte();
                Console.WriteLine("ans: " + resp.ToString());
                if (resp != (byte)cmd)
                    throw new RegistratorException($"Неверный ответ на " + cmd.ToString());
            }
            catch (TimeoutException)
            {
                throw new RegistratorException(ComLoc.ErrNoAnswerOn + cmd.ToString());
            }
        }

        /// <summary>
        ///  производит инизиализацию обмена
        /// </summary>
        private void InitLink()
        {
            // Succeeds only after ten consecutive reads of the value 80; any other byte resets the
            // run. The check tries++ > maxTries lets at most 21 reads happen before the method
            // throws.
            int maxTries = 20;
            int tries = 0;
            int answered = 0;
            while (answered < 10)
            {
                if (tries++ > maxTries)
                    throw new RegistratorException(ComLoc.ErrNoAnswerOn + "INIT_LINK");
                var b = Port.ReceiveByte();
                if (b == 80)
                    answered++;
                else
                    answered = 0;
            }
        }
        private void SetStartParam(ushort[] param, string sp)
        {
            // Parses entries such as "p5=100;prm7=3". Keys are lowercased and stripped of
            // surrounding p, r, m and spaces. Entries without '=' are skipped. Index 0 and indexes
            // past the array are rejected, as is any non-numeric part, and a rejection aborts the
            // whole string with ArgumentException. Words 0, 3–5 and 6 set here are overwritten
            // later by the async Connect.
            if (sp == null || sp.Length == 0)
                return;
            var chanNums = sp.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var itm in chanNums)
            {
                var s = itm.ToLower().Split('=');
                if (s.Length <= 1)
                    continue;
                int n = 0;
                int v = 0;
                if (int.TryParse(s[0].Trim('p', 'r', 'm', ' '), out n) && n > 0 && n < param.Length &&
                    int.TryParse(s[1].Trim(), out v))
                    param[n] = (ushort)v;
                else throw new ArgumentException("Неверно указан начальный параметр: " + sp);
            }
        }
        private void SetAcpPositions(ushort[] param, string pos)
        {
            int n = 3;  //температура
            int nPos = 3;   //пор
            // Needs at least three ';'-separated channel numbers in 1..16, and any extra entries
            // are ignored. They are stored zero-based in words 3..5, so "2;5;16" gives 1, 4 and
            // 15.
            var chanNums = pos.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (chanNums.Length >= n)
            {
                for (ushort i = 0; i < n; i++)
                {
                    ushort v = i;
                    if (!ushort.TryParse(chanNums[i].Trim(), out v) || v < 1 || v > 16)
                        throw new ArgumentException("Неверно указаны номера каналов АЦП: " + pos);
                    param[i + nPos] = (ushort)(v - 1);
                }
            }
            else throw new ArgumentException("Неверно указаны номера каналов АЦП: " + pos);
        }

        /// <summary>
        /// Соединение с Гектором по Com-порту
        /// </summary>
        public void Connect(string driver)
        {
            // Expects _Port and CurrrentParams to be set already; the async Connect assigns both
            // before calling this. The step order is reset, the 0xAA probe, the ten 0xFE bytes
            // followed by 0x10 with a checked echo, the driver, then the parameters, then CMD_EOF.
            // Any failure throws out of the method with the longer connection timeout still set.
            bool showProgress = Progress.Show(
               ComLoc.ConnectingToGektor + CurrentConfig.Name,
               false, false);
            try
            {
                Port.SetTimeOuts(ConnectionTimeOut);
                // При работе с gimmi упревшяющий модуль передает 2 байта подряд.
                // Поэтому первый CMD_RESET мы отправляем, его может принять модуль
                // а второй мы проигнорируем - т.к. двух байт хватит на синхронизацию
                // правда после этого 10 тактов придется пропустить
                Port.SendByte(GekCmd.CMD_RESET);
                Port.SendByte(GekCmd.CMD_RESET);

                Thread.Sleep(100);
                Port.SendByte(0xAA);
                Port.ReadBytes(10);

                byte[] b = new byte[11];
                for (int i = 0; i < 10; i++)
                    b[i] = 0xFE;
                b[10] = 0x10;
                Port.SendBytes(b);
                byte ans = Port.ReceiveByte();
                if (ans != 0x10)
                    throw new Exception("Неверный ответ на CMD_LOAD (" + ans.ToString() + ")");
                // синхронизировались - начинаем загрузку драйвера
                Progress.SetCaption(ComLoc.LoadingDriver + " '" + Path.GetFileName(driver) + "' ");
                LoadDriver(driver);
                Thread.Sleep(200);
                Progress.SetCaption(ComLoc.LoadingParams);
                LoadParams(CurrrentParams);
                // подтверждаем конец обмена
                SendCmdCheck(GekCmd.CMD_EOF);
                // Normal exchange uses the shorter timeout; this is reached only when every step
                // above succeeded.
                Port.SetTimeOuts(TimeOuts);
            }
            finally
            {
                if (showProgress)
                    Progress.Close();
            }
        }

        /// <summary>
        /// начинает синхронизироваться соединиться с Гектором и начать процесс работы
        /// </summary>
        /// <param name="param"></param>
        public override async Task Connect(PriborConfig config, object param)
        {
            try
            {
                await base.Connect(config, param);
                if (UserDeviceSettings != null)
                    CurrentGainCode = UserDeviceSettings.GektorGainCode;

                PriborName = config.Name;
                CurrentConfig = config;
                // A port left over from an earlier session is shut down, including the device
                // reset, before a new one is created.
                if (Port != null)
                    await Close(null);
                OnTextMessage(ComLoc.ConnectingToGektor);

                // The path is built before the emptiness check. With an empty GektorDriver the
                // method throws, and the catch below closes the port and reports the error.
                _CurrentDriver = RegPaths.DrvPath + config.GektorDriver;
                if (config.GektorDriver == string.Empty)
                {
                    throw new RegistratorException("Не указан драйвер для Гектора");
                }

                // необходимые параметры для соединения
                GektorConnectParams p = param as GektorConnectParams;
                if (p == null)
                    throw new RegistratorException("Неверные параметры Гектора");

                // The order matters: start parameters are applied first, then ADC positions (words
                // 3..5), depth pulses (word 0) and gain code (word 6) overwrite any of those words
                // the start string set. Word 0 holds SkIn1M·10, so 50 pulses per metre becomes
                // 500.
                SetStartParam(p.Params, config.GektorStartParam);
                SetAcpPositions(p.Params, p.GektorAcpChannelsNumbers);
                p.Params[0] = (ushort)(SkIn1M * 10);
                p.Params[6] = CurrentGainCode;

                if (ImmitationMode)
                    _Port = new GektorTrainPort(p.ComPortName, p.BaudRate, TimeOuts);
                else
                    _Port = new ComPort(p.ComPortName, p.BaudRate, TimeOuts);

                Thread.Sleep(500);
                CurrrentParams = p.Params;
                Connect(CurrentDriver);

                OnTextMessage(ComLoc.GektorConnected);
                _Connected = true;
                StartExchange();

            }
            catch (Exception ex)
            {
                await Close(null);
                OnTextMessage(ComLoc.ErrCanNotConnectToGektor + "\r\n" + ex.Message, NotifyIconType.Error);
            }
        }
        public override bool OSCSuported => true;
        public bool OSCOn { get; set; }

        /// <summary>
        /// запускает окно ОСЦ
        /// </summary>
        public override async Task OSC(object param)
        {
            RegistratorUIHelper.OSC(param);
            await Task.FromResult(0);
        }
        /// <summary>
        /// загружает и запускает процедуру тестирования
        /// </summary>
        public override void PriborTest(object param)
        {
            RegistratorUIHelper.PriborTest(param);
        }

        public override void Exchange(object param)
        {
            // Runs until CancellationPending is seen. Each pass sleeps DataReceiveInterval, then
            // gets one RegData (small or full), runs the queued commands, sets HasNewData and
            // sends the data on.
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
            Thread.CurrentThread.IsBackground = true;
            // Starts at -1, so the first small packet is always accepted, because a ushort counter
            // is at least 0.
            int LastCounter = -1;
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
                    if (SuspendExchange)
                        continue;

                    RegData spData = null;
                    // In Spectrum mode the 34-byte packet is read first. It replaces the full read
                    // whenever its counter has not gone below the last one seen, so a full frame
                    // is read only after the counter drops (for example, when it wraps past
                    // 65535).
                    if (CurrentConfig.V3Mode == VulkanMode.Spectrum)
                    {
                        var MiniPacket = ReadSmallData();
                        // register smallData
                        var regData = GetRegDataSmall(MiniPacket);

                        if (regData.Counter >= LastCounter)
                        {
                            ChangeCounter(regData.Counter);
                            spData = regData;
                        }
                    }

                    RegData REG = null;
                    if (spData == null)
                    {
                        byte[] FullPacket = ReadFullData();
                        // A frame that fails the checksum or trailer check is dropped: the port
                        // buffer is cleared, the loop waits 100 ms and starts over without
                        // touching LastCounter.
                        if (!CheckValidData(FullPacket))
                        {
                            SendMessage("Неверный пакет данных");
                            Port.ClearPort();
                            Thread.Sleep(100);
                            continue;
                        }
                        REG = GetRegData(FullPacket);
                        // Kept so that later small packets, which carry no channel data, can reuse
                        // the last full frame's channel words.
                        PrevDataB = REG.DataB;
                    }
                    else
                    {
                        REG = spData;
                        if (PrevDataB != null)
                        {
                            // Each small packet gets its own copy, so later changes to one RegData
                            // do not show in another. Before any full frame has arrived, 1024 zero
                            // words are used instead.
                            REG.DataB = new ushort[PrevDataB.Length];
                            PrevDataB.CopyTo(REG.DataB, 0);
                        }
                        else REG.DataB = new ushort[1024];
                    }
                    var cmds = new List<RegCommand>();
                    // Takes a snapshot and empties the queue under the same lock PerformComand
                    // uses. Commands therefore run on this thread between reads, and UI threads
                    // are never blocked on port I/O.
                    lock (CommandsToPerform)
                    {
                        cmds = new List<RegCommand>(CommandsToPerform);
                        CommandsToPerform.Clear();
                    }
                    foreach (var node in cmds)
                    {
                        PerformComandOnExchangeThread(node);
                    }
                    // HasNewData is assigned up to three times and the last applicable rule wins.
                    // Outside Spectrum mode the value set here stands unless a small packet was
                    // used. In Spectrum mode it becomes true only when the counter fell below
                    // LastCounter.
                    REG.HasNewData = (REG.Counter != LastCounter) || (REG.Mark.MMPresent);
                    if (spData != null)
                    {
                        REG.HasNewData = false;//new SmallPacket
                    }
                    if (CurrentConfig.V3Mode == VulkanMode.Spectrum)
                    {
                        //для "Спектра" нет GOOD-признака и еще есть MM
                        REG.HasNewData = REG.Counter < LastCounter; 
                        if (LastCounter != REG.Counter) 
                            ChangeCounter(REG.Counter);
                    }
                    LastCounter = REG.Counter;
                    REG.IsOscData = OSCOn;
                    SendData(REG);
                }
                catch (Exception e)
                { throw e; }
            }
        }


        public override PriborCommand[] GetCommands()
        {
            return CurrentConfig.GektorCommands.ToArray();
        }

        /// <summary>
        /// Отправляет команду. 
        /// Команда запускается не сразу, а в методе Exchange
        /// во избежание задержек
        /// </summary>
        public override void PerformComand(RegCommand command, object param)
        {
            // Only queues the command; Exchange sends it on its next pass, so there is a delay of
            // up to one DataReceiveInterval plus one read.
            base.PerformComand(command, param);
            lock (CommandsToPerform)
            {
                CommandsToPerform.Add(command);
            }
        }

        /// <summary>
        /// Рассчитывает код усиления по заданному значению
        /// </summary>
        public static byte FindNearestGainCode(decimal gain)
        {
            // Linear search over the deduplicated codes, comparing in float. The strict < keeps
            // the first of equally close codes. For a gain of 1.0, code 9 (≈1.044, delta 0.044)
            // beats code 10 (≈0.949, delta 0.051), so 9 is returned.
            float minDelta = float.MaxValue;
            byte code = 0;
            var gains = new List<float>();
            foreach (var c in GainCodes.Keys)
            {
                float g = (float)GainCodes[c];
                // возможно перегрузка
                float delta = Math.Abs(g - (float)gain);
                if (delta < minDelta)
                {
                    minDelta = delta;
                    code = c;
                }
                gains.Add(g);
            }
            return code;
        }

        /// <summary>
        /// Выполняет комнаду, вызывается из Exchange
        /// </summary>
        private void PerformComandOnExchangeThread(RegCommand cmd)
        {
            // Null for string commands, which is harmless because only the numeric cases read it.
            var param = cmd.Param as decimal[];
            switch (cmd.CommandType)
            {
                case RegCommandType.Param:
                    {
                        // Word 1 of the command holds the value and word 2 holds the address. The
                        // value goes out high byte first, each byte as two ASCII hex digits, and
                        // 0x00 ends the transfer. For example, v = 0x1234 is sent as
                        // '1','2','3','4' (0x31 0x32 0x33 0x34).
                        ushort v = (ushort)param[1];
                        ushort n = (ushort)param[2];
                        Port.SendByte(n); //старший байт адреса ПОР
                        Thread.Sleep(200);
                        byte[] buf = new byte[2]; //преобразуются 2 байта в последовательность 4х тетрад
                        buf[1] = (byte)(v & 0xff);
                        buf[0] = (byte)((v >> 8) & 0xff);
                        for (int i = 0; i < buf.Length; i++)
                        {
                            byte b = buf[i];
                            byte[] bb = ToTetradBytes(b);
                            Port.SendByte(bb[0], bb[1]);
                        }
                        Port.SendByte(0x00); //чтение ПОР
                        SendMessage("Команда в Гектор: 0x" + Convert.ToString(n, 16).ToUpper() + ", 0x" + Convert.ToString(v, 16).ToUpper());
                        break;
                    }
                case RegCommandType.Gain:
                    {
                        byte code = (byte)param[0];
                        SetGain(code);
                        break;
                    }
                case RegCommandType.Depth:
                    {
                        SetDepth(cmd.Param, false);
                        break;
                    }
                case RegCommandType.AcGain:
                    {
                        byte code = (byte)param[0];
                        SetGain(code);
                        break;
                    }
                case RegCommandType.AcGainInPercents:
                    {
                        //from 0 to 128
                        byte code = FindNearestGainCode(param[0] / 10);
                        SetGain(code);
                        break;
                    }
                case RegCommandType.StringCommand:
                    {
                        if (!(cmd.Param is string))
                            break;
                        PerfStringCmd(cmd.Param as string);
                        break;
                    }
                case RegCommandType.ShiftDepth:
                    {
                        //Смещение glubina +-
                        if (!(cmd.Param is decimal[]) || (cmd.Param as decimal[]).Length == 0)
                            break;
                        // The last received depth is divided by 100 and the delta added; SetDepth
                        // multiplies by 100 again. For example, 12345 with a delta of 0.5 gives
                        // 123.95, which is sent as 12395.
                        var delta = (cmd.Param as decimal[])[0];
                        var depth = LastDepthReceived / (decimal)100 + delta;
                        SetDepth(new decimal[] { depth }, false);
                        break;
                    }
                case RegCommandType.DepthByMM:
                    {
                        SetDepth(cmd.Param, true);
                        break;
                    }
                case RegCommandType.Sleep:
                case RegCommandType.ImmMode:
                    break;
            }
        }

        private void SetSkWidth(decimal SkIn1M)
        {
        }

        private void SetDepth(object prm, bool mm)
        {
            if (prm is decimal[])
            {
                // The value in metres is scaled to hundredths and truncated to int, then sent as
                // four bytes, most significant first, each as two ASCII hex digits. For example,
                // 123.45 becomes 12345 = 0x00003039, sent as "00","00","30","39". A parameter that
                // is not a decimal array is ignored.
                int depth = (int)((prm as decimal[])[0] * 100);
                Port.SendByte(0xa0); //CMD_CLOCK
                Thread.Sleep(200);
                byte[] bts = new byte[4];

                for (int i = 0; i < bts.Length; i++)
                {
                    int pos = bts.Length - 1 - i;

                    byte b = (byte)((depth >> pos * 8) & 0xFF);
                    var tetBts = ToTetradBytes(b);
                    Port.SendByte(tetBts[0], tetBts[1]);
                }
                Port.SendByte(0x00); //окончание передачи часового пакета
                Thread.Sleep(2000);
                // The extra 0xA1 is left out for depth set by a mark (DepthByMM), which is the
                // only difference between the two depth commands.
                if (!mm) Port.SendByte(0xa1); //разрешить прием меток-совпадений
            }
        }

        /// <summary>
        /// отправили команды на установку кода усиления в Гектор
        /// </summary>
        /// <param name="gainCode"></param>
        private void SetGain(byte gainCode)
        {
            // The code is stored in user settings and in CurrentGainCode before sending, so the
            // next connection reuses it.
            if (UserDeviceSettings != null)
                UserDeviceSettings.GektorGainCode = gainCode;
            CurrentGainCode = gainCode;

            Port.SendByte(GekCmd.GAIN);
            Thread.Sleep(200);
            string gc = Convert.ToString(gainCode, 16).ToUpper();
            if (gc.Length < 2)
                gc = gc.Insert(0, "0");
            var bts = System.Text.Encoding.GetEncoding(866).GetBytes(gc);
            // Frame layout: two ASCII '0' bytes, the code as two uppercase hex digits, then 0x00.
            // Code 8 therefore goes out as 0x30 0x30 0x30 0x38 0x00.
            Port.SendByte(0x30, 0x30, bts[0], bts[1], 0x00);

            // Any reply bytes are discarded so they are not mistaken for the next data frame.
            Port.ClearPort();
            // Codes left out of the deduplicated table, such as 63, are still sent but produce no
            // confirmation message.
            if (GainCodes.ContainsKey(gainCode))
                SendMessage("Усиление установлено (" + GainCodes[gainCode].ToString("0.00") + ")");
        }

        private byte[] ToTetradBytes(byte b)
        {
            // Returns two bytes, the uppercase hex digits of b with a leading zero if needed.
            // These digits encode the same in code page 866 as in ASCII, so 0x3A becomes 0x33
            // 0x41.
            string s = Convert.ToString(b, 16).ToUpper();
            if (s.Length < 2)
                s = s.Insert(0, "0");
            return System.Text.Encoding.GetEncoding(866).GetBytes(s);
        }

        /// <summary>
        ///Отправляет команду в Гектор. В начале cmd должен стоять знак $, последовательность параметров далее
        /// </summary>
        private void PerfStringCmd(string cmd)
        {
            // Text before '$' is ignored. All tokens are checked as hex bytes before anything is
            // sent, so one bad token means nothing goes to the port.
            int ind = cmd.IndexOf("$");
            if (ind == -1)
                return;
            var s = cmd.Substring(ind + 1).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length == 0)
                return;
            byte parsed;
            foreach (var token in s)
            {
                if (!byte.TryParse(token, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsed))
                {
                    SendMessage("Неверная команда: " + cmd);
                    return;
                }
            }
            string msg = "Команда в Гектор:\r\n[" + s[0] + "]";
            for (int i = 0; i < s.Length; i++)
            {
                byte b = 0x00;
                // Each token is parsed as hex. Malformed commands are rejected before anything
                // is sent.
                b = Convert.ToByte("0x" + s[i], 16);
                // The first token is sent raw as the command byte. The tokens after it are taken
                // in pairs, and within each pair the second token is sent before the first, both
                // as hex-digit pairs. "$A0 12 34" therefore sends 0xA0, then 0x34 and 0x12 as
                // ASCII hex, then 0x00. When the count is odd, 0x00 takes the place of the missing
                // second token.
                if (i == 0)
                {
                    msg = "Команда в Гектор:\r\n[0x" + Convert.ToString(b, 16).ToUpper() + "] ";
                    Port.SendByte(b);
                    Thread.Sleep(200);
                    continue;
                }
                byte[] arr = new byte[2];

                arr[1] = b;
                i = i + 1;
                if (i < s.Length)
                    arr[0] = Convert.ToByte("0x" + s[i], 16);
                else
                    arr[0] = 0x00;

                foreach (var itm in arr)
                {
                    var bb = ToTetradBytes(itm);
                    Port.SendByte(bb[0], bb[1]);
                    msg += "0x" + Convert.ToString(itm, 16).ToUpper() + " ";
                }
            }
            Port.SendByte(0x00);
            SendMessage(msg);
        }

        RegData GetRegDataSmall(byte[] data)
        {
            // Reads one skipped byte, two 32-bit values, the mark and counter words, and eight
            // amplitude words, 29 of the 34 bytes in all. The returned DataB is empty; Exchange
            // fills it in.
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            br.ReadByte();                                  //0 thet
            int depth = br.ReadInt32();                     //1-4 thet
            // The 16-bit halves are swapped because the device sends the high word first. For
            // example, bytes 00 00 39 30 read as 0x30390000, and the swap gives 0x3039 = 12345.
            depth = depth << 16 | (depth >> 16) & 0xFFFF;   //revers
            int nabeg = br.ReadInt32();                     //5-8 thet
            nabeg = nabeg << 16 | (nabeg >> 16) & 0xFFFF;   //revers
            ushort mm = br.ReadUInt16();                    //9-12
            ushort counter = br.ReadUInt16();               //13-16
            ushort[] amp = new ushort[8];
            for (int i = 0; i < amp.Length; i++)
                amp[i] = br.ReadUInt16();
            var REG = new RegData(amp, new ushort[0])
            {
                DepthCM = depth,
                TrueDepth = depth,
                Counter = counter,
                Nabeg = nabeg,
                Mark = new MMark(mm)
            };
            return REG;
        }

        private RegData GetRegData(byte[] data)
        {
            // The channel word count comes from the frame length. A 290-byte frame gives
            // (290−34)/2 = 128 words after the same 29-byte header GetRegDataSmall reads, and the
            // trailing bytes past the one read below are left unparsed.
            ushort[] chData = new ushort[(data.Length - 34) / 2];
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            br.ReadByte();                                  //0 thet
            int depth = br.ReadInt32();                     //1-4 thet
            depth = depth << 16 | (depth >> 16) & 0xFFFF;   //revers
            int nabeg = br.ReadInt32();                     //5-8 thet
            nabeg = nabeg << 16 | (nabeg >> 16) & 0xFFFF;   //revers
            ushort mm = br.ReadUInt16();                    //9-12
            ushort counter = br.ReadUInt16();               //13-16
            ushort[] amp = new ushort[8];
            for (int i = 0; i < amp.Length; i++)
                amp[i] = br.ReadUInt16();
            for (int i = 0; i < chData.Length; i++)
                chData[i] = br.ReadUInt16();
            br.ReadByte();                                  //фиксированный 0xAA байт dout.c:296
            var REG = new RegData(amp, chData)
            {
                DepthCM = depth,
                TrueDepth = depth,
                Counter = counter,
                Nabeg = nabeg,
                Mark = new MMark(mm)
            };

            return REG;
        }

        /// <summary>
        /// переворачивает двойное слово (4 байта) в обратном порядке
        /// </summary>
        private int Revers(int v)
        {
            int r = v & 0x0F;
            int v2 = (v & 0xF0) >> 8;
            int v3 = (v & 0x0F00) >> 16;
            int v4 = (v & 0xF000) >> 24;
            return (r << 24 | v2 << 16 | v3 << 8 | v4);
        }
        /// <summary>
        /// переворачивает слово (2 байта) в обратном порядке
        /// </summary>
        private ushort Revers(ushort v)
        {
            int v1 = v & 0x0F;
            int v2 = (v & 0xF0) >> 8;
            return (ushort)((v1 << 8) | v2);
        }

        private bool CheckValidData(byte[] data)
        {
            // A frame passes only if the byte sum of everything except the last four bytes is a
            // multiple of 256 and the frame ends with AA 55 55 AA. For example, a body of 0x80
            // 0x80 sums to 256 and passes the sum test. Frames shorter than five bytes are
            // rejected outright.
            if (data.Length < 5)
                return false;
            int length = data.Length;
            int validSum = 0;
            for (int i = 0; i < length - 4; i++)
            {
                validSum += data[i];
            }
            if (validSum % maxFrame != 0)
                return false;
            else if (data[length - 1] != 0xAA)
                return false;
            else if (data[length - 2] != 0x55)
                return false;
            else if (data[length - 3] != 0x55)
                return false;
            else if (data[length - 4] != 0xAA)
                return false;
            return true;
        }


        /// <summary>
        /// читает данные из Гектора
        /// </summary>
        private byte[] ReadFullData()
        {
            // Needs FrameSize from LoadDriver. With a frame size of 0 this returns an empty array,
            // which CheckValidData rejects.
            Port.SendByte(GekCmd.CMD_6);

            byte[] FullPacket = new byte[FrameSize];//read all
            int BytesToRead = FrameSize;    //надо прочесть данных
            int StartPos = 0;               //начало
            byte SendCmd = 0x16;               //какую команду отправить
            int Tries = 0; //количество запросов данных
            // Reads in chunks of at most 256 bytes and sends CMD_9 after each chunk except the
            // last; FrameSize 600 is read as 256, 256 and 88 with two CMD_9s. After a timeout the
            // chunk is requested again with 0x16 (first chunk) or 0x1A (later chunks). The retry
            // counter covers the whole frame, so the third timeout is rethrown.
            while (BytesToRead > 0)
            {
                int Len = Math.Min(BytesToRead, maxFrame);
                try
                {
                    var tmp = Port.ReadBytes(Len);
                    for (int i = 0; i < Len; i++)
                        FullPacket[i + StartPos] = tmp[i];
                }
                // пакеты разлетелись
                catch (TimeoutException e)
                {
                    if (Tries++ > 1)
                        throw e;
                    Port.SendByte(SendCmd);
                    continue;
                }
                StartPos += Len;
                BytesToRead -= Len;
                if (BytesToRead > 0)
                {
                    Port.SendByte(GekCmd.CMD_9);
                    SendCmd = 0x1A;
                }
            }
            return FullPacket;
        }

        private byte[] ReadSmallData()
        {
            // The small frame has a fixed length and is read one byte at a time, each byte under
            // the port's own timeout.
            int miniFrameLength = 34;
            Port.SendByte(GekCmd.CMD_7);
            byte[] MiniPacket = new byte[miniFrameLength];
            for (int i = 0; i < miniFrameLength; i++)
                MiniPacket[i] = Port.ReceiveByte();
            return MiniPacket;
        }

    }
}
