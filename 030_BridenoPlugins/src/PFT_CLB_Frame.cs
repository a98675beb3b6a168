// Снимок кадра для Full Frame LBMeasure
namespace Brideno.Plugins
{
    public class PFT_CLB_Frame
    {
        public double[] R { set; get; }
        public double T { set; get; }
        public PFT_CLB_Frame(double[] r, double t)
        {
            // The array is stored by reference, so later edits to it show here.
            R = r;
            T = t;
        }
    }
}
