using System;
using System.Text;

namespace Brideno.Plugins
{
	public class Aink36Header : AinkHeader
	{
		public override byte[] GetBytes()
		{
			string text3 = WellInfo.CurrentWellInfo.Fld;
			string well = WellInfo.CurrentWellInfo.Well;
			DateTime now = DateTime.Now;
			// StartDepth is held in hundredths, so 12345 gives 123.45.
			decimal num = (decimal)StartDepth / 100m;
			// A comma decimal separator from the current culture is turned into a dot.
			string text2 = num.ToString().Replace(',', '.');
			string text = WellInfo.CurrentWellInfo.Operator;
			string date = now.Day + "." + now.Month.ToString("00") + "." + now.Year;
			string[] array = new string[3];
			array[0] = " AZIMUTH ";
			array[1] = "FLD " + text3 + "    " + well + "    " + date + "    ";
			array[2] = "DEPTH " + text2 + "    OPR " + text + "    " + Direction;
			string[] array2 = array;
			string text5 = "";
			for (int i = 0; i < 3; i++)
			{
				string text4 = array2[i];
				// Lines are cut to 77 characters, and only lines shorter than 77 get a line break,
				// so a line of exactly 77 runs into the next one.
				if (text4.Length > 77)
				{
					text4 = text4.Substring(0, 77);
				}
				if (text4.Length < 77)
				{
					text4 += Environment.NewLine;
				}
				text5 += text4;
			}
			return enc.GetBytes(text5);
		}
	}
}
