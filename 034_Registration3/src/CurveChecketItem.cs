/*
 * Pairs a LineCurve with a number and formats them as the curve name, the formatted value and the
 * curve unit, joined by fixed separators.
 */
namespace Registration3
{
    using System.Runtime.CompilerServices;
    using static Resources2.Strings;

    public class CurveChecketItem {
        public Brideno.Registration.LineCurve Curve;
        public double Value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Curve.Name + FqYXV7RdmY(5008) + Value.ToString(FqYXV7RdmY(2324)) + FqYXV7RdmY(3770) + Curve.Unit;
        }
    }
}
