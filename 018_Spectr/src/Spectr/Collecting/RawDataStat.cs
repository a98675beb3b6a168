namespace Spectr.Collecting
{
    /// <summary>
    /// Sum, average, minimum and maximum of the points of a raw data source.
    /// </summary>
    public struct RawDataStat
    {
        public double Sum;
        public double Avg;
        public double Min;
        public double Max;
    }
}
