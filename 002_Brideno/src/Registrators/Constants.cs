namespace Brideno.Registrators
{
    /// <summary>
    /// Ports the registrators open, taken from the program's configuration.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Port of the ПЧК depth and tension controller: the registration COM port set in the configuration.
        /// </summary>
        public static string TheЧКFirstPort => Reg3Config.Instance.ComPort;
    }
}
