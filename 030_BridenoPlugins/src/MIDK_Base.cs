/*
 * Base for plugins that save incoming RegData packets to a numbered file and rearrange interleaved
 * channel samples into fixed blocks. StartRecord picks the first unused file name, opens the
 * stream and writes the header. While recording, RegDataReceived appends the subclass's frame
 * bytes for each packet, and on every call it replaces DataB with the regrouped buffer. StopRecord
 * closes the stream. WritingInterval writes a text file beside the current data file and adds both
 * files to the interval's list.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using IGN43Lib;
using IK5Wrapper;
using LorneLioDlt;
using ValsaRel;
using BeldeDor;
using Microsoft.Win32;
using System;
using System.CodeDom;
using System.IO;
using System.Text;
using Brideno.Registration;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno;
using AForge.Video.FFMPEG;
namespace Brideno.Plugins
{
    public abstract class MIDK_Base : BasePlugin
    {
        /// <summary>
        /// Set by StartRecord and not cleared by StopRecord, so WritingInterval can still describe
        /// the last file after recording stops.
        /// </summary>
        protected string CurrentFile;
        protected FileStream CurrentStream;
        private bool recording;
        /// <summary>
        /// Bytes appended to the open file for each received packet; this runs before DataB is
        /// regrouped, so the subclass sees the raw layout.
        /// </summary>
        public abstract byte[] GetFrame(RegData rd);
        /// <summary>
        /// With ChannelCount and ChannelsStart this gives the default layout: 5 channels of 54
        /// samples, interleaved from index 3.
        /// </summary>
        public virtual int ChannelSize { [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 54;
            }
        }
        public virtual int ChannelCount { [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 5;
            }
        }
        public virtual int ChannelsStart { [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 3;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual byte[] GetHeader()
        {
            return new byte[0];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string GetFileName(string p, int num)
        {
            return p + ResourceString(124200) + num.ToString(ResourceString(402)) + ResourceString(37714);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string GetFileName()
        {
            int fileIndex = 0;
            string text = RegPaths.RecordedDataPath + ResourceString(124216);
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }
            // Probes indexes upward from 0; if files 0 and 1 exist, index 2 is returned.
            while (File.Exists(GetFileName(text, fileIndex)))
            {
                fileIndex++;
            }
            return GetFileName(text, fileIndex);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            recording = true;
            CurrentFile = GetFileName();
            // FileMode.Create truncates any file that appeared at that path after the probe.
            CurrentStream = new FileStream(CurrentFile, FileMode.Create);
            byte[] header = GetHeader();
            CurrentStream.Write(header, 0, header.Length);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            recording = false;
            if (CurrentStream != null)
            {
                CurrentStream.Close();
            }
            CurrentStream = null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            if (CurrentFile == null)
            {
                return;
            }
            // The companion file goes in the same directory and takes the data file's base name.
            string text = Path.GetDirectoryName(CurrentFile).Trim(new char[] { '\\' }) + ResourceString(6144) + Path.GetFileNameWithoutExtension(CurrentFile) + ResourceString(124230);
            // Passing false overwrites any earlier companion file instead of appending to it.
            using (StreamWriter streamWriter = new StreamWriter(text, false, Encoding.GetEncoding(866)))
            {
                streamWriter.WriteLine(ResourceString(124242) + CurrentFile);
                streamWriter.WriteLine(ResourceString(124292));
                streamWriter.WriteLine(ResourceString(124372) + info.Diapason.DownM.ToString(ResourceString(8262)) + ResourceString(124426));
                streamWriter.WriteLine(ResourceString(124434) + info.Diapason.UpM.ToString(ResourceString(8262)) + ResourceString(124426));
                streamWriter.WriteLine(ResourceString(124488) + Planshet.PriborNumber.Default);
                streamWriter.WriteLine(ResourceString(124538));
            }
            info.OtherFormatFiles.Add(CurrentFile);
            info.OtherFormatFiles.Add(text);
        }
        protected virtual bool Limit16BitNegative { [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            if (recording && CurrentStream != null && CurrentStream.CanWrite)
            {
                byte[] array = GetFrame(raw);
                CurrentStream.Write(array, 0, array.Length);
            }
            // For 5 channels this is 1500 entries; raw values beyond that length are dropped by
            // the guarded copy below.
            ushort[] regroupedDataB = new ushort[1000 + ChannelCount * 100];
            for (int i = 0; i < raw.DataB.Length; i++)
            {
                if (i < regroupedDataB.Length)
                {
                    regroupedDataB[i] = raw.DataB[i];
                }
            }
            for (int j = 0; j < ChannelCount; j++)
            {
                for (int k = 0; k < ChannelSize; k++)
                {
                    // Sample k of channel j sits at ChannelsStart + k*ChannelCount + j; j=2, k=1
                    // gives 3+5+2=10, and the defaults reach index 272, so DataB must be at least
                    // that long.
                    ushort sample = raw.DataB[ChannelsStart + k * ChannelCount + j];
                    // A shift by 13 is nonzero when any of the top three bits is set, so values of
                    // 8192 or more become 0.
                    if (Limit16BitNegative && sample >> 13 > 0)
                    {
                        sample = 0;
                    }
                    // Channel j fills from 1000+100j-1, so channel 0 starts at 999 and overwrites
                    // the last copied raw value.
                    regroupedDataB[1000 + 100 * j + k - 1] = sample;
                }
            }
            // Later consumers of this RegData see the regrouped buffer, not the original one.
            raw.DataB = regroupedDataB;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ResourceString(int id) { return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id); }
    }
}
