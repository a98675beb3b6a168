namespace Brideno.Plugins
{
    /// <summary>
    /// LIS representation codes that KaskadLISWriter writes for its curves: the same codes
    /// RecSession gives line curves (68, 4 bytes) and acoustic waves (79, 2 bytes a sample), and
    /// the 4-byte integer code (73) for depths.
    /// </summary>
    public static class DataViewCode
    {
        public const byte Float64Bit = 68;
        public const byte Int16Bit = 79;
        public const byte Int32Bit = 73;
    }
}
