/*
 * Collects frames between StartRecord and StopRecord and saves them to a file under a folder named
 * after the planshet. RegDataReceived always stores the latest depth, but it calls the subclass's
 * AddFrame only when new data arrives while recording. StartRecord clears the frame list and
 * captures that depth as StartDepthM. StopRecord stops collection, saves the file and then clears
 * the list.
 */
using System.Collections.Generic; 
using System.IO;
using System.Text;
namespace Brideno.Plugins
{
    public abstract class AKC_4SD_Writer : BasePlugin
    {
        decimal _Depth_M;
        bool _ReadyRead;

        protected decimal StartDepthM;

        protected List<AKC_4SD_Frame> SD_Frames = new List<AKC_4SD_Frame>();
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw); 
            // The depth is stored before the checks, so StartRecord gets the latest value even
            // when no new data has come.
            this._Depth_M = (decimal)raw.Depth_M;

            if (!raw.HasNewData)
                return;

            if (!_ReadyRead)
                return;

            this.AddFrame(raw); 
        }

        public override void StartRecord()
        {
            SD_Frames.Clear();
            _ReadyRead = true;
            this.StartDepthM = _Depth_M;
        }

        public override void StopRecord()
        {
            _ReadyRead = false;
            SaveFile();
            SD_Frames.Clear();
        }

        void SaveFile()
        {
            string path = Path.Combine(RegPaths.RecordedDataPath, this.Planshet.Name);
            Directory.CreateDirectory(path);
            string FileName = Path.Combine(path, 8082 + StringExtentions.GetDateString(true) + 20868 + this.Planshet.Name + 154590);

            // The subclass header goes first, encoded with a fixed code page, followed by each
            // frame's bytes in the order AddFrame added them.
            var hdr = Encoding.GetEncoding(1251).GetBytes(this.GetHeader());
            using (FileStream sd_File = File.Create(FileName))
            {
                sd_File.Write(hdr, 0, hdr.Length);
                
                foreach (var frame in this.SD_Frames)
                {
                    var bb = (frame as AKC_4SD_Frame).ToArray(); 
                    sd_File.Write(bb, 0, bb.Length);
                }
            }
        }

        protected abstract void AddFrame(RegData raw);
        protected abstract string GetHeader();
    }
}
