using Registration3.Localization;

namespace Registration3
{
    /// <summary>
    /// Texts that Main_Form asks for by name, kept in LocalizedStrings.resx.
    /// </summary>
    internal static class Lang
    {
        internal static string g(string name) => LocalizedStrings.ResourceManager.GetString(name, LocalizedStrings.Culture);
    }

    /// <summary>
    /// The names of the Lang texts.
    /// </summary>
    internal static class Resources
    {
        internal static string AcousticViewForm_IsOpen => Lang.g(nameof(AcousticViewForm_IsOpen));
        internal static string CannotOpenFile => Lang.g(nameof(CannotOpenFile));
        internal static string CurveSet => Lang.g(nameof(CurveSet));
        internal static string DataIsChanged_Save_Q => Lang.g(nameof(DataIsChanged_Save_Q));
        internal static string PlanshetIsModifedDuringMeasurement => Lang.g(nameof(PlanshetIsModifedDuringMeasurement));
        internal static string PlanshetIsModifed_Q => Lang.g(nameof(PlanshetIsModifed_Q));
        internal static string PriborName => Lang.g(nameof(PriborName));
        internal static string Priborname => Lang.g(nameof(Priborname));
        internal static string QuestionMessageBoxCaption => Lang.g(nameof(QuestionMessageBoxCaption));
    }
}
