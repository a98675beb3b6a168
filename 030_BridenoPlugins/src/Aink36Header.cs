/*
 * Builds a three-line header from the current well info, StartDepth and Direction, encoded with
 * the inherited code page 866 encoding.
 */
using System;
using System.Text;

namespace Brideno.Plugins
{
	public class Aink36Header : AinkHeader
	{
		public override byte[] GetBytes()
		{
			string field = WellInfo.CurrentWellInfo.Fld;
			string well = WellInfo.CurrentWellInfo.Well;
			DateTime now = DateTime.Now;
			// StartDepth is held in hundredths, so 12345 gives 123.45; commas become dots under
			// decimal-comma cultures.
			decimal depth = (decimal)StartDepth / 100m;
			string depthText = depth.ToString().Replace(',', '.');
			string operatorName = WellInfo.CurrentWellInfo.Operator;
			string date = now.Day + "." + now.Month.ToString("00") + "." + now.Year;
			string[] lines = new string[3];
			lines[0] = " AZIMUTH ";
			lines[1] = "FLD " + field + "    " + well + "    " + date + "    ";
			lines[2] = "DEPTH " + depthText + "    OPR " + operatorName + "    " + Direction;
			string header = "";
			for (int i = 0; i < 3; i++)
			{
				string line = lines[i];
				// Lines are capped at 77 characters, and only a line left shorter than 77 gets a
				// line break.
				if (line.Length > 77)
				{
					line = line.Substring(0, 77);
				}
				if (line.Length < 77)
				{
					line += Environment.NewLine;
				}
				header += line;
			}
			return enc.GetBytes(header);
		}
	}
}
