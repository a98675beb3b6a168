// Stand-in for the ALGLIB numerical library (its global class `alglib`), not served on NuGet:
// only the 1-D spline members that Spectr's EMDFilterModifier calls. The spline is computed by
// MathNet.Numerics (Akima interpolation; a natural cubic spline below five nodes, where an
// Akima spline is not defined).
using System.Linq;
using MathNet.Numerics.Interpolation;

public partial class alglib
{
    public class spline1dinterpolant
    {
        internal IInterpolation Spline;
    }

    /// <summary>Akima spline through the first n points (x need not be sorted).</summary>
    public static void spline1dbuildakima(double[] x, double[] y, int n, out spline1dinterpolant c)
    {
        var xs = x.Take(n).ToArray();
        var ys = y.Take(n).ToArray();
        c = new spline1dinterpolant
        {
            Spline = n >= 5 ? CubicSpline.InterpolateAkima(xs, ys) : (IInterpolation)CubicSpline.InterpolateNatural(xs, ys)
        };
    }

    public static double spline1dcalc(spline1dinterpolant c, double x) => c.Spline.Interpolate(x);
}
