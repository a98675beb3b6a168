/*
 * Implements the spreadsheet interface over a GarteDex.Excel object, which is created in the
 * constructor. The positions and indexers are zero-based, and one is added to row and column
 * before each call. OpenFile initialises the object and opens the workbook; Close and Dispose end
 * it.
 */
namespace Brideno.Ofiice
{
    public class MSExcel : ExcelProvider
    {
        private GarteDex.Excel Excel;
        string path;
        string[] nameOfLists;
        public MSExcel()
        {
            Excel = new GarteDex.Excel();
        }
        public override void SetArray(SheetPosition p1, SheetPosition p2, object[,] data)
        {
            Excel.SetArray(p1.Row + 1, p1.Col + 1, data, true);
        }
        public override void Create()
        {
            Excel.NewFile();
        }
        public void Save()
        {
            Excel.Save();
        }
        public bool HasList(string list)
        {
            return true;
        }
        public void SelectSheet(string name)
        {
            Excel.ActiveSheet(name);
        }
        public override string this[SheetPosition p]
        {
            get
            {
                return Excel.GetVal(p.Row + 1, p.Col + 1);
            }
            set
            {
                Excel.SetVal(p.Row+1, p.Col+1, value);
            }
        }
        /// <summary>
        /// The indexer takes column first, but the wrapped calls take row first, so the order is
        /// swapped here.
        /// </summary>
        public override string this[int col, int row]
        {
            get
            {
                return Excel.GetVal(row+1,col+1 );
            }
            set
            {
                Excel.SetVal(row+1,col+1,value );
            }
        }

        /// <summary>
        /// The row and column go to SetData as given, without the +1 the indexers add, and Change
        /// is called after each write.
        /// </summary>
        public void SetObject(int col, int row, object val)
        {
            Excel.SetData(row, col, val);
            Excel.Change();
        }

        public override string this[string name]
        {
            get
            {
                return Excel.GetVal(name);
            }
            set
            {
                Excel.SetVal(name,value);
            }
        }
        /// <summary>
        /// ExcelProc takes both arguments by ref, so the parameters are passed and the caller's
        /// strings stay untouched.
        /// </summary>
        private void RunExcelProc(string procName, string argument)
        {
            Excel.ExcelProc(ref procName, ref argument);
        }
        public override void OpenFile(string fileName)
        {
            path = fileName;
            Excel.SaveToAll = true;
            Excel.Init(false);
            Excel.Workbooks.Open(fileName);
        }

        public override int GetSheetCount()
        {
            return Excel.Workbooks.Count;
        }

        public override void SelectSheet(int num)
        {
            Excel.ActiveSheet(num);
        }
        public override void Close()
        {
            Excel.End();
        }
        public override void Save(string fileName)
        {
            Excel.SaveAs(fileName);
        }
        public override void Dispose()
        {
            Excel.End();
            Excel.Dispose();
        }
    }
}
