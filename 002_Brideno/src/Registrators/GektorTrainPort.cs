/*
 * Simulates a serial device in memory rather than opening a real port. Bytes passed to SendBytes
 * drive a small state machine, and ReadBytes and ReceiveByte reply according to the current mode.
 * Sending 0x10 starts collecting a paired-byte payload until 0xEF, from which DataSize is read.
 * 0x16 builds a synthetic frame of DataSize bytes that later reads return byte by byte, and 0xA2
 * collects a zero-terminated gain reply whose value scales the generated samples. The load must be
 * finished before a data frame is requested, since DataSize sets every frame's length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace Brideno.Registrators
{
    public class GektorTrainPort : ComPort
    {
        /// <summary>
        /// Set by the last command byte sent; Read uses it to choose its reply.
        /// </summary>
        public enum ExchangeMode { None, Init, Load, Data, Gain, }
        bool opened = false;
        byte CurGainCode;

        byte LastByte;
        int DataSize;
        ExchangeMode Mode;
        int dataCount = 0;
        List<byte> gainBytes = new List<byte>();
        /// <summary>
        /// Simulated depth, starting at 100000 and lowered on roughly one frame in three.
        /// </summary>
        int Depth = 100000;
        int counter = 0;

        Random rand = new Random();
        byte[] CurrentDataFrame;

        public GektorTrainPort(string portName, int baudRate, int timeOuts)
        {
            opened = true;
        }

        public override void Close()
        {
            opened = false;
        }

        public override bool IsOpen => opened;

        void ReadGain()
        {
            // Needs more than four bytes with 48 in the first two; bytes 2 and 3 are decoded as
            // text with encoding 866 and parsed as hex, so "1A" gives gain code 26.
            if (gainBytes.Count > 4 && gainBytes[0] == 48 && gainBytes[1] == 48)
            {
                var buf = new byte[] { gainBytes[2], gainBytes[3] };
                string s = Encoding.GetEncoding(866).GetString(buf);
                CurGainCode = (byte)Convert.ToInt32(s, 16);
            }
        }
        void AddGainByte(byte b)
        {
            gainBytes.Add(b);
            // A zero byte ends the gain reply: collection stops and the gain code is parsed.
            if (b == 0x00)
            {
                Mode = ExchangeMode.None;
                ReadGain();
            }
        }

        public override byte[] ReadBytes(int count)
        {
            var ret = new byte[count];
            for (int i = 0; i < count; i++)
                ret[i] = Read();
            return ret;
        }

        public override byte ReceiveByte()
        {
            return Read();
        }

        public override void SendBytes(byte[] buf)
        {
            foreach (var b in buf)
                Send(b);
        }

        /// <summary>
        /// The byte goes to the active collector before it is checked as a command, so a byte that
        /// ends or switches a mode is still recorded by the old one.
        /// </summary>
        private void Send(byte b)
        {
            if (Mode == ExchangeMode.Gain)
                AddGainByte(b);
            if (Mode == ExchangeMode.Load)
                AddDrvByte(b);

            // Echoed back by Read in Load mode and whenever no other reply applies.
            LastByte = b;

            switch (b)
            {
                case 0xAA:
                    Mode = ExchangeMode.Init;
                    break;

                case 0x10:
                    drvMS = new MemoryStream();
                    Mode = ExchangeMode.Load;
                    break;

                case 0xEF:
                    EndDrvLoad();
                    break;

                case 0x16:
                    Mode = ExchangeMode.Data;
                    dataCount = 0;
                    MakeNewFrame();
                    break;

                case 0xA2:
                    Mode = ExchangeMode.Gain;
                    gainBytes.Clear();
                    break;
            }
        }

        private byte Read()
        {
            switch (Mode)
            {
                case ExchangeMode.Init:
                    return 0x50;
                case ExchangeMode.Load:
                    return LastByte;
                case ExchangeMode.Data:
                    // Frame bytes are returned in order; once the frame is used up, reads fall
                    // back to echoing LastByte.
                    if (CurrentDataFrame != null && dataCount < CurrentDataFrame.Length)
                        return CurrentDataFrame[dataCount++];
                    break;
            }
            return LastByte;
        }

        void MakeNewFrame()
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);

            // Leaves room for 29 header bytes, one checksum byte and the four-byte end marker:
            // DataSize 1058 gives 512 samples, 1054 written bytes, then the marker.
            var data = new ushort[(DataSize - 34) / 2];

            // Frames under 1024 bytes get a noisy ramp, larger ones a decaying sine clamped to
            // ±2048 plus noise.
            if (DataSize < 1024)
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (ushort)((i + rand.Next(10)) * GektorRegistrator.CodeToGain(CurGainCode));
                }
            else
                for (int i = 0; i < data.Length; i++)
                {
                    var d = Math.Sin(0.03490658503988659 * i) * 2000.0
                             * (10000 - i) / 10000.0
                             * (double)GektorRegistrator.CodeToGain(CurGainCode);

                    if (d > 2048) d = 2048;
                    if (d < -2048) d = -2048;

                    d += rand.Next(10);

                    // Negative values wrap when cast, so -100 is stored as 65436.
                    data[i] = (ushort)d;
                }

            if (rand.Next() % 3 == 0) Depth--;

            var depth = Depth;
            // Swaps the 16-bit halves, so 100000 (0x000186A0) is written as 0x86A00001.
            depth = (depth << 16) | ((depth >> 16) & 0xffff);

            bw.Write((byte)0);
            bw.Write(depth);
            bw.Write(0);
            // This flag is 1 only when the depth is a multiple of 1000.
            bw.Write((short)(Depth % 1000 == 0 ? 1 : 0));
            bw.Write((short)(counter++));
            var diams = new ushort[8];
            for (int i = 0; i < diams.Length; i++)
            {
                bw.Write(diams[i]);
            }

            for (int i = 0; i < data.Length; i++)
            {
                bw.Write(data[i]);
            }
            // Makes all written bytes plus this one sum to 0 modulo 256: a sum of 300 gives 212,
            // and 300 + 212 = 512.
            var sum = (byte)(256 - ms.ToArray().Sum(b => b));
            bw.Write(sum);

            // Copies into exactly DataSize bytes, zero-padding or cutting off the stream, before
            // the marker overwrites the last four bytes.
            var buf = new byte[DataSize];
            var bufMS = ms.ToArray();
            for (int i = 0; i < buf.Length; i++)
            {
                if (i < bufMS.Length)
                    buf[i] = bufMS[i];
            }

            var l = buf.Length;
            buf[l - 1] = 0xaa;
            buf[l - 2] = 0x55;
            buf[l - 3] = 0x55;
            buf[l - 4] = 0xaa;

            CurrentDataFrame = buf;
        }

        void EndDrvLoad()
        {
            // The little-endian 16-bit value 259 bytes before the payload's end becomes DataSize.
            if (Mode == ExchangeMode.Load)
                drv = drvMS.ToArray();
            var br = new BinaryReader(drvMS);
            drvMS.Position = drv.Length - 259;
            DataSize = br.ReadUInt16();
            Mode = ExchangeMode.None;
        }

        MemoryStream drvMS = new MemoryStream();
        int drvByte;
        bool drvHi;
        byte[] drv;

        /// <summary>
        /// Bytes come in pairs: the first is kept, and the second is shifted left by four and ORed
        /// in before one byte is stored, so 0x05 then 0x0A gives 0xA5.
        /// </summary>
        void AddDrvByte(byte b)
        {
            if (drvMS != null)
            {
                if (!drvHi)
                {
                    drvByte = b;
                    drvHi = true;
                }
                else
                {
                    drvByte = drvByte | (b << 4);
                    drvHi = false;
                    drvMS.WriteByte((byte)drvByte);
                }
            }
        }

        public override void ClearPort()
        {
        }

        public override void SetTimeOuts(int timeOuts)
        {
        }
    }
}
