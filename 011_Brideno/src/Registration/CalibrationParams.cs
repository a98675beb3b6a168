/*
 * Describes where calibration results go in an Excel template: the template file, sheet name,
 * address strings for parameter names, coefficients, physical values and device readings, plus the
 * tool type, constant names A to D, the decimal limit and the accumulation time. Each address
 * string holds several cell addresses joined by '|'. The four Get*Adreses methods split their
 * string through SplitAddresses, which passes every piece through RenameConst so that the letters
 * A, B, C and D are replaced by the configured constant names.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    /// <summary>
    /// Описывает параметры калибровоки в NormXL
    /// </summary>
    public class CalibrationParams
    {
        private string _ExcelTmplT;
        private string _SheetName;
        private string _PhisDataNameAdr;
        private string _CntAdr;
        private string _PhisDataAdr;
        private string _SourceDataAdr;
        private string _ToolName;
        private bool _Ist;
        private string _a;
        private string _b;
        private string _C;
        private string _D;
        private UInt32? _MacDecimal;
        /// <summary>
        /// Accumulation time starts at one second unless set.
        /// </summary>
        private UInt32 _AcumTimeS = 1;

        /// <summary>
        /// Splits an address string on '|' and applies the constant renaming to each piece.
        /// </summary>
        private string[] SplitAddresses(string a)
        {
            // A null or empty string gives an empty array, so callers can loop without a null
            // check.
            if (string.IsNullOrEmpty(a))
            {
                return new string[0];
            }
            // Empty pieces are dropped, so "X1||X3|" gives two entries; spaces are not trimmed.
            return a.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries).Select(s => RenameConst(s)).ToArray();
        }


        public CalibrationParams()
        {
        
        }


        [FileSearсh(Path = "CalibrationTemplates", Ext = ".xls", ShowExt = false)]
        [Editor(typeof (SelectFileTypeEditor), typeof (UITypeEditor))]
        [Category("Excel")]
        [GDisplayName("Шаблон")]
        public string ExcelTemplate { get { return _ExcelTmplT; } set { _ExcelTmplT = value; } }


        [GDisplayName("Название листа")]
        [Category("Excel")]
        public string SheetName { get { return _SheetName; } set { _SheetName = value; } }

        [GDisplayName("Адреса сохранения названий физических параметров")]
        [Category("Excel")]
        public string PhisDataNameAdr { get { return _PhisDataNameAdr; } set { _PhisDataNameAdr = value; } }

        [GDisplayName("Адреса сохранения коэффициентов")]
        [Category("Excel")]
        public string CntAdr { get { return _CntAdr; } set { _CntAdr = value; } }

        [GDisplayName("Адреса сохранения физических параметров")]
        [Category("Excel")]
        public string PhisDataAdr { get { return _PhisDataAdr; } set { _PhisDataAdr = value; } }

        [GDisplayName("Адреса сохранения показаний прибора")]
        [Category("Excel")]
        public string SourceDataAdr { get { return _SourceDataAdr; } set { _SourceDataAdr = value; } }

        [GDisplayName("Тип прибора")]
        [Category("Excel")]
        public string ToolName { get { return _ToolName; } set { _ToolName = value; } }

        /// <summary>
        /// Physical value addresses after splitting and constant renaming.
        /// </summary>
        public string[] GetPhisAdreses()
        {
            return SplitAddresses(PhisDataAdr);
        }

        public string[] GetSourceAdreses()
        {
            return SplitAddresses(SourceDataAdr);
        }

        public string[] GetCntAdreses()
        {
            return SplitAddresses(CntAdr);
        }

        public string[] GetPhisNameAdreses()
        {
            return SplitAddresses(PhisDataNameAdr);

        }

        [TypeConverter(typeof (BooleanTypeConverter))]
        [GDisplayName("Источник")]
        public bool HasIst { get { return _Ist; } set { _Ist = value; } }

        [GlobalizedCategory("Const names", "Имена констант")]
        public string A { get { return _a; } set { _a = value; } }

        [GlobalizedCategory("Const names", "Имена констант")]
        public string B { get { return _b; } set { _b = value; } }

        [GlobalizedCategory("Const names", "Имена констант")]
        public string C { get { return _C; } set { _C = value; } }

        [GlobalizedCategory("Const names", "Имена констант")]
        public string D { get { return _D; } set { _D = value; } }

        [GDisplayName("Макс. число знаков после запятой")]
        public UInt32? MacDecimal { get { return _MacDecimal; } set { _MacDecimal = value; } }
        [GDisplayName("Время накопления, с")]
        public UInt32 AcumTimeS { get { return _AcumTimeS; } set { _AcumTimeS = value; } }



        /// <summary>
        /// Replaces every uppercase A, B, C and D in the input with the value of the matching
        /// property, in that order and case-sensitively.
        /// </summary>
        public string RenameConst(string input)
        {
            // The replacements are chained, so text inserted for one letter is scanned by the
            // later ones: with A = "B" and B = "F", "A5" becomes "B5" and then "F5". A null
            // constant makes String.Replace remove that letter.
            return input.Replace("A", A).Replace("B", B).Replace("C", C).Replace("D", D);
        }
    }
}
