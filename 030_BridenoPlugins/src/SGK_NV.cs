/*
 * Records the calculated A1 arrays to numbered .mss files, one file per recording. StartRecord
 * opens the next free file and writes the header. While Recording is set, each ChannelsCalculated
 * call with new data appends one frame. StopRecord clears the flag and closes the file.
 * RegDataReceived stamps each new raw block with an alternating counter.
 */
using System.IO;
using Brideno;

namespace Brideno.Plugins
{
    public class SGK_NV : BasePlugin
    {
        protected MGK_S_Format format;
        protected FileStream Stream;
        /// <summary>
        /// Cycles 0, 1, 0, 1 across new data blocks; blocks without new data leave it unchanged.
        /// </summary>
        private int counter;
        protected bool Recording;

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            if (!raw.HasNewData)
                return;
            raw.Counter = counter;
            counter++;
            if (counter > 1)
                counter = 0;
            return;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
                return;
            else
            {
                if (!Recording)
                    return;
                if (data.FloatArray.ContainsKey("A1"))
                {
                    if (Stream != null)
                    {
                        if (Stream.CanWrite)
                        {
                            // The last three frame fields are written as zero here.
                            byte[] buf = format.GetFrame(raw.DepthCM, data.FloatArray["A1"], raw.Mark.MMPresent, 0, 0, 0);
                            Stream.Write(buf, 0, buf.Length);
                        }
                    }
                }
                return;
            }
        }

        public override void StartRecord()
        {
            string path = null;
            int i = 1;
            // Closing a file that is still open lets a repeated StartRecord begin a fresh file.
            if (Stream != null)
            {
                Stream.Close();
            }
            path = Path.Combine(RegPaths.RecordedDataPath, Planshet.Name);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            // Takes the lowest unused number from 1 upward: with 1.mss and 2.mss present, it picks
            // 3.mss.
            while (true)
            {
                if (File.Exists(Path.Combine(path, i.ToString() + ".mss")))
                {
                    i++;
                    continue;

                }
                else
                {
                    break;
                }
            }
            string fname = Path.Combine(path, i.ToString() + ".mss");
            Stream = new FileStream(fname, FileMode.Create);

            byte[] header = format.GetHeader();
            Stream.Write(header, 0, header.Length);
            // Set only after the header is written, so frames follow it.
            Recording = true;
        }

        public override void StopRecord()
        {
            // Cleared before closing so frame writing stops first. Stream stays assigned but
            // closed, and ChannelsCalculated's CanWrite check then skips it.
            Recording = false;
            if (Stream != null)
            {
                Stream.Close();
            }
        }

        public SGK_NV()
        {
            format = new MGK_S_Format();
        }
    }
}
