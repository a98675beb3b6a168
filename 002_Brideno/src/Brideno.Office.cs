/*
 * Wraps an EPPlus ExcelPackage as an Office.ExcelProvider so callers can read and write cells by
 * address, defined name, column/row or SheetPosition. Create or OpenFile must run before any cell
 * access, because both replace the package and set ws, the sheet every indexer and SetArray uses.
 * SelectSheet can switch that sheet later. The file also defines two event-argument types and a
 * factory that returns new EPP_Excel instances.
 */
using System;
using System.Linq;
using OfficeOpenXml;
using System.IO;

namespace Brideno
{
    public class EPP_Excel : Office.ExcelProvider
    {
        /// <summary>
        /// The open package stays null until Create or OpenFile runs.
        /// </summary>
        ExcelPackage pck = null;
        /// <summary>
        /// The current worksheet, used by every indexer and by SetArray.
        /// </summary>
        ExcelWorksheet ws = null;

        public EPP_Excel()
        {
        }

        /// <summary>
        /// Converts the position to an address and defers to the string indexer, so the same
        /// empty-value and name rules apply.
        /// </summary>
        public override string this[Office.SheetPosition p]
        {
            get
            {
                return this[GetAdrByPos(p)];
            }
            set
            {
                this[GetAdrByPos(p)] = value;
            }
        }

        public override string this[string name]
        {
            get
            {
                var val = ws.Cells[name].Value;
                // An empty cell reads back as an empty string rather than null.
                if (val == null)
                    return "";
                return val.ToString();
            }
            set
            {
                bool res = false;
                // GetAdrPos serves only as a test here: if it throws, the string is not treated as
                // a cell address and is looked up as a workbook defined name instead.
                try
                {
                    GetAdrPos(name);
                }
                catch
                {
                    res = true;
                }
                if (res == false)
                    ws.Cells[name].Value = value;
                else
                {
                    // An unknown name is ignored rather than added.
                    if (pck.Workbook.Names.ContainsKey(name))
                    {
                        var range = pck.Workbook.Names[name];
                        if (range != null)
                            range.Value = value;
                    }
                }
            }
        }

        public override string this[int col, int row]
        {
            get
            {
                return this[new Office.SheetPosition(col, row)];
            }
            set
            {
                this[new Office.SheetPosition(col, row)] = value;
            }
        }

        public override void Close()
        {
            if (pck != null)
            {
                pck.Dispose();
            }
        }

        /// <summary>
        /// Releases any open package, then starts an empty workbook with one new sheet, which
        /// becomes the current sheet.
        /// </summary>
        public override void Create()
        {
            Close();
            pck = new ExcelPackage();
            ws = pck.Workbook.Worksheets.Add("Лист1");
        }

        public override void Dispose()
        {
            if (pck != null)
            {
                pck.Dispose();
            }
        }

        /// <summary>
        /// Returns 0 when no package has been created or opened.
        /// </summary>
        public override int GetSheetCount()
        {
            if (pck != null)
            {
                return pck.Workbook.Worksheets.Count;
            }
            return 0;
        }

        public override void OpenFile(string fileName)
        {
            Close();
            pck = new ExcelPackage(new FileInfo(fileName));
            // The sheet at index 0 becomes current, so an earlier selection does not carry over.
            ws = pck.Workbook.Worksheets[0];
        }

        public override void Save(string fileName)
        {
            if (pck == null)
                return;

            pck.SaveAs(new FileInfo(fileName));
        }

        public override void SelectSheet(int num)
        {
            if (pck == null)
                return;

            ws = pck.Workbook.Worksheets[num];
        }

        /// <summary>
        /// Requires an exact name match; when nothing matches it returns false and keeps the
        /// current sheet.
        /// </summary>
        public override bool SelectSheet(string sheetName)
        {
            var wsheets = pck.Workbook.Worksheets;
            ExcelWorksheet temp = wsheets.FirstOrDefault(a => a.Name == sheetName);
            if (temp == null)
                return false;
            ws = temp;
            return true;
        }

        public override void SetArray(Office.SheetPosition p1, Office.SheetPosition p2, object[,] data)
        {
            // Flattens the array row by row, so for a 2×3 array data[1,2] goes to conv[1*3+2] =
            // conv[5] and is then written to start.Row+1, start.Column+2.
            var dimX = data.GetLength(0);
            var dimY = data.GetLength(1);

            object[] conv = new object[dimX * dimY];

            int i = 0;
            for (int x = 0; x < dimX; x++)
            {
                for (int y = 0; y < dimY; y++)
                {
                    conv[i] = data[x, y];
                    i++;
                }
            }

            // The flat list is written cell by cell from p1, with the first dimension as rows.
            var start = ws.Cells[GetAdrByPos(p1)].Start;
            for (int x = 0; x < dimX; x++)
                for (int y = 0; y < dimY; y++)
                    ws.Cells[start.Row + x, start.Column + y].Value = conv[x * dimY + y];
        }
    }

    /// <summary>
    /// Carries one RegData item and the count of frames reported lost alongside it.
    /// </summary>
    public class DataReceiveEventArgs : EventArgs
    {
        RegData data;
        int framesLost;

        public DataReceiveEventArgs(RegData data, int framesLost)
        {
            this.data = data;
            this.framesLost = framesLost;
        }

        public int FramesLost
        {
            get => framesLost;
        }

        public RegData Data
        {
            get
            {
                return data;
            }
        }
    }

    /// <summary>
    /// Command has a public setter, so the receiver of these args can replace the command.
    /// </summary>
    public class RegCmdEventArgs : EventArgs
    {
        RegCommand command;

        public RegCmdEventArgs(RegCommand command)
        {
            this.command = command;
        }


        public RegCommand Command
        {
            get => command;
            set
            {
                command = value;
            }
        }
    }

    public class EPProviderCreator : Office.IExcelProviderCreator
    {
        public Office.ExcelProvider Create()
        {
            return new EPP_Excel();
        }
    }
}
