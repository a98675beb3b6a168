/*
 * Collects frames built from incoming registration packets into two buffers, one for calibration
 * and one for recording, and writes each buffer to a binary .dat file. RegDataReceived is the
 * entry point: it appends a frame from GetFrame to each active buffer, but only when the packet
 * counter has dropped below the previous packet's value. StartCalibration and StartRecord set a
 * file name and raise a flag. StopCalibration and StopRecord clear the flag, write the buffer to
 * disk and empty it. GetFrame packs each packet into two fixed-layout blocks with a padded name,
 * digit-packed date and time, and three-byte depth fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using System.Text;




namespace Brideno.Plugins
{
	public class MarkaGS : BasePlugin
	{
		/// <summary>
		/// Set only by GetControl. The calibration branch of RegDataReceived uses it without a null
		/// check, so GetControl must run before calibration starts.
		/// </summary>
		MarkaGSControl control;

        bool Calibrate = false;
		/// <summary>
		/// Target frame count; calibration stops itself when the buffer reaches exactly this size.
		/// </summary>
		int CalibrateCount = 0;
		List<byte[]> CalibrateFrames = new List<byte[]>() ;

		bool Record = false;
		/// <summary>
		/// Holds the Counter of the previous packet, not a number of recorded frames; both capture
		/// branches compare against it.
		/// </summary>
		int RecordCount = 0;
		List<byte[]> RecordFrames = new List<byte[]>();

		string RecordFileName;

        /// <summary>
        /// Depth in centimetres of the last recorded frame; reset by StartRecord.
        /// </summary>
        public int PrevDepth = 0;

       

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        override public object GetControl(object param)
		{
            control = new MarkaGSControl((Registration.Planshet)Planshet, this);
			return control;
		}

        /// <summary>
        /// Исходные значения для каналов
        /// </summary>
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StartCalibration(int count)
		{
			Calibrate = true;
			CalibrateCount = count;//количество 





            // Reserving the next free record name here lets StopCalibration build the calibration
            // file name from its stem.
            RecordFileName = GetFileName();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string SaveDataToFile(string s, List<byte[]> buff)
		{
            string dir = RegPaths.RecordedDataPath + ((XmlSerrializedObject)Planshet).Name + "\\";
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);


			// FileMode.Create overwrites an existing file of the same name; frames are
			// concatenated with no separator.
			string path = dir + s + ".dat";
			using (FileStream wfs = new FileStream(path, FileMode.Create))
			{
				foreach(var f in buff)
				{
					wfs.Write(f, 0, f.Length);
				}
			}

			return path;

		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StopCalibration()
        {
            Calibrate = false;
            if (CalibrateFrames.Count > 0)
            {

                // RecordFileName must already be set by StartCalibration or StartRecord, or
                // Path.GetFileNameWithoutExtension gets null.
                string path = SaveDataToFile("Калибровка_" + StringExtentions.GetDateString(true) + "_" + Path.GetFileNameWithoutExtension(RecordFileName) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(122032), CalibrateFrames);
                MessageBox.Show(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55554) + path, ((XmlSerrializedObject)Planshet).Name);

                if (control != null)
                {
                    control.specClbControl1.CalibrationComplited();
                }
            }
            // Cleared whether or not anything was saved, so a partial calibration is discarded.
            CalibrateFrames.Clear();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRecord()
		{
			PrevDepth = 0;
			RecordFileName = GetFileName();
			RecordFrames.Clear();
			Record = true;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetRecordDir()
		{
			string s = RegPaths.RecordedDataPath + ((XmlSerrializedObject)Planshet).Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6144);
			if (!Directory.Exists(s)) Directory.CreateDirectory(s);

			return s;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetFileName()
		{
			int n = 1;
			string s;

			while (true)
			{
				// Numbers are tried from 1 upward, and the first path not on disk is returned.
				s = GetRecordDir() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(122062) + n.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49644)) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(122020);

				if (!File.Exists(s)) break;
				n++;
			}
			return s;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StopRecord()
		{
			Record = false;
			// Writes to the name chosen by StartRecord, so StartRecord must come first.
			using (FileStream wfs = new FileStream(RecordFileName, FileMode.Create))
			foreach (var f in RecordFrames)
			{
				wfs.Write(f, 0, f.Length);
			}
				RecordFrames.Clear(); 
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] GetNameBytes(int v)
		{
			Encoding enc = Encoding.GetEncoding(866);
			string n = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(34502) + v.ToString();
			string s = Path.GetFileNameWithoutExtension(RecordFileName);
			// The name is always the file stem padded or cut to fit, followed by the suffix n.
			// With a 3-character suffix, the stem becomes exactly 5 characters.
			int len = 8 - n.Length;
			while (s.Length < len)
			{
				s = s + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(442);
			}
			if (s.Length > len)
			{
				s = s.Substring(0, len);
			}
			s = s + n;
			return enc.GetBytes(s);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] GetDateBytes(DateTime d)
			{
				byte[] b = new byte[3];
				b[0] = (byte)d.Day;
				b[1] = (byte)d.Month;
				b[2] = (byte)(d.Year - 2000);
				for (int i = 0; i < 3; i++)
				{
					int x = (b[i] % 10) ;
					int y = (b[i] / 10)  ;
				// Swaps the decimal digits into nibbles. Day 25 gives x=5 and y=2, so the byte is
				// 0x52.
				b[i] = (byte)((x << 4) | y);
				}
				return b;
			}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] GetTimeBytes(DateTime d)
		{
			byte[] b = new byte[3];
			b[0] = (byte)d.Hour;
			b[1] = (byte)d.Minute;
			b[2] = (byte)d.Second;
			for (int i = 0; i < 3; i++)
			{
				int x = (b[i] % 10);
				int y = (b[i] / 10);
				b[i] = (byte)((x << 4) | y);
			}
			return b;
		}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] GetDepthBytes(int depth)
				{
					byte[] b = new byte[4];
					MemoryStream ms = new MemoryStream();
					BinaryWriter wr = new BinaryWriter(ms);
					wr.Write(depth);
					b = ms.ToArray();
					// Keeps the low three bytes of the little-endian int. For example, 1234567
					// (0x12D687) gives 87 D6 12.
					return new byte[] { b[0], b[1], b[2] };

				}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        override public void RegDataReceived(RegData raw)
		{
            //Если началась калибровка - заполняем исходными значениями
            if(Calibrate)
            {
                // A frame is captured only when the counter is lower than the one in the previous
                // packet.
                if (raw.Counter < RecordCount)
                {
                    CalibrateFrames.Add(GetFrame(raw));
                    control.specClbControl1.SetStaus(CalibrateFrames.Count);
                    if (CalibrateFrames.Count == CalibrateCount)
                    {
                        StopCalibration();
                    }
                }

            }

			if (Record)
			{
				if (raw.Counter < RecordCount)
				{
			        RecordFrames.Add(GetFrame(raw));
					PrevDepth = raw.DepthCM;
				}
				
			}
			// Updated after both checks so that the next packet is compared with this one.
			RecordCount = raw.Counter;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] GetFrame(RegData rd)
		{
			int acum = PriborConfig.SpecAcumTimeS;
			int dk = rd.DataB[3];
			// Integer division. If DataB[4] - DataB[3] = 85, dz = 2, the seconds offset used for
			// the second time stamp.
			int dz = (rd.DataB[4] - dk) / 40;

			DateTime time = DateTime.Now;

			byte[] depth = GetDepthBytes((int)rd.LastMMDepth);
			byte[] D = new byte[3];
			// Reorders the three depth bytes to [b2, b0, b1]. With 87 D6 12 this gives 12 87 D6.
			D[0] = depth[2];
			D[1] = depth[0];
			D[2] = depth[1];

			MemoryStream ms = new MemoryStream();
			BinaryWriter wr = new BinaryWriter(ms);

			for (int k = 0; k < 2; k++)
			{
				wr.Write((ushort)16224);
				// The number comes from the record buffer even when the frame is a calibration
				// frame.
				wr.Write(GetNameBytes(RecordFrames.Count + 1));
				wr.Write((ushort)acum);
				wr.Write((ushort)1023);
				wr.Write((ushort)0);
				wr.Write(new byte[16]);
				wr.Write((byte)2);
				wr.Write(GetDateBytes(time));
				wr.Write(GetTimeBytes(time));
				wr.Write(GetTimeBytes(time.AddSeconds(dz)));
				wr.Write(new byte[10]);
				wr.Write(GetDepthBytes(rd.DepthCM));
				wr.Write(D);
				wr.Write(new byte[4]);
				wr.Write((ushort)k);

				// Block 0 reads DataB from 33 and block 1 from 1057, 1024 positions later. Each
				// block takes 992 values and widens each to two bytes.
				int offset = k != 0 ? 1057 : 33;
				for (int j = 0; j < 992; j++)
				{
					wr.Write((ushort)rd.DataB[j + offset]);
				}
			}

			// With an eight-byte name, each block is a 64-byte header plus 1984 data bytes. That
			// makes 2048 bytes per block and 4096 per frame.
			return ms.ToArray();
		}
	}
}
