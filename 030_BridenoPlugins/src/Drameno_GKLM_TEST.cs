/*
 * After base handling, lists words 36 to 51 as four-digit hex lines, sums them into a wrapping
 * 16-bit total and runs the CRC check over the same sixteen words.
 */
using System.Text;

namespace Brideno.Plugins
{
    public class Drameno_GKLM_TEST : Brideno.BasePlugin
    {
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            var ds = raw.DataB;
            ushort sum = 0;
            var s= new StringBuilder();
            for (int i = 37;i<=52;i++)
            {
                var ch = ds[i-1];
                s.AppendLine(ch.ToString("X4"));
                sum = (ushort)(sum + ch);
            }
            var bl = DramenoCRC.CheckCrc(ds, 36, 16);
        }
    }
}
