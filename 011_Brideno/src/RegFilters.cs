/*
 * File-dialog filter strings in the "description|pattern" form that FileDialog.Filter expects,
 * with Russian descriptions. RD and GDT have no extension constant in RegExts, and Cls takes its
 * value from CLS.FileFilter.
 */
namespace Brideno
{
  public static class RegFilters
  {
    //Условные обозначения
    public static string RD { get { return "Файлы отчета (*.rd)|*.rd"; } }
    public static string Refer { get { return "Файлы справочника (*.rf)|*.rf"; } }
    public static string Assembly { get { return "Файлы плат (*.asmbl)|*.asmbl"; } }
    public static string Cfg { get { return "Файлы конфигураций(*.pcfg)|*.pcfg"; } }
    public static string Plansh { get { return "Планшет (*.planshet)|*.planshet"; } }
    public static string Calibrations { get { return "Калибротровки (*.calibration)|*.calibration"; } }
    public static string Palett { get { return "Цветовая палитра (*.Palett)|*.Palett"; } }
    public static string LAS { get { return "Протоколы анализа / QC (*.las)|*.las"; } }
    public static string GDT { get { return "Текстовые протоколы (*.gdt)|*.gdt"; } }
    public static string LIS { get { return "Протоколы ссылочных методов (*.lis)|*.lis"; } }
    public static string Const { get { return "Константы прибора (*.constants)|*.constants"; } }
    public static string Interval { get { return "Сохранённые интервалы (*.interval)|*.interval"; } }
    public static string Cls => CLS.FileFilter;

    /// <summary>
    /// Built on every read by string.Format from three string literals; NoInlining keeps the getter
    /// a separate call instead of letting it be inlined.
    /// </summary>
    public static string HRZ
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19184)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19206)");
      }
    }
  }
}
