/*
 * Turns a raw bitstream from the registration feed into video packets and records frames to an AVI
 * file. Each RegDataReceived call takes 1024 words after a 32-byte header, and DecodeLine unpacks
 * them into bits, most significant first and optionally inverted. It then tries 16 bit offsets
 * until FindSync sees sync bytes every 32 bytes, and passes the aligned bytes through GotVideoData
 * into 32-byte packets. AddVideoPacket gathers video packets until a VIDEO_EOF service packet and
 * hands their joined bytes to StartAvi. Leftover bits in m_BitBuffer and a partial packet in
 * m_Packet carry over, so a packet can span calls.
 */
using AForge.Video.FFMPEG;
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class KP_310 : BasePlugin
    {
        /// <summary>
        /// Native decoder entry points use the C calling convention; decompress_mvp5 takes raw
        /// pointers, so callers need an unsafe context with fixed buffers.
        /// </summary>
        [DllImport(@"mvp5decod.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int init_decompress_mvp5(int dmaxrows, int dmaxdetectors, byte keylen, int rep);

        [DllImport(@"mvp5decod.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int decompress_mvp5(byte* input, int rowd, byte* image);

        [DllImport(@"mvp5decod.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void close_decompress_mvp5();

        /// <summary>
        /// Static, so every KP_310 instance shares one writer: StartRecord opens it and StopRecord
        /// closes it.
        /// </summary>
        private static VideoFileWriter Avi;

        private int c_Br;
        private Color c_Text;
        private int c_TextSize;

        private int c_FrameRate;
        private double m_DataSpeed;
        private bool m_Record;

        /// <summary>
        /// Static and null until GetSidePanelControl runs, which is why every use is null-checked.
        /// </summary>
        private static Kp310Control m_Ctrl;

        private DateTime drawTM;

        public static Size FrameSize;
        /// <summary>
        /// Consecutive packets begin with these two values alternately, in either order.
        /// </summary>
        public const byte Sync1 = 0x9B;
        public const byte Sync2 = 0xFF;

        /// <summary>
        /// Bits left over after packing into bytes, carried into the next DecodeLine call.
        /// </summary>
        private List<int> m_BitBuffer;
        /// <summary>
        /// Polarity that RegDataReceived flips when a decode fails; it stays flipped for later
        /// calls.
        /// </summary>
        private bool m_Inverted;

        /// <summary>
        /// Bytes of the packet being built; it may hold a partial packet between calls.
        /// </summary>
        private List<byte> m_Packet;

        List<KP310VideoPacket> VideoData;

        /// <summary>
        /// Static count of bytes dropped for not starting a packet, across all instances.
        /// </summary>
        public static int BadFrameCount;

        static KP_310()
        {
            FrameSize = new Size(360, 288);

            // Runs once per process with twice the frame width; the result is kept in err.
            var err = init_decompress_mvp5(FrameSize.Width * 2, FrameSize.Height, 0, 31);

            Avi = new VideoFileWriter();

            BadFrameCount = 0;
        }

        public override void StartRecord()
        {
            if (KP_310.m_Ctrl != null)
                KP_310.m_Ctrl.RecordOnOff(true);

            m_Record = true;

            string well = ((Brideno.WellInfo)WellInfo.CurrentWellInfo).Well.NormalizeFileName();

            // The file goes in the recorded-data folder, named from the date string, board name
            // and normalized well name.
            string fn = System.IO.Path.Combine(Brideno.RegPaths.RecordedDataPath, "_" + Brideno.StringExtentions.GetDateString(true) + "_R_" +
                this.Planshet.Name + "_" + well + "_MarkMkr.avi");

            // The bitrate and frame rate come from constructor defaults or Activate arguments, so
            // Activate must run first for them to apply.
            Avi.Open(fn, FrameSize.Width, FrameSize.Height, c_FrameRate, VideoCodec.MPEG4, c_Br);
        }

        public override void StopRecord()
        {
            m_Record = false;

            // Close exceptions are swallowed so the control's record indicator is still reset.
            try
            {
                Avi.Close();
            }
            catch
            {

            }

            if (KP_310.m_Ctrl != null)
                KP_310.m_Ctrl.RecordOnOff(false);
        }

        public override object GetSidePanelControl()
        {
            KP_310.m_Ctrl = new Kp310Control();

            return KP_310.m_Ctrl;
        }

        private void WatermarkWriter(Bitmap bm)
        {
            // m_DataSpeed holds the last Depth_M value from RegDataReceived.
            var s = $"{DateTime.Now.ToShortDateString()} {DateTime.Now.ToLongTimeString()} {m_DataSpeed} m/min";

            var font = new Font("Arial", c_TextSize);

            using (var gr = Graphics.FromImage(bm))
            {
                gr.DrawString(s, font, new SolidBrush(c_Text), 5, 5);
            }
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            if (ArgParams.ContainsKey("br"))
            {
                // The "br" value sets the watermark text colour: e.g. 0xFF8000 gives r=255, g=128,
                // b=0.
                if (Utils.TryParseDecHexInt32(ArgParams["br"], out int bcol))
                {
                    var r = (bcol >> 16) & 0xFF;
                    var g = (bcol >> 8) & 0xFF;
                    var b = (bcol >> 0) & 0xFF;

                    c_Text = Color.FromArgb(r, g, b);
                }
            }

            if (ArgParams.ContainsKey("txts"))
            {
                if (int.TryParse(ArgParams["txts"], out int txts))
                {
                    c_TextSize = txts;
                }
            }

            // Sets the frame rate used by the next StartRecord; unparsable values keep the old
            // one.
            if (ArgParams.ContainsKey("line"))
            {
                if (int.TryParse(ArgParams["line"], out int len))
                {
                    c_FrameRate = len;
                }
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            m_DataSpeed = raw.Depth_M;

            const int Hs = 32;
            const int Nbytes = 1024;

            // Input must hold the 32-byte header plus 1024 words, or it is ignored.
            if (raw.DataB.Length < Hs + Nbytes)
            {
                return;
            }

            if (!raw.HasNewData)
                return;

            var Data = new ushort[Nbytes];

            // Each element is widened to ushort; DecodeLine reads all 16 bits of each word.
            for (int i = 0; i < Nbytes; i++)
            {
                Data[i] = (raw.DataB[i + Hs]);
            }

            // On failure the polarity is flipped and decoding retried once; the flipped polarity
            // stays for the next call either way.
            var r = DecodeLine(Data);

            if (!r)
            {
                m_Inverted = !m_Inverted;

                r = DecodeLine(Data);

                if (!r && m_Ctrl != null)
                {
                    m_Ctrl.SetError("AK #1222: bicode decode error");

                    // Dropping carried bits makes the next call start without stale bits.
                    m_BitBuffer.Clear();
                }
            }
        }

        /// <summary>
        /// Packs bits most significant first: 1,0,0,1,1,0,1,1 gives 0x9B. Bits before From are
        /// skipped, and fewer than 8 trailing bits go to residualBits instead of the result.
        /// </summary>
        private byte[] GetBits_8(List<int> Data, int From, List<int> residualBits)
        {
            List<byte> d8 = new List<byte>();

            List<int> q8 = new List<int>();
            for (int i = From; i < Data.Count; i++)
            {
                q8.Add(Data[i]);

                if (q8.Count == 8)
                {
                    int Code = 0;
                    for (int j = 0; j < 8; j++)
                        Code |= (q8[j] << (7 - j));
                    d8.Add((byte)Code);
                    q8.Clear();
                }
            }

            residualBits.AddRange(q8);

            return d8.ToArray();
        }

        /// <summary>
        /// Returns the first offset with five sync bytes 32 apart; the loop bound keeps p+128 in
        /// range, so 128 bytes or fewer give -1.
        /// </summary>
        private int FindSync(byte[] data)
        {
            int p = 0;

            while (p < data.Length - 128)
            {
                if (Sync_Ok(data, p, Sync1, Sync2))
                {
                    return p;
                }
                else if (Sync_Ok(data, p, Sync2, Sync1))
                {
                    return p;
                }

                p++;
            }

            return -1;
        }

        private bool Sync_Ok(byte[] data, int p, byte sync1, byte sync2)
        {
            if (
                (data[p] != sync1) ||
                (data[p + 32] != sync2) ||
                (data[p + 64] != sync1) ||
                (data[p + 96] != sync2) ||
                (data[p + 128] != sync1)
                )
                return false;

            return true;
        }

        private bool DecodeLine(ushort[] Data)
        {
            // Earlier leftover bits go first so a packet split across calls stays contiguous.
            List<int> _bitBuffer = new List<int>(m_BitBuffer);

            m_BitBuffer.Clear();

            for (int i = 0; i < Data.Length; i++)
            {
                int w = Data[i];

                // 1024 words of 16 bits give 16384 new bits per call.
                for (int j = 0; j < 16; j++)
                {
                    int x1 = (w >> (15 - j)) & 1;

                    if (m_Inverted)
                    {
                        x1 = (x1 == 0) ? 1 : 0;
                    }

                    _bitBuffer.Add(x1);
                }
            }

            // A byte may start at any bit, so offsets 0 to 15 are tried and the first with sync is
            // used; bits before the offset are dropped.
            for (int shift = 0; shift < 16; shift++)
            {
                // m_BitBuffer was cleared above, so this starts empty and ends with only this
                // offset's trailing bits.
                var residualBits = new List<int>(m_BitBuffer);

                var newStart = GetBits_8(_bitBuffer, shift, residualBits);

                var p = FindSync(newStart);
                if (p < 0)
                    continue;

                // If the bytes before the sync exactly finish the held packet, they are kept: 20
                // bytes held and sync at 12 makes 32. Otherwise bytes before p are skipped.
                if (m_Packet.Count + p == 32)
                    p = 0;

                while (p < newStart.Length)
                {
                    var x = newStart[p];

                    GotVideoData(x);

                    p++;
                }

                m_BitBuffer = residualBits;

                return true;
            }

            // No offset had sync; m_BitBuffer stays empty and nothing was fed.
            return false;
        }

        private void GotVideoData(byte x)
        {
            // A packet must start with a sync value, so other bytes are counted and dropped until
            // one arrives.
            if ((m_Packet.Count == 0) && (x != Sync1) && (x != Sync2))
            {
                BadFrameCount++;

                if (m_Ctrl != null)
                {
                    // The label shows the count and the current polarity.
                    m_Ctrl.BadFrames_label.Text = $"{BadFrameCount} {m_Inverted}";
                }

                return;
            }

            m_Packet.Add(x);

            if (m_Packet.Count == 32)
            {
                // The full 32 bytes are copied out before the buffer is cleared.
                KP310VideoPacket vp = new KP310VideoPacket(this.m_Packet.ToArray());

                AddVideoPacket(vp);

                m_Packet.Clear();
            }
        }

        private void AddVideoPacket(KP310VideoPacket vp)
        {
            // Video packets pile up until a VIDEO_EOF service packet arrives. At that point they
            // are joined into one frame buffer.
            if (vp.PkType == KP310VideoPacket.PacketType.Video)
                VideoData.Add(vp);

            if (vp.PkType != KP310VideoPacket.PacketType.Service)
                return;

            switch (vp.SrvPacketType)
            {
                // Other service packet types are ignored.
                case KP310VideoPacket.ServicePacketType.VIDEO_EOF:

                    MemoryStream ms2 = new MemoryStream();

                    foreach (var fr in VideoData)
                    {
                        // Packets are written in arrival order.
                        fr.Write(ms2);
                    }

                    // Nothing is passed on if no video packets arrived since the last VIDEO_EOF.
                    if (ms2.Length > 0)
                    {
                        StartAvi(ms2.ToArray());
                    }

                    // Cleared even when empty, so each frame holds only packets since the last
                    // VIDEO_EOF.
                    VideoData.Clear();

                    break;
            }
        }

        /// <summary>
        /// Defaults: bitrate 1,000,000, red 16-point text, 1 frame per second. The buffers are
        /// created here, and RegDataReceived relies on them.
        /// </summary>
        public KP_310() : base()
        {
            c_Br = 1000000;
            c_Text = Color.Red;
            c_TextSize = 16;

            c_FrameRate = 1;

            drawTM = DateTime.Now;

            m_BitBuffer = new List<int>();
            m_Packet = new List<byte>();
            VideoData = new List<KP310VideoPacket>();
        }
    }
}
