/*
 * Reads and writes cells of a spreadsheet document through the UNO interfaces, behind the
 * ExcelProvider contract. Three fields hold the loaded component, its indexed sheet collection and
 * the current sheet, and Close clears all three. A caller opens or creates a document, picks a
 * sheet with SelectSheet, then reads or writes cells by position, cell name or address, or writes
 * a block through SetArray. Most cell accessors throw while no sheet is selected, and reads yield
 * a formula string, a double or null depending on the cell type.
 */
using System;
using System.Runtime.CompilerServices;

using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.container;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.sheet;
using unoidl.com.sun.star.table;

namespace Brideno.Office
{
  public partial class OpenOfficeCalc : ExcelProvider
  {
    /// <summary>
    /// Current sheet that every cell read and write goes through; SelectSheet sets it and Close
    /// clears it.
    /// </summary>
    private XSpreadsheet xSheet;
    /// <summary>
    /// The open document: Save casts it to XStorable and Close disposes it.
    /// </summary>
    private XComponent xComponent;
    /// <summary>
    /// Zero-based sheet collection of the document; GetSheetCount and SelectSheet throw while it is
    /// null.
    /// </summary>
    private XIndexAccess xIndexAccess;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void SetArray(SheetPosition p1, SheetPosition p2, object[,] data)
    {
      // Every element of data must be non-null, because its runtime type is passed to setValue
      // below.
      int dataRows = data.GetLength(0);
      int dataColumns = data.GetLength(1);

      XCellRangeData xCellRangeData = this.XSheet.getCellRangeByPosition(p1.Column, p1.Row, p2.Column, p2.Row) as XCellRangeData;

      // The range's current contents are read first and written back as a whole, so cells the data
      // does not cover keep their values. For example, a 3×3 range with 2×2 data replaces 4 cells
      // and leaves 5 unchanged.
      uno.Any[][] a = xCellRangeData.getDataArray();
      int rangeRows = a.GetLength(0);
      // The column count is taken from the first row, so the range must contain at least one row.
      int rangeColumns = a[0].GetLength(0);

      bool blActive = Progress.Active;

      for (int j = p1.Column; j <= p2.Column; ++j)
      {
        int l = j - p1.Column;

        // Progress is reported once per column, as an offset into the data's column count rather
        // than the range's.
        if (blActive)
          Progress.SetValue(l, dataColumns);

        for (int k = p1.Row; k <= p2.Row; ++k)
        {
          int i = k - p1.Row;

          // Only cells that lie inside both the data and the range are written, so either side may
          // be larger than the other.
          if (i < dataRows && i < rangeRows && l < dataColumns && l < rangeColumns)
            a[i][l].setValue(data[i, l].GetType(), data[i, l]);
        }
      }

      xCellRangeData.setDataArray(a);
    }

