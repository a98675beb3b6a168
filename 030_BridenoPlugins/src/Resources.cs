namespace Brideno
{
    /// <summary>
    /// Строки ресурсов сборки плагинов: ключи сохраняемых настроек пользователя.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Ключ сохранённого значения CPM формы KatkoTomDepthForm.
        /// </summary>
        internal static string CpmDef => "KatkoTomDepthForm.CpmDef";
    }
}

namespace Brideno.Plugins
{
    /// <summary>
    /// Заголовки и значения таблицы отчёта бурения (ReportFrame).
    /// </summary>
    internal static partial class Resources
    {
        internal static string Status => "Status";
        internal static string DepthDrilled => "Depth drilled";
        internal static string Time => "Time";
        internal static string DrillingRate => "Drilling rate";
        internal static string Rpm => "Rpm";
        internal static string SoundNoise => "Sound noise";
        internal static string On => "On";
        internal static string Off => "Off";
    }
}
