/*
 * Buffers one byte frame per reading from StartRecord on, and writes them after a subclass header
 * into one binary file. StartRecord creates the lists, and RegDataReceived appends only while
 * Frames exists. StopRecord passes the frames to WriteSpecFile and keeps the returned path in
 * name. WritingInterval copies the interval's depths and times into fields, writes header, frames,
 * times and depths, then sets Frames to null. GetConsts reads up to three constants per planshet
 * line curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Brideno.Registration;
using System.Globalization;
namespace Brideno.Plugins
{
    public abstract  class GitasBase : BasePlugin
    {

        /// <summary>
        /// While a record runs, keeps each reading's frame; with WiriteOnCounter also the seconds
        /// since the record started and the depth in metres, written after the frames.
        /// </summary>
        public override void RegDataReceived(RegData raw)
        {
            if (Frames == null) return;
            var frame = GetFrame(raw);
            // A null frame is skipped before the counters, so TimeCounter and DepthCounter keep
            // one entry per stored frame.
            if (frame == null) return;
            Frames.Add(frame);
            frameIndex++;
            if (WiriteOnCounter)
            {
                // Seconds since StartTime, which StartRecord sets to now; WritingInterval later
                // replaces StartTime with the interval's start.
                TimeCounter.Add((float)(DateTime.Now - StartTime).TotalSeconds);
                DepthCounter.Add((float)raw.Depth_M);
            }
        }

        protected List<float> TimeCounter, DepthCounter;

        /// <summary>
        /// The planshet's line curves as GetConsts reads them: a curve's Condition is its constant
        /// values joined by ';'. This core keeps no coordinate defaults, so Coordinates is empty.
        /// </summary>
        protected class GitasDevice
        {
            public class Item { public string Name; public object Condition; public string Default; }
            public List<Item> Curves = new List<Item>();
            public List<Item> Coordinates = new List<Item>();
        }

        /// <summary>
        /// Rebuilt from the planshet on every read, so GetConsts, which reads it twice, gets a
        /// fresh snapshot each time.
        /// </summary>
        protected GitasDevice device
        {
            get
            {
                var d = new GitasDevice();
                if (Planshet != null)
                    foreach (var c in Planshet.Curves.OfType<LineCurve>())
                        d.Curves.Add(new GitasDevice.Item
                        {
                            Name = c.Name,
                            Condition = c.Constants == null ? null : string.Join(";", c.Constants.Collection.Select(k => k.Value.ToString(CultureInfo.InvariantCulture)))
                        });
                return d;
            }
        }

        private bool IsTraceable = false;
        /// <summary>
        /// Subclasses return a reading's frame bytes, or null to drop that reading; GetHeader
        /// supplies the bytes written before all frames.
        /// </summary>
        protected abstract byte[] GetFrame(RegData rd);
        protected abstract byte[] GetHeader();
        protected float[] GetConsts(string name)
        {
            var result = new Dictionary<string, float[]>();
            foreach (var c in device.Curves)
            {
                var str = (c.Condition as string);
                var a = new float[3];
                if (str != null)
                {
                    // The values were joined with invariant culture, whose decimal point is '.',
                    // so splitting on ',' as well does not break a number; e.g. "1.5;2;x" yields
                    // {1.5, 2, 0}, since a failed TryParse leaves 0.
                    var sa = str.Split(new[] { ',', ';' });
                    ;
                    for (var i = 0; i < 3 && i < sa.Length; i++)
                    {
                        float.TryParse(sa[i], NumberStyles.Float, CultureInfo.InvariantCulture, out a[i]);
                    }
                }
                // Upper-cased keys make lookup ignore case, and a later curve with the same name
                // replaces an earlier one.
                result[c.Name.ToUpper()] = a;
            }

            foreach (var c in device.Coordinates)
            {
                if (!result.ContainsKey(c.Name.ToUpper()))
                {
                    var a = new float[3];
                    if (!string.IsNullOrEmpty(c.Default))
                    {
                        var sa = c.Default.Split(new[] { ',', ';' });
                        ;
                        for (var i = 0; i < 3 && i < sa.Length; i++)
                        {
                            float.TryParse(sa[i], out a[i]);
                        }
                    }
                    result[c.Name.ToUpper()] = a;
                }
            }
            float[] aa;
            var q = result.TryGetValue(name.ToUpper(), out aa);
            
            if (!q)
                aa = new float[] {0,0,0 };
            return aa;
            
        }
        int frameIndex = 0;
        protected List<byte[]> Frames;

        protected virtual bool WiriteOnCounter => true;
        public override void StartRecord()
        {
            frameIndex = 0;
            Frames = new List<byte[]>();
            TimeCounter = new List<float>();
            DepthCounter = new List<float>();
            StartTime = DateTime.Now;
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            if (Frames == null) return;
            var s = MainFileExt;
            if (!s.StartsWith("."))
                s = "." + s;
            // Adds the extension unless fileName already ends with it in any letter case; e.g.
            // "run" becomes "run.IAD".
            if ((!string.IsNullOrEmpty(fileName)) && !fileName.EndsWith(s, StringComparison.CurrentCultureIgnoreCase))
                fileName += s;
            var fi = new FileInfo(fileName);
            // These fields are set before GetHeader runs, so a subclass header can read the
            // interval's depths, step and times.
            StartDepth = info.Diapason.Up;
            EndDepth = info.Diapason.Down;
            Step = info.Step;
            StartTime = info.StartDateTime;
            EndtTime = info.EndDateTime;
            Speed = (float)(tickPerSecound / 5.0);
            // E.g. C:\data\run.IAD, Up 100, Down 200 and a name of tmp1.tmp give C:\data\100 - 200
            // tmp1 run.IAD, to which MainFileExt is appended again when opening.
            var name_others = $"{fi.DirectoryName}\\{info.Diapason.Up} - {info.Diapason.Down} {Path.GetFileNameWithoutExtension(name)} {fi.Name}";
            using (var fs = new BinaryWriter(new FileStream(name_others + MainFileExt, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)))
            {
                fs.Write(GetHeader());
                // BinaryWriter writes frames as raw bytes with no length prefix, then each float
                // as four little-endian bytes: all times first, then all depths.
                foreach (var b in Frames)
                    fs.Write(b);
                if (TimeCounter != null)
                    foreach (float b in TimeCounter)
                        fs.Write(b);
                if (DepthCounter != null)
                    foreach (var b in DepthCounter)
                        fs.Write(b);
            }
            // With Frames cleared, later readings, StopRecord and WritingInterval return at once
            // until StartRecord runs again.
            Frames = null;
            return;
            

        }

        public override void StopRecordPressed()
        {
        }

        protected long StartDepth, EndDepth, Step;
        protected DateTime StartTime, EndtTime;
        protected float Speed;
        private long tickPerSecound;
        private string name;
        protected static Encoding enc = Encoding.GetEncoding(866);
        /// <summary>
        /// Returns exactly size bytes in Windows-1251: longer text is cut, shorter text is
        /// zero-padded, and null counts as empty; e.g. "ABC" with size 5 gives 41 42 43 00 00.
        /// </summary>
        protected byte[] GetStrBytes(string str, int size)
        {
            var result = new byte[size];
            if (str == null) str = "";
            var b = Encoding.GetEncoding("Windows-1251").GetBytes(str);
            Array.Copy(b, result, Math.Min(size, b.Length));
            return result;
        }


        protected virtual string MainFileExt
        {
            get
            {
                return ".IAD";
            }
        }

        /// <summary>
        /// Hook that StopRecord calls with a new temp path; the string it returns is stored in name
        /// and becomes part of the output file name.
        /// </summary>
        protected virtual string WriteSpecFile(string name, List<byte[]> frames)
        {
            return name;
        }

        public override void StopRecord()
        {        
            if (Frames == null) return;
            name = WriteSpecFile(Path.GetTempFileName(), Frames);
        }
    }
}
