namespace Brideno.Plugins
{
    /// <summary>
    ///  ласс реализующий загрузку одной сборки и управление ею
    /// </summary>
    public class KaskadAsmNgkNoAvak : KaskadAsmNgk
    {
        /// <summary>
        /// ѕолучает команду запуска сборки
        /// </summary>
        /// <returns></returns>
        protected override string GetWorkCmd()
        {
            // Only the start command is overridden; the module list is inherited from
            // KaskadAsmNgk.
            return @" оманда77777";
        }
    }
}
