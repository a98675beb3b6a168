namespace IGN43Lib
{
    /// <summary>
    /// One result row per depth; Depth is a double here while the input record stores an int.
    /// </summary>
    public class IGN43OutData
    {
        private double depth;
        public double Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// Zero until assigned, so an unset value cannot be told apart from a computed zero.
        /// </summary>
        private double tau1;
        public double TAU1
        {
            get { return tau1; }
            set { tau1 = value; }
        }

        private double tau2;
        public double TAU2
        {
            get { return tau2; }
            set { tau2 = value; }
        }

        private double am1;
        public double AM1
        {
            get { return am1; }
            set { am1 = value; }
        }

        private double am2;
        public double AM2
        {
            get { return am2; }
            set { am2 = value; }
        }
    
        /// <summary>
        /// Net counts of the large (BZ) and small (MZ) probe at 400 and 600 us after the pulse.
        /// </summary>
        public double[] BZ400 { get; set; }
        public double[] MZ400 { get; set; }
        public double[] BZ600 { get; set; }
        public double[] MZ600 { get; set; }

        /// <summary>
        /// Ratio of the large to the small probe counts at 400 and 600 us.
        /// </summary>
        public double PH400 { get; set; }
        public double PH600 { get; set; }
    }
}
