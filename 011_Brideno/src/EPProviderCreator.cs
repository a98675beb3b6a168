/*
 * Wraps an EPPlus workbook behind the ExcelProvider interface. Create or OpenFile builds a package
 * and sets the current worksheet, the indexers and SetArray read and write cells of that
 * worksheet, and Save writes the package to a file. Package and Worksheet are shared state, so a
 * package must be created or opened before any cell access, and SelectSheet changes which sheet
 * later calls touch.
 */
using Brideno.Office;
using OfficeOpenXml;
using System.Linq;

namespace Brideno
{

    public class EPP_Excel : ExcelProvider
    {
        ExcelPackage Package;
        ExcelWorksheet Worksheet;

        public EPP_Excel()
        {
            // EPPlus needs a license context before packages are used; the setting is static, so
            // each construction sets it again for the whole process.
            ExcelPackage.LicenseContext = LicenseContext.Commercial;
        }
        public override string this[SheetPosition p]
        {
            get
            {
                // Position access converts the SheetPosition to an address string and goes through
                // the string indexer, so both paths follow its rules.
                string adr = GetAdrByPos(p);
                return this[adr];
            }
            set
            {
                string adr = GetAdrByPos(p);
                this[adr] = value;
            }
        }

        public override string this[string name]
        {
            get
            {
                var v = Worksheet.Cells[name].Value;
                // An empty cell has a null Value and reads as an empty string rather than null.
                if (v == null)
                    return "";
                return v.ToString();
            }
            set
            {
                // The string is written as a cell address when GetAdrPos accepts it; if GetAdrPos
                // throws, isCellName becomes true and the string is looked up among the workbook's
                // defined names instead.
                bool isCellName = false;
                try
                {
                    GetAdrPos(name);
                }
                catch { isCellName = true; }
                if (!isCellName)
                {
                    Worksheet.Cells[name].Value = value;
                }
                else
                {
                    // A name that is not in the workbook is ignored without error.
                    if (Package.Workbook.Names.ContainsKey(name))
                    {
                        var nameObj = Package.Workbook.Names[name];
                        if (nameObj != null)
                            nameObj.Value = value;
                    }
                }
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

        public override void Close()
        {
            if (Package != null)
                Package.Dispose();
        }

        public override void Create()
        {
            // Releases any previous package before replacing it.
            Close();
            Package = new ExcelPackage();
            Worksheet = Package.Workbook.Worksheets.Add("Лист 1");
        }

        public override void Dispose()
        {
            if (Package != null)
            {
                Package.Dispose();
            }
        }

        public override int GetSheetCount()
        {
            if (Package != null)
                return Package.Workbook.Worksheets.Count;
            return 0;
        }

        public override void OpenFile(string fileName)
        {
            Close();
            var file = new System.IO.FileInfo(fileName);
            Package = new ExcelPackage(file);
            // The first worksheet in the collection becomes current; other sheets are reached
            // through SelectSheet.
            Worksheet = Package.Workbook.Worksheets[0];
        }

        public override void Save(string fileName)
        {
            if (Package != null)
            {
                Package.SaveAs(new System.IO.FileInfo(fileName));
            }
        }

        public override void SelectSheet(int num)
        {
            if (Package != null)
            {
                Worksheet = Package.Workbook.Worksheets[num];
            }
        }

        public override bool SelectSheet(string sheetName)
        {
            var res = Package.Workbook.Worksheets.FirstOrDefault(s => s.Name == sheetName);
            if(res != null)
            {
                Worksheet = res;
                return true;
            }
            return false;
        }

        public override void SetArray(SheetPosition p1, SheetPosition p2, object[,] data)
        {
            // LoadFromArrays takes row arrays, so the rectangular array is copied into a jagged
            // one: the first dimension gives rows and the second gives columns, e.g. a 2×3 array
            // becomes two rows of three values.
            int len1 = data.GetLength(0);
            int len2 = data.GetLength(1);
            object[][] ldata = new object[len1][];
            for (int i1 = 0; i1 < len1; i1++)
            {
                ldata[i1] = new object[len2];
                for (int i2 = 0; i2 < len2; i2++)
                {
                    ldata[i1][i2] = data[i1, i2];
                }
            }
            // Values are placed starting at the top-left cell of the p1:p2 range.
            Worksheet.Cells[GetAdrByPos(p1) + ":" + GetAdrByPos(p2)].LoadFromArrays(ldata);
        }
    }
}
