namespace Brideno
{
    public   class MAK9SKO_BIN_RESTORE : MAK_BIN_RESTORE
    {
        public override int WaveCount
        {
            get
            {
                return 12;
            }
        }
        public override string Name
        {
            get
            {
                return "МАК-9СКО";
            }
        }
        /// <summary>
        /// Twelve waves; the wave number is the low four bits of amp_ch, and izl is not used.
        /// </summary>
        public override int GetWaveNum(int amp_ch, int izl)
        {
            return amp_ch & 0x0F;
        }
    }
}
