/*
 * Reuses AGAT_K9 decoding with a 6-channel block, which moves every offset after the block and
 * selects the short alias map.
 */
namespace Brideno.MIR
{
    public class AGAT_K9_OLD : AGAT_K9
    {
        public AGAT_K9_OLD(int serial) : base(serial)
        {
        }
        protected override int RasNum
        {
            get { return 6; }
        }
        protected override int VLNum
        {
            get { return 5; }
        }
    }
}
