/*
 * Extends the base recorder so that each recorded frame yields two binary records. GetFrame
 * returns the full primary frame and also appends a short secondary frame to MT_Frames. The
 * secondary frames stay in memory until StopRecordPressed, which writes them after a header from
 * Get_MT_Header into a separate file and then empties the list. WritingInterval later attaches
 * that file to the interval info, but only if it exists on disk.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Brideno;


namespace Brideno.Plugins
{
    public class GitasKsprk_sh_48_MT: GitasKsprk_sh_90
    {
        /// <summary>
        /// Secondary frames in arrival order, one per GetFrame call; filled only there and cleared
        /// at the end of StopRecordPressed.
        /// </summary>
        protected List<byte[]> MT_Frames = new List<byte[]>();
        public override object GetControl(object param)
        {
            // Each call builds a new control, replaces the stored GitasControl and returns it.
            GitasControl = new GitasKsprk_sh_90_Control(this, true);
            return this.GitasControl;
        }
        public override string ConfigFile => RegPaths.UserDeviceSettingsPath + Resources.GetString(54292);
        /// <summary>
        /// Path of the last secondary file. It is empty until the first stop, so File.Exists fails
        /// and WritingInterval adds nothing before then.
        /// </summary>
        private string _file_mt = "";
        protected virtual string SecondaryFileExt => Resources.GetString(37714);
        /// <summary>
        /// Time of the previous GetFrame call. It is set at construction, so the first frame's
        /// period counts from when this object was created.
        /// </summary>
        private DateTime _start_time_secondary = DateTime.Now;
        public override void StopRecordPressed()
        {
            base.StopRecordPressed();
            string dt = RegPaths.RecordedDataPath + Planshet.Name + Resources.GetString(6144);
            // The path is built even when no frames were collected, so _file_mt can name a file
            // that was never written; WritingInterval's existence check covers that case.
            _file_mt = dt + Resources.GetString(8082) + StringExtentions.GetDateString(true) + Resources.GetString(20868) + Planshet.Name + Resources.GetString(54342) + GetSecondModuleName + this.SecondaryFileExt;
            if (MT_Frames.Count > 0)
            {
                // FileMode.Create overwrites a file of the same name. The header goes first, then
                // the frames in the order GetFrame produced them.
                using (var bw = new FileStream(_file_mt, FileMode.Create))
                {
                    var head = Get_MT_Header();
                    bw.Write(head, 0, head.Length);
                    foreach (var d in MT_Frames) bw.Write(d, 0, d.Length);
                }
            }
            // Clearing here, whether frames were written or not, keeps one recording's frames out
            // of the next.
            MT_Frames.Clear();
        }
        //протокол 90-го фиксирует только начало интервала. Соответственно, второй модуль должен тоже писать данные в это время
        public override void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            // Both checks guard the case where no secondary file was written, for example a stop
            // with an empty MT_Frames.
            if(_file_mt != null && File.Exists(_file_mt)) info.OtherFormatFiles.Add(_file_mt);
        }

        protected virtual string GetSecondModuleName => Resources.GetString(54350);

        /// <summary>
        /// Builds the secondary record from the same RegData with the same depth and mark fields as
        /// GetFrame. The period slot is fixed at 0, and speed keeps its sign.
        /// </summary>
        protected virtual byte[] Get_MT_Frame(RegData rd)
        {
            var arr = rd.DataB;
            MemoryStream stream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(stream);


            binaryWriter.Write(rd.DepthCM);
            binaryWriter.Write((ushort)(rd.Mark.MMPresent ? 1 : 0));
            binaryWriter.Write((int)0);

            binaryWriter.Write((float)rd.Tense);
            binaryWriter.Write((float)rd.Speed); //может быть отрицательным. И этого не должно быть

            //priboi
            binaryWriter.Write(arr[17]); //transmitter
            // Indices 17 and 1838 to 1841 are not copied by GetFrame. The block at 1838 starts
            // right after GetFrame's last block (1581 + 257 = 1838).
            binaryWriter.Write(arr[1838]); //wing const
            binaryWriter.Write(arr[1839]); //tension
            binaryWriter.Write(arr[1840]); //temperature
            binaryWriter.Write(arr[1841]); //delta = 0
           


            byte[] HeaderArray = stream.ToArray();
            
            return HeaderArray;
        }



        /// <summary>
        /// Header for the secondary file. It is built when recording stops, so its date and time
        /// are those of the stop. It follows GetHeader's layout except for the second text field
        /// and one more float pair at the end; it requests 28 pad bytes instead of 36, which
        /// offsets the extra 8 bytes of floats.
        /// </summary>
        protected virtual byte[] Get_MT_Header()
        {

            Brideno.WellInfo wi = Brideno.WellInfo.CurrentWellInfo;
            MemoryStream stream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(stream);
            DateTime now = DateTime.Now;
            
            
            
           
            binaryWriter.Write(GetStrBytes(Resources.GetString(37726), 8));
            binaryWriter.Write(GetStrBytes(Resources.GetString(54368), 10));
            binaryWriter.Write(GetStrBytes("", 30));
            binaryWriter.Write(GetStrBytes(wi.Fld, 30));
            binaryWriter.Write(GetStrBytes(wi.Well, 10));
            binaryWriter.Write(GetStrBytes(now.ToShortDateString(), 12));
            binaryWriter.Write(GetStrBytes(now.ToShortTimeString(), 12));
            binaryWriter.Write(GetStrBytes("", 16));
            binaryWriter.Write(GetStrBytes(StartDepth.ToString(), 10));
            binaryWriter.Write(GetStrBytes(EndDepth.ToString(), 10));

            // Three pairs of 1 and 0 as 4-byte floats; GetHeader writes only two such pairs.
            binaryWriter.Write((float)1);
            binaryWriter.Write((float)0);

            binaryWriter.Write((float)1);
            binaryWriter.Write((float)0);

            binaryWriter.Write((float)1);
            binaryWriter.Write((float)0);
            binaryWriter.Write(GetStrBytes("", 28));

            return stream.ToArray();

        }
        protected override byte[] GetHeader()
        {
            Brideno.WellInfo wi = Brideno.WellInfo.CurrentWellInfo;
            MemoryStream stream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(stream);
            var now = DateTime.Now;
            
            binaryWriter.Write(GetStrBytes(Resources.GetString(37726), 8));
            binaryWriter.Write(GetStrBytes(Resources.GetString(54390), 10));
            binaryWriter.Write(GetStrBytes("", 30));
            binaryWriter.Write(GetStrBytes(wi.Fld, 30));
            binaryWriter.Write(GetStrBytes(wi.Well, 10));
            binaryWriter.Write(GetStrBytes(now.ToShortDateString(), 12));
            binaryWriter.Write(GetStrBytes(now.ToShortTimeString(), 12));
            binaryWriter.Write(GetStrBytes("", 16));
            binaryWriter.Write(GetStrBytes(StartDepth.ToString(), 10));
            binaryWriter.Write(GetStrBytes(EndDepth.ToString(), 10));

            binaryWriter.Write((float)1);//TransmitterPeriod
            binaryWriter.Write((float)0);//TransmitterOriginalPeriod

            binaryWriter.Write((float)1);//WingConst
            binaryWriter.Write((float)0);//WingDelta



            binaryWriter.Write(GetStrBytes("", 36));

            return stream.ToArray();

        }
        
        protected override byte[] GetFrame(RegData rd)
        {
            // Elapsed milliseconds since the previous call. The timestamp is reset right after, so
            // each frame carries the gap to the one before it. The int cast below truncates, so
            // 123.9 ms is written as 123.
            float MsPeriod = (float)(DateTime.Now - _start_time_secondary).TotalMilliseconds;
            _start_time_secondary = DateTime.Now;

            MemoryStream stream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(stream);

            var arr = rd.DataB;

            binaryWriter.Write(rd.DepthCM);
            // Mark flag as a 2-byte value: 1 when MMPresent is set, otherwise 0.
            binaryWriter.Write((ushort)(rd.Mark.MMPresent ? 1 : 0));
            binaryWriter.Write((int)MsPeriod);

            binaryWriter.Write((float)rd.Tense);
            // Absolute value, so a speed of -1.5 is stored as 1.5; the secondary frame writes the
            // signed value.
            binaryWriter.Write((float)Math.Abs(rd.Speed));

            binaryWriter.Write(arr[9]); //power
            binaryWriter.Write((short)arr[10]); //sett
            binaryWriter.Write((short)arr[32]); //ASC ON alarm
            // Three 512-value blocks start at indices 33, 549 and 1065. Each is followed by
            // scalars at the indices right after it (545-547, 1061-1064, 1577-1580). A final
            // 257-value block runs from 1581 to 1837.
            for (int i = 0; i < 512; ++i) { binaryWriter.Write(arr[i + 33]); }
            binaryWriter.Write(arr[545]);
            binaryWriter.Write(arr[546]);
            binaryWriter.Write(arr[547]);
            binaryWriter.Write(arr[11]); //RUBILNIK
            binaryWriter.Write((short)arr[12]); //FREQ

            //priboi
            binaryWriter.Write((short)arr[548]); //alarm
            for (int i = 0; i < 512; ++i) { binaryWriter.Write(arr[i + 549]); }


            binaryWriter.Write(arr[1061]); //left decay
            binaryWriter.Write(arr[1062]); //microoscilators
            binaryWriter.Write(arr[1063]); //transmitter
            binaryWriter.Write((short)arr[13]); //P
            binaryWriter.Write((short)arr[14]); //W
            binaryWriter.Write((short)arr[1064]); //range of measure
            for (int i = 0; i < 512; ++i) { binaryWriter.Write(arr[i + 1065]); }


            binaryWriter.Write(arr[1577]); //meas
            binaryWriter.Write(arr[1578]); //offset
            binaryWriter.Write(arr[1579]); //tension gain coef
            binaryWriter.Write((short)arr[15]); //R
            binaryWriter.Write((short)arr[16]); //speed multiplyer
            binaryWriter.Write((short)arr[1580]); //temperature gain error
            for (int i = 0; i < 257; ++i) { binaryWriter.Write(arr[i + 1581]); }


            // Every primary frame also queues a secondary frame, which reaches disk only in
            // StopRecordPressed.
            MT_Frames.Add(this.Get_MT_Frame(rd));
            return stream.ToArray();

        }
    }
}
