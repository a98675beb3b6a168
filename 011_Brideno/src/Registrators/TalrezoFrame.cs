namespace Brideno.Registrators
{
    public class TalrezoFrame
    {
        private int AngleValue = 0;
        private int AsValue = 0;
        private bool SensorMM = false;
        private int ShieldTemp = 0;
        private int RK1Temp = 0;
        private bool KZValue = false;

        /// <summary>
        /// Every frame property returns a constant and ignores assignments, so frames never carry
        /// measured values.
        /// </summary>
        public int DepthCM { get { return 0; } set { } }

        public int Speed { get { return 0; } set { } }

        public bool MM { get { return true; } set { } }

        public int U { get { return 0; } set { } }

        public int I { get { return 0; } set { } }

        public bool KZ { get { return true; } set { } } 
    }
}
