/*
 * Holds a column and row pair that the spreadsheet provider passes on to cell access.
 */
namespace Brideno.Ofiice;

using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using unoidl.com.sun.star.container;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.sheet;
using unoidl.com.sun.star.table;
using unoidl.com.sun.star.uno;
using uno;

public class SheetPosition
{
    public SheetPosition()
    {
    }

    /// <summary>
    /// Column comes first, matching the col, row order used elsewhere.
    /// </summary>
    public SheetPosition(int c, int r)
    {
        this.Column = c;
        this.Row = r;
    }

    public int Column
    {
        get; set;
    }

    public int Row
    {
        get; set;
    }
}
