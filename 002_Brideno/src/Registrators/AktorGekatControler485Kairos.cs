/*
 * Adapts the A485 controller to a device with its own shorter protocol, in which read and write
 * frames end in a single CRC8 byte. Multi-byte values are little-endian, and each write is
 * answered with 3 bytes instead of 8. The queued FrameToSend handoff and the turn-off logic are
 * inherited. The polling loop keeps the base structure but reads through this ReadFrame.
 * ReadFrame, the write frame and the reply lengths are what differ.
 */
using Brideno.Registrators;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace Brideno.Registrators
{
    public class AktorGekatControler485Kairos : AktorGekatControler485
    {
        /// <summary>
        /// Holds the mode of the last SetUI call with a nonzero voltage and becomes null after a
        /// zero voltage. ReadFrame reports it in place of CurMode.
        /// </summary>
        AktorGekatMode? LastSetMode;
        protected override string GetDeviceName { get => "Кайрос"; }

        public override void SetUI(int u, int i)
        {
            base.SetUI(u, i);
            if (u > 0)
                LastSetMode = CurMode;
            else
                LastSetMode = null;
        }

        protected override void Exchange(object sender, DoWorkEventArgs e)
        {
            while (CommonA485Exchange.Connected)
            {
                if (e.Cancel)
                    return;
                Thread.Sleep(400);
                if (!Connected)
                    return;
                var frame = new AktorGekatDataFrame();
                lock (CommonA485Exchange.Mutex)
                {
                    try
                    {
                        frame = ReadFrame();
                        if (!frame.CRC_OK)
                            CommonA485Exchange.ClearBuffers();
                        LastFrame = frame;
                        Thread.Sleep(50);

                        if (FrameToSend != null)
                        {
                            Thread.Sleep(100);
                            CommonA485Exchange.Write(FrameToSend);
                            FrameToSend = null;
                            Thread.Sleep(100);
                            // This device answers a write with 3 bytes, which are read and
                            // discarded here.
                            CommonA485Exchange.ReadBytes(3);
                        }
                    }
                    catch (TimeoutException)
                    {
                        frame.DataReceived = false;
                    }
                }

                Worker.ReportProgress(0, frame);
                if (frame.DataReceived)
                    TimeOutCount = 0;
                else
                    TimeOutCount++;
                if (TimeOutCount > 10)
                    break;
            }
        }

        protected override byte[] SendCmd(byte[] cmd)
        {
            Thread.Sleep(100);
            CommonA485Exchange.Write(cmd);
            FrameToSend = null;
            Thread.Sleep(100);
            byte[] data = CommonA485Exchange.ReadBytes(3);
            Thread.Sleep(100);
            return data;
        }

        public override byte[] GetWriteCmdBytes(int u, int i, bool manual)
        {
            int freq = 0;
            if (CurMode == AktorGekatMode.Aktor)
                freq = AktorFreq;
            return Brideno.CRC.Add_CRC8(new byte[] { 6, 16, (byte)(u & 0xff), (byte)(u >> 8), (byte)(i & 0xff), (byte)(i >> 8),
            (byte)(freq & 0xff), (byte)(freq >> 8), 00, 00});
        }

        /// <summary>
        /// The request is two bytes plus CRC8, and the reply is 11 bytes. CRC_OK needs the reply to
        /// echo both request bytes and byte 10 to equal the CRC8 of bytes 0–9. The frame is parsed
        /// and marked DataReceived even when this check fails.
        /// </summary>
        public override AktorGekatDataFrame ReadFrame()
        {
            var cmd = new byte[] { 6, 3 };
            cmd = Brideno.CRC.Add_CRC8(cmd);
            Thread.Sleep(10);
            CommonA485Exchange.Write(cmd);
            Thread.Sleep(10);
            var buf = CommonA485Exchange.ReadBytes(11);
            var crc = Brideno.CRC.Calc_CRC8(buf, 10);

            var CRC_OK = buf[0] == cmd[0] && buf[1] == cmd[1] && buf[10] == crc;

            var br = new BinaryReader(new MemoryStream(buf));
            br.BaseStream.Position = 2;

            var U = br.ReadUInt16();
            var I = br.ReadUInt16();
            var aktorFreq = br.ReadUInt16();
            var mode = br.ReadByte();

            var fr = new AktorGekatDataFrame();
            // Only 50, 200, 300 and 400 are accepted; any other value leaves the frame's frequency
            // at its default.
            if (aktorFreq > 0)
            {
                switch (aktorFreq)
                {
                    case 50:
                    case 200:
                    case 300:
                    case 400:
                        fr.AktorFreq = (AktorFreq)aktorFreq; break;
                }
            }

            fr.CurrrentU = U;
            fr.CurrrentI = I;
            // Mode byte 2 maps to current stabilisation and 3 to voltage; other values leave
            // CurStabMode unset.
            if (mode == 2)
                fr.CurStabMode = AktorGekatStabMode.I;
            if (mode == 3)
                fr.CurStabMode = AktorGekatStabMode.U;

            fr.CRC_OK = CRC_OK;
            fr.DataReceived = true;
            if (LastSetMode != null)
                fr.Mode = LastSetMode.Value;
            else
                fr.Mode = CurMode;
            fr.Time = DateTime.Now;
            return fr;
        }
    }
}
