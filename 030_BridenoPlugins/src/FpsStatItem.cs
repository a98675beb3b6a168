/*
 * Holds one sample of elapsed seconds and frames counted, which FpsStat sums to average FPS.
 */
namespace Brideno.Plugins
{
    public class FpsStatItem
    {
        private double _timeS;
        private int _framesCount;
        public double TimeS { get => _timeS; set { _timeS = value; } }
        public int FramesCount { get => _framesCount; set { _framesCount = value; } }
    }
}
