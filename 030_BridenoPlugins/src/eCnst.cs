namespace Brideno.Plugins
{
    /// <summary>
    /// Names of the channels that INM42 fills: the raw accelerometer and magnetometer axes and
    /// the angles and temperature computed from them.
    /// </summary>
    public static class eCnst
    {
        public const string accX = "accX";
        public const string accY = "accY";
        public const string accZ = "accZ";
        public const string aacX = "aacX";
        public const string aacY = "aacY";
        public const string aacZ = "aacZ";
        public const string Roll = "Roll";
        public const string Yaw = "Yaw";
        public const string Pitch = "Pitch";
        public const string Temperature = "Temperature";
        public const string Heading = "Heading";
    }
}
