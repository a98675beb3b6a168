/*
 * Drives a Calc spreadsheet through the UNO API behind the ExcelProvider interface. Load
 * bootstraps a UNO context, opens a hidden document from a URL and caches its sheet collection and
 * first sheet. Every cell read and write then goes to whichever sheet CurrentSheet holds, so
 * OpenFile or Create must run before any cell access. Reads turn a cell into null, a double, a
 * string or formula text, while writes go through setString, setFormula or setValue. Close and
 * Dispose release the document.
 */
namespace Brideno.Ofiice;

using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Windows.Forms;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.container;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.sheet;
using unoidl.com.sun.star.table;
using unoidl.com.sun.star.uno;
using unoidl.com.sun.star.util;
using uno;

public class OpenOfficeCalc : ExcelProvider
{
    /// <summary>
    /// Sheet that every position- and name-based cell access targets; Load and SelectSheet set it.
    /// </summary>
    private XSpreadsheet sheet;
    private XComponent document;
    private XIndexAccess sheets;

    /// <summary>
    /// Copies data cell by cell into the rectangle from p1 to p2, clamped to whichever is smaller,
    /// the rectangle or the array; e.g. p1=(1,1), p2=(3,2) and a 5x5 array give 2 rows and 3
    /// columns. Lower bounds are added so an array not starting at 0 is still read from its first
    /// element, and null items are written as empty strings.
    /// </summary>
    public override void SetArray(SheetPosition p1, SheetPosition p2, object[,] data)
    {
        int rows = Math.Min(p2.Row - p1.Row + 1, data.GetLength(0));
        int cols = Math.Min(p2.Column - p1.Column + 1, data.GetLength(1));
        int rowBase = data.GetLowerBound(0);
        int colBase = data.GetLowerBound(1);
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                object value = data[rowBase + i, colBase + j];
                string text = (value == null) ? "" : Conversions.ToString(value);
                this.SetValueByPos(p1.Column + j, p1.Row + i, text);
            }
        }
    }

    public override string this[SheetPosition p]
    {
        get
        {
            // An empty cell reads as null and is returned as an empty string; any other value goes
            // through Conversions.ToString.
            return (this.GetValueByPos(p.Column, p.Row) == null) ? "" : Conversions.ToString(this.GetValueByPos(p.Column, p.Row));
        }
        set
        {
            this.SetValueByPos(p.Column, p.Row, value);
        }
    }

    public override string this[int col, int row]
    {
        get
        {
            return (this.GetValueByPos(col, row) == null) ? "" : Conversions.ToString(this.GetValueByPos(col, row));
        }
        set
        {
            this.SetValueByPos(col, row, value);
        }
    }

    public override string this[string name]
    {
        get
        {
            return (this.GetValueByName(name) == null) ? "" : Conversions.ToString(this.GetValueByName(name));
        }
        set
        {
            this.SetValueByName(name, value);
        }
    }

    private XSpreadsheet CurrentSheet
    {
        get
        {
            return this.sheet;
        }
        set
        {
            this.sheet = value;
        }
    }

    private XComponent Document
    {
        get
        {
            return this.document;
        }
        set
        {
            this.document = value;
        }
    }

    private XIndexAccess Sheets
    {
        get
        {
            return this.sheets;
        }
        set
        {
            this.sheets = value;
        }
    }

    public override int GetSheetCount()
    {
        return this.Sheets.getCount();
    }

    /// <summary>
    /// num counts from 1, so SelectSheet(1) picks index 0.
    /// </summary>
    public override void SelectSheet(int num)
    {
        this.CurrentSheet = (XSpreadsheet)this.Sheets.getByIndex(num - 1).Value;
    }

    public override void OpenFile(string fileName)
    {
        this.Load(OpenOfficeCalc.ToUrl(fileName));
    }

    public override void Create()
    {
        this.Load("private:factory/scalc");
    }

    public override void Save(string fileName)
    {
        ((XStorable)this.Document).storeAsURL(OpenOfficeCalc.ToUrl(fileName), new PropertyValue[1]
        {
            new PropertyValue
            {
                Name = "AsTemplate",
                Value = new uno.Any(false)
            }
        });
    }

    public override void Close()
    {
        ((XCloseable)this.Document).close(false);
        // Clearing the reference lets Load and Dispose tell that no document is open.
        this.Document = null;
    }

    /// <summary>
    /// Any open document is closed first, so an instance holds one document at a time. The Hidden
    /// property loads it without a visible window, and the first sheet becomes current.
    /// </summary>
    private void Load(string url)
    {
        if (this.Document != null)
        {
            this.Close();
        }
        XComponentContext context = uno.util.Bootstrap.bootstrap();
        XMultiServiceFactory factory = (XMultiServiceFactory)context.getServiceManager();
        XComponentLoader loader = (XComponentLoader)factory.createInstance("com.sun.star.frame.Desktop");
        this.Document = loader.loadComponentFromURL(url, "_blank", 0, new PropertyValue[1]
        {
            new PropertyValue
            {
                Name = "Hidden",
                Value = new uno.Any(true)
            }
        });
        this.Sheets = (XIndexAccess)((XSpreadsheetDocument)this.Document).getSheets();
        this.CurrentSheet = (XSpreadsheet)this.Sheets.getByIndex(0).Value;
    }

    private static string ToUrl(string fileName)
    {
        return "file:///" + Path.GetFullPath(fileName).Replace("\\", "/");
    }

    private static string GetCellName(object cell)
    {
        string name = Conversions.ToString(((XPropertySet)cell).getPropertyValue("AbsoluteName").Value);
        // Strips every absolute-reference marker, so $A$1 becomes A1.
        return name.Replace("$", "");
    }

    /// <summary>
    /// EMPTY gives null, VALUE a double, TEXT the string; anything else, such as a formula cell,
    /// returns its formula text.
    /// </summary>
    private object GetCellValue(XCell cell)
    {
        switch (cell.getType())
        {
            case CellContentType.EMPTY:
                return null;
            case CellContentType.VALUE:
                return cell.getValue();
            case CellContentType.TEXT:
                return ((XText)cell).getString();
            default:
                return cell.getFormula();
        }
    }

    private XCell GetCellByName(string name)
    {
        // Takes the top-left cell of the named range, so A1:B2 resolves to A1.
        return this.CurrentSheet.getCellRangeByName(name).getCellByPosition(0, 0);
    }

    public object GetValueByPos(int col, int row)
    {
        return this.GetCellValue(this.CurrentSheet.getCellByPosition(col, row));
    }

    public object GetValueByName(string name)
    {
        return this.GetCellValue(this.GetCellByName(name));
    }

    public void SetValueByPos(int col, int row, string val)
    {
        ((XText)this.CurrentSheet.getCellByPosition(col, row)).setString(val);
        // setFormula runs after setString on the same cell, so this call decides what the cell
        // finally holds.
        this.CurrentSheet.getCellByPosition(col, row).setFormula(val);
    }

    public void SetValueByPos(int col, int row, double val)
    {
        this.CurrentSheet.getCellByPosition(col, row).setValue(val);
    }

    public void SetValueByName(string name, string val)
    {
        this.GetCellByName(name).setFormula(val);
    }

    public void SetValueByName(string name, double val)
    {
        this.GetCellByName(name).setValue(val);
    }

    public object GetValueByAdr(string adr)
    {
        return this.GetCellValue(this.GetCellByName(adr));
    }

    public void SetValueByAdr(string adr, string val)
    {
        this.GetCellByName(adr).setFormula(val);
    }

    public void SetValueByAdr(string adr, double val)
    {
        this.GetCellByName(adr).setValue(val);
    }

    /// <summary>
    /// Closes only while a document is still open, so calling it after Close does nothing.
    /// </summary>
    public override void Dispose()
    {
        if (this.Document != null)
        {
            this.Close();
        }
    }

    public OpenOfficeCalc()
    {
        this.sheet = null;
        this.document = null;
        this.sheets = null;
    }
}
