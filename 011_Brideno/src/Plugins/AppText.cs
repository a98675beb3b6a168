namespace Brideno.Plugins
{
    /// <summary>
    /// Texts of the NGK/SGK panel (NgkSgkControl.GetErrStr): the device's status codes.
    /// </summary>
    public static class AppText
    {
        public static string ErrorNone { get { return "Нет ошибок"; } }
        public static string Error_21997 { get { return "Ошибка -21997"; } }
        public static string Error_21996 { get { return "Ошибка -21996"; } }
        public static string Error_21995 { get { return "Ошибка -21995"; } }
        public static string Error_21994 { get { return "Ошибка -21994"; } }
        public static string Error_21993 { get { return "Ошибка -21993"; } }
        public static string Error_21992 { get { return "Ошибка -21992"; } }
        public static string Error_21991 { get { return "Ошибка -21991"; } }
        public static string Error_21990 { get { return "Ошибка -21990"; } }
        public static string Error_21989 { get { return "Ошибка -21989"; } }
        public static string Error_21988 { get { return "Ошибка -21988"; } }
        public static string ErrorUnknown { get { return "Неизвестная ошибка"; } }
    }
}
