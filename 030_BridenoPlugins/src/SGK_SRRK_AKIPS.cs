/*
 * Builds binary output for a log, with a header from GetHeader and one frame per depth sample from
 * GetFrame. Both AddStr and BinaryWriter write into one MemoryStream, so fields appear in call
 * order. Values come from inherited timing, depth, step and speed properties and the current
 * WellInfo.
 */
using System;
using System.IO;

namespace Brideno.Plugins
{
	public class SGK_SRRK_AKIPS : BaseGKS
	{
	    public SGK_SRRK_AKIPS()
		{
		}
		public override int StatusChNum {get{return 129;}}
		private static SGK_SRRK_AKIPS m_CurPlug;
		public override byte[] GetHeader()
		{
			string sIst=HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55942);
			// sIst changes to the other text when the lowercased Planshet name contains the given
			// substring.
			if (Planshet.Name.ToLower().Contains(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55962)))
				sIst= HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55974);
 			WellInfo wi=WellInfo .CurrentWellInfo ;
			MemoryStream ms=new MemoryStream ();
			BinaryWriter bw=new BinaryWriter(ms);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(37726),8);
			AddStr(ms,sIst,10);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55994),30);
			AddStr(ms,wi.Fld,30);
			AddStr(ms,wi.Mest,10);
			AddStr(ms,StartTime.ToShortDateString(),12);
			AddStr(ms,StartTime.ToShortTimeString(),12);
			// A two-byte zero sits between the time text and the next field.
			bw.Write((ushort)0);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55466),20);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6150),10);
			AddStr(ms,StartDepth.ToString(),10);
			AddStr(ms,EndDepth .ToString(),10);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55500),12);
			AddStr(ms,Step .ToString(),8);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1484),32);
			AddStr(ms,Speed .ToString(),10);
			bw.Write(0.0f);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(56014),10);
			AddStr(ms,HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(56048),10);
			AddStr(ms,wi.Operator ,16);
			return(ms.ToArray());
		}
		public override byte[] GetFrame(RegData rd)
		{
			// Accumulation seconds times 1000; for example, 2 s gives 2000.
			int N=PriborConfig .SpecAcumTimeS*1000;
			MemoryStream ms=new MemoryStream ();
			BinaryWriter bw=new BinaryWriter(ms);
			bw.Write((Int32)rd.DepthCM);
			bw.Write((Int32)N);
			ushort mm=0;
			if (rd.Mark .MMPresent==true)
				mm=1;
			bw.Write((ushort)mm);
			bw.Write((ushort)0);
			bw.Write((ushort)0);
			bw.Write((ushort)0);
			// Index 0 is skipped, and the 128 values take 256 bytes, so each frame is 4+4+2+6+256
			// = 272 bytes.
			for (int i=1;i<=128;i++)
				bw.Write((ushort)rd.DataB[i]);
			return(ms.ToArray());
		}
	}
}
