namespace _5IK45Lib.My
{
    /// <summary>
    /// Настройки библиотеки (My.Settings); параметров нет.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class MySettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));

        public static MySettings Default
        {
            get { return defaultInstance; }
        }
    }
}
