/*
 * Turns registrator packets into fixed-layout binary records for a recording session and builds a
 * matching file header. StartRegistring parses the plugin argument and loads the settings that
 * GetControl hands to the display control and that GetDataFrame reads for the accumulation time.
 * RegDataReceived runs per packet: it tracks the latest depth and mark, feeds the control, and
 * while recording appends one frame per counter cycle to lstData. StartRecord must run first to
 * clear the list, capture the start depth for GetHeader and arm the first frame.
 */
using Brideno;
using Brideno.WinForms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno.Plugins
{
    public class NGK_SGK : BasePlugin
    {
        /// <summary>
        /// Code page 866 maps each character to one byte, so a string padded to len characters
        /// writes exactly len bytes and header fields keep fixed offsets.
        /// </summary>
        private static Encoding enc = Encoding.GetEncoding(866);

        private long nRGlength;
        private long nEndDepth;
        private long nSerNum = 10;
        /// <summary>
        /// Дата и время записи
        /// </summary>
        private DateTime dSessionDateTime = DateTime.Now, dNkplDateTime = DateTime.Now;
        private float fNkplTime;
        /// <summary>
        /// Текущие параметры
        /// </summary>
        private NGK_SGK_Config wip = new NGK_SGK_Config();
        private bool fIsNGKRegistering = true;
        private NgkSgkControl wCtl;
        /// <summary>
        /// Список записанных данных
        /// </summary>
        private List<byte[]> lstData = new List<byte[]>();

        /// <summary>
        /// Глубина последних принятых данных
        /// </summary>
        private long nCountMarker = 0;

        private bool fResend = true;

        /// <summary>
        /// Starts at the largest int so the counter comparison in RegDataReceived sees no drop
        /// before the first packet; the first frame comes from fResend instead.
        /// </summary>
        private int iStartCounter = Int32.MaxValue;
        /// <summary>
        /// Set by any packet carrying a mark and cleared when the next frame is built, so a mark
        /// seen between stored frames still reaches one frame.
        /// </summary>
        private bool fMarkFound;

        private bool isRecording = false;

        private string ConfigPath
        {
            get { return Brideno.RegPaths.UserDeviceSettingsPath + "\\NGK_SGK.xml"; }
        }

        /// <summary>
        /// Pads with spaces or truncates to exactly len characters, e.g. "ABC" with len 5 gives
        /// "ABC  " and "ABCDEFG" gives "ABCDE".
        /// </summary>
        private static string FitString(string s, int len)
        {
            if (s.Length == len)
            {
                return s;
            }
            if (s.Length > len)
            {
                return s.Substring(0, len);
            }
            while (s.Length < len)
            {
                s = s + " ";
            }
            return s;
        }

        private static void WriteStringToStream(Stream stream, string s, int len)
        {
            byte[] bytes = enc.GetBytes(FitString(s, len));
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Fields are written back to back with no separators; the BinaryWriter shares fileStream,
        /// so its short and float land between text fields in call order, and moving any call
        /// shifts every later offset.
        /// </summary>
        public byte[] GetHeader()
        {
            // заголовок файла
            MemoryStream fileStream;
            fileStream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(fileStream);
            // The contractor is the well's service company, its LAS ~Well SRVC line.
            WriteStringToStream(fileStream, WellInfo.CurrentWellInfo.GetParam("SRVC") ?? "", 8);
            WriteStringToStream(fileStream, "", 10);
            WriteStringToStream(fileStream, "", 10);
            WriteStringToStream(fileStream, "", 14);
            WriteStringToStream(fileStream, "", 30);

            WriteStringToStream(fileStream, WellInfo.CurrentWellInfo.Fld, 30);
            WriteStringToStream(fileStream, WellInfo.CurrentWellInfo.Mest, 10);

            WriteStringToStream(fileStream, dSessionDateTime.ToShortDateString(), 12);
            WriteStringToStream(fileStream, dSessionDateTime.ToShortTimeString(), 12);

            WriteStringToStream(fileStream, "0", 12);
            WriteStringToStream(fileStream, "0", 10);
            WriteStringToStream(fileStream, "1", 10);
            // Holds the depth captured by StartRecord, the last depth received before recording
            // began.
            WriteStringToStream(fileStream, nRGlength.ToString(), 10);
            WriteStringToStream(fileStream, nEndDepth.ToString(), 10);
            WriteStringToStream(fileStream, "0", 12);
            WriteStringToStream(fileStream, nSerNum.ToString(), 8);
            WriteStringToStream(fileStream, "0", 10);

            WriteStringToStream(fileStream, "40", 10);
            WriteStringToStream(fileStream, dNkplDateTime.ToShortTimeString(), 10);

            w.Write((short)3); //цена подсечки

            WriteStringToStream(fileStream, fNkplTime.ToString(), 10);
            w.Write((float)0); //скорость
            WriteStringToStream(fileStream, "1", 10); //время записи
            WriteStringToStream(fileStream, "1", 10); //длина кабеля
            WriteStringToStream(fileStream, WellInfo.CurrentWellInfo.Operator, 16);
            return fileStream.ToArray();
        }

        public byte[] GetDataFrame(RegData rd)
        {
            // Uses the configured accumulation time unless a registrator is connected, in which
            // case its live value wins.
            int iLen = (int)wip.NakoplTime;
            if (Registrator.CurrentConnected)
            {
                iLen = Registrator.Current.CurrentSpecAcumTime;
            }
            ushort[] adData = rd.DataB;
            byte[] result;
            using (var trgDista = new MemoryStream())
            using (BinaryWriter dFrame = new BinaryWriter(trgDista))
            {
                dFrame.Write(rd.DepthCM);
                dFrame.Write((ushort)(this.fMarkFound ? 1 : 0));
                dFrame.Write((float)rd.Speed);
                this.fMarkFound = false;
                dFrame.Write((float)iLen);
                dFrame.Write((ushort)0);
                dFrame.Write((ushort)0);
                dFrame.Write(adData[16]);
                // 293 is 165 + 128, so this check guarantees indices 165 through 292 exist;
                // shorter packets get 128 zero words here, keeping the frame length fixed.
                if (adData.Length >= 293)
                {
                    for (int i = 0; i < 128; i++)
                    {
                        dFrame.Write(adData[i + 165]);
                    }
                }
                else
                {
                    for (int i = 0; i < 128; i++)
                    {
                        dFrame.Write((ushort)0);
                    }
                }
                dFrame.Write((float)iLen);
                dFrame.Write((ushort)0);
                dFrame.Write(adData[0]);
                // These reads are unguarded: indices 0–3, 16 and 33–160 mean DataB must hold at
                // least 161 values.
                for (int i = 0; i < 128; i++)
                {
                    dFrame.Write(adData[i + 33]);
                }
                dFrame.Write(adData[1]);
                dFrame.Write(adData[2]);
                dFrame.Write(adData[3]);
                result = trgDista.ToArray();
            }
            return result;
        }

        public override void StartRegistring()
        {
            // Any "RUN" token among the semicolon-separated arguments turns off NGK registering,
            // which makes GetControl return no control.
            string[] atArgs = ((String)this.Argument).Split(';');
            for (int i = 0; i < atArgs.Length; i++)
            {
                if (atArgs[i] == "RUN")
                {
                    this.fIsNGKRegistering = false;
                    break;
                }
            }
            base.StartRegistring();
            if (System.IO.File.Exists(ConfigPath))
            {
                wip = PluginConfig.FromFile(ConfigPath, typeof(NGK_SGK_Config)) as NGK_SGK_Config;
            }
            else
            {
                this.wip = new NGK_SGK_Config();
            }
            wip.FileName = ConfigPath;
            wip.SetNakoplTime();
            wip.SetNgkEnergy();
            wip.SetSgkEnergy();
        }

        public override object GetControl(Object param)
        {
            if (!this.fIsNGKRegistering)
            {
                return null;
            }
            // Each call builds a fresh control on the current settings and, when a registrator
            // exists, subscribes it to counter changes.
            this.wCtl = new NgkSgkControl(wip);
            if (Registrator.Current != null)
            {
                Registrator.Current.CounterChanged += this.wCtl.OnCounter;
            }
            return this.wCtl;
        }

        public override void RegDataReceived(Brideno.RegData raw)
        {
            if (raw.Mark.MMPresent)
            {
                fMarkFound = true;
            }
            nCountMarker = raw.DepthCM;
            if (this.isRecording)
            {
                // A counter lower than the previous one marks a new cycle, e.g. counters 5, 6, 7
                // then 0: only the 0 packet re-arms fResend, so one frame is stored per cycle
                // rather than per packet.
                if (raw.Counter < this.iStartCounter)
                {
                    this.fResend = true;
                }
                this.iStartCounter = raw.Counter;
                if (this.fResend)
                {
                    byte[] trgBytes;
                    trgBytes = this.GetDataFrame(raw);
                    this.lstData.Add(trgBytes);
                    this.fResend = false;
                }
            }
            if (this.wCtl != null)
            {
                this.wCtl.SetData(raw);
            }
        }

        public override void StartRecord()
        {
            // The list is cleared and the start depth fixed before isRecording lets
            // RegDataReceived append, and fResend makes the next packet produce the first frame.
            dSessionDateTime = DateTime.Now;
            this.nRGlength = this.nCountMarker;
            this.lstData.Clear();
            base.StartRecord();
            this.isRecording = true;
            this.fResend = true;
        }

    }
}
