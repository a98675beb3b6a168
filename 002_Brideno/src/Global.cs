namespace Brideno
{
    /// <summary>
    /// Display formats shared by the device screens.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Up to two decimals, no trailing zeros: 1.5, 2, 3.25.
        /// </summary>
        public const string NumericFormat = "0.##";
    }
}
