/*
 * Marks a 64-word frame as not new when word 43 differs from 0xD1A, and also marks the frame that
 * comes right after it.
 */
using Brideno;

namespace Brideno.Plugins
{
    /// <summary>
    /// Корреляционный профилограф ТМ-42
    /// </summary>
    public class EMDST_TM42E1 : BasePlugin
    {
        bool StartRecordData;
        /// <summary>
        /// Получены данные
        /// </summary>
        /// <param name="raw">данные</param>
        public override void RegDataReceived(RegData raw)
        {
            var buf = (ushort[])raw.DataB;
            if (buf.Length != 64)
                return;
            if (StartRecordData)
            {
                // The flag set by the previous rejected frame also suppresses this frame, even if
                // this frame passes the check.
                raw.HasNewData = false;
                StartRecordData = false;
            }
            if ((buf[43]) == 0xD1A)
                return;
            raw.HasNewData = false;
            StartRecordData = true;
        }
    }
}
