/*
 * Records spectrum sample packs from incoming registrator data while a recording runs, and writes
 * them with a fixed-width header to a ".spce" file when recording stops. StartRecord clears the
 * buffer and turns collection on. RegDataReceived then appends one binary pack each time the
 * packet counter drops, and StopRecord writes the header from GetHeader followed by every buffered
 * pack. WritingInterval afterwards attaches that file to the interval info if it exists. The
 * latest depth seen is shared state: its values at start and stop become the header's depth
 * fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Brideno.Plugins
{
    public class OktSpecWriter : BasePlugin
    {
        private List<byte[]> packs = new List<byte[]>();
        /// <summary>
        /// Set only between StartRecord and StopRecord; RegDataReceived buffers packs only while it
        /// is true.
        /// </summary>
        private bool needSave;

        private string outPath;
        private int startDrumsCounter;
        private string operatorName = "";
        private int samplesPackLength = 135;
        private int samplesOffset = 32;
        private int depthStartTime;
        private int depthStopTime;
        /// <summary>
        /// Depth of the most recent packet, copied into the start and stop depths.
        /// </summary>
        private int DepthShift;

        private static Encoding enc = Encoding.GetEncoding(866);

        public override object GetSidePanelControl()
        {
            return base.GetSidePanelControl();
        }
        public override object GetControl(object param)
        {
            if (Registrator.CurrentConnected) return (Registrator.Current.RegistratorUIHelper.GetDeviceControlControl() as System.Windows.Forms.Control);
            else return (System.Windows.Forms.Control)base.GetControl(param);
        }
        public override void StartRecord()
        {
            needSave = true;
            if (packs != null) packs.Clear();
            depthStartTime = DepthShift;
        }
        public override void StopRecord()
        {
            depthStopTime = DepthShift;
            needSave = false;
            string dir = Path.Combine(RegPaths.RecordedDataPath, Planshet.Name);
            Directory.CreateDirectory(dir);
            // The file is created inside a folder named after the planshet, which the previous
            // line ensures exists.
            outPath = Path.Combine(dir, StringExtentions.GetDateString(true) + " - " + Planshet.Name + ".spce");
            using (FileStream fs = File.Create(outPath))
            {
                byte[] hdr = GetHeader();
                fs.Write(hdr, 0, hdr.Length);
                foreach (byte[] b in packs) fs.Write(b, 0, b.Length);
            }
            packs.Clear();
        }
        public override void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            // outPath stays null until a recording has been stopped, so no file is attached before
            // that.
            if (outPath != null)
                if (File.Exists(outPath))
                    info.OtherFormatFiles.Add(outPath);
        }
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("OPERATOR")) operatorName = ArgParams["OPERATOR"].ToString().ToUpper();
            // int.TryParse sets the out value to 0 on failure, so an unparsable value replaces the
            // default of 135 rather than keeping it.
            if (ArgParams.ContainsKey("ZIP.LEN")) int.TryParse(ArgParams["ZIP.LEN"], out samplesPackLength);
            if (ArgParams.ContainsKey("DRUMS DEEP")) int.TryParse(ArgParams["DRUMS DEEP"], out samplesOffset);
        }
        public override void RegDataReceived(RegData raw)
        {
            DepthShift = raw.DepthCM;
            // A pack is stored only when the counter is lower than the previous packet's, e.g.
            // previous 250 and current 3.
            if (raw.Counter < startDrumsCounter && needSave)
            {
                int acumTime = Registrator.Current.CurrentSpecAcumTime;
                MemoryStream mosmp = new MemoryStream();
                BinaryWriter wrsmp = new BinaryWriter(mosmp);

                wrsmp.Write(raw.DepthCM);
                wrsmp.Write((ushort)(raw.Mark.MMPresent ? 1 : 0));
                wrsmp.Write((float)Math.Abs(raw.Speed));
                wrsmp.Write((float)acumTime);
                // Byte count of the samples that follow, e.g. 135 samples give 270.
                wrsmp.Write((ushort)(samplesPackLength * 2));
                for (int smpi = 0; smpi < samplesPackLength; smpi++)
                {
                    // DataB must hold at least samplesOffset + samplesPackLength entries, 167 with
                    // the defaults.
                    wrsmp.Write((ushort)raw.DataB[smpi + samplesOffset]);
                }

                packs.Add(mosmp.ToArray());
            }

            startDrumsCounter = raw.Counter;
        }

        public byte[] GetHeader()
        {
            WellInfo wll = WellInfo.CurrentWellInfo;
            MemoryStream mos = new MemoryStream();
            BinaryWriter wr = new BinaryWriter(mos);
            wr.Write(extendstr(operatorName, 10));
            wr.Write(extendstr("", 30));
            wr.Write(extendstr(wll.Fld, 30));
            wr.Write(extendstr(wll.Well, 10));
            wr.Write(extendstr(DateTime.Now.ToString("dd.MM.yy HH:mm:ss.f"), 12));
            wr.Write(extendstr(DateTime.Now.ToString("dd.MM.yy HH:mm:ss.f"), 12));
            wr.Write(extendstr(wll.Operator, 16));
            // Depth is divided by 100 and the decimal point becomes a comma, e.g. 12345 gives
            // "123,45", padded to "123,45&&&&".
            decimal a = (decimal)depthStartTime / 100;
            wr.Write(extendstr(a.ToString().Replace('.', ','), 10));
            a = (decimal)depthStopTime / 100;
            wr.Write(extendstr(a.ToString().Replace('.', ','), 10));

            return mos.ToArray();
        }

        private byte[] extendstr(string a, int len)
        {
            // Text is cut to len - 1 characters and then padded with '&' to exactly len, e.g.
            // "ABC" with len 10 gives "ABC&&&&&&&", so every field ends with at least one '&'.
            if (a.Length > len - 1) a = a.Substring(0, len - 1);
            a += "&&&&&&&&&&&&&&&&" + "&&&&&&&&&&&&&&&&" + "&&&&&&&&&&&&&&&&" + "&&&&&&&&&&&&&&&&" + "&&&&&&&&&&&&&&&&";
            while (a.Length < len) a += "&";
            a = a.Substring(0, len);
            return enc.GetBytes(a);
        }
    }
}
