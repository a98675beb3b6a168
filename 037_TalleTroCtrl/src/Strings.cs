namespace TalleTro.Ctrl
{
    /// <summary>
    /// Texts of the sonogram control.
    /// </summary>
    internal static class Strings
    {
        internal const string Error = "Ошибка";
        internal const string FileError = "Не удалось открыть файл записи шума:\r\n{0}";
        internal const string DepthLabel = "{0:F2} {1}";
        internal const string Meter = "м";
        internal const string Feet = "фут";
        internal const string Recording = "Запись в {0}: кадров {1}, время {2}";
    }
}
