namespace Brideno
{
    /// <summary>
    /// Channel names under which MI3804Calc.SetChannels publishes its results.
    /// </summary>
    public static class Task3804
    {
        public const string s_CalcZen = "CalcZen";
        public const string s_CalcAzimut = "CalcAzimut";
        public const string s_CalcVizir = "CalcVizir";
        public const string s_CalcZ = "CalcZ";
        public const string s_CalcH = "CalcH";
    }
}
