using System;

namespace Brideno.Office
{
    public abstract class ExcelProvider :IDisposable
    {        
        #region *************** PUBLIC INTERFACE **************************

        public abstract string this[SheetPosition p] { get; set; }
        public abstract string this[int col, int row] { get; set; }
        public abstract string this[string name] { get; set; }

        #endregion

        #region *************** Static INTERFACE **************************
        /// <summary>
        /// ExcelProvider по умолчанию : OpenOfficeCalc
        /// </summary>
        /// <returns></returns>
        public static ExcelProvider GetDefaultExcelProvider() 
        {
            // MSoffice или OpenOffice
            ExcelProviderType type = Reg3Config.Instance.ExcelProviderType;

            // Any value other than MicrosoftOffice selects OpenOfficeCalc.
            if (type == ExcelProviderType.MicrosoftOffice)
                return new MSExcel();
            else
                return new OpenOfficeCalc();
        }
        #endregion



        public abstract void OpenFile(string fileName);
        public abstract void Create();
        /// <summary>
        /// Получить количество вкладок
        /// </summary>
        /// <returns></returns>
        public abstract int GetSheetCount();
        /// <summary>
        /// Выбор вкладки в книге
        /// </summary>
        /// <param name="num">Номер страницы</param>
        public abstract void SelectSheet(int num);
        /// <summary>
        /// Закрыть файл
        /// </summary>
        public abstract void Close();
        public abstract void Dispose();
        /// <summary>
        /// Сохранить
        /// </summary>
        /// <param name="fileName"></param>
        public abstract void Save(string fileName);
        /// <summary>
        /// Адрес ячейки по имени
        /// </summary>
        /// <param name="adr"></param>
        /// <returns></returns>
        public SheetPosition GetAdrPos(string adr) 
        {
            try
            {

                // Выделить номер строки  и столбца
                int n = 0;
                while (n < adr.Length && char.IsLetter(adr[n])) n++;
                // All leading letters form the column, so "AB12" is read as written by GetAdrByPos.
                string rowText = adr.Substring(n);
                // 'A' (65) maps to column 0, 'Z' to 25, "AA" to 26.
                int c = -1;
                foreach (char ch1 in adr.Substring(0, n).ToUpper()) c = (c + 1) * 26 + ((int)ch1 - 65); // 1..26   0..25
                int r = int.Parse(rowText) - 1;

                SheetPosition res = new SheetPosition();
                res.Column = c;
                res.Row = r;

                return res;
            }
            catch 
            {
                // Any parse failure, including null or empty adr, is rethrown with the offending
                // address; the original exception is not kept.
                throw new Exception("Ошибка адреса ячейки : " + adr);
            }
        }

        /// <summary>
        /// Имя адреса ячейки
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public  string GetAdrByPos(SheetPosition p) 
        {
            string str;
            if (p.Column > 25)
            {
                // Two letters for columns 26 and up: 27 gives "B" (27/26-1=0 → "A") … here 27 →
                // "A" + "B" = "AB". Only valid up to column 701 ("ZZ"); beyond that the first
                // letter runs past 'Z'.
                str = ColumnLetter(p.Column / 26 - 1) + ColumnLetter(p.Column % 26);
            }
            else
                str = ColumnLetter(p.Column);
            
            // Row is zero-based in SheetPosition and one-based in the address: row 0 → "A1".
            return str + (p.Row + 1);
        }


        /// <summary>
        /// Вставка двумерного массива в лист Excel
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="data"></param>
        public void SetArray(string adr1, string adr2, object[,] data) 
        {
            SetArray(GetAdrPos(adr1), GetAdrPos(adr2), data);
        }
        /// <summary>
        /// Задать массив ячеек
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="data"></param>
        public abstract void SetArray(SheetPosition p1, SheetPosition p2, object[,] data);


        #region **************************** PRIVATE *****************************

        private string ColumnLetter(int a)
        {
            // a is 0-based: 0 → 'A', 25 → 'Z'; larger values give non-letter characters.
            char c1 = (char)(65 + a);
            return c1.ToString();
        }

        #endregion
    }
}
