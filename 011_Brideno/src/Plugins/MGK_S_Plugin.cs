using System;
using System.IO;
using System.Text;

namespace Brideno.Plugins {
	public class MGK_S : SGK_NV {
		private int fileFrameCount;

		public override void RegDataReceived(RegData raw){
			base.RegDataReceived(raw);
		}

		/// <summary>
		/// Frames arrive only while Recording is set.
		/// </summary>
		public override void ChannelsCalculated(RegistredData data, RegData raw) {
			uint tmp;
			if (!Recording) return;

			// The frame counter wraps after 999, and a count of 0 starts a new file.
			if (fileFrameCount > 999) fileFrameCount = 0;
			if (fileFrameCount==0) {
				// The file name is the result directory plus date and time digits, with spaces
				// removed.
				Stream = new FileStream((RegPaths.RecordedDataPath
				+DateTime.Now.ToString("yyMMdd")+DateTime.Now.ToString
				("hhmmss")).Replace(" ", ""), FileMode.Create);

				// This reads a 16-bit value at byte offset 21, so raw.Bytes needs at least 23
				// bytes.
				// The frame's bytes: the recorder's words, low byte first.
				byte[] bytes = new byte[raw.DataB.Length * 2];
				Buffer.BlockCopy(raw.DataB, 0, bytes, 0, bytes.Length);
				tmp = (uint)(BitConverter.ToInt16(bytes, 21));
                		// Readings outside 102..5712 fall back to 3570. For example, 5700 gives
                		// 3570 + (5700 - 5610) / 2 = 3615.
                		if (tmp > 5712 || tmp < 102) tmp = 3570;
                		else tmp = 3570+((tmp-5610)/2);
                		format.GetFrame((int)tmp, null, false, Convert.ToUInt16(data.Time.TimeOfDay.TotalMinutes)
				,Convert.ToUInt16(bytes[10] << 4),0);
            		}
		}
    	}
}
