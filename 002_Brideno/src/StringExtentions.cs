/*
 * Static extension helpers for text handling. They build Russian-style plural count phrases, strip
 * characters not allowed in XML, pick a localized string using the static language flags, unify
 * decimal separators, format dates, replace characters that are invalid in file names, and parse
 * integers written in decimal or "0x" hexadecimal. The language flags are shared by every Loc
 * call. The decimal separator is detected once, on the first NormalizeDecimal call, and then
 * cached for the rest of the process.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Brideno
{
    public static class StringExtentions
    {
        /// <summary>
        /// Matches runs of characters outside tab, LF, CR, U+0020–U+D7FF and U+E000–U+FFFD.
        /// Surrogate code units fall outside these ranges, so characters beyond the Basic
        /// Multilingual Plane are removed as well.
        /// </summary>
        static Regex invalidXMLChars = new Regex(@"(?i)(?>[^\u0009\u000A\u000D\u0020-\uD7FF\uE000-\uFFFD]+)", RegexOptions.Compiled);

        public static string LimitFileNameLen(this string fileName) => Utils.LimitFileNameLen(fileName);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetNumericString(this int num, string штука, string штук, string штуки)
        {
            string ending;
            // Numbers ending in 10–20 take the "штук" form: 112 gives "112 штук". Otherwise the
            // last digit decides: 21 gives "штука", 23 gives "штуки" and 25 gives "штук". A
            // negative remainder, as with -1, falls through to "штук".
            int lastDigits = num % 100;
            if (lastDigits >= 10 && lastDigits <= 20)
            {
                ending = штук;
            }
            else
            {
                lastDigits = num % 10;

                if (lastDigits == 1)
                    ending = штука;
                else if (lastDigits > 1 && lastDigits <= 4)
                    ending = штуки;
                else
                    ending = штук;
            }

            return num.ToString() + " " + ending;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string RemoveInvalidXMLChars(string text)
        {
            // Null or empty input yields an empty string rather than null.
            if (string.IsNullOrEmpty(text)) return "";

            return invalidXMLChars.Replace(text, "");
        }

        public static string CurrentDepthUnits { get; set; } = "м";
        public static bool IsRussian { get; set; } = false;
        public static bool IsAzer { get; set; } = false;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string Loc(this string eng, string rus = "", string az = null)
        {
            // An empty English text returns the Russian one regardless of flags. An empty Russian
            // text returns English even when IsAzer is set, so az is then ignored. eng and rus
            // must not be null, because their Length is read.
            if (eng.Length == 0)
                return rus;

            if (rus.Length == 0)
                return eng;

            // The Azerbaijani flag wins over the Russian flag. A missing az falls back to English,
            // not Russian.
            if (IsAzer)
            {
                if (az != null)
                    return az;
                else
                    return eng;
            }
            else if (IsRussian)
                return rus;

            return eng;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string NormDecimal(this string s)
        {
            return NormalizeDecimal(s);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string NormalizeDecimal(this string s)
        {
            return NormalizeDecimal(s, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string NormalizeDecimal(this string s, bool trim)
        {
            // The separator is found by parsing sample text in the current culture. In en-US,
            // "0,1" parses as 1 because the comma is a group separator, so the check fails and
            // "0.1" gives ".". In ru-RU, "0,1" parses as 0.1 and gives ",".
            if (decimalSep == null)
            {
                decimal val;
                decimal eps = 0.1M;
                string commaValue = "0,1";
                string pointValue = "0.1";
                if (decimal.TryParse(commaValue, out val) && val == eps)
                    decimalSep = ",";
                else if (decimal.TryParse(pointValue, out val) && val == eps)
                    decimalSep = ".";
                else
                    decimalSep = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            }

            // Both comma and point become the cached separator, so "3,5" turns into "3.5" once "."
            // was detected.
            string res = s.Replace(",", decimalSep).Replace(".", decimalSep);

            if (trim)
                res = res.Trim();

            return res;
        }

        static string decimalSep = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDateString(this DateTime dt, bool forFileName)
        {
            // The file-name form is year_MM_dd___HH_mm_ss, with three underscores between date and
            // time and a 24-hour clock. The other form follows the current culture.
            return !forFileName ? (dt.ToShortDateString() + " " + dt.ToLongTimeString()) : (dt.Year.ToString() + "_" + dt.Month.ToString("00") + "_" + dt.Day.ToString("00") + "___" + dt.Hour.ToString("00") + "_" + dt.Minute.ToString("00") + "_" + dt.Second.ToString("00"));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDateString(bool forFileName = true)
        {
            return GetDateString(DateTime.Now, forFileName);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string NormalizeFileName(this string path, string ch)
        {
            // Запретные символы <>:"\/|?*
            StringBuilder builder = new StringBuilder(path);
            // The invalid set comes from the running platform. Each occurrence is replaced by ch,
            // which may be longer than one character.
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            for (int i = 0; i < invalidFileNameChars.Length; i++)
            {
                char c = invalidFileNameChars[i];
                builder.Replace(c.ToString(), ch);
            }

            return builder.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string NormalizeFileName(this string path)
        {
            return NormalizeFileName(path, "_");
        }

        /// <summary>
        /// Reads "0x"-prefixed text as hexadecimal and any other text as decimal.
        /// </summary>
        public static bool TryParseDecHexInt32(this string s, out int value)
        {
            // Null becomes empty and fails to parse. "0x1F" gives 31, and "0xFFFFFFFF" gives -1
            // because hex parsing reads the bit pattern. Decimal text may carry a sign.
            s = s?.Trim() ?? "";
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return int.TryParse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public static string Translate(this string s) => Translit.Translate(s);

        public static bool TryParseDecHexByte(this string s, out byte value)
        {
            value = 0;
            // Only 0–255 is accepted, so "0x100" and "-1" return false with value left at 0.
            if (!TryParseDecHexInt32(s, out int v) || v < byte.MinValue || v > byte.MaxValue)
                return false;
            value = (byte)v;
            return true;
        }
    }
}
