namespace _5IK45Lib.My
{
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [global::Microsoft.VisualBasic.HideModuleName()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class MySettingsProperty
    {
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
        internal static global::_5IK45Lib.My.MySettings Settings
        {
            get
            {
                return global::_5IK45Lib.My.MySettings.Default;
            }
        }
    }
}
