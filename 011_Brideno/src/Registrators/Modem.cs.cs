/*
 * Drives a serial-port device through a small byte protocol and turns its replies into depth,
 * tension and mode data for the rest of the program. Connect opens the port, and a BinaryReader
 * and BinaryWriter over the same stream share it with direct port writes. Queries start with 'R'
 * and are answered by frames that open with 0x41 and a length byte. Parameter writes start with
 * 'D', a parameter id and a zero byte, and two-byte 'I' and 'C' frames carry single actions.
 * ReadDepth is the polled entry point: it fills a PPK30DepthInfo, then on a ten-call cycle
 * refreshes the mode and queues parameter commands that CatchCommand later turns into 'D' writes.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Brideno.Registrators
{
    public class PPK30
    {
        /// <summary>
        /// Set by OpenPort. Frames are written both through it and through bw, so all calls share
        /// one stream and one receive buffer.
        /// </summary>
        SerialPort port;
        BinaryReader br;
        BinaryWriter bw;

        /// <summary>
        /// Last value passed to SetDepth. The Push logs in CatchCommand write it, so it stays 0
        /// until SetDepth has run.
        /// </summary>
        int depth;
        bool mmMode = false;
        public MainMode CurrentMode;


        public int CurrentTense { get; set; } = 0;
        bool connected = false;
        public int TenseLimit = 0;
        public int DepthMMGScale = 0;

        public int TauTense = 0;
        /// <summary>
        /// Opens the port as 8N1, taking the port name and speed from settings. Any exception, such
        /// as a busy or missing port, is caught and leaves connected false, which makes ReadDepth
        /// return null.
        /// </summary>
        private bool OpenPort()
        {
            try
            {
                port = new SerialPort(Global.Settings.DepthComPort, Global.Settings.DepthSpeed, Parity.None, 8, StopBits.One);
                port.Open();
                br = new BinaryReader(port.BaseStream);
                bw = new BinaryWriter(port.BaseStream);
                return connected = true;
            }
            catch { return connected = false; }
        }
        public bool Connect()
        {
            return OpenPort();
        }
        /// <summary>
        /// Errors are swallowed, including the NullReferenceException raised when Connect never
        /// created a port.
        /// </summary>
        public void Close()
        {
            try { port.Close(); } catch { }
        }
        /// <summary>
        /// Only sends 'R',1 and does not wait for or read a reply, so any answer stays in the
        /// receive buffer for the next reader.
        /// </summary>
        public void QueryParams()
        {
            this.SendModeCode(1);
        }
        /// <summary>
        /// Waits for a six-byte frame: 0x49, a code byte, then two 16-bit halves of the value. A
        /// first byte other than 0x49 is dropped and the loop keeps scanning. After 1000 ms it
        /// writes 'Q' and returns 0, so a caller cannot tell a timeout from a real zero. The loop
        /// spins without sleeping, so it can block the calling thread for up to a second.
        /// </summary>
        private int ReadTense()
        {
            try
            {
                int modeByte = 0;
                byte[] lowvalue = null;
                byte[] highvalue = null;
                byte code = 0;
                int value = 0;
                Stopwatch sw = Stopwatch.StartNew();
                while (true)
                {
                    if (port.BytesToRead >= 6)
                    {
                        modeByte = br.ReadByte();
                        if (modeByte == 0x49)
                        {
                            code = br.ReadByte();
                            lowvalue = br.ReadBytes(2);
                            highvalue = br.ReadBytes(2);
                            // The low half fills bits 0–15 and the high half is shifted into bits
                            // 16–31. With bytes 34 12 01 00 on a little-endian machine: 0x1234 |
                            // (0x0001 << 16) = 0x11234 = 70196.
                            value = BitConverter.ToUInt16(lowvalue, 0) | (BitConverter.ToUInt16(highvalue, 0) << 16);
                            return value;
                        }
                        else
                        {
                            if (sw.ElapsedMilliseconds > 1000)
                            {
                                bw.Write((byte)'Q');
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        if (sw.ElapsedMilliseconds > 1000)
                        {
                            bw.Write((byte)'Q');
                            return 0;
                        }
                    }
                }
            }
            catch { }
            return 0;
        }
        /// <summary>
        /// Makes a full GetParams round trip. After a timeout the mode code is 0, so every flag and
        /// MM end up false.
        /// </summary>
        public void ReadMode()
        {
            CurrentMode = new MainMode(GetParams().ModeCode);
            // MM is set when any of bits 1, 2, 7 or 5 is set (mask 0xA6). For example, mode 0x21
            // has bits 0 and 5 set, so MM becomes true through bit 5.
            bool mm = CurrentMode.корр_по_ммг | CurrentMode.имит_ммг_вкл | CurrentMode.ценаММГ | CurrentMode.выход_метки;
            MM = mm;
        }

        public bool MM
        {
            get
            {
                return mmMode;
            }
            set
            {
                mmMode = value;
            }
        }
        public int GetDepthTense()
        {
            return CurrentTense;
        }
        /// <summary>
        /// Writes command byte 0x50 followed by the first byte from the PPKIP setting and always
        /// returns 0. No reply is read.
        /// </summary>
        int R1()
        {
            byte b = 0x50;
            bw.Write(b);
            byte ppkipByte = (byte)Global.Settings.PPKIP.GetByte(0);
            bw.Write(ppkipByte);
            return 0;
        }
        /// <summary>
        /// port.Write is given a count of 2, so only 0x50 and the first PPKIP byte go out. It
        /// always returns 0.
        /// </summary>
        int R2()
        {
            byte[] send = { 0x50, (byte)Global.Settings.PPKIP.GetByte(0), (byte)Global.Settings.PPKIP.GetByte(1) };
            port.Write(send, 0, 2);
            return 0;
        }
        /// <summary>
        /// Scales the raw SEL counter and truncates toward zero. For example, SEL 1001 with
        /// SelsScale 0.5 gives 500.5, returned as 500.
        /// </summary>
        public int GetSelsDepth()
        {
            return (int)((float)GetParams().SEL * Global.Settings.SelsScale);
        }
        /// <summary>
        /// Sends 'R',4,0 and expects an 11-byte reply: 0x41, 4, DK (4 bytes), SEL (4 bytes), mode
        /// byte. The integers use BitConverter's machine byte order.
        /// </summary>
        public PPkSelsParams GetParams()
        {
            PPkSelsParams p = new PPkSelsParams();
            byte[] send = { (byte)'R', 4, 0 };
            port.Write(send, 0, 3);
            Stopwatch sw = Stopwatch.StartNew();
            while (true)
            {
                if (port.BytesToRead >= 11)
                {
                    // && short-circuits: a wrong first byte consumes one byte, while 0x41 followed
                    // by a wrong length byte consumes two. Either way the loop goes on scanning.
                    if (br.ReadByte() == 0x41 &&
                        br.ReadByte() == 4)
                    {
                        byte[] dk = br.ReadBytes(4);
                        byte[] sel = br.ReadBytes(4);
                        p.DK = BitConverter.ToInt32(dk, 0);
                        p.SEL = BitConverter.ToInt32(sel, 0);
                        p.ModeCode = br.ReadByte();
                        return p;
                    }
                }
                // Checked on every pass, even when a frame is partly buffered. After 500 ms it
                // writes 'Q' and returns the all-zero struct.
                if (sw.ElapsedMilliseconds > 500)
                {
                    bw.Write((byte)'Q');
                    break;
                }
            }
            return p;
        }
        public PPKTenseParams GetTenseParams()
        {
            PPKTenseParams p = new PPKTenseParams();
            // Reply layout is 0x41, 8, Cf (4 bytes), Kf (4 bytes), ten bytes in all.
            byte[] send = { (byte)'R', 11, 0 };
            port.Write(send, 0, 3);
            Stopwatch sw = Stopwatch.StartNew();
            while (true)
            {
                if (port.BytesToRead >= 10)
                {
                    // As in GetParams, a non-matching header byte is dropped and the loop keeps
                    // scanning until the 500 ms timeout.
                    if (br.ReadByte() == 0x41 &&
                        br.ReadByte() == 8)
                    {
                        byte[] cf = br.ReadBytes(4);
                        byte[] kf = br.ReadBytes(4);
                        p.Cf = BitConverter.ToInt32(cf, 0);
                        p.Kf = BitConverter.ToInt32(kf, 0);
                        return p;
                    }
                }
                if (sw.ElapsedMilliseconds > 500)
                {
                    bw.Write((byte)'Q');
                    break;
                }
            }
            return p;
        }
        public int GetTenseLimit()
        {
            return TenseLimit;
        }
        public int GetDepthMMGScale()
        {
            return DepthMMGScale;
        }
        /// <summary>
        /// DK is scaled by both the MMG and depth factors, then truncated to int.
        /// </summary>
        public int GetImmDepth()
        {
            return (int)((float)GetParams().DK * Global.Settings.MMGScale * Global.Settings.DepthScale);
        }
        public int GetTauTense()
        {
            return TauTense;
        }
        /// <summary>
        /// Sends 'R',0x0C,0 and expects five bytes: 0x41, 3, then three data bytes, of which only
        /// the first two are kept. A timeout or any exception yields an all-zero StateByte.
        /// </summary>
        public StateByte GetStateByte()
        {
            try
            {
                StateByte sb = new StateByte();
                byte[] rb = { (byte)'R', 0x0C, 0 };
                port.Write(rb, 0, 3);
                Stopwatch sw = Stopwatch.StartNew();
                while (true)
                {
                    if (port.BytesToRead >= 5)
                    {
                        if (br.ReadByte() == 0x41 &&
                            br.ReadByte() == 3)
                        {
                            byte[] buf = br.ReadBytes(3);
                            sb.сост_пр_глуб = buf[0];
                            sb.сост_пр_инд = buf[1];
                            return sb;
                        }
                        else
                            break;
                    }
                    if (sw.ElapsedMilliseconds > 500)
                    {
                        bw.Write((byte)'Q');
                        break;
                    }
                }
            }
            catch { }
            return new StateByte();
        }
        public void ClearDepthMMG()
        {
            CompensDMGClearMMG();
        }
        /// <summary>
        /// Sends 'C',0. ClearDepthMMG and Test send the same two bytes.
        /// </summary>
        public void CompensDMGClearMMG()
        {
            byte[] send = { (byte)'C', 0 };
            port.Write(send, 0, 2);
        }
        /// <summary>
        /// The 'I' frames differ only in their second byte: 0 on, 1 off, 2 slower, 3 faster, 4
        /// reverse, 5 clear speed. No reply is awaited.
        /// </summary>
        public void ImmOn()
        {
            byte[] send = { (byte)'I', 0 };
            port.Write(send, 0, 2);
        }
        public void ImmOff()
        {
            byte[] send = { (byte)'I', 1 };
            port.Write(send, 0, 2);
        }
        public void DecImmSpeed()
        {
            byte[] send = { (byte)'I', 2 };
            port.Write(send, 0, 2);
        }
        public void IncImmSpeed()
        {
            byte[] send = { (byte)'I', 3 };
            port.Write(send, 0, 2);
        }
        public void ImmReverse()
        {
            byte[] send = { (byte)'I', 4 };
            port.Write(send, 0, 2);
        }
        public void ClearImmSpeed()
        {
            byte[] send = { (byte)'I', 5 };
            port.Write(send, 0, 2);
        }
        private void WriteByte(byte b)
        {
            bw.Write(b);
        }
        private byte ReadByte()
        {
            return br.ReadByte();
        }
        private byte[] ReadBytes(int count)
        {
            return br.ReadBytes(count);
        }
        private void SendModeCode(byte code)
        {
            SendCommand((byte)'R', code);
        }
        private void SendCommand(byte cmd, byte param)
        {
            byte[] send = { cmd, param };
            port.Write(send, 0, 2);
        }
        /// <summary>
        /// Id sent as the second byte of a 'D' frame. Id 5 has no member here.
        /// </summary>
        public enum PKKCmdParam : byte
        {
            Depth = 0,
            WheelWidth = 1,
            SelsWidth = 2,
            ModeCode = 3,
            TenseFactor = 4,
            TenseFiltTime = 6,
            IndProcState = 7,
            DepthProcState = 8,
        };
        public struct PPkSelsParams
        {
            public int DK;
            public int SEL;
            public byte ModeCode;
        }
        /// <summary>
        /// Filled from the 'R',11 reply and written back as the 'D',4 payload, Cf first and then
        /// Kf.
        /// </summary>
        public struct PPKTenseParams
        {
            public int Cf;
            public int Kf;
            public int Int32Data
            {
                get
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Holds the first two data bytes of the 'R',0x0C reply.
        /// </summary>
        public struct StateByte
        {
            public byte сост_пр_глуб;
            public byte сост_пр_инд;
        }
        /// <summary>
        /// Wraps the device mode byte. Each bool property reads or writes one bit, and every change
        /// goes through SetBit.
        /// </summary>
        public class MainMode
        {
            public byte Mode
            {
                get
                {
                    return modeValue;
                }
                set
                {
                    modeValue = value;
                }
            }
            byte modeValue;
            public MainMode(byte mode)
            {
                Mode = mode;
            }
            /// <summary>
            /// Bit positions are 0, 1, 2, 7, 3, 4, 5 and 6, in declaration order. Each getter mask
            /// equals 1 &lt;&lt; bit for its setter.
            /// </summary>
            public bool сельсин_главн
            {
                get
                {
                    return (Mode & 1) != 0;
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
                    return (Mode & 2) != 0;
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
                    return (Mode & 4) != 0;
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
                    return (Mode & 128) != 0;
                }
                set
                {
                    SetBit(7, value);
                }
            }
            public bool реверс_sel
            {
                get
                {
                    return (Mode & 8) != 0;
                }
                set
                {
                    SetBit(3, value);
                }
            }
            public bool реверс_DK
            {
                get
                {
                    return (Mode & 16) != 0;
                }
                set
                {
                    SetBit(4, value);
                }
            }
            public bool выход_метки
            {
                get
                {
                    return (Mode & 32) != 0;
                }
                set
                {
                    SetBit(5, value);
                }
            }
            public bool имитатор_включен
            {
                get
                {
                    return (Mode & 64) != 0;
                }
                set
                {
                    SetBit(6, value);
                }
            }
            /// <summary>
            /// For example, Mode 0x05 with SetBit(2, false) gives 0x05 &amp; ~0x04 = 0x01, and
            /// SetBit(7, true) then gives 0x81.
            /// </summary>
            private void SetBit(int bit, bool value)
            {
                if (value)
                    Mode = (byte)(Mode | (1 << bit));
                else
                    Mode = (byte)(Mode & ~(1 << bit));
            }
        }
        /// <summary>
        /// Sends 'D',0,0 and then the four bytes of d. For SetDepth(1000) on a little-endian
        /// machine the bytes are 'D' 00 00 E8 03 00 00. The value is also kept in depth for the
        /// Push logs.
        /// </summary>
        public void SetDepth(int d)
        {
            depth = d;
            byte[] send = { (byte)'D', (byte)PKKCmdParam.Depth, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(d), 0, 4);
        }
        public void SetWheelWidth(int w)
        {
            byte[] send = { (byte)'D', (byte)PKKCmdParam.WheelWidth, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(w), 0, 4);
        }
        public void SetSelsWidth(int w)
        {
            byte[] send = { (byte)'D', (byte)PKKCmdParam.SelsWidth, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(w), 0, 4);
        }
        /// <summary>
        /// BitConverter has no byte overload, so code is widened before conversion and only the
        /// first resulting byte is written. On a little-endian machine that is the code itself.
        /// </summary>
        public void SetModeCode(byte code)
        {
            byte[] send = { (byte)'D', (byte)PKKCmdParam.ModeCode, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(code), 0, 1);
        }
        /// <summary>
        /// The payload is eight bytes, Cf and then Kf, matching the layout of the 'R',11 reply.
        /// </summary>
        public void SetTenseFactor(PPKTenseParams f)
        {
            byte[] send = { (byte)'D', (byte)PKKCmdParam.TenseFactor, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(f.Cf), 0, 4);
            port.Write(BitConverter.GetBytes(f.Kf), 0, 4);
        }
        /// <summary>
        /// TauTense is updated before sending, so GetTauTense reports the value even when the write
        /// throws.
        /// </summary>
        public void SetTenseFilterTime(int t)
        {
            TauTense = t;
            byte[] send = { (byte)'D', (byte)PKKCmdParam.TenseFiltTime, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(t), 0, 4);
        }
        public void SetIndProcState(int s)
        {
            byte[] send = { (byte)'D', (byte)PKKCmdParam.IndProcState, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(s), 0, 4);
        }
        public void SetDepthProcState(int s)
        {
            byte[] send = { (byte)'D', (byte)PKKCmdParam.DepthProcState, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(s), 0, 4);
        }
        /// <summary>
        /// WheelWidth values go out as 2 bytes and every other parameter as 4.
        /// </summary>
        private void SendParam(int value, int extra, PKKCmdParam param)
        {
            byte[] send = { (byte)'D', (byte)param, 0 };
            port.Write(send, 0, 3);
            port.Write(BitConverter.GetBytes(value), 0, param == PKKCmdParam.WheelWidth ? 2 : 4);
        }
        /// <summary>
        /// Returns true only for a command it handled. A SetPPKParam command with an unknown name,
        /// or with an unknown Push or Reset target, falls through to return false. Parse errors and
        /// a missing second token throw to the caller.
        /// </summary>
        public bool CatchCommand(RegCommand cmd)
        {
            if (cmd.Param == null)
                return false;
            string[] toks = SplitParam(cmd.Param.ToString());
            if (cmd.Type == RegCommandType.SetPPKParam)
            {
                switch (toks[0])
                {
                    case "Depth": SetDepth(int.Parse(toks[1])); return true;
                    case "WheelWidth": SetWheelWidth(int.Parse(toks[1])); return true;
                    case "SelsWidth": SetSelsWidth(int.Parse(toks[1])); return true;
                    case "ModeCode": SetModeCode(byte.Parse(toks[1])); return true;
                    case "TenseFactor": SetTenseFactor(new PPKTenseParams() { Cf = int.Parse(toks[1]), Kf = int.Parse(toks[2]) }); return true;
                    case "TenseFilterTime": SetTenseFilterTime(int.Parse(toks[1])); return true;
                    case "IndProcState": SetIndProcState(int.Parse(toks[1])); return true;
                    case "DepthProcState": SetDepthProcState(int.Parse(toks[1])); return true;

                    case "Push":
                        switch (toks[1])
                        {
                            // Each Push entry is "time;depth;selsDepth". GetSelsDepth makes a
                            // fresh serial round trip for it.
                            case "DK": LogWrapper.DK.Write("" + DateTime.Now.ToString() + ";" + depth.ToString() + ";" + GetSelsDepth()); return true;
                            case "Metka": LogWrapper.Metka.Write("" + DateTime.Now.ToString() + ";" + depth.ToString() + ";" + GetSelsDepth()); return true;
                            case "MMG": LogWrapper.MMG.Write("" + DateTime.Now.ToString() + ";" + depth.ToString() + ";" + GetSelsDepth()); return true;
                        }
                        break;
                    case "Reset":
                        switch (toks[1])
                        {
                            case "DK": LogWrapper.DK.Reset(); return true;
                            case "Metka": LogWrapper.Metka.Reset(); return true;
                            case "MMG": LogWrapper.MMG.Reset(); return true;
                            case "UZK": LogWrapper.UZK.Reset(); return true;
                            case "Tenso": LogWrapper.Tenso.Reset(); return true;
                        }
                        break;
                }
            }
            // Returns true even when not connected, so the command is consumed without sending
            // anything.
            if (cmd.Type == RegCommandType.UpdatePPKParams)
            {
                if (connected)
                    QueryParams();
                return true;
            }
            if (cmd.Type == RegCommandType.DepthFilterOn)
            {
                Global.DepthFiltIsWork = true;
                Log.Write("Включили таймер------------!!! Спрятали!!!----------------------");
                return true;
            }
            if (cmd.Type == RegCommandType.DepthFilterOff)
            {
                Global.DepthFiltIsWork = false;
                Log.Write("Выключили таймер------------!!! Показали!!!----------------------");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Splits on '-' and rebuilds negative numbers: an empty piece followed by another piece
        /// becomes a minus sign on that piece. For example, "TenseFactor-12--300" gives parts
        /// TenseFactor, 12, "", 300, which become TenseFactor, 12, -300.
        /// </summary>
        private static string[] SplitParam(string s)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            string[] parts = s.Split('-');
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length == 0 && i + 1 < parts.Length)
                    list.Add("-" + parts[++i]);
                else
                    list.Add(parts[i]);
            }
            return list.ToArray();
        }
        /// <summary>
        /// Global.Count is incremented first, so calls one to nine leave it from 1 to 9 and the
        /// tenth resets it to 0. The maintenance branch therefore runs once per ten calls, and the
        /// count-5 branch runs once in each cycle.
        /// </summary>
        public PPK30DepthInfo ReadDepth()
        {
            if (!connected)
                return null;
            PPK30DepthInfo info = new PPK30DepthInfo();
            SetDepthInfo(Global.RegData, info);
            // Every tenth call re-reads the mode and tension factors and queues commands that
            // re-send depth, sels width, tension factor and filter time. This costs two more 500
            // ms-bounded round trips on top of SetDepthInfo.
            if (++Global.Count == 10)
            {
                Global.Count = 0;
                ReadMode();
                TenseParams TenseParams = new TenseParams();
                PPKTenseParams tp = GetTenseParams();
                TenseParams.CfAmplify = (tp.Cf);
                // Cf and Kf come from the same reply.
                TenseParams.CfPhaseShift = ((float)(tp.Kf) / 1000);
                // These strings carry the "SetPPKParam" prefix, while CatchCommand matches on
                // tokens such as "Depth", so another part of the command path must separate Type
                // from Param.
                RegCommands.Add("SetPPKParam-Depth-" + Global.RegData.Depth);
                RegCommands.Add("SetPPKParam-SelsWidth-" + Global.Settings.SelsWidth);
                // The factors just read back are queued, unless the read gave no reply.
                if (tp.Cf != 0 || tp.Kf != 0)
                    RegCommands.Add("SetPPKParam-TenseFactor-" + tp.Cf + "-" + tp.Kf);
                RegCommands.Add("SetPPKParam-TenseFilterTime-" + Global.Settings.TauTense);
            }
            else
            {
                // Each set flag on a fresh ClearParams sends one 'C' or 'I' frame and is then
                // cleared. All eight branches write the same log text.
                if (Global.Count == 5)
                {
                    ClearParams clear = new ClearParams();
                    if (clear.DepthMGGClearDepth)
                    {
                        clear.DepthMGGClearDepth = false;
                        ClearDepthMMG();
                        Log.Write("Depth MGG - Clear");
                    }
                    if (clear.DMGClearMGG)
                    {
                        clear.DMGClearMGG = false;
                        CompensDMGClearMMG();
                        Log.Write("Depth MGG - Clear");
                    }
                    if (clear.ImmOn)
                    {
                        clear.ImmOn = false;
                        ImmOn();
                        Log.Write("Depth MGG - Clear");
                    }
                    if (clear.ImmOff)
                    {
                        clear.ImmOff = false;
                        ImmOff();
                        Log.Write("Depth MGG - Clear");
                    }
                    if (clear.DecImmSpeed)
                    {
                        clear.DecImmSpeed = false;
                        DecImmSpeed();
                        Log.Write("Depth MGG - Clear");
                    }
                    if (clear.IncImmSpeed)
                    {
                        clear.IncImmSpeed = false;
                        IncImmSpeed();
                        Log.Write("Depth MGG - Clear");
                    }
                    if (clear.ImmReverse)
                    {
                        clear.ImmReverse = false;
                        ImmReverse();
                        Log.Write("Depth MGG - Clear");
                    }
                    if (clear.ClearImmSpeed)
                    {
                        clear.ClearImmSpeed = false;
                        ClearImmSpeed();
                        Log.Write("Depth MGG - Clear");
                    }
                }
            }
            return info;
        }
        /// <summary>
        /// Refreshes d only when more than 500 ms have passed on the shared SelsTimer. Otherwise d
        /// keeps its defaults and ReadDepth returns it that way.
        /// </summary>
        public void SetDepthInfo(RegData rd, PPK30DepthInfo d)
        {
            if (Global.SelsTimer.ElapsedMilliseconds > 500)
            {
                // ReadTense alone can block for up to 1000 ms. The two log lines and SelsDepth
                // below each call GetParams again, so one refresh can make three more 500
                // ms-bounded round trips.
                try { d.Tense = ReadTense(); } catch { }
                Global.SelsTimer.Restart();
                DataLog LogDepthDK = new DataLog();
                LogDepthDK.Name = "Логгирование ДМГ данных ДК";
                // DK here is scaled by SelsScale, unlike GetImmDepth, which uses MMGScale and
                // DepthScale.
                LogDepthDK.Write("" + DateTime.Now.ToString() + " Depth:" + rd.Depth.ToString() + " DK:+" + (int)((float)GetParams().DK * Global.Settings.SelsScale) + " CurTense:" + d.Tense);
                DataLog LogDepthMetka = new DataLog();
                LogDepthMetka.Name = "Логгирование ДМГ данных Метка";
                LogDepthMetka.Write("" + DateTime.Now.ToString() + " Depth:" + rd.Depth.ToString() + " Metka:+" + (int)((float)GetParams().SEL * Global.Settings.SelsScale) + " CurTense:" + d.Tense);

                if (Global.DepthFiltIsWork)
                {
                    // ORing in 64 sets bit 6 and keeps any other mode bits already set in d.
                    d.Mode = 64 | d.Mode;
                }
                d.SKM = Global.SKMVel;
                d.Stationary = false;
                d.SelsDepth = GetSelsDepth();
            }
        }
        /// <summary>
        /// Writes 'C',0 through the BinaryWriter, the same frame CompensDMGClearMMG sends through
        /// the port.
        /// </summary>
        public void Test()
        {
            bw.Write((byte)'C');
            bw.Write((byte)0);
        }
    }
}
