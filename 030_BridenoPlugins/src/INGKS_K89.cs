/*
 * Loads two 512-entry tables from a constants file when registration starts, copies them into
 * every incoming data block, and writes an extra LIS file for each interval. StartRegistring fills
 * RK1 and RK0, RegDataReceived reads them, and WritingInterval uses the same constants file as its
 * template.
 */
using System.IO;
using Brideno;
using Brideno.Registration;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class INGKS_K89 : BasePlugin
    {
        /// <summary>
        /// Both tables start at zero, and any entry the constants file lacks keeps its previous
        /// value.
        /// </summary>
        double[] RK1 = new double[512];
        double[] RK0 = new double[512];
        string outname = "[0]_[1]_[2]_TD_[3]_[4].LIS";

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            string dirsname = RegPaths.RecordedDataPath + "PNGS\\";
            if (!Directory.Exists(dirsname))
            {
                Directory.CreateDirectory(dirsname);
            }

            string s = dirsname + "_[SG]_" + StringExtentions.GetDateString(true) + "_" + Planshet.Name + "_" + info.Well.Description.NormalizeFileName() + ".LIS";
            KaskadLISWriter writer = new KaskadLISWriter();
            string p = Path.Combine(RegPaths.ConstPath, outname);
            writer.WriteLIS_PNGE(s, p, session, info);
            info.OtherFormatFiles.Add(s);
        }
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            // The block is grown to 11000 words so that both 512-word ranges fit; for i = 511 the
            // writes land at 9511 and 10511.
            ushort[] data = base.MakeNewDataB(raw, 11000);
            for (int i = 0; i < 512; i++)
            {
                // The casts drop any fraction, so 3.7 is stored as 3.
                data[(i) + 9000] = (ushort)RK1[i];
                data[(i) + 10000] = (ushort)RK0[i];
            }
            raw.DataB = data;
        }
        public override void StartRegistring()
        {
            base.StartRegistring();
            string description = Planshet.PriborNumber.Default;
            string fn = Path.Combine(RegPaths.ConstPath, outname);
            if (File.Exists(fn))
            {
                CLS cls = new CLS(fn);

                double dtX;
                CLSDataFrame frame = (CLSDataFrame)cls.GetFrameByNum(description);
                // If the file has no frame for this instrument number, the tables are left as they
                // were.
                if (frame != null)
                    for (int q = 0; q < 512; q++)
                    {
                        // Keys are numbered from one, so q = 0 reads "[Chanell RK1-1]".
                        int number = q + 1;
                        if (frame.TryGetValue(string.Format("[Chanell RK1-{0}]", number), out dtX))
                            RK1[q] = dtX;
                        if (frame.TryGetValue(string.Format("[Chanell RK0-{0}]", number), out dtX))
                            RK0[q] = dtX;

                    }
            }
        }
    }
}
