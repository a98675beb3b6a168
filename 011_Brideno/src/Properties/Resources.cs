namespace Brideno.Properties
{
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static object resourceMan;
        private static object resourceCulture;
        internal Resources() { }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager { get { return null; } }
        internal static global::System.Globalization.CultureInfo Culture { get { return null; } set { } }
        internal static global::System.Drawing.Bitmap Image1 { get { return null; } }
        internal static global::System.Drawing.Bitmap icon_display_status_background_invalid { get { return null; } }
        internal static global::System.Drawing.Icon ApplicationIcon { get { return null; } }
        internal static global::System.Drawing.Bitmap Image2 { get { return null; } }
        internal static global::System.Drawing.Bitmap arrow_none { get { return null; } }
        internal static global::System.Drawing.Bitmap Image3 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image4 { get { return null; } }
        internal static global::System.Drawing.Bitmap down { get { return null; } }
        internal static global::System.Drawing.Bitmap Image5 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image6 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image7 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image8 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image9 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image10 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image11 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image12 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image13 { get { return null; } }
        internal static global::System.Drawing.Bitmap up { get { return null; } }
        internal static global::System.Drawing.Bitmap Image14 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image15 { get { return null; } }
        internal static global::System.Drawing.Bitmap Image16 { get { return null; } }
        /// <summary>Address format of the data provider's net.tcp service: {0} host, {1} port.</summary>
        internal static string Server { get { return "net.tcp://{0}:{1}/WcfDataProvider"; } }
        /// <summary>Host the data provider's service listens on: this machine.</summary>
        internal static string WebDataContractServices { get { return "localhost"; } }
    }
}
