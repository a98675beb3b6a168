/*
 * Reads AGAT-K9 packets with ground-flow amplitude in channel 8 and moisture in channel 6.
 */
namespace Brideno.MIR
{
    public class AGAT_K9_OLD:AGAT_K9
    {
        public AGAT_K9_OLD(int serial)
            : base(serial)
        {
        }

        protected override int RasNum { get { return 8; } }
        protected override int VLNum { get { return 6; } }   
    }
}
