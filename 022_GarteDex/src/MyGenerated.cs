/*
 * Drives Excel through COM interop. Load or CreateBook sets the instance's Application and
 * Workbook fields, and every later cell, sheet and save call works on that one workbook. Cell
 * access goes from GetValue, SetValue or SetArray to GetRange, which finds a sheet by exact name
 * through GetList and asks it for a range. Any call that needs the workbook before Load or
 * CreateBook throws ExcelException, and where an error is caught it is kept as the inner
 * exception. Close should end the session so the Excel process is quit.
 */
namespace GarteDex {
    using System;
    using System.Reflection;
    using Microsoft.VisualBasic.CompilerServices;

    /// <summary>
    /// The two-argument constructor keeps the caught exception as InnerException, so callers see
    /// the Russian message and the original cause.
    /// </summary>
    public class ExcelException : Exception
    {
        public ExcelException(string msg, System.Exception inner) : base(msg, inner)
        {
        }

        public ExcelException(string msg) : base(msg)
        {
        }
    }

    public class Excel
    {
        public Excel()
        {
        }

        /// <summary>
        /// Both fields stay null until Load or CreateBook runs, and the null checks in Close, Save,
        /// SaveAs, GetList and GetLists depend on that.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application app;
        private Microsoft.Office.Interop.Excel.Workbook Book;

        public void Load(string fileName)
        {
            // Start Excel and get Application object.

            app = new Microsoft.Office.Interop.Excel.Application();
            if (app == null)
            {
                throw new ExcelException("Не удаётся запустить Excel");
            }

            try
            {
                // Missing.Value fills every optional parameter of Open so Excel uses its defaults;
                // any failure, such as a missing or unreadable file, is rethrown with the file
                // name.
                Book = (Microsoft.Office.Interop.Excel.Workbook)(app.Workbooks.Open(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value));
            }
            catch (Exception ex)
            {
                
                throw new ExcelException("Не удаётся открыть файл " + fileName, ex);
            }
        }

        public void CreateBook()
        {
            // Uses three sheets as the default count.
            CreateBook(3);
        }

        public void CreateBook(int ListCount)
        {
            app = new Microsoft.Office.Interop.Excel.Application();
            if (app == null)
            {
                throw new ExcelException("Не удаётся запустить Excel");
            }

            app.SheetsInNewWorkbook = 3;
            Book = (Microsoft.Office.Interop.Excel.Workbook)(app.Workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet));

            // The xlWBATWorksheet template starts the workbook with one sheet, and the loop adds
            // ListCount - 1 more, so ListCount 3 gives 1 + 2 = 3 sheets; for ListCount 1 or less
            // the loop does not run and one sheet remains.
            for (int i = 1; i <= ListCount - 1; i++)
            {
                Microsoft.Office.Interop.Excel._Worksheet currentList = (Microsoft.Office.Interop.Excel._Worksheet)Book.Worksheets[Book.Worksheets.Count];
                // Passing the current last sheet as the After argument, with count 1, appends each
                // new sheet at the end rather than before the active sheet.
                Book.Worksheets.Add(Missing.Value, currentList, 1, Missing.Value);
            }
        }

        /// <summary>
        /// Closes the workbook with default arguments, then quits the Application; the fields are
        /// not reset to null afterwards.
        /// </summary>
        public void Close()
        {
            if (Book != null)
            {
                ((Microsoft.Office.Interop.Excel._Workbook)Book).Close(Missing.Value, Missing.Value, Missing.Value);
            }

            if (app != null)
            {
                ((Microsoft.Office.Interop.Excel._Application)app).Quit();
            }
        }

        public void Save()
        {
            if (Book == null)
            {
                throw new ExcelException("Книга не открыта");
            }

            try
            {
                Book.Save();
            }
            catch (Exception ex)
            {
                throw new ExcelException("Не удалось сохранить файл " + this.Book.Name, ex);
            }
        }

