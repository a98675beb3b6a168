/*
 * Records azimuth and zenith readings against depth while recording is on, then writes them to a
 * fixed-width text DAT file when recording stops. Activate picks the curve names and the output
 * depth step from the plugin argument. StartRecord clears the frame list and turns recording on,
 * and CurvesCalculated adds one frame per computed step. StopRecord builds the output folder from
 * the well name, and WriteDAT resamples the frames at the fixed step from the shallowest depth to
 * the deepest. The sampling uses the nearest stored frame for each depth.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno.Plugins
{
    //заглавная строка
    //глубина, азимут, зенит    
    public class Cobra_DAT_INKL:BasePlugin
    {
        /// <summary>
        /// Curve names looked up in each step's CurvesData; Activate may replace them from the az
        /// and zen arguments.
        /// </summary>
        string AzName = "Азимут";
        string ZenName = "Зенит";
        /// <summary>
        /// Output depth step in the same units as frame Depth; WriteDAT divides both by 100 to
        /// print metres.
        /// </summary>
        int RecordStepCM = 100;
        List<InklFrame> Frames = new List<InklFrame>() ;

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            //az:Азимут,zen:Зенит
            if (ArgParams.ContainsKey("az"))
            {
                string azName = ArgParams["az"].Trim();
                // The az name is only adopted if a curve matches it ignoring case, and then with
                // the curve's own spelling.
                var az = Planshet.Curves.FirstOrDefault(c => c.Name.ToLower() == azName.ToLower());
                if (az != null)
                {
                    AzName = az.Name;
                }
            }
            if (ArgParams.ContainsKey("zen"))
            {               
                // Unlike az, the trimmed zen argument is kept even when no curve matches it.
                ZenName = ArgParams["zen"].Trim();
                var zen = Planshet.Curves.FirstOrDefault(c => c.Name.ToLower() == ZenName.ToLower());
                if (zen != null)
                {
                    ZenName = zen.Name;
                }
            }

            decimal dstep;//stepm:0.25
            if (ArgParams.ContainsKey("stepm") && decimal.TryParse(ArgParams["stepm"].Trim().NormDecimal(), out dstep))
            {
                // Metres are converted to centimetres and truncated, e.g. stepm:0.25 gives 25. A
                // result of 0 or less, e.g. 0.004, leaves the step at 100.
                int step = (int)(dstep * 100);
                if (step > 0)
                {
                    RecordStepCM = step;
                }
            }
           
        }
        bool Recording = false;
        public override void StartRecord()
        {
            Frames.Clear();
            Recording = true;
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            if (!Recording)
            {
                return;
            }
            AddFrame(data);
        }

        private void AddFrame(OneStepRecord data)
        {
            // Steps lacking either curve are dropped, so gaps in the data do not add frames.
            if (!data.CurvesData.ContainsKey(AzName) || !data.CurvesData.ContainsKey(ZenName))
            {
                return;
            }
            InklFrame f = new InklFrame();
            f.Azimuth = data.CurvesData[AzName];
            f.Zenith = data.CurvesData[ZenName];
            f.Depth = data.DestIndex;
            Frames.Add(f);
        }

        public override void StopRecord()
        {
            Recording = false;
            string fn = WellInfo.CurrentWellInfo.Well.NormalizeFileName();
            if (string.IsNullOrWhiteSpace(fn))
            {
                fn = "NoName";
            }
            // Path is RecordedDataPath/Cobra_DAT/<well>/<well> inklo/INKLD.dat, with "NoName" when
            // the well name is blank.
            string dirName = Path.Combine(RegPaths.RecordedDataPath, "Cobra_DAT", fn);
            Directory.CreateDirectory(dirName);
            string inklName = Path.Combine(dirName, fn + " inklo");
            Directory.CreateDirectory(inklName);

            string fileName = Path.Combine(inklName, "INKLD.dat");
            WriteDAT(fileName);
        }

        private void WriteDAT(string fileName)
        {
            if (Frames.Count == 0)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            //заголовок
            sb.AppendLine(WellInfo.CurrentWellInfo.Well);
            var snf = Frames.OrderBy(f => f.Depth).ToList();
            var fr1 = snf.First();
            var fr2 = snf.Last();
            //загруженная первая строка строка
            AddLine(sb, (decimal)(fr1.Depth) / 100, (int)fr1.Azimuth, fr1.Zenith);
            long ItemDepth = fr1.Depth + RecordStepCM;
            while (ItemDepth <= fr2.Depth)
            {
                var item = GetFrame(ItemDepth);
                if (item != null)
                {
                    AddLine(sb, (decimal)(RecordStepCM) / 100, (int)(item.Azimuth), item.Zenith);
                }
                ItemDepth += RecordStepCM;
            }
            // A row of zeros written at the same column widths closes the data.
            sb.AppendLine(string.Format("{0,5}{1,6}{2,6}", 0, 0, 0));
            // Written in code page 866.
            File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding(866));
            SfpConverter.CreateSfp(fileName);
        }

        private InklFrame GetFrame(long depth)
        {
            // Picks the frame nearest the requested depth. Because OrderBy is stable, a tie such
            // as 1050 between 1000 and 1100 goes to the frame added first. The whole list is
            // re-sorted on every call.
            return Frames.OrderBy(f=>Math.Abs(f.Depth-depth)).FirstOrDefault();
        }

        private void AddLine(StringBuilder sb, decimal depth, int az, double zen)
        {     
            // Azimuth arrives already truncated to int. The comma replacement keeps a dot decimal
            // separator whatever the culture.
            string s = string.Format("{0,5:0.0}{1,6}{2,6:0.0}", depth, az, zen).Replace(",",".");
            sb.AppendLine(s);
        }

        public class InklFrame
        {
            public long Depth { get; set; }
            public double Azimuth { get; set; }
            public double Zenith { get; set; }
        }
    }
}
