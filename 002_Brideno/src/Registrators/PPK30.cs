/*
 * Drives a serial-attached registrator at 19200 baud using a one-byte command protocol. Connect
 * opens the port, wraps its base stream in a binary reader and writer, and proves the link with a
 * depth/tension poll. Every query goes through Exchange: it flushes both buffers, sends the
 * command byte, waits, and consumes one reply byte before the caller reads a fixed-length
 * little-endian payload. Parameter writes use a separate byte-by-byte sequence with 100 ms pauses.
 * Some getters cache their results in public fields, and the nested MainMode class maps the device
 * mode byte to eight boolean flags.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace Brideno.Registrators
{
    public class PPK30
    {
        // Декодировать и обработать ответ от "ПЧК30"
        #region Регистратор ПЧК30

        SerialPort port;
        /// <summary>
        /// Reader and writer over the same port stream; they are replaced on every Connect, so no
        /// method may run before Connect.
        /// </summary>
        BinaryReader br;
        BinaryWriter bw;
        /// <summary>
        /// Last tension value computed by GetDepthTense.
        /// </summary>
        int _CurrentTense;
        /// <summary>
        /// Guard shared by GetDepthTense, ImmOn and ImmOff: a call that finds it set throws instead
        /// of waiting for the other exchange.
        /// </summary>
        bool busy;
        /// <summary>
        /// Starts as mode 0 from the constructor, so ReadMode can always compare against it.
        /// </summary>
        public MainMode CurrentMode;

        public int CurrentTense
        {
            get { return _CurrentTense; }
            set { _CurrentTense = value; }
        }

        bool _MM;
        /// <summary>
        /// Refreshed from the CTS line at the start of each GetDepthTense call.
        /// </summary>
        public bool MM
        {
            get { return _MM; }
            set { _MM = value; }
        }

        /// <summary>
        /// Cache fields filled by GetTenseLimit, GetDepthMMGScale and GetTauTense; they stay 0
        /// until those run.
        /// </summary>
        public int TenseLimit = 0;
        public int DepthMMGScale = 0;
        public int TauTense = 0;


        public bool Connect()
        {
            try
            {
                // Closes a port left open by an earlier Connect before a new one is created.
                if (port != null) port.Close();

                port = new SerialPort(Constants.TheЧКFirstPort, 19200);
                port.DtrEnable = true;
                port.RtsEnable = true;
                port.Open();

                // Timeouts are applied after Open; a read that gets no data within 3 s throws,
                // which is how a silent device makes CheckConnection fail.
                port.ReadTimeout = 3000;
                port.WriteTimeout = 3000;

                br = new BinaryReader(port.BaseStream);
                bw = new BinaryWriter(port.BaseStream);
                // Drops anything received or queued before the handshake poll.
                port.DiscardInBuffer();
                port.DiscardOutBuffer();

                return CheckConnection();
            }
            catch
            {
                // Any failure, such as a missing port or an access error, is reported only as
                // false.
                return false;
            }
        }
        /// <summary>
        /// Treats one successful GetDepthTense round trip as proof of a working link; any exception
        /// counts as not connected.
        /// </summary>
        private bool CheckConnection()
        {
            bool connected;
            try
            {
                GetDepthTense();
                connected = true;
            }
            catch
            {
                connected = false;
            }
            return connected;
        }

        public void Close()
        {
            if (port != null)
            {
                port.Close();
            }
        }

        /// <summary>
        /// Refreshes the three cached parameter fields with three separate commands; unlike
        /// GetParams, it takes no lock on the port.
        /// </summary>
        public void QueryParams()
        {
            GetTenseLimit();
            GetTauTense();
            GetDepthMMGScale();
        }

        /// <summary>
        /// Assembles an unsigned 24-bit little-endian value with no sign extension; bytes 01 02 03
        /// give 0x030201 = 197121.
        /// </summary>
        private int ReadInt24()
        {
            byte[] data = ReadBytes(3);
            return data[0] | data[1] << 8 | data[2] << 16;
        }

        /// <summary>
        /// Replaces CurrentMode with a new object only when the device's mode byte differs, so an
        /// earlier reference keeps the old bits.
        /// </summary>
        public void ReadMode()
        {
            MainMode mainMode = new MainMode(GetParams().ModeCode);
            if (mainMode.Mode != CurrentMode.Mode)
            {
                CurrentMode = mainMode;
            }
        }

        public int GetDepthTense()
        {
            // Locking on port requires Connect to have run; locking a null port throws.
            lock (port)
            {
                MM = port.CtsHolding;
                // The busy flag is set only around the exchange and is cleared even when a read
                // throws.
                if (busy)
                {
                    throw new Exception("Ошибка данных!");
                }
                busy = true;
                try
                {
                    // Command 128 is followed by a 5-byte payload: three depth bytes and two
                    // tension bytes.
                    Exchange(128, 142);
                    byte[] data = ReadBytes(5);
                    int depth = data[0] | data[1] << 8 | data[2] << 16;
                    // Sign-extends the 24-bit depth when bit 23 is set; bytes FE FF FF give
                    // 0xFFFFFE, and ORing in -1 << 24 yields -2.
                    if ((data[2] >> 7 == 1))
                    {
                        depth |= -1 << 24;
                    }
                    // Tension is the sum of the two bytes, not a 16-bit combination: 10 and 20
                    // give 30.
                    int tense = data[3] + data[4];
                    CurrentTense = tense;
                    MainMode mainMode = new MainMode(0);
                    mainMode.имитатор_включен = true;
                    return depth;
                }
                finally
                {
                    // Runs even if a read times out, so one failed poll does not leave the guard
                    // set.
                    busy = false;
                }
            }
        }

        private int GetDeviceCode()
        {
            SendCommand(129);
            byte[] data = ReadBytes(2);
            // 16-bit little-endian value: bytes 34 12 give 0x1234.
            return data[0] + data[1] * 256;
        }

        private int GetDkDepth()
        {
            SendCommand(130);
            return ReadInt24();
        }

        public int GetSelsDepth()
        {
            SendCommand(131);
            return ReadInt24();
        }

        public PPkSelsParams GetParams()
        {
            PPkSelsParams result;
            // The lock keeps the command and its 5-byte payload together when another thread also
            // locks on the port.
            lock (port)
            {
                PPkSelsParams selsParams = default(PPkSelsParams);
                SendCommand(132);
                byte[] data = ReadBytes(5);
                // DK and SEL are 16-bit little-endian pairs; the fifth byte is the raw mode code
                // that ReadMode decodes.
                selsParams.DK = data[0] + data[1] * 256;
                selsParams.SEL = data[2] + data[3] * 256;
                selsParams.ModeCode = data[4];
                result = selsParams;
            }
            return result;
        }

        public PPKTenseParams GetTenseParams()
        {
            SendCommand(133);
            byte[] data = ReadBytes(4);
            // Cf comes from the first two bytes and Kf from the last two, the same layout that
            // Int32Data rebuilds for SetTenseFactor.
            return new PPKTenseParams
            {
                Cf = data[0] + data[1] * 256,
                Kf = data[2] + data[3] * 256
            };
        }

        public int GetTenseLimit()
        {
            SendCommand(144);
            byte[] data = ReadBytes(2);
            int result = data[0] + data[1] * 256;
            TenseLimit = result;
            return result;
        }

        public int GetDepthMMGScale()
        {
            SendCommand(145);
            int result;
            // Reads the 24-bit value once and stores it both in the cache field and in the return
            // value.
            DepthMMGScale = (result = ReadInt24());
            return result;
        }

        public int GetImmDepth()
        {
            SendCommand(146);
            return ReadInt24();
        }

        public int GetTauTense()
        {
            SendCommand(147);
            byte[] data = ReadBytes(2);
            int result = data[0] + data[1] * 256;
            TauTense = result;
            return result;
        }

        public StateByte GetStateByte()
        {
            StateByte result;
            SendCommand(149);
            // The two status bytes arrive in this order, each read separately after the command's
            // reply byte.
            result.сост_пр_глуб = ReadByte();
            result.сост_пр_инд = ReadByte();
            return result;
        }
        public void ClearDepthMMG()
        {
            lock (port)
            {
                SendCommand(135);
            }
        }

        public void CompensDMGClearMMG()
        {
            lock (port)
            {
                SendCommand(136);
            }
        }

        /// <summary>
        /// Sets the guard outside the lock; if SendCommand throws, nothing here clears it, and
        /// later ImmOn, ImmOff or GetDepthTense calls throw.
        /// </summary>
        public void ImmOn()
        {
            if (busy)
            {
                throw new Exception("Ошибка данных!");
            }
            busy = true;
            // Command 137 switches the imitator on and 138 switches it off; neither reads a
            // payload beyond the reply byte.
            byte command = 137;
            lock (port)
            {
                SendCommand(command);
            }
            busy = false;
        }

        public void ImmOff()
        {
            if (busy)
            {
                throw new Exception("Ошибка данных!");
            }
            busy = true;
            byte command = 138;
            lock (port)
            {
                SendCommand(command);
            }
            busy = false;
        }

        /// <summary>
        /// Speed adjustments, reverse and speed clear send only the command and its reply byte,
        /// each under the port lock.
        /// </summary>
        public void DecImmSpeed()
        {
            lock (port)
            {
                SendCommand(139);
            }
        }

        public void IncImmSpeed()
        {
            byte command = 140;
            lock (port)
            {
                SendCommand(command);
            }
        }

        public void ImmReverse()
        {
            lock (port)
            {
                SendCommand(141);
            }
        }

        public void ClearImmSpeed()
        {
            lock (port)
            {
                SendCommand(148);
            }
        }

        /// <summary>
        /// Thin wrappers over the binary reader and writer; a timeout from the port surfaces from
        /// these calls.
        /// </summary>
        private void WriteByte(byte value)
        {
            bw.Write(value);
        }

        private byte ReadByte()
        {
            return br.ReadByte();
        }

        private byte[] ReadBytes(int count)
        {
            return br.ReadBytes(count);
        }

        /// <summary>
        /// Most commands expect the reply byte for the same code, so the command is passed twice.
        /// </summary>
        private void SendCommand(byte command)
        {
            Exchange(command, command);
        }

        private void Exchange(byte command, byte reply)
        {
            // Flushing before each write discards stale bytes from an earlier incomplete exchange,
            // so the payload read next lines up with this command.
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
            WriteByte(command);
            // Gives the device 15 ms to answer before the blocking read of the single reply byte,
            // which is discarded.
            Thread.Sleep(15);
            ReadByte();
        }

        /// <summary>
        /// Задать значение датчика глубины проката в сотых долях мм.
        /// </summary>
        /// <param name="d"></param>
        public void SetDepth(int d)
        {
            // The depth goes out as 3 bytes in hundredths of a millimetre; 1234 is sent as D2 04
            // 00 00.
            WriteParam(d, 3, PKKCmdParam.Depth);
        }
        /// <summary>
        /// Задать значение ширины колеса в сотых долях мм.
        /// </summary>
        /// <param name="w"></param>
        public void SetWheelWidth(int w)
        {
            WriteParam(w, 2, PKKCmdParam.WheelWidth);
        }
        /// <summary>
        /// Задать значение ширины сельсинов в сотых долях мм.
        /// </summary>
        /// <param name="w"></param>
        public void SetSelsWidth(int w)
        {
            WriteParam(w, 2, PKKCmdParam.SelsWidth);
        }

        /// <summary>
        /// Задать код режима.
        /// </summary>
        /// <param name="code"></param>
        public void SetModeCode(byte code)
        {
            WriteParam(code, 1, PKKCmdParam.ModeCode);
        }

        /// <summary>
        /// Задать коэффициенты (Cf, Kf) натяжения.
        /// </summary>
        /// <param name="f"></param>
        public void SetTenseFactor(PPKTenseParams f)
        {
            // Packs Cf into the low 16 bits and Kf into the high 16 bits, then sends all four
            // bytes.
            WriteParam(f.Int32Data, 4, PKKCmdParam.TenseFactor);
        }

        /// <summary>
        /// Задать время фильтрации для натяжения, мс
        /// </summary>
        /// <param name="t"></param>
        public void SetTenseFilterTime(int t)
        {
            // Filter time, indicator and depth states use one byte, so values above 255 lose their
            // upper bits.
            WriteParam(t, 1, PKKCmdParam.TenseFiltTime);
        }

        /// <summary>
        /// Задать состояние оклика индикаторного табло
        /// </summary>
        /// <param name="s"></param>
        public void SetIndProcState(int s)
        {
            WriteParam(s, 1, PKKCmdParam.IndProcState);
        }
        /// <summary>
        /// Задать состояние оклика глубины проката
        /// </summary>
        /// <param name="s"></param>
        public void SetDepthProcState(int s)
        {
            WriteParam(s, 1, PKKCmdParam.DepthProcState);
        }

        /// <summary>
        /// Sends command 134, the parameter code and four value bytes, pausing 100 ms after each,
        /// which is about 600 ms per write. It then reads one reply byte, takes no lock and does
        /// not flush the buffers.
        /// </summary>
        private void WriteParam(int value, int size, PKKCmdParam param)
        {
            WriteByte(134);
            Thread.Sleep(100);
            byte dataToWrite = (byte)param;
            WriteByte(dataToWrite);
            Thread.Sleep(100);
            byte[] paramBytes = new byte[4];
            // Only the lowest size bytes are filled, little-endian; the rest stay zero, yet the
            // following loop always sends all four.
            for (int i = 0; i < size; i++)
            {
                paramBytes[i] = (byte)((value >> 8 * i) & 255);
            }
            for (int j = 0; j < paramBytes.Length; j++)
            {
                WriteByte(paramBytes[j]);
                Thread.Sleep(100);
            }
            ReadByte();
        }

        /// <summary>
        /// Принимает и выполняет команды верхнего уровня.
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public bool CatchCommand(RegCommand cmd)
        {
            // Param must be a decimal[] with at least one element for the imitator and speed
            // commands; otherwise the as-cast yields null and indexing throws.
            decimal[] xparam = cmd.Param as decimal[];
            RegCommandType cmdType = cmd.CommandType;

            if (cmdType == RegCommandType.ImmMode)
            {
                ImmMode m = (ImmMode)(int)xparam[0];

                // Always resets speed and switches the imitator off first, so each mode starts
                // from a known state.
                ClearImmSpeed();
                ImmOff();
                if (m == ImmMode.Off)
                {
                    return false;
                }
                // For any mode other than Off, the imitator is switched on with one speed step;
                // only DepthPlus adds a reverse.
                ImmOn();
                IncImmSpeed();
                if (m == ImmMode.DepthPlus)
                {
                    ImmReverse();
                }

                return false;
            }
            else if (cmdType == RegCommandType.ImmSpeed)
            {
                // Scales by 100 and truncates toward zero, so 12.345 becomes 1234, which is sent
                // through SetDepth.
                int timeLimitMins = (int) (xparam[0] * 100);
                SetDepth(timeLimitMins);
                return false;
            }
            else if (cmdType == RegCommandType.DepthByMM)
            {
                // Accepted without any device action.
                return false;
            }

            // Handled command types return false; only other types return true.
            return true;
        }

        public PPK30()
        {
            CurrentMode = new MainMode(0);
        }

        /// <summary>
        /// Returns a default-initialised depth info without reading from the device.
        /// </summary>
        public PPK30DepthInfo ReadDepth()
        {
            return new PPK30DepthInfo();
        }

        public void SetDepthInfo(RegData rd, PPK30DepthInfo d)
        {
            rd.DepthCM = d.Depth;
        }

        /// <summary>
        /// Issues every command once, then polls depth and tension every 100 ms forever; it never
        /// returns and needs an open connection.
        /// </summary>
        public void Test()
        {
            SetDepth(1234);
            GetDepthTense();
            GetDeviceCode();
            GetDkDepth();
            GetSelsDepth();
            GetParams();
            GetTenseParams();
            ClearDepthMMG();
            CompensDMGClearMMG();
            ImmOn();
            ImmReverse();
            IncImmSpeed();
            ImmOff();
            GetTenseLimit();
            GetDepthMMGScale();
            GetImmDepth();
            GetTauTense();
            ClearImmSpeed();
            GetStateByte();
            SetDepth(1234);
            ImmOn();
            IncImmSpeed();
            IncImmSpeed();
            while (true)
            {
                GetDepthTense();
                System.Threading.Thread.Sleep(100);
            }
        }

        #region Описатели структур состояний
        public struct PPkSelsParams
        {
            public int DK;
            public int SEL;
            public byte ModeCode;
        }

        public struct PPKTenseParams
        {
            public int Cf;
            public int Kf;
            /// <summary>
            /// Cf in the low half and Kf in the high half: Cf 0x0102 and Kf 0x0304 give 0x03040102,
            /// sent as 02 01 04 03.
            /// </summary>
            public int Int32Data
            {
                get
                {
                    return Cf | (Kf << 16);
                }
            }
        }

        public struct StateByte
        {
            public byte сост_пр_глуб;
            public byte сост_пр_инд;
        }


        #region аксессоры для регистрации
        /// <summary>
        /// Parameter codes sent by WriteParam after command 134; the implicit members continue
        /// counting, so IndProcState is 7 and DepthProcState is 8.
        /// </summary>
        public enum PKKCmdParam : byte
        { 
            Depth = 0,
            WheelWidth,
            SelsWidth,
            ModeCode,
            TenseFactor = 4,
            TenseFiltTime = 6,
            IndProcState,
            DepthProcState
                
        }
        #endregion

        #region Декодер основного байта состояния регистратора ПЧК30

        /// <summary>
        /// Wraps one mode byte; each boolean property reads or writes one bit, bit 0 for the first
        /// through bit 7 for the last.
        /// </summary>
        public class MainMode
        {
            private byte мод_пр;

            public byte Mode
            {
                get { return мод_пр; }
                set { мод_пр = value; }
            }

            public MainMode(byte mode)
            {
                мод_пр = mode;
            }

            public bool сельсин_главн
            {
                get
                {
                    return (Mode & 1) == 1;
                }
                set
                {
                    SetBit(0, value);
                }
            }

            public bool корр_по_ммг
            {
                get
                {
                    return (Mode >> 1 & 1) == 1;
                }
                set
                {
                    SetBit(1, value);
                }
            }

            public bool имит_ммг_вкл
            {
                get
                {
                    return (Mode >> 2 & 1) == 1;
                }
                set
                {
                    SetBit(2, value);
                }
            }

            public bool ценаММГ
            {
                get
                {
                    return (Mode >> 3 & 1) == 1;
                }
                set
                {
                    SetBit(3, value);
                }
            }

            public bool реверс_sel
            {
                get
                {
                    return (Mode >> 4 & 1) == 1;
                }
                set
                {
                    SetBit(4, value);
                }
            }

            public bool реверс_DK
            {
                get
                {
                    return (Mode >> 5 & 1) == 1;
                }
                set
                {
                    SetBit(5, value);
                }
            }

            public bool выход_метки
            {
                get
                {
                    return (Mode >> 6 & 1) == 1;
                }
                set
                {
                    SetBit(6, value);
                }
            }

            public bool имитатор_включен
            {
                get
                {
                    return (Mode >> 7 & 1) == 1;
                }
                set
                {
                    SetBit(7, value);
                }
            }

            /// <summary>
            /// Sets the bit, then subtracts it when clearing: for 0x05, clearing bit 2 gives 0x05 |
            /// 4 = 0x05, minus 4 = 0x01; clearing bit 1 gives 0x07 - 2 = 0x05. Other bits stay
            /// unchanged.
            /// </summary>
            private void SetBit(
                int bit,
                bool value
            )
            {
                Mode = (byte)(Mode | (1 << bit));
                if (!value)
                {
                    Mode = (byte)(Mode - (1 << bit));
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
