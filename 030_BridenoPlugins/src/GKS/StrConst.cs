namespace Brideno.Plugins
{
    /// <summary>
    /// Strings the tool headers share: the user name written into them is the well's operator.
    /// </summary>
    public static class StrConst
    {
        public static string commonUserName => WellInfo.CurrentWellInfo.Operator ?? "";
    }
}
