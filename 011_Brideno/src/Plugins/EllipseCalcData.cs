/*
 * Holds the four ellipse results A, B, E and S as get/set properties over private doubles. Each is
 * 0 until it is set. Ellipse.Calc assigns them from float values.
 */
namespace Brideno.Plugins
{
    public class EllipseCalcData
    {
        double a, b, e, s;

        public double A
        {
            get { return a; }
            set { a = value; }
        }

        public double B
        {
            get { return b; }
            set { b = value; }
        }

        public double E
        {
            get { return e; }
            set { e = value; }
        }

        public double S
        {
            get { return s; }
            set { s = value; }
        }
    }
}
