static class Jalrotia
{
    internal const string Copyright = "Copyright © BelsaNia 2006-2019";
    internal const string Trademark = "LorneLio";
    internal const string CompanyName = "BelsaNia";
    internal const string ProductName = "LorneLio Shared";
}
