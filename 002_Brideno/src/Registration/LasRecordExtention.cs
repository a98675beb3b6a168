/*
 * Defines an event-args type that carries an integer depth, plus an extension that exports a
 * record interval to Excel. The export writes the interval as a LAS file in a temporary file,
 * reads it back and converts it.
 */
using System;
using System.IO;

namespace Brideno.Registration
{

    public class SetCursorEventArgs : EventArgs
    {
        int _Depth = 0;

        public SetCursorEventArgs(int depth)
        {
            _Depth = depth;
        }

        public int Depth
        {
            get
            {
                return _Depth;
            }

            set
            {
                _Depth = value;
            }
        }

        /// <summary>
        /// Depth divided by 100 as a decimal, so 12345 gives 123.45.
        /// </summary>
        public decimal DepthM
        {
            get
            {
                return Depth / (decimal)100;
            }
        }
    }



    public static class RecordIntervalExtentions
    {
        public static void SaveToDataExcel(this RecordInterval r, string fileName, bool ShowParams, LasWritingParams prms)
        {
            // The temporary LAS file, read back with code page 1251, is deleted in finally, so it
            // is removed even when saving, loading or export throws.
            string tmpFile = Path.GetTempFileName();
            try
            {
                r.SaveToLas(tmpFile, ShowParams, prms);
                var lasDoc = new LASReader { LasReadCodePage = 1251 };
                lasDoc.Load(tmpFile, false);
                lasDoc.ToExcel_EPP(fileName);
            }
            finally
            {
                if (File.Exists(tmpFile))
                {
                    File.Delete(tmpFile);
                }
            }
        }
    }
}
