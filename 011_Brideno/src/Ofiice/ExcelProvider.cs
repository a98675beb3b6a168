/*
 * Base class for spreadsheet access by A1-style address, by zero-based column and row, or by
 * SheetPosition. Subclasses supply the actual cell operations. The shared code converts between
 * address strings and zero-based positions and checks array sizes before a bulk write.
 */
using System;
using System.Linq;

namespace Brideno.Ofiice
{
    public abstract class ExcelProvider : IDisposable
    {
        public abstract string this[SheetPosition p] { get; set; }
        public abstract string this[int col, int row] { get; set; }
        public abstract string this[string name] { get; set; }
        /// <summary>
        /// Splits at the first digit: "B12" gives Row 11 and Col 1, and "AA1" gives Col 26. Columns
        /// of three or more letters leave Col as the constructor set it. With no digit at all,
        /// Convert.ToInt32 gets the whole string and throws.
        /// </summary>
        public SheetPosition GetAdrPos(string adr)
        {
            string adres = adr.Trim().ToUpper();
            var answr = new SheetPosition(-1);
            int tmp = 0;
            for (int i = 0; i < adr.Length; i++)
            {
                if (char.IsDigit(adres[i]))
                {
                    tmp = i;
                    break;
                }
            }
            string adr_num = adres.Substring(tmp);
            string adr_col = adres.Substring(0, tmp);
            answr.Row = Convert.ToInt32(adr_num) - 1;
            var val = adr_col.ToArray().Select(m => (int)m - (int)'A').ToArray();
            if (val.Length == 1)
                answr.Col = val[0];
            else if (val.Length == 2)
                answr.Col = (val[0] + 1) * 26 + val[1];
            return answr;
        }

        private string GetColumnName(int column)
        {
            int mult, rest, bound, i;
            string name;
            mult = 26;
            rest = column;
            name = "";
            bound = 0;

            while (rest > bound)
            {
                bound += mult;
                mult *= 26;
            }

            while (rest > 0)
            {
                for (i = 26; i >= 1; i--)
                    if (rest > bound - i)
                        break;

                bound -= i;
                rest = rest - (i - 1) * (int)Math.Pow(26, (Math.Log10(bound) / Math.Log10(26) - 1));

                if (bound < 26)
                    rest--;

                name = (char)(bound / Math.Pow(26, (Math.Log10(bound) / Math.Log10(26) - 1)) + 'A') + name;
                bound = 0;
            }
            return name;
        }
        /// <summary>
        /// Both coordinates are converted from zero-based to one-based before naming.
        /// </summary>
        public string GetAdrByPos(SheetPosition p)
        {
            return $"{GetColumnName(p.Col + 1)}{p.Row + 1}";
        }
        public abstract void OpenFile(string fileName);
        public abstract void Create();
        public abstract int GetSheetCount();
        public abstract void SelectSheet(int num);
        public abstract void Close();
        public abstract void Dispose();
        public abstract void Save(string fileName);
        public abstract void SetArray(SheetPosition p1, SheetPosition p2, object[,] data);

        /// <summary>
        /// Writes only when the range matches the array exactly and the array is non-empty: "A1" to
        /// "C2" needs a 2×3 array. Any mismatch does nothing, without an error.
        /// </summary>
        public void SetArray(string adr1, string adr2, object[,] data)
        {
            var startP = GetAdrPos(adr1);
            var endP = GetAdrPos(adr2);
            if(endP.Row-startP.Row + 1 == data.GetLength(0))
            {
                if(data.Length > 0)
                {
                    if(endP.Col- startP.Col + 1 == data.GetLength(1))
                    {
                        SetArray(startP, endP, data);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null off Windows NT, so callers must check before use.
        /// </summary>
        public static ExcelProvider GetDefaultExcelProvider()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return new MSExcel();
            }
            return null;
        }
    }
}
