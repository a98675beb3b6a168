/*
 * A list of doubles that serves as a curve's output buffer; Avg, Min, Max and Sum each return 0,
 * and Limit leaves the list unchanged.
 */
using System.Collections.Generic;

namespace Brideno
{
    public class Stat:List<double>
    {
        public double Avg
        {
            get
            {
                return 0d;
            }
        }

        public double Min
        {
            get
            {
                    return 0d;
            }
        }
        public double Max
        {
            get
            {
                return 0d;
            }
        }

        public double Sum
        {
            get
            {
                return 0d;
            }
        }

        public void Limit(int count)
        {
           
        }
    }
}
