/*
 * Holds the settings for one calibration export: an Excel template name, a sheet name,
 * semicolon-separated lists of cell addresses, constant names, a decimal limit and an accumulation
 * time, all shown in a property grid through the display and category attributes. The address
 * getters run each raw list through Split, so callers receive trimmed, upper-cased entries rather
 * than the stored text. RenameConst uses the four constant names to rewrite formula text, so A to
 * D must be set, as the constructor does, before it is called.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Brideno.Registration;

/// <summary>
/// Параметры калибровки координат
/// </summary>
public class CalibrationParams
{
    string _ExcelTemplate;
    /// <summary>
    /// Файл шаблона Excel
    /// </summary>
    [FileSearсh(Path = "CalibrationTemplates", Ext = ".xlsx", ShowExt = false), GDisplayName("Шаблон"), Category("Excel")]
    public string ExcelTemplate
    {
        get { return _ExcelTemplate; }
        set { _ExcelTemplate = value; }
    }

    string _SheetName;
    /// <summary>
    /// имя листа
    /// </summary>
    [GDisplayName("Название листа"), Category("Excel")]
    public string SheetName
    {
        get { return _SheetName; }
        set { _SheetName = value; }
    }

    string _PhisDataNameAdr;
    /// <summary>
    /// адрес сохранения названий физических величин в Excel
    /// </summary>
    [Category("Excel"), GDisplayName("Адреса сохранения названий физических параметров")]
    public string PhisDataNameAdr
    {
        get { return _PhisDataNameAdr; }
        set { _PhisDataNameAdr = value; }
    }

    string _CntAdr;
    /// <summary>
    /// адрес сохранения коэффициентов
    /// </summary>
    [GDisplayName("Адреса сохранения коэффициентов"), Category("Excel")]
    public string CntAdr
    {
        get { return _CntAdr; }
        set { _CntAdr = value; }
    }

    string _PhisDataAdr;
    /// <summary>
    /// адрес сохранения физических величин в Excel
    /// </summary>
    [GDisplayName("Адреса сохранения физических параметров"), Category("Excel")]
    public string PhisDataAdr
    {
        get { return _PhisDataAdr; }
        set { _PhisDataAdr = value; }
    }

    string _SourceDataAdr;
    /// <summary>
    /// адреса сохранения показаний прибора
    /// </summary>
    [GDisplayName("Адреса сохранения показаний прибора"), Category("Excel")]
    public string SourceDataAdr
    {
        get { return _SourceDataAdr; }
        set { _SourceDataAdr = value; }
    }
    string _ToolName;
    [GDisplayName("Тип прибора"), Category("Excel")]
    public string ToolName
    {
        get { return _ToolName; }
        set { _ToolName = value; }
    }

    /// <summary>
    /// Splits on ';' and drops empty pieces before trimming, so "a1:a3; b2 ;" yields ["A1:A3",
    /// "B2"], but "A1; ;B2" keeps a blank middle entry because the space-only piece is not empty at
    /// split time; upper-casing also changes any sheet name inside an address.
    /// </summary>
    string[] Split(string a)
    {
        return a.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim().ToUpper()).ToArray();
    }

    /// <summary>
    /// Each getter splits the current stored value on every call; CntAdr defaults to an empty
    /// string, so GetCntAdreses returns an empty array until it is set.
    /// </summary>
    public string[] GetPhisAdreses() { return Split(PhisDataAdr); }
    public string[] GetSourceAdreses() { return Split(SourceDataAdr); }
    public string[] GetCntAdreses() { return Split(CntAdr); }
    public string[] GetPhisNameAdreses() { return Split(PhisDataNameAdr); }

    bool _Ist;
    [GDisplayName("Источник"), TypeConverter(typeof(BooleanTypeConverter))]
    public bool HasIst
    {
        get { return _Ist; }
        set { _Ist = value; }
    }


    string _A;
    [GlobalizedCategory("Const names", "Имена констант")]
    public string A
    {
        get { return _A; }
        set { _A = value; }
    }
    string _B;
    [GlobalizedCategory("Const names", "Имена констант")]
    public string B
    {
        get { return _B; }
        set { _B = value; }
    }
    string _C;
    [GlobalizedCategory("Const names", "Имена констант")]
    public string C
    {
        get { return _C; }
        set { _C = value; }
    }
    string _D;
    [GlobalizedCategory("Const names", "Имена констант")]
    public string D
    {
        get { return _D; }
        set { _D = value; }
    }



    uint? _macDecimal;
    [GDisplayName("Макс. число знаков после запятой")]
    public uint? MacDecimal
    {
        get { return _macDecimal; }
        set { _macDecimal = value; }
    }


    uint _sec;
    [GDisplayName("Время накопления, с")]
    public uint AcumTimeS
    {
        get { return _sec; }
        set { _sec = value; }
    }

    /// <summary>
    /// Lower-cases the whole input first, then replaces the tokens in the order ts, ц, tc, й; each
    /// step works on the previous result, so with the defaults "Ts*x+tc" becomes "A*x+C", while a
    /// name for A that contains "tc" would itself be replaced by C.
    /// </summary>
    public string RenameConst(string input)
    {
        input = input.ToLower();
        input = input.Replace("ts", A);
        input = input.Replace("ц", B);
        input = input.Replace("tc", C);
        input = input.Replace("й", D);
        return input;
    }

    /// <summary>
    /// Defaults point at a sheet range for names, a matching value range and a longer range for
    /// instrument readings, each a single entry with no ';'; MacDecimal stays null and HasIst stays
    /// false.
    /// </summary>
    public CalibrationParams()
    {
        A = "A";
        B = "B";
        C = "C";
        D = "D";
        SheetName = "Калибровка";
        PhisDataNameAdr = "";
        PhisDataNameAdr = "Блок данных - физические величины!A1:A100";
        PhisDataAdr = "Блок данных - физические величины!B1:b100";
        SourceDataAdr = "Блок данных - показания прибора!B1:B1000";
        CntAdr = "";
        AcumTimeS = 10;
    }
}
