/*
 * Abstract spreadsheet layer: a creator assigned by the host builds concrete providers, which open
 * or create a workbook, select sheets, read and write cells, and save. The base class converts
 * letter-number cell addresses to zero-based SheetPosition values and back, so the string SetArray
 * overload resolves both corners before the provider's own overload runs.
 */
using System;

namespace Brideno.Office{
    public abstract class ExcelProvider: IDisposable{

        /// <summary>
        /// Set by the host at start (EPProviderCreator: EPPlus); CreateProvider builds through it.
        /// </summary>
        public static IExcelProviderCreator ProviderCreator { get; set; }

        /// <summary>
        /// ProviderCreator must be assigned before the first call; if it is null, the member access
        /// throws NullReferenceException.
        /// </summary>
        public static ExcelProvider CreateProvider() => ProviderCreator.Create();

        public abstract bool SelectSheet(string sheetName);


        public abstract string this[SheetPosition p]{get;set;}
        public abstract string this[int col, int row]{get;set;}
        public abstract string this[string name]{get;set;}


        public abstract void OpenFile(string fileName);
        public abstract void Create();
        public abstract int GetSheetCount();
        public abstract void SelectSheet(int num);

        public abstract void Close();
        public abstract void Dispose();
        public abstract void Save(string fileName);

        public abstract void SetArray(SheetPosition p1, SheetPosition p2, object[,] data);

        public SheetPosition GetAdrPos(string adr){
            SheetPosition pos = new SheetPosition();
            try{

                int cl, row;
                int n = 0;
                while(n < adr.Length && n < 3 && Char.IsLetter(adr[n])) n++;
                // Lowercase letters work because the letter prefix is upper-cased here.
                string adrLine = adr.Substring(0,n).ToUpper();
                string ss = adr.Substring(n, adr.Length-n);
                // Up to three leading letters (XFD is the last column) are read, so "AA10" gives
                // column 26; "B3" gives column 1, row 2.
                cl = adrLine[0]-'A';
                for(int k = 1; k < adrLine.Length; k++) cl = (cl + 1) * 26 + (adrLine[k]-'A');
                row = Int32.Parse(ss) - 1;
                pos.Column = cl;
                pos.Row = row;
            }
            catch{
                // Every failure in the parsing above ends here, such as an address with no leading
                // letter or a non-numeric row part, and is replaced by one Exception naming the
                // address.
                throw new Exception("Ошибка интерпретации адреса " + adr);
            }

            return pos;

        }

        // Возвращает адрес ячейки в текстовом формате A1, B1, C1 ...
        string letter(int a){
            return ((Char)('A' + a)).ToString();
        }
        public string GetAdrByPos(SheetPosition p){
            String adr;
            if(p.Column > 25){
                // Two letters come from the quotient and remainder: column 27 gives 27/26-1 = 0
                // ('A') and 27%26 = 1 ('B'), so "AB"; the row number is appended as stored.
                adr = letter(p.Column / 26 - 1) + letter(p.Column % 26);
            }
            else{
                adr = letter(p.Column);
            }
            return adr + p.Row.ToString();
        }

        /// <summary>
        /// Both addresses are parsed first, so a malformed one throws before the provider's
        /// SetArray receives the data.
        /// </summary>
        public void SetArray(string adr1, string adr2, object[,] data){
            SetArray(GetAdrPos(adr1), GetAdrPos(adr2), data);
        }



    }

    /// <summary>
    /// Zero-based column and row, as produced by GetAdrPos; a new instance points at column 0, row
    /// 0.
    /// </summary>
    public class SheetPosition{
        public SheetPosition(){
        }

        public SheetPosition(int c, int r){
            Column = c;
            Row = r;
        }

        public int Column { get; set; } = 0;
        public int Row { get; set; } = 0;
    }
}
