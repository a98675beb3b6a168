/// <summary>
/// Assembly branding constants.
/// </summary>
internal static class LorneLioInfo
{
    internal const string Copyright = "Copyright © BelsaNia 2006-2019";
    internal const string Trademark = "LorneLio";
    internal const string CompanyName = "LorneLio";
    internal const string ProductName = "LorneLio Shared";
}
