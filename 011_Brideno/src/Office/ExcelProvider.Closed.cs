using System;
using System.Linq;
using ClosedXML.Excel;

namespace Brideno.Office
{
    /// <summary>
    /// Поставщик ссылок на элементы Excel (ClosedXML)
    /// </summary>
    public class ClosedExcel : ExcelProvider
    {
        /// <summary>
        /// Workbook
        /// </summary>
        private XLWorkbook book;

        /// <summary>
        /// Worksheet
        /// </summary>
        private IXLWorksheet sheet;

        /// <summary>
        /// Закрыть файл
        /// </summary>
        public override void Close()
        {
            // Only disposes; book and sheet keep their references, so a later call after Close
            // works on a disposed workbook unless Create or OpenFile runs first.
            if (book != null)
            {
                book.Dispose();
            };
        }
        /// <summary>
        /// Создать файл
        /// </summary>
        public override void Create()
        {
            // Releases any workbook already held before replacing it, so repeated Create or
            // OpenFile calls do not leave the previous one open.
            Close();
            book = new XLWorkbook();
            // A new workbook has no worksheets until one is added; the indexers need sheet to be
            // set.
            this.sheet = book.Worksheets.Add("Sheet1");
        }

        /// <summary>
        /// Очистить
        /// </summary>
        public override void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Получить количество листов
        /// </summary>
        /// <returns></returns>
        public override int GetSheetCount()
        {
            return book.Worksheets.Count;
        }

        /// <summary>
        /// Открыть файл
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void OpenFile(string fileName)
        {
            Close();
            book = new XLWorkbook(fileName);
            // The first worksheet becomes current; index 0 must exist or ElementAt throws.
            this.SelectSheet(0);
        }

        /// <summary>
        /// Сохранить
        /// </summary>
        /// <param name="fileName"></param>
        public override void Save(string fileName)
        {
            book.SaveAs(fileName);
        }

        /// <summary>
        /// Выбор страницы в книге
        /// </summary>
        /// <param name="num">Номер страницы</param>
        public override void SelectSheet(int num)
        {
            // Zero-based; a num outside 0 … count-1 throws from ElementAt.
            this.sheet = book.Worksheets.ElementAt(num);
        }

        /// <summary>
        /// Выбор страницы в книге по имени; false, если такой страницы нет
        /// </summary>
        public override bool SelectSheet(string sheetName)
        {
            if (!book.TryGetWorksheet(sheetName, out IXLWorksheet res))
                return false;
            this.sheet = res;
            return true;
        }

        /// <summary>
        /// Задать массив ячеек
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="data"></param>
        public override void SetArray(SheetPosition p1, SheetPosition p2, object[,] data)
        {
            int W = data.GetLength(0);
            int H = data.GetLength(1);

            // Flattens data row by row in the first index: element [0,0], [0,1], … [0,H-1], then
            // [1,0]. For a 2×3 array the order is six values with the second index varying
            // fastest.
            object[] arr = new object[W * H];

            int i = 0;
            for (int W_ = 0; W_ < W; W_++)
                for (int H_ = 0; H_ < H; H_++)
                {
                    arr[i] = data[W_, H_];
                    i++;
                };

            // The range from p1 to p2 is filled from the flat array in the order built above, so
            // its cell count should match W * H.
            var cells = this.sheet.Range(GetAdrByPos(p1), GetAdrByPos(p2)).Cells().ToArray();
            for (int k = 0; k < cells.Length && k < arr.Length; k++)
                cells[k].Value = XLCellValue.FromObject(arr[k]);
        }

        /// <summary>
        /// Значение ячейки. Индекс - позиция ячейки (SheetPosition)
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override string this[SheetPosition p]
        {
            // Position indexers convert to an A1-style name and delegate to the name indexer, so
            // all three read and write the same cell.
            get { return this[GetAdrByPos(p)]; }
            set { this[GetAdrByPos(p)] = value; }
        }

        /// <summary>
        /// Значение ячейки. Индекс - позиция ячейки (SheetPosition)
        /// </summary>
        /// <param name="p"></param>
        /// <param name="Value"></param>
        public override string this[int col, int row]
        {
            get { return this[new SheetPosition(col, row)]; }
            set { this[new SheetPosition(col, row)] = value; }
        }
        /// <summary>
        /// Значение ячейки. Индекс - позиция ячейки (SheetPosition)
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public override string this[string name]
        {
            get
            {
                // An empty cell is returned as an empty string rather than null, so callers always
                // get a string.
                object res = this.sheet.Cell(name).Value;
                if (res == null)
                    return "";
                else
                    return res.ToString();
            }
            set
            {
                this.sheet.Cell(name).Value = value;
            }

        }
    }
}
