namespace Brideno
{
    /// <summary>
    /// Служба данных регистрации для внешних клиентов (WCF и Remoting), заданная при запуске
    /// программы (Reg3AppHelper.DoStartActions).
    /// </summary>
    public static class WcfService
    {
        public static IWcfDataProviderService Service { get; set; }
    }
}
