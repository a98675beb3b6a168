namespace Brideno.Registration
{
    public class AcGraphInfo
    {
        /// <summary>
        /// Data kept for one acoustic wave plot.
        /// </summary>
        public CalcAcParamsData Data { get; set; }
        /// <summary>
        /// T1 and T2 intersection number on retranslated massive
        /// </summary>
        public int T1T2NUm { get; set; }
        /// <summary>
        /// Retranslated data
        /// </summary>
        public float[] WaveData { get; set; }
    }
}