    public override string this[SheetPosition p]
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // A cell that holds neither a formula nor a value reads as an empty string, not null.
        object valueByPos = this.GetValueByPos(p.Column, p.Row);
        if (valueByPos != null)
          return valueByPos.ToString();
        return "";
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // The text goes through setFormula, the same path the other indexers use.
        this.SetValueByPos(p.Column, p.Row, (string)value);
      }
    }

    public override string this[int col, int row]
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        object valueByPos = this.GetValueByPos(col, row);
        if (valueByPos != null)
          return valueByPos.ToString();
        return "";
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValueByPos(col, row, (string)value);
      }
    }

    public override string this[string name]
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        object valueByName = this.GetValueByName(name);
        if (valueByName != null)
          return valueByName.ToString();
        return "";
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.SetValueByName(name, (string)value);
      }
    }

    private XSpreadsheet XSheet
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.xSheet;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.xSheet = value;
      }
    }

    private XComponent XComponent
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.xComponent;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.xComponent = value;
      }
    }

    private XIndexAccess XIndexAccess
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.xIndexAccess;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.xIndexAccess = value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetSheetCount()
    {
      if (this.XIndexAccess == null)
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
      return this.XIndexAccess.getCount();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void SelectSheet(int num)
    {
      if (this.XIndexAccess == null)
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
      // Valid indexes run from 0 to the sheet count minus one; for 3 sheets, 3 is rejected.
      if (num < 0 || num >= this.GetSheetCount())
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105646));
      uno.Any anySheet = this.XIndexAccess.getByIndex(num);
      this.XSheet = (XSpreadsheet)anySheet.Value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OpenFile(string fileName)
    {
      // The path is reshaped by removePartsFix, the same step Save applies, so opening and saving
      // accept paths in the same form.
      this.LoadDocument(OpenOfficeCalc.removePartsFix((object)fileName));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Create()
    {
      this.LoadDocument(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105780));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Save(string fileName)
    {
      if (this.XComponent == null)
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
      // A single store property is passed, so the output format comes from this value and not from
      // the file name.
      PropertyValue[] propertyValueArray = new PropertyValue[1]
      {
        new PropertyValue(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105826), 0, new uno.Any(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105850)), PropertyState.DIRECT_VALUE)
      };
      XStorable xStorable = (XStorable)this.XComponent;
      xStorable.storeAsURL(OpenOfficeCalc.removePartsFix((object)fileName), propertyValueArray);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Close()
    {
      // Disposing the component and then nulling all three fields makes later cell and sheet calls
      // throw until a document is loaded again, and allows Close to run more than once.
      if (this.XComponent != null)
        this.XComponent.dispose();
      this.XComponent = null;
      this.XSheet = null;
      this.XIndexAccess = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string removePartsFix(object a)
    {
      // Replaces one substring throughout the path, then prefixes a fixed string, turning a local
      // path into the form storeAsURL and loading expect.
      a = ((string)a).Replace(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(14008), E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(27568));
      return E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105876) + (string)a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private object GetCellValue(XCell cell)
    {
      // The cell type is compared by its enum name: one name yields the formula text and the other
      // the numeric value. Any other type yields null.
      string cellType = cell.getType().ToString();
      if (cellType == E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105896))
        return (object)cell.getFormula();
      if (cellType == E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105908))
        return (object)cell.getValue();
      return (object)null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetValueByPos(int col, int row)
    {
      if (this.XSheet == null)
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
      XCell xcell = (XCell)this.XSheet.getCellByPosition(col, row);
      return this.GetCellValue(xcell);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetValueByName(string name)
    {
      if (this.XSheet == null)
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
      // The name must resolve to a single cell; for a multi-cell range the cast yields null.
      XCell cell = ((XCellRange)this.XSheet).getCellRangeByName(name) as XCell;
      return this.GetCellValue(cell);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetValueByPos(int col, int row, string val)
    {
      if (this.XSheet == null)
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
      this.XSheet.getCellByPosition(col, row).setFormula(val);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetValueByPos(int col, int row, double val)
    {
      if (this.XSheet == null)
        throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
      // Writes a number directly, unlike the string overload, which writes through setFormula.
      this.XSheet.getCellByPosition(col, row).setValue(val);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetValueByName(string name, string val)
    {
      // Every failure here, including a missing sheet or a name that is not a single cell, is
      // passed on to the caller, so the write is never dropped silently.
      try
      {
        if (this.XSheet == null)
          throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
        (this.XSheet.getCellRangeByName(name) as XCell).setFormula(val);
      }
      catch
      {
        throw;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetValueByName(string name, double val)
    {
      try
      {
        // Unlike the string overload, this write runs inside a catch that returns without
        // rethrowing.
        if (this.XSheet == null)
          throw new Exception(E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7.q7ONJmL2ADu(105606));
        (this.XSheet.getCellRangeByName(name) as XCell).setValue(val);
      }
      catch
      {
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetValueByAdr(string adr)
    {
      // Resolves the address text to a column and row, then reads through the same path as a
      // positional read.
      SheetPosition adrPos = this.GetAdrPos(adr);
      return this.GetValueByPos(adrPos.Column, adrPos.Row);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetValueByAdr(string adr, string val)
    {
      SheetPosition adrPos = this.GetAdrPos(adr);
      this.SetValueByPos(adrPos.Column, adrPos.Row, val);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetValueByAdr(string adr, double val)
    {
      SheetPosition adrPos = this.GetAdrPos(adr);
      this.SetValueByPos(adrPos.Column, adrPos.Row, val);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Dispose()
    {
      // Disposal only closes the document; the object can still open another document afterwards.
      this.Close();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public OpenOfficeCalc()
    {
    }
  }
}
