namespace Brideno.Office
{   
    /// <summary>
    /// Позиция ячейки Excel (строка и столбец), 0 - строка сверху
    /// </summary>
    public class SheetPosition
    {
        /// <summary>
        /// Столбец - 0 - левый столбец
        /// </summary>
        public int Column { get; set; }
        /// <summary>
        /// Строка
        /// </summary>
        public int Row { get; set; }


        /// <summary>
        /// Defaults to column 0, row 0, which is cell A1.
        /// </summary>
        public SheetPosition() { }
        public SheetPosition(int c, int r) { Column = c; Row = r; }
    }
}
