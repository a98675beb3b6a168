namespace Brideno.Plugins.Properties
{
    /// <summary>
    /// The plug-ins' resource strings that SaveAcColonParam reads. Their table is not in the
    /// repo: each name stands for its own text, so the config keys are the names themselves
    /// ("curves=...", "curveik=...") and the flag constant is "porog" (compared in lower case).
    /// </summary>
    internal static class Resources
    {
        internal static string Curves => "Curves";
        internal static string CurveIK => "CurveIK";
        internal static string CurveIKDefault => "CurveIKDefault";
        internal static string IKValueName => "IKValueName";
        internal static string IK2ValueName => "IK2ValueName";
        internal static string TNValueName => "TNValueName";
        internal static string TNKValueName => "TNKValueName";
        internal static string TVK_Name => "TVK_Name";
        internal static string porog => "porog";
        internal static string AreYouShure => "AreYouShure";
        internal static string AreYouShureSave => "AreYouShureSave";
        internal static string Warning => "Warning";
        // MarkaForm's icon: no file holds the image, so the form keeps the default icon.
        internal static System.Drawing.Icon lighthouse => null;
    }
}
