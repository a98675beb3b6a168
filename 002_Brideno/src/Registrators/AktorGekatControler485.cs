/*
 * Drives a power source over the shared A485 serial bus, where each command is a fixed-layout byte
 * frame ending in a two-byte CRC and its reply is read after short sleeps. ConnectAsync opens the
 * bus and checks that the device answers with one CRC-valid frame; only then does it start the
 * background Exchange loop. That loop polls a status frame about every 400 ms and publishes it
 * through LastFrame and Worker progress. SetUI and SetManualMode do not write to the port; they
 * leave a frame in FrameToSend, and the loop sends it after its next poll. The polling loop,
 * TryTurnOff and TryReadFrame hold CommonA485Exchange.Mutex while they exchange, so their request
 * and reply pairs are not interleaved with another caller's.
 */
using Brideno.Registrators;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class AktorGekatControler485 : AktorGekatControlerBase
    {
        /// <summary>
        /// Counts consecutive polls without data; any received frame resets it to 0, and the loop
        /// ends once it exceeds 10.
        /// </summary>
        protected int TimeOutCount = 0;
        /// <summary>
        /// Pending write frame handed from SetUI or SetManualMode to the Exchange loop; null means
        /// nothing is queued.
        /// </summary>
        protected byte[] FrameToSend = null;

        /// <summary>
        /// Sends the read request and parses an 11-byte reply. It takes no lock itself, so callers
        /// must hold CommonA485Exchange.Mutex, and a read timeout surfaces as TimeoutException.
        /// </summary>
        public virtual AktorGekatDataFrame ReadFrame()
        {
            CommonA485Exchange.Write(GetReadCmdBytes());
            Thread.Sleep(100);
            byte[] buf = CommonA485Exchange.ReadBytes(11);
            return new AktorGekatDataFrame(buf);
        }
        /// <summary>
        /// Writes a command at once and reads its 8-byte reply. It also clears FrameToSend, so the
        /// loop will not send a frame queued earlier.
        /// </summary>
        protected virtual byte[] SendCmd(byte[] cmd)
        {
            Thread.Sleep(100);
            CommonA485Exchange.Write(cmd);
            FrameToSend = null;
            Thread.Sleep(100);
            byte[] data = CommonA485Exchange.ReadBytes(8);
            Thread.Sleep(100);
            return data;
        }
        protected virtual string GetDeviceName { get => EnumTypeConverter.GetEnumName(CurMode); }
        /// <summary>
        /// Returns true at once when the measured voltage is already at or below 30 V. Otherwise it
        /// sends a zero U/I command and, if wait is set, polls until the voltage drops below 30 V
        /// or the frame stops reporting Stabilizing. The mutex is held for the whole wait, so the
        /// Exchange loop is blocked until this returns.
        /// </summary>
        public override bool TryTurnOff(bool wait)
        {
            bool manual = false;
            bool turnedOff = false;
            int onLimit = 30; //В
            if (Connected)
            {
                lock (CommonA485Exchange.Mutex)
                {
                    try
                    {
                        var Frame = ReadFrame();
                        if (Frame.CurrrentU > onLimit)
                        {
                            manual = Progress.Show("Отключение питания " + GetDeviceName + "а", false, false);
                            SendCmd(GetWriteCmdBytes(0, 0, true));
                            turnedOff = true;
                            // Zeroing these makes the manual-mode command sent from finally carry
                            // 0 V and 0 mA as well.
                            LastSetU = LastSetI = 0;
                        }
                        else
                            return true;
                        // In the worst case this takes about 2 s plus 120 × (200 ms + ReadFrame's
                        // 100 ms), roughly 38 s, before it gives up with false.
                        if (wait)
                        {
                            Thread.Sleep(2000);
                            int maxWaitCount = 120;
                            const int interval = 200;
                            for (int i = 0; i < maxWaitCount; i++)
                            {
                                Frame = ReadFrame();
                                Progress.SetValue(i, maxWaitCount);
                                Progress.SetInfoText($"U = {Frame.CurrrentU} В, I = {Frame.CurrrentI} мА");
                                // A frame without data counts neither as success nor as failure;
                                // the loop just moves to the next try.
                                if (Frame.DataReceived)
                                    if (Frame.CurrrentU < onLimit || !Frame.Stabilizing)
                                        return true;
                                if (!Connected)
                                    break;
                                Thread.Sleep(interval);
                            }
                            return false;
                        }
                        else
                            return true;
                    }
                    catch (TimeoutException)
                    {
                        return false;
                    }
                    finally
                    {
                        // Runs on every exit path after a turn-off command, including timeouts, so
                        // a manual-mode command with the zeroed set-points is still attempted
                        // after 2 s. Progress.Close is called only when Progress.Show returned
                        // true.
                        if (turnedOff)
                        {
                            Thread.Sleep(2000);
                            TrySetManualMode();
                        }
                        if (manual)
                            Progress.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the last set-points with the manual flag. Any exception is swallowed, so it cannot
        /// replace the result or the exception of TryTurnOff.
        /// </summary>
        private void TrySetManualMode()
        {
            try
            {
                SendCmd(GetWriteCmdBytes(LastSetU, LastSetI, true));
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Exits on cancellation, when the controller or the bus disconnects, or after more than 10
        /// consecutive failed polls. Each pass reads status and clears the buffers on a bad CRC, so
        /// stray bytes are not taken as the next reply. It then stores LastFrame, sends any queued
        /// FrameToSend and discards that frame's 8-byte reply.
        /// </summary>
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
                        var buf = new byte[11];
                        var cmdBytes = GetReadCmdBytes();
                        Thread.Sleep(50);
                        CommonA485Exchange.Write(cmdBytes);
                        Thread.Sleep(100);
                        buf = CommonA485Exchange.ReadBytes(11);
                        frame = new AktorGekatDataFrame(buf);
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
                            CommonA485Exchange.ReadBytes(8);
                        }
                    }
                    catch (TimeoutException)
                    {
                        // A timeout still reports the empty frame to progress listeners, and it
                        // counts toward TimeOutCount.
                        frame.DataReceived = false;
                    }
                }
                Worker.ReportProgress(0, frame);
                if (frame.DataReceived)
                    TimeOutCount = 0;
                else
                    TimeOutCount++;
                // Ten consecutive failures are tolerated; the eleventh ends the loop.
                if (TimeOutCount > 10)
                    break;
            }    
        }

        /// <summary>
        /// Only queues the frame; the Exchange loop sends it after its next poll, together with the
        /// stored set-points.
        /// </summary>
        public override void SetManualMode(bool manual)
        {
            if (Connected)
            {
                var cmdBytes = GetWriteCmdBytes(LastSetU, LastSetI, manual);
                FrameToSend = cmdBytes;
            }
        }
        /// <summary>
        /// The set-points are stored even when disconnected, so later manual-mode and turn-off
        /// commands reuse them. The queued frame always has the manual flag off.
        /// </summary>
        public override void SetUI(int u, int i)
        {
            LastSetI = i; LastSetU = u;
            if (Connected)
            {
                var cmdBytes = GetWriteCmdBytes(u, i, false);
                FrameToSend = cmdBytes;
            }
        }
        /// <summary>
        /// The read request is 8 bytes: an address byte taken from CurMode, five fixed bytes, then
        /// the CRC of those six bytes, low byte first.
        /// </summary>
        private byte[] GetReadCmdBytes()
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write((byte)CurMode);
            bw.Write((byte)0x03);
            bw.Write((byte)0x00);
            bw.Write((byte)0x11);
            bw.Write((byte)0x00);
            bw.Write((byte)0x03);
            var crc = CRC(ms.ToArray());
            bw.Write((byte)(crc & 0xff));
            bw.Write((byte)(crc >> 8 & 0xff));
            return ms.ToArray();
        }
        public static byte[] GetWriteCmdBytes(int u, int i, bool manual, AktorGekatMode mode, int aktorFreq)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write((byte)mode);
            bw.Write((byte)0x10);
            bw.Write((byte)0x00);
            bw.Write((byte)0x01);
            bw.Write((byte)0x00);
            bw.Write((byte)0x03);
            bw.Write((byte)0x06);
            byte modeByte = 0;
            // Only Aktor mode encodes a frequency, mapping 200, 300 and 400 to 0x12, 0x13 and
            // 0x14. Any other frequency or mode leaves 0.
            if (mode == AktorGekatMode.Aktor)
            {

                switch (aktorFreq)
                {
                    case 200: modeByte = 0x12; break;
                    case 300: modeByte = 0x13; break;
                    case 400: modeByte = 0x14; break;
                    default:
                        modeByte = 0; break;

                }
            }
            bw.Write(modeByte);
            bw.Write((byte)(manual ? 0 : 1));
            // Values are cut to 16 bits, so u = 70000 would go out as 4464.
            bw.Write((byte)(u >> 8 & 0xff));
            bw.Write((byte)(u & 0xff));
            bw.Write((byte)(i >> 8 & 0xff));
            bw.Write((byte)(i & 0xff));
            var crc = CRC(ms.ToArray());
            bw.Write((byte)(crc & 0xff));
            bw.Write((byte)(crc >> 8 & 0xff));
            return ms.ToArray();
        }
        /// <summary>
        /// Uses this instance's CurMode and AktorFreq; derived classes with a different frame
        /// layout override it.
        /// </summary>
        public virtual byte[] GetWriteCmdBytes(int u, int i, bool manual)
        {
            return GetWriteCmdBytes(u, i, manual, CurMode, AktorFreq);
        }

        public byte[] GetWriteCmdBytes(int u, int i) => GetWriteCmdBytes(u, i, false);

        /// <summary>
        /// Probes the device once under the mutex and returns true only for a CRC-valid reply. Any
        /// exception, including a timeout, gives false.
        /// </summary>
        private bool TryReadFrame()
        {
            try
            {
                lock (CommonA485Exchange.Mutex)
                {
                    if (ReadFrame().CRC_OK)
                        return true;
                    else
                        CommonA485Exchange.ClearBuffers();
                }
            }
            catch
            {

            }
            return false;
        }
        /// <summary>
        /// Closes this controller first and opens the bus only if it is not already open. It marks
        /// itself connected and current only after TryReadFrame succeeds; otherwise it stays
        /// disconnected without raising an error.
        /// </summary>
        public override async Task ConnectAsync()
        {
            Close();
            if (!CommonA485Exchange.Connected)
                await CommonA485Exchange.ConnectAsync();
            if(CommonA485Exchange.Connected)
            {
                bool frameReaded = await Task.Run(()=> { return TryReadFrame(); });
                if (frameReaded)
                {
                   StartWorker();
                   _Connected = true;
                    CurrentController = this;
                }
            }
        }
    }
}
