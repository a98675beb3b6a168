/*
 * Exports a record interval to Excel by writing it to a temporary LAS file, reading that file
 * back, and converting it.
 */
using System.IO;
using static Brideno.LasExtentions;

namespace Brideno.Registration
{
	public static class RecordIntervalExtentions
	{
		public static void SaveToDataExcel(this RecordInterval r, string fileName, bool ShowParams, LasWritingParams prms)
		{
			string TempLasFileName = Path.GetTempFileName();   
			try
			{
				r.SaveToLas(TempLasFileName, ShowParams, prms);

				LASReader r1 = new Brideno.LASReader();
				r1.LasReadCodePage = 1251;
				r1.Load(TempLasFileName, false);
				r1.ToExcel_EPP(fileName);
			}
			finally
			{
				// Runs even if saving or exporting throws, so the temporary file is removed either
				// way.
				if (File.Exists(TempLasFileName)) File.Delete(TempLasFileName);
			}
		}

	}
}
