/*
 * Turns each received packet into an AKC4MA_4SD_Frame, which is appended to SD_Frames. It also
 * builds a fixed text header from the current well information, the start depth and the instrument
 * number. Most header keys are constant text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class AKC4MA_AKC_4SD_Writer : AKC_4SD_Writer
    {
        protected override void AddFrame(RegData raw)
        {
 
            ushort[] a = (ushort[])raw.DataB;
            AKC4MA_4SD_Frame f = new AKC4MA_4SD_Frame();
            f.FileChar = a[504];
            // This is the count before the frame is added, so the first frame gets 0 and the
            // second gets 1.
            f.Blk_count = SD_Frames.Count;
            // The sign is dropped, so a speed of -12 is stored as 12.
            f.Speed = (ushort)Math.Abs(raw.Speed);

            f.CRC = a[543];

            List<byte> diameters = new List<byte>();
            // Reads words 522 to 542, which sit just before the CRC word, and keeps only each low
            // byte, so 0x1234 becomes 0x34.
            for (int i = 0; i < 21; i++)
                diameters.Add((byte)(a[543-21+i]&0xFF));

            f.CmdData = diameters.ToArray();

            SD_Frames.Add(f);
        }

        protected override string GetHeader()
        {
            StringBuilder sb = new StringBuilder();
            WellInfo w = WellInfo.CurrentWellInfo;


            sb.AppendLine(@"[WELLHIST]");
            sb.AppendLine(@"VERSION=2.0");
            sb.AppendLine("UNITSYSTEM=1");
            sb.AppendLine("");
            sb.AppendLine("FIELD=" + w.Fld);
            sb.AppendLine(@"WELL=" + w.Well);
            // The short date format follows the current culture.
            sb.AppendLine(@"DATE=" + DateTime.Now.ToShortDateString());
            sb.AppendLine(@"LOGGER=" + w.Operator);
            // ToString follows the current culture, so the replace turns "12,5" into "12.5" and
            // the header always uses a dot.
            sb.AppendLine(@"STARTDEPTH=" + StartDepthM.ToString().Replace(',','.') + @" m");
            sb.AppendLine(@"MAXSPEED=1.2 m/s");
            sb.AppendLine(@"BITMAX=18000");
            // The "00" format pads to two digits, so 7 is written as "07".
            sb.AppendLine(@"TOOL=" + string.Format("{0:00}", (this.Planshet as Registration.Planshet).PriborNumber.Default));
            sb.AppendLine(@"FILENAME=cal1");
            sb.AppendLine(@"CHANNELS=9  TEMP TORQUE GAMMA ISLO ISHI DLAT FILESIZE");
            sb.AppendLine(@"CHANLIST=1  turns   vel   dep   accx   accy   accz   rxda   rxdb   SELECT");
            sb.AppendLine(@"[2D_Array]");
            sb.AppendLine(@"ROWS=1");
            sb.AppendLine(@"COLUMNS=147006");
            sb.AppendLine(@"");
            sb.AppendLine(@"[4DAY_CAL]");
            sb.AppendLine(@"ROWS=0");
            sb.AppendLine(@"COLUMNS=0");
            sb.AppendLine(@"");
            sb.AppendLine(@"[4DAY_DATA]");
            sb.AppendLine(@"ROWS=0");
            sb.AppendLine(@"COLUMNS=0");
            sb.AppendLine(@"");
            sb.AppendLine(@"[CALINFO]");
            sb.AppendLine(@"CAL_CH=0");
            sb.AppendLine(@"CAL_PT_NO=0");

            return sb.ToString();

        }

    }
}
