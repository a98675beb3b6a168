using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// An interval that marks a point of a step-by-step run (a stop to measure); its meaning is the
    /// number of the measurement.
    /// </summary>
    public class MarkerInfo : IntervalInfo
    {
        public string Name { get; set; }

        public string Meaning { get; set; }
    }

    /// <summary>
    /// Names of the markers of a step-by-step run.
    /// </summary>
    public static class MarkerNames
    {
        public const string STOP_MEASURE = "STOP_MEASURE";
        public const string STOP_ON_POINT = "STOP_ON_POINT";
    }
}
