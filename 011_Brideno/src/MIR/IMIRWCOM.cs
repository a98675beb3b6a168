/*
 * Exposes to COM a MIR file reader with open, close, record and channel counts, and per-record
 * value arrays.
 */
using System.Runtime.InteropServices;

namespace Brideno.MIR
{
    /// <summary>
    /// COM-интерфейс чтения файла MIR
    /// </summary>
    [ComVisible(true)]
    public interface IMIRWCOM
    {
        bool OpenMIR();

        double[] fGetRecord(long n);

        void CloseMIR();

        int fRecordCnt();

        int fGetChanCnt();

        string FileName { get; }
    }
}
