/*
 * Captures the Zenit, Azimut, N and Vizir values from one record, looking each one up by the
 * channel name given in InklTestParams. A channel absent from the record yields NaN rather than an
 * exception.
 */
using Brideno.Registration;

namespace Brideno.Dialogs
{
    public class PelnovelTestPoint
    {
        double GetChVal(OneStepRecord d, string name)
        {
            if (!d.Chanels.ContainsKey(name))
            {
                return double.NaN;
            }
            return d.Chanels[name];
        }

        public PelnovelTestPoint(OneStepRecord d, InklTestParams p)
        {
            Zenit  = GetChVal(d, p.Zenit_ChName);
            Azimut = GetChVal(d, p.Azimut_ChName);
            N      = GetChVal(d, p.N_ChName);
            Vizir  = GetChVal(d, p.Vizir_ChName);
        }
        public double Zenit { get; set; }
        public double Azimut { get; set; }
        public double N { get; set; }
        public double Vizir { get; set; }
    }
}
