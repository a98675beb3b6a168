/*
 * Holds one received reading: the array R given by the caller and the value T passed with it.
 */
namespace Brideno.Plugins
{
    public class PFT_CLB_Frame
    {
        public double[] R
        {
            get;
            set;
        }

        public double T
        {
            get;
            set;
        }

        public PFT_CLB_Frame(double[] r, double t)
        {
            R = r;
            T = t;
        }
    }
}
