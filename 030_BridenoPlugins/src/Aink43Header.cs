/*
 * Encodes a one-line header of field, well, today's short date and operator, ending with a line
 * break.
 */
using System;
using System.Text;

namespace Brideno.Plugins
{
	public class Aink43Header : AinkHeader
	{
		public override byte[] GetBytes()
		{
			string s = "Desing track AZIMUTH deg Field " + WellInfo.CurrentWellInfo.Fld + " WELLNAME " + WellInfo.CurrentWellInfo.Well + " SURVEY.DATE: " + DateTime.Now.ToShortDateString() + " PERMIT " + WellInfo.CurrentWellInfo.Operator + Environment.NewLine;
			return enc.GetBytes(s);
		}
	}
}
