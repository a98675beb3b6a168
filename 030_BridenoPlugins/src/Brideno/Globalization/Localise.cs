using System.Linq;

namespace Brideno.Globalization
{
    /// <summary>
    /// The user's lines made from localised labels. No file holds a table of the label keys
    /// ("PulseRate", "ClbScale", ...): a key stands for its own text.
    /// </summary>
    public static class Localise
    {
        /// <summary>One line: the label, the value and its unit, single-spaced.</summary>
        public static string GetLocalText(string label, string value, string unit = "")
        {
            return string.Join(" ", new[] { label, value, unit }.Select(s => (s ?? "").Trim()).Where(s => s.Length > 0));
        }

        public static string Localised(this string key)
        {
            return key;
        }
    }
}
