/*
 * Holds the edge frequencies and attenuations of a bandstop request on top of a validated sampling
 * rate, and routes design to whatever designer it is given; for FilterDesignerBase that ends in
 * GenerateBandstopFilter.
 */
using System;

namespace BeldeDor.MathLib
{
    internal class BandstopSpecification : DigitalFilterSpecification
    {
        public BandstopSpecification(
            double samplingRate,
            double fpa, double fpb,
            double fsa, double fsb,
            double aPass, double aStop)
            : base(samplingRate)
        {
            Fpa = fpa;
            Fpb = fpb;
            Fsa = fsa;
            Fsb = fsb;
            Apass = aPass;
            Astop = aStop;
        }

        public double Fpa { get; private set; }
        public double Fpb { get; private set; }
        public double Fsa { get; private set; }
        public double Fsb { get; private set; }
        public double Apass { get; private set; }
        public double Astop { get; private set; }
        
        /// <summary>
        /// Passes itself as BandstopSpecification so overload resolution picks the designer's
        /// bandstop method. Passing it as the general interface type would make FilterDesignerBase
        /// call back here again.
        /// </summary>
        public override double[] GetSuitableFilter(IFilterDesigner designer)
        {
            if (designer == null)
                throw new ArgumentNullException("designer");

            return designer.Design(this);
        }
    }
}
