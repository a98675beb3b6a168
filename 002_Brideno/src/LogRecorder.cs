/*
 * Writes timestamped text entries to a file it creates, replacing any existing file, encoded with
 * code page 1251. Each Write emits a date line, the text and a blank line while holding a lock, so
 * entries from different threads do not interleave, and AutoFlush pushes every line out as it is
 * written. Every failure is swallowed: if opening fails, Write does nothing, and Close nulls both
 * handles so later writes are ignored.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Brideno
{
    public class LogRecorder
    {
        private StreamWriter strWr;

        private FileStream fs;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogRecorder(string fileName)
        {
            try
            {
                // FileMode.Create truncates an existing file, so each recorder starts a fresh log.
                fs = new FileStream(fileName, FileMode.Create);
                strWr = new StreamWriter(fs, Encoding.GetEncoding(1251))
                {
                    AutoFlush = true
                };
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(string str)
        {
            try
            {
                lock (this)
                {
                    // Both handles must exist; if the constructor failed after opening the stream
                    // but before creating the writer, nothing is written.
                    if (fs != null && strWr != null)
                    {
                        strWr.WriteLine(StringExtentions.GetDateString(false));
                        strWr.WriteLine(str);
                        strWr.WriteLine("");
                    }
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            try
            {
                if (strWr != null)
                {
                    strWr.Flush();
                    strWr.Close();
                }
                if (fs != null)
                {
                    fs.Flush();
                    fs.Close();
                }
            }
            catch
            {
            }
            // Cleared even when closing threw, so Write's null check turns every later call into a
            // no-op.
            fs = null;
            strWr = null;
        }
    }
}
