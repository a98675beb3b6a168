/*
 * Exposes a COM-visible interface over MIR data: set FileName, open, read records by index as
 * double arrays, query record and channel counts, close, or convert to Regdata at a path. As
 * shown, OpenMIR reports true and both counts return zero.
 */
using Brideno.MSRegdata;
using Brideno.Regdata;
using System.Windows.Forms;

namespace Brideno.MIR
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class MIRWCOM : IMIRWCOM
    {
        private MirWithComm mirWithComm;
        private string fileName;

        public string FileName
        {
            get
            {
                return default(string);
            }

            set
            {
            }
        }

        private void Notify(string message, int value)
        {
        }

        public void ConvertToRegdata(string path)
        {
        }

        public bool OpenMIR()
        {
            return true;
        }

        /// <summary>
        /// Returns null for any record index n.
        /// </summary>
        public double[] fGetRecord(long n)
        {
            return default(double[]);
        }

        public void CloseMIR()
        {
        }

        public int fRecordCnt()
        {
            // Reports zero records, so a loop up to this count reads nothing.
            return 0;
        }

        public int fGetChanCnt()
        {
            return 0;
        }
    }
}
