namespace Brideno.Standard
{
    /// <summary>
    /// Shared helpers the plug-ins import statically.
    /// </summary>
    public static class CommonFunctions
    {
        /// <summary>
        /// Text marked for translation; no catalogue is loaded, so the text is returned as given
        /// (driver and panel names stay as written).
        /// </summary>
        public static string _(string text)
        {
            return text;
        }
    }
}
