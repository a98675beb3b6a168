/*
 * Flips all 16 bits of entries 165 and 166 of each incoming RegData's DataB, in place.
 */
using System.Data.SqlClient;

namespace Brideno.Plugins
{
    public class KND_Invert : BasePlugin
    {
       
        public override void RegDataReceived(RegData raw)
        {
            raw.DataB[165] = (char)Invert(raw.DataB[165]);
            raw.DataB[166] = (char)Invert(raw.DataB[166]);
        }
        private ushort Invert(ushort a)
        {
            // Sets each bit that is clear in a, so 0x00F0 becomes 0xFF0F, the same as ~a cut to 16
            // bits.
            int r = 0;
            for (int i = 0; i < 16; i++)
            {
                if ((a & (1 << i))==0)
                {
                    r |= 1 << i;
                }                    
            } 
            return (ushort)r;
        }

    }
}
