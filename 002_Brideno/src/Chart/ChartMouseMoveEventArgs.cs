/*
 * Event data carrying a chart position as X and Y values.
 */
using System;

namespace Brideno.Chart
{
    public class ChartMouseMoveEventArgs: EventArgs
    {
        public double X  {get; set;} 

        public double Y { get; set; }
    }
}
