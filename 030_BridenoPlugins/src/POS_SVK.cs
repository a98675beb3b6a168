/*
 * Turns raw recorder data into video-link packets, shows how much of a frame has loaded, and
 * writes MP4 recordings. RegDataReceived slices each new data block into 17-word packets and
 * passes those with a valid header to P_PacketReceived. Video packets add to a shared memory
 * stream whose size drives the side-panel progress bar. Service packets either finish a frame
 * through PlayFrame or update the course value, which ChannelsCalculated then publishes.
 * Connecting and disconnecting the recorder start and stop the native decoder, and StartRecord and
 * StopRecord open and close the shared video file writer.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AForge.Video.FFMPEG;
using Brideno;
using PacketType = Brideno.Plugins.KP310VideoPacket.PacketType;
using ServicePacketType = Brideno.Plugins.KP310VideoPacket.ServicePacketType;

namespace Brideno.Plugins
{
    public partial class POS_SVK : BasePlugin
    {
        // ================= ПАРАМЕТРЫ =================
        int bitRate = 1000000;
        /// <summary>
        /// The recording file is opened at this rate, one frame per second.
        /// </summary>
        int MasterFrameRate = 1;

        /// <summary>Размер кадра</summary>
        public Size FrameSize { get; set; }

        // ================= КОМПРЕССИЯ =================
        [DllImport("mvp5decod.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int init_decompress_mvp5(int imgWidth, int imgHeigth, byte inPlace, int a);

        [DllImport("mvp5decod.dll", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern int decompress_mvp5(byte* inPtr, int size, byte* outPtr);

        [DllImport("mvp5decod.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void close_decompress_mvp5();

        /// <summary>
        /// Set to true only when the native decoder's init call returns 0.
        /// </summary>
        bool isCompressionInited = false;

        // ================= РЕГИСТРАТОР =================
        public override void RegistratorConnected()
        {
            // The decoder is given twice the frame width, so the default 360x288 frame initialises
            // it as 720x288.
            int ires = init_decompress_mvp5(FrameSize.Width * 2, FrameSize.Height, 0, 0x1F);
            isCompressionInited = (ires == 0);
        }

        public override void RegistratorDisconnected()
        {
            close_decompress_mvp5();
            isCompressionInited = false;
        }

        // ================= ВИДЕО =================
        static VideoFileWriter vw = new VideoFileWriter();
        int saveFramesCounter = 0;
        /// <summary>
        /// Despite its name, this field holds the error text shown when the video file cannot be
        /// opened.
        /// </summary>
        string wellDataDir = "Не удалось создать файл видеозаписи";
        bool isNeedStartRecord = false;

        public POS_SVK()
        {
            // Default frame size, used both by the decoder init and by the MP4 writer.
            FrameSize = new Size(360, 288);
        }

        public void ResetCompression()
        {
        }

        // ================= СТАРТ ЗАПИСИ =================
        public override void StartRecord()
        {
            base.StartRecord();
            saveFramesCounter = 0;
            string dir = RegPaths.RecordedDataPath + "Video/";
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            try
            {
                string well = WellInfo.CurrentWellInfo.Well.NormalizeFileName();
                string fileName = Path.Combine(dir, "Video_" + StringExtentions.GetDateString(true) + "_" + Planshet.Name + "_" + well + ".mp4");
                // The writer is static, so every instance of the plugin shares one open file.
                vw.Open(fileName, FrameSize.Width, FrameSize.Height, MasterFrameRate, VideoCodec.MPEG4, bitRate);
                // This flag is set only after Open succeeds, so a failed open leaves it false.
                isNeedStartRecord = true;
            }
            catch
            {
                MessageBox.Show(wellDataDir, "Ошибка создания файла");
                ResetCompression();
            }
        }

        public override void StopRecord()
        {
            // Exceptions from Close are ignored, so the counter and flag below are reset either
            // way.
            try
            {
                vw.Close();
            }
            catch
            {
            }
            saveFramesCounter = 0;
            isNeedStartRecord = false;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Publishes whatever course value the most recent USER_DAT_PCK packet set, or 0 if
            // none has arrived.
            data.Chanels.Set("Курс", currentCourse);
        }

        PosSVKControl uc = null;
        double depth_m;
        int currentCourse = 0;

        public override object GetSidePanelControl()
        {
            // Each call builds a new control and replaces the stored one, so only the newest panel
            // gets progress updates.
            uc = new PosSVKControl();
            uc.Tag = "Видеосвязь";
            return uc;
        }

        public override void StartRegistring()
        {
        }

        // ================= ПРОГРЕСС ЗАГРУЗКИ КАДРА В ПАМЯТЬ =================
        // Обновляет полоску загрузки кадра (кадр = 16536 байт).
        // Вызывается после каждого пакета данных до сборки полного кадра.

        private void RenderLoadProgress(ushort[] arr)
        {
            if (ms == null)
                ms = new MemoryStream();

            var bw = new BinaryWriter(ms);
            // Words 1 through Length-2 are written and the first and last are skipped, so a
            // 17-word packet adds 15 words (30 bytes) to the stream.
            for (int i = 1; i < arr.Length - 1; i++)
                bw.Write(arr[i]);

            // The stream keeps growing across calls, so after 100 video packets it holds 3000
            // bytes, about 18% of 16536.
            double percent = 100.0 * ms.Position / 16536.0;

            if (uc != null && !uc.IsDisposed)
                uc.SetProgress((int)percent);
        }

        // ================= ПОДПИСЬ КАДРА =================
        private void WriteToBmp(Bitmap b)
        {
            // The caption holds the date, the time and the current depth in metres with two
            // decimals.
            var sString = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " Г " + depth_m.ToString("F2") + " м.";
            using (Graphics g = Graphics.FromImage(b))
            {
                g.DrawString(sString, new Font("Verdana", 12), Brushes.Red, 5, 5);
            }
        }

        // ================= ОБРАБОТКА ПАКЕТА =================
        bool isRunning = false;
        private void P_PacketReceived(PosPacket p)
        {
            PacketType pType = p.PkType;
            if (pType == PacketType.Service)
            {
                ServicePacketType srpType = p.SrvPacketType;
                switch (srpType)
                {
                    case ServicePacketType.VIDEO_EOF:
                        PlayFrame();
                        break;
                    case ServicePacketType.VIDEO_EMPTY:
                    case ServicePacketType.VIDEO_BREAK:
                        break;
                    case ServicePacketType.USER_DAT_PCK: // Курс
                        // Only the low byte is kept and then read as signed, so 0xF6 becomes -10.
                        currentCourse = (sbyte)(p.Data[2] & 0xFF);
                        break;
                    default:
                        break;
                }
            }
            if (pType == PacketType.Video)
            {
                var data = (UInt16[])p.Data;
                RenderLoadProgress(data);
            }
        }

        // ================= ОБРАБОТКА ДАННЫХ =================
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            if (!raw.HasNewData) return;

            // The control gets a reference back to this plugin on every data block, because the
            // control may have been created after the last block.
            if (uc != null && !uc.IsDisposed)
                uc.POS_SVK = this;

            depth_m = raw.Depth_M;

            const int PACKETS_COUNT = 200;
            const int BUF_SIZE = 32;
            // This read throws if DataB holds fewer than 32 elements, before any packet is parsed.
            _ = raw.DataB[31];

            for (int rc = 0; rc < PACKETS_COUNT; rc++)
            {
                ushort[] arr = new ushort[17];
                for (int i = 0; i < arr.Length; i++)
                {
                    // Packet rc starts at index 33 + 17*rc, so the 200 packets span indices 33 to
                    // 3432. Slots past the end of DataB stay 0, and those packets fail the header
                    // test.
                    int rs = i + BUF_SIZE + 17 * rc + 1;
                    if (rs < raw.DataB.Length)
                        arr[i] = raw.DataB[rs];
                }

                // The header is the upper 8 bits of the first word, so 0x9B01 gives 155.
                int header = arr[0] >> 8;
                if (header == 155 || header == 255)
                    P_PacketReceived(new PosPacket(arr));
            }
        }

        /// <summary>
        /// Created on first use in RenderLoadProgress and appended to by every video packet.
        /// </summary>
        private MemoryStream ms;
    }
}
