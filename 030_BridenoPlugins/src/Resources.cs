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