        public void SaveAs(string fileName)
        {
            if (Book == null)
            {
                throw new ExcelException("Книга не открыта");
            }

            try
            {
                // xlNoChange keeps the workbook's access mode; the other optional arguments take
                // Excel's defaults.
                Book.SaveAs(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            catch (Exception ex)
            {
                throw new ExcelException("Не удалось сохранить файл " + fileName, ex);
            }

        }

        public object GetValue(string Adress, string list)
        {
            try
            {
                object currentCell = GetRange(Adress, list);
                // Value is read through late binding because GetRange returns object; an address
                // that covers several cells returns a two-dimensional array instead of a single
                // value.
                return NewLateBinding.LateGet(currentCell, null, "Value", new object[] { }, null, null, null);
            }
            catch (Exception ex)
            {
                throw new ExcelException("Ошибка при получения значения Excel", ex);
            }
        }

        public void SetValue(string Adress, string list, object value)
        {
            try
            {
                object currentCell = GetRange(Adress, list);
                NewLateBinding.LateSet(currentCell, null, "Value", new object[] { value }, null, null);
                // Всегда выводим значение в текстовом виде, чтобы личный кабинет не преобразовывал
                // длинные номера в вид 1,2E+19
                NewLateBinding.LateSet(currentCell, null, "NumberFormat", new object[] { "@" }, null, null);
            }
            catch (Exception ex)
            {
                throw new ExcelException("Ошибка при установке значения в файл Excel", ex);
            }
        }

        /// <summary>
        /// Sets one Value for the whole rectangle between the two corner addresses, so a
        /// two-dimensional array sized to that range fills it in one call; unlike SetValue, no text
        /// format is applied.
        /// </summary>
        public void SetArray(string Adress1, string Adress2, string list, object value)
        {
            try
            {
                object currentCell = GetRange(Adress1, Adress2, list);
                NewLateBinding.LateSet(currentCell, null, "Value", new object[] { value }, null, null);
            }
            catch (Exception ex)
            {
                throw new ExcelException("Ошибка при установке значения в файл Excel", ex);
            }

        }

        public object GetRange(string Adress, string list)
        {
            Microsoft.Office.Interop.Excel._Worksheet ws = GetList(list);
            if (ws == null)
            {
                throw new ExcelException("Не найден лист " + list);
            }

            // Missing.Value as the second argument means Adress alone defines the range, for
            // example "A1" or "A1:C3".
            return ws.get_Range(Adress, Missing.Value);
        }

        public object GetRange(string Adress1, string Adress2, string list)
        {
            Microsoft.Office.Interop.Excel._Worksheet ws = GetList(list);
            if (ws == null)
            {
                throw new ExcelException("Не найден лист " + list);
            }

            return ws.get_Range(Adress1, Adress2);
        }

        public bool ListExists(string list)
        {
            Microsoft.Office.Interop.Excel._Worksheet ws = GetList(list);
            return ws != null;
        }

        public Microsoft.Office.Interop.Excel._Worksheet GetList(string name)
        {
            if (Book == null)
            {
                throw new ExcelException("Книга не открыта");
            }

            Microsoft.Office.Interop.Excel.Sheets excelSheets = Book.Worksheets;
            // Sheets are numbered from 1, and the name test is exact and case-sensitive; the first
            // match is returned, and null when none matches, which ListExists relies on.
            for (int i = 1; i <= excelSheets.Count; i++)
            {
                Microsoft.Office.Interop.Excel._Worksheet excel_worksheet = (Microsoft.Office.Interop.Excel._Worksheet)excelSheets[i];
                if (name == excel_worksheet.Name)
                {
                    return excel_worksheet;
                }
            }

            return null;
        }

        public void CreateList(string name)
        {
            if (ListExists(name))
            {
                throw new ExcelException("Лист с таким именем уже существует: " + name);
            }

            // With every argument missing, Excel inserts the new sheet before the active sheet; a
            // name Excel rejects makes the assignment below throw a COM error, which is not
            // wrapped.
            Microsoft.Office.Interop.Excel._Worksheet currentList = (Microsoft.Office.Interop.Excel._Worksheet)(Book.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value));
            currentList.Name = name;
        }

        public string[] GetLists()
        {
            if (Book == null)
            {
                throw new ExcelException("Книга не открыта");
            }

            // The array length equals the sheet count, and i - 1 turns Excel's 1-based index into
            // the array's 0-based one, so names appear in tab order.
            string[] res = new string[Book.Worksheets.Count - 1 + 1];
            for (int i = 1; i <= Book.Worksheets.Count; i++)
            {
                Microsoft.Office.Interop.Excel._Worksheet excel_worksheet = (Microsoft.Office.Interop.Excel._Worksheet)Book.Worksheets[i];
                res[i - 1] = excel_worksheet.Name;
            }

            return res;
        }
    }
}
