/*
 * Drives Excel through COM interop to create or open a workbook, keep a cached array of its
 * worksheet names, track one current sheet by name, and read or write cells on that sheet. Create
 * and OpenFile first call Close, start a new Excel application from its COM class id, fill the
 * name cache with GetLists and then select the first sheet. SelectSheet, HasList and GetSheetCount
 * work on the cached names. The indexers and SetArray look up the current sheet's Worksheet again
 * on every access. Close, also reached through Dispose, closes the workbook, quits the application
 * and drops both references.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace Brideno.Office
{
    public partial class MSExcel : ExcelProvider
    {
        Microsoft.Office.Interop.Excel.Application appXL;
        Microsoft.Office.Interop.Excel.Workbook workbookXL;

        /// <summary>
        /// Name of the sheet that the indexers and SetArray act on; only the SelectSheet overloads
        /// assign it.
        /// </summary>
        string strCurrentList = null;
        /// <summary>
        /// Worksheet names in workbook order, zero-based; assigned only by Create and OpenFile, so
        /// it is not refreshed when sheets change later.
        /// </summary>
        string[] lists = null;

        #region Common Constructors

        /// <summary>
        /// Closes the workbook and quits the application, then clears both references, so a second
        /// Close does not call them again on objects that are already closed.
        /// </summary>
        public override void Close()
        {
            if (workbookXL != null) { workbookXL.Close(Type.Missing, Type.Missing, Type.Missing); workbookXL = null; }

            if (appXL != null)
            {
                appXL.Quit();
                appXL = null;
            }
        }

        public override void Create()
        {
            // Shuts any earlier workbook and Excel instance before their references are
            // overwritten.
            Close();

            Type tp = Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
            appXL = (Microsoft.Office.Interop.Excel.Application)System.Activator.CreateInstance(tp);

            appXL.SheetsInNewWorkbook = 3;
            workbookXL = appXL.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);

            Sheets wsh = workbookXL.Worksheets;
            Worksheet worksheetXL;

            // Each Add passes the current last sheet as the After argument, so the two new sheets
            // are appended at the end.
            for (int i = 0; i < 2; i++)
                worksheetXL = (Worksheet)wsh.Add(Type.Missing, wsh[wsh.Count], Type.Missing, Type.Missing);

            // Names are read after the sheets are added, so the cache includes them.
            lists = GetLists();

            SelectSheet(0);
        }

        public override void Dispose()
        {
            Close();
        }

        #endregion

        #region Common Manipulators

        public override void OpenFile(string fileName)
        {
            Close();

            Type tp = Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
            appXL = (Microsoft.Office.Interop.Excel.Application)System.Activator.CreateInstance(tp);

            workbookXL = appXL.Workbooks.Open(fileName,
            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
            Type.Missing, Type.Missing, Type.Missing,
            Type.Missing, Type.Missing, Type.Missing);

            lists = GetLists();
            // If the workbook has no worksheets, it returns without selecting one, and
            // strCurrentList keeps whatever it held before.
            if (lists.Length == 0)
                return;

            SelectSheet(0);
        }

        #endregion

        #region Common Exporters

        public override void Save(string fileName)
        {
            // xlNoChange keeps the workbook's access mode; every other option is left at Excel's
            // default.
            workbookXL.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        public void Save()
        {
            workbookXL.Save();
        }

        #endregion

        #region Common Properties / Methods

        /// <summary>
        /// Returns the rectangle between two cell addresses on the named sheet, or null when no
        /// sheet has that exact name.
        /// </summary>
        private Range GetRange(string one, string two, string list)
        {
            Worksheet ws = RangeWorkSheet(list);

            if (ws == null)
                return null;

            return ws.Range[one, two];
        }

        public override void SetArray(SheetPosition p1, SheetPosition p2, object[,] data)
        {
            GetRange(GetAdrByPos(p1), GetAdrByPos(p2), strCurrentList).Value = data;
        }

        private Range GetRange(string one, string list)
        {
            Worksheet ws = RangeWorkSheet(list);

            if (ws == null)
                return null;

            return ws.Range[one, Type.Missing];
        }

        private object GetValue(string name, string list)
        {
            Range r = GetRange(name, list);
            // A missing sheet yields null here, which the string indexer turns into "".
            return r == null ? null : r.Value;
        }

        private void SetValue(string name, string list, object value)
        {
            GetRange(name, list).Value = value;
        }

        public bool HasList(string list)
        {
            string[] lsts = lists;

            for (int i = 0; i < lsts.Length; i++)
            {
                // Matching ignores case and surrounding spaces, so " Sheet1 " matches "sheet1".
                if (lsts[i].ToLower().Trim() == list.ToLower().Trim())
                    return true;
            }

            return false;
        }

        public override void SelectSheet(int num)
        {
            // num is a zero-based index into the cached names, not the one-based Excel index.
            strCurrentList = lists[num];
            RangeWorkSheet(strCurrentList).Activate();
        }

        public override bool SelectSheet(string name)
        {
            if (!HasList(name))
                return false;

            // Starts from the first name, and each match overwrites it, so when several names
            // compare equal the last one wins.
            strCurrentList = lists[0];

            string[] lsts = lists;

            for (int i = 0; i < lsts.Length; i++)
            {
                string list = lsts[i];

                if (list.ToLower().Trim() == name.ToLower().Trim())
                    strCurrentList = list;
            }

            RangeWorkSheet(strCurrentList).Activate();

            return true;
        }

        /// <summary>
        /// Scans worksheets for a case-sensitive exact name match and returns null if none matches.
        /// Throws if no workbook is open.
        /// </summary>
        private Worksheet RangeWorkSheet(string name)
        {
            if (workbookXL == null)
                throw new Exception("Лист '" + name + "' не найден!");

            Sheets sts = workbookXL.Worksheets;

            // The Excel Worksheets collection is one-based.
            for (int i = 1; i <= sts.Count; i++)
            {
                Worksheet ws = sts[i] as Worksheet;

                if (ws != null && ws.Name == name)
                    return ws;
            }

            return null;
        }

        public override int GetSheetCount()
        {
            // Counts the cached names, not the workbook's live sheets.
            return lists.Length;
        }

        public string[] GetLists()
        {
            if (workbookXL == null)
                throw new Exception("Книга не открыта!");

            Sheets works = workbookXL.Worksheets;
            string[] result = new string[works.Count];

            // Array slot i holds sheet i + 1, because the COM collection starts at 1.
            for (int i = 0; i < works.Count; i++)
            {
                result[i] = ((Worksheet)works[i + 1]).Name;
            }

            return result;
        }

        #endregion

        #region Common Indexers

        public override string this[SheetPosition p]
        {
            get
            {
                // Converts the position to an address string and uses the string indexer, so both
                // indexers read and write the current sheet.
                string name = GetAdrByPos(p);

                return this[name];
            }
            set
            {
                string name = GetAdrByPos(p);

                this[name] = value;
            }
        }

        public override string this[int col, int row]
        {
            get
            {
                return this[new SheetPosition(col, row)];
            }
            set
            {
                this[new SheetPosition(col, row)] = value;
            }
        }

        public override string this[string name]
        {
            get
            {
                // An empty cell or a missing sheet gives null, which is returned as "".
                object value = this.GetValue(name, strCurrentList);

                if (value != null)
                    return value.ToString();

                return "";
            }
            set
            {
                this.SetValue(name, strCurrentList, value);
            }
        }

        #endregion
    }
}
