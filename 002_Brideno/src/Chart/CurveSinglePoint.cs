/*
 * Plain data holder for one point's X and Y values and its tooltip text.
 */
namespace Brideno.Chart
{
    public class CurveSinglePoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public string ToolTip { get; set; }
    }
}
