/*
 * Static helpers that each work alone, with no order of calls between them: a bit-packing
 * calculation, curve setup on the main form, an XML import that saves Horiz records, a flag test
 * on a character array, a copy of a binary file with its header rewritten, a running numeric sum
 * and a predicate callback. Most methods share no state. Only AccumulateSamples touches a shared
 * field, runningTotal, which keeps growing across calls.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Registrators.Horiz;
using Brideno.RemoteDesktop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace Registration3
{
    public abstract partial class TestActions
    {
        /// <summary>
        /// The string is marshalled as an ANSI char pointer, and the call uses the stdcall
        /// convention.
        /// </summary>
        [DllImport("ConvertEmdsR3.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void ConvFile([MarshalAs(UnmanagedType.LPStr)] string f, bool a);
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        static List<Brideno.OneStepRecord> OneStepRecords = new List<Brideno.OneStepRecord>();

        [DllImport("user32.dll")]
        static extern bool SetWindowPos(int hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        static PerfCounter counter = new PerfCounter();
        static double runningTotal = 0;
        static Random random = new Random();
        static List<byte[]> byteBlocks = new List<byte[]>();
        static RegistredOnPoint recordedPoints;
        static int BaselineValue = 0;
        static RemoteDesktopCapture remoteCapture;

        internal static TestActions Instance;

        /// <summary>
        /// The low nibble of b is taken, or of b shifted right 4 when c is true. Its two low bits
        /// are appended to a shifted left 2, and its two high bits pick the divisor. Example: a=3,
        /// b=45, c=false gives m=13, k=(3&lt;&lt;2)|1=13, n=3, so the result is 13/ku[3].
        /// </summary>
        static double ComputeScaledValue(double a, double b, bool c, params double[] ku)
        {
            int m = 0;
            int l;
            // A NaN in either input returns NaN before any integer cast is made.
            if (double.IsNaN(a)) return double.NaN;
            if (double.IsNaN(b)) return double.NaN;
            if (c)
            {
                l = ((int)b) >> 4;
            }
            else
            {
                l = ((int)b);
            }
            m = l;
            m &= 0xF;
            int k = (int)(a) << 2 | (m & 0b11);
            int n = (m >> 2);
            // n is in 0..3 because m is at most 15, so ku needs at least n+1 elements or indexing
            // throws.
            return (k / ku[n]);
        }

        static void BuildLineCurves()
        {
            // The cast throws InvalidCastException if MainForm is not a Planshet.
            var planshet = (Planshet)TestActions.MainForm;

            var s = new[]
            {
                "Ортогональная", "ОртоБЧетн", "Антиортогональная", "АнтиБЧетн", "ОртоЛевТорец", "ОртоПравТорец", "ВогнутостьОрто",
                "Выпуклостьорто", "Выпуклостьанти", "Вогнутостьанти", "Квадратурность", "НесоосностьВсеПартии", "ЭксцессНаправ.", "НаправленностьКурса",
                "СкручиваниеКурса", "СкручиваниенаТорце", "Диафрагма", "ДиафрагмаАнти", "Клин", "ИзгИскривл",
            };
            for (var i = 0; i < s.Length; i++)
            {
                // Expressions are 1-based, so the first name gets "X1" and the twentieth gets
                // "X20".
                planshet.LasCurves.Add(new LineCurve { Name = s[i], Expression = "X" + (i + 1) });
            }
            // This loop covers the whole collection, so curves added earlier also get fresh
            // constants.
            foreach (var curve in planshet.LasCurves)
                curve.Constants = new CurveConstants();
        }

        static void ImportHorizFile()
        {
            System.IO.FileStream fs = null;
            try
            {
                fs = System.IO.File.OpenRead("c:\\workspacee\\Аварийна выгрузки\\wellin_text.txt");
                var rd = new System.Xml.XmlTextReader(fs);
                // With a null resolver, external DTDs and entities are not fetched.
                rd.XmlResolver = null;
                string prefix = "";
                while (rd.Read())
                {
                    // End tags also match this name and return a null attribute, so the prefix
                    // clears after a well and later Гч nodes are skipped.
                    if (rd.Name == "well")
                        prefix = rd.GetAttribute("Полоса");
                    if (rd.Name != "Гч")
                        continue;
                    string band = rd.GetAttribute("Полоса");
                    string Gch = rd.GetAttribute("Гч");
                    var l = rd.GetAttribute("Длина");
                    decimal d = 0m;
                    if (band == null || Gch == null || l == null)
                        continue;
                    if (!decimal.TryParse(l.NormDecimal(), out d))
                        continue;
                    // The code is read as hex, so "1A" gives 26, and text that is not hex throws
                    // FormatException.
                    var a = Convert.ToInt32(Gch, 16);
                    var names = Enum.GetValues(typeof(HorizComplex)).Cast<object>().Select(on => on.ToString()).ToArray();
                    // Only a zero code may come with an empty band.
                    if (a != 0 && band == "")
                        continue;
                    if (string.IsNullOrEmpty(prefix))
                        continue;
                    // The first enum name starting with the prefix wins; if none matches, the
                    // default enum value is used.
                    var complexName = names.FirstOrDefault(on => on.StartsWith(prefix));
                    if (complexName == null)
                        complexName = default(HorizComplex).ToString();
                    string name = band;
                    int r = 1;
                    // The counter makes the name unique: if band "B" and "B1" already exist, the
                    // name becomes "B2".
                    while (File.Exists(RealMostManager.AppPath + name + ""))
                        name = band + "" + (r++).ToString();
                    var h = new HorizAdapter();
                    h.Band = name;
                    // The length is divided by 1000, so "2500" gives 2.5.
                    h.LengthM = d / 1000m;
                    h.Complex = Enum.GetValues(typeof(HorizComplex)).Cast<HorizComplex>().FirstOrDefault(e => e.ToString() == complexName);
                    h.Save();
                }
            }
            finally
            {
                if (fs != null)
                    fs.Dispose();
            }
        }

        /// <summary>
        /// c must be a char[] of at least six elements. Example: a=32, b=3, bits[2]=8, bits[4]=0
        /// gives 32/16=2.
        /// </summary>
        static double ParseHexFloat(ushort a, int b, object c)
        {
            double w = a;
            var bits = (char[])c;

            int x = bits[2];
            int y = bits[4];
            // Bit positions above 15 read from the second word of each pair, elements 3 and 5
            // instead of 2 and 4; b is reduced by 16 to give the shift count within that word.
            if (b > 15)
            {
                x = bits[3];
                y = bits[5];
                b -= 16;
            }
            // Shift binds tighter than &, so this tests bit b of x.
            int sign = x >> b & 1;
            int neg = y >> b & 1;
            if (sign == 1)
                w /= 16.0;
            if (neg == 1)
                w *= -1;
            return w;
        }

        /// <summary>
        /// The read starts 27748 sectors of 512 bytes in, at 14,206,976 bytes, and the output file
        /// is named with "21" appended.
        /// </summary>
        static void ConvertFileWithHeader()
        {
            var buf3s = new byte[737280000];
            const string b = @"d:\РелизамЭмдс\extr1_reg.erd";
            using (var f = File.Open(b, FileMode.Open))
                using (var f3 = File.Open(b + "21", FileMode.Create))
                {
                    f.Seek(27748 * 512L, SeekOrigin.Begin);
                    int total = 0, n;
                    // Read may return fewer bytes than asked for, so the loop runs until the
                    // buffer is full or the stream ends.
                    while (total < buf3s.Length && (n = f.Read(buf3s, total, buf3s.Length - total)) > 0)
                        total += n;

                    var h3 = new HrzHeader(buf3s);
                    var date = h3.RTC_time_stopped;
                    h3.RTC_time_stopped = date.AddHours(10);
                    h3.Seed();
                    var rms1 = new MemoryStream(buf3s);
                    // The header is written back over the start of the same buffer before the copy
                    // is saved.
                    h3.BinaryWrite(new BinaryWriter(rms1));
                    // Only the bytes actually read are written.
                    f3.Write(buf3s, 0, total);
                }
        }

        /// <summary>
        /// Each call adds 1000 times sin(a)+cos(a)+sqrt(a); a=0 adds 1000, and a negative a makes
        /// the total NaN.
        /// </summary>
        static void AccumulateSamples(int a)
        {
            for (int i = 0; i < 1000; i++)
            {
                runningTotal += Math.Sin(a);
                runningTotal += Math.Cos(a);
                runningTotal += Math.Sqrt(a);
            }
        }

        static void NotifyNewData(Predicate<Brideno.RegData> a)
        {
            var data = new Brideno.RegData();
            data.HasNewData = true;
            // The predicate's bool result is discarded, and a null delegate throws.
            a(data);
        }
    }
}
