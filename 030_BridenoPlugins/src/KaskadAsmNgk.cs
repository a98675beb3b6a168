namespace Brideno.Plugins
{
    /// <summary>
    /// Класс реализующий загрузку одной сборки и управление ею
    /// </summary>
    public class KaskadAsmNgk : KaskadAsm
    {
        /// <summary>
        /// Получает список модулей для загруки
        /// </summary>
        /// <returns></returns>
        protected override string[] GetModules()
        {
            // The entries are relative paths; "\\" in these regular strings is a single backslash
            // separator.
            return new string[] { "AvalancheSpectrometry.vi", "AvalancheSpectrometry.View.vi", 
                "Modbus_LabVIEW.vi", "API\\FileToString.vi", "Spectr.View.Vi", "Spectr.Vi", "API\\Command_CmdChange.vi", 
                "API\\LVOOP_Switch_Command_Case_Wrapper.vi", "Spectr.Data.Vi", "Spectr.Model.Vi" };
        }
        /// <summary>
        /// Получает команду запуска сборки
        /// </summary>
        /// <returns></returns>
        protected override string GetWorkCmd()
        {
            // A verbatim string, so the backslash here is the same single separator used in the
            // module paths.
            return @"API\Command_Spectrometry";
        }
    }
}
