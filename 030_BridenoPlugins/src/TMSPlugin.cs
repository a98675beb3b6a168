/*
 * For each record with new data, this plugin rebuilds the raw byte block from DataB words, decodes
 * it with TMSFrames, may append a 1024-byte record to the current .tms file, and widens DataB to
 * 2000 values so the decoded values sit at fixed indexes. Recording runs between StartRecord,
 * which writes the file header and sets the flag, and StopRecord, which clears it.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins
{
    public class TMSPlugin : BasePlugin
    {
        public override void RegDataReceived(RegData raw)
        {
            if (raw.HasNewData)
            {
                var ms = new MemoryStream();
                var bw = new BinaryWriter(ms);
                // Words 32 through 436 (405 words, 810 bytes) each pass through LIS.Swap before
                // being written, which gives TMSFrames the 808 bytes it parses.
                for (int i = 0; i < 512 - 107; i++)
                {
                    var sp = raw.DataB[i + 32];
                    bw.Write(LIS.Swap(sp));
                }
                var frames = new TMSFrames(ms.ToArray());

                if (Recording)
                {
                    var tmsFrame = frames.GetTMSFileFrame(raw.DepthCM, (byte)(raw.Mark.MMPresent ? 1 : 0), (short)raw.Tense);
                    // A record is appended only while the file created by StartRecord still
                    // exists.
                    if (File.Exists(RecordingFileName))
                    {
                        using (var fs = File.OpenWrite(RecordingFileName))
                        {
                            fs.Seek(0, SeekOrigin.End);
                            fs.Write(tmsFrame, 0, tmsFrame.Length);
                        }
                    }
                }

                // The first 512 input values stay at their indexes, and the decoded values go to
                // index 1000 and above; DataB must have at least 512 items.
                var arr = new ushort[2000];
                for (int i = 0; i < 512; i++)
                {
                    arr[i] = raw.DataB[i];
                }
                frames.FillDataB(arr);
                raw.DataB = arr;
            }
        }

        /// <summary>
        /// Static, so every instance of this plugin shares the same file name.
        /// </summary>
        private static string RecordingFileName;

        public override void StartRecord()
        {
            var dir = RegPaths.RecordedDataPath + ((XmlSerrializedObject)PriborConfig).Name;
            Directory.CreateDirectory(dir);
            RecordingFileName = Path.Combine(dir, "[" + StringExtentions.GetDateString(true) + "].tms");
            File.WriteAllBytes(RecordingFileName, TMSFrames.GetHeader());
            Recording = true;
        }

        public override void StopRecord()
        {
            base.StopRecord();
            Recording = false;
        }

        private bool Recording;


        public override List<RegData> ExtractRegData(RegData rd)
        {
            return base.ExtractRegData(rd);
        }
    }
}
