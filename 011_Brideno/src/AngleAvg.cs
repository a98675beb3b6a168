/*
 * Holds up to ten recent angle readings in insertion order and averages them after each is passed
 * through Pelnovel60Plugin.AngleTo360.
 */
using System.Collections.Generic;

namespace Brideno
{
    public class AngleAvg : List<double>
    {
        public double Averange
        {
            get {
                double angleSum=0;
                foreach (double angle in this)
                {
                    angleSum+=Pelnovel60Plugin.AngleTo360(angle);
                }
                // A sum of zero or less, including the empty list, gives 0.
                if (angleSum>0)
                    return angleSum/(double)Count;
                else return 0;
            
            }
        }

        public void AddValue(double v)
        {
            this.Add(v);
            while (this.Count > 10) RemoveAt(0);
        }
    }
}
