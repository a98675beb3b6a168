namespace H19FoUxaZFB6sdB4cn {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MuT4AE1jxvHVNMeMIP {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MuT4AE1jxvHVNMeMIP() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("H19FoUxaZFB6sdB4cn.MuT4AE1jxvHVNMeMIP", typeof(MuT4AE1jxvHVNMeMIP).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AdditionalStrings {
            get {
                return ResourceManager.GetString("AdditionalStrings", resourceCulture);
            }
        }
        
        internal static string ChanelName {
            get {
                return ResourceManager.GetString("ChanelName", resourceCulture);
            }
        }
        
        internal static string Chanels {
            get {
                return ResourceManager.GetString("Chanels", resourceCulture);
            }
        }
        
        internal static string ChanelSource {
            get {
                return ResourceManager.GetString("ChanelSource", resourceCulture);
            }
        }
        
        internal static string Cicle {
            get {
                return ResourceManager.GetString("Cicle", resourceCulture);
            }
        }
        
        internal static string Command {
            get {
                return ResourceManager.GetString("Command", resourceCulture);
            }
        }
        
        internal static string CommandName {
            get {
                return ResourceManager.GetString("CommandName", resourceCulture);
            }
        }
        
        internal static string Commands {
            get {
                return ResourceManager.GetString("Commands", resourceCulture);
            }
        }
        
        internal static string Common {
            get {
                return ResourceManager.GetString("Common", resourceCulture);
            }
        }
        
        internal static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        internal static string Desciption {
            get {
                return ResourceManager.GetString("Desciption", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string DeviceCicle {
            get {
                return ResourceManager.GetString("DeviceCicle", resourceCulture);
            }
        }
        
        internal static string DeviceSettings {
            get {
                return ResourceManager.GetString("DeviceSettings", resourceCulture);
            }
        }
        
        internal static string DeviceSettingsFiles {
            get {
                return ResourceManager.GetString("DeviceSettingsFiles", resourceCulture);
            }
        }
        
        internal static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        internal static string FormatDepth {
            get {
                return ResourceManager.GetString("FormatDepth", resourceCulture);
            }
        }
        
        internal static string Gains {
            get {
                return ResourceManager.GetString("Gains", resourceCulture);
            }
        }
        
        internal static string Gektor {
            get {
                return ResourceManager.GetString("Gektor", resourceCulture);
            }
        }
        
        internal static string GektorCommands {
            get {
                return ResourceManager.GetString("GektorCommands", resourceCulture);
            }
        }
        
        internal static string GektorDriver {
            get {
                return ResourceManager.GetString("GektorDriver", resourceCulture);
            }
        }
        
        internal static string GektorStartParam {
            get {
                return ResourceManager.GetString("GektorStartParam", resourceCulture);
            }
        }
        
        internal static string InterpretationType {
            get {
                return ResourceManager.GetString("InterpretationType", resourceCulture);
            }
        }
        
        internal static string Libs {
            get {
                return ResourceManager.GetString("Libs", resourceCulture);
            }
        }
        
        internal static string Mask {
            get {
                return ResourceManager.GetString("Mask", resourceCulture);
            }
        }
        
        internal static string MaskDesctiption {
            get {
                return ResourceManager.GetString("MaskDesctiption", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string Porogs {
            get {
                return ResourceManager.GetString("Porogs", resourceCulture);
            }
        }
        
        internal static string PriborLength {
            get {
                return ResourceManager.GetString("PriborLength", resourceCulture);
            }
        }
        
        internal static string PriborName {
            get {
                return ResourceManager.GetString("PriborName", resourceCulture);
            }
        }
        
        internal static string ProcessingType {
            get {
                return ResourceManager.GetString("ProcessingType", resourceCulture);
            }
        }
        
        internal static string Rele {
            get {
                return ResourceManager.GetString("Rele", resourceCulture);
            }
        }
        
        internal static string Revers {
            get {
                return ResourceManager.GetString("Revers", resourceCulture);
            }
        }
        
        internal static string Spectr3Driver {
            get {
                return ResourceManager.GetString("Spectr3Driver", resourceCulture);
            }
        }
        
        internal static string Spectr6Driver {
            get {
                return ResourceManager.GetString("Spectr6Driver", resourceCulture);
            }
        }
        
        internal static string StabTime {
            get {
                return ResourceManager.GetString("StabTime", resourceCulture);
            }
        }
        
        internal static string V3DriverA {
            get {
                return ResourceManager.GetString("V3DriverA", resourceCulture);
            }
        }
        
        internal static string V3DriverB {
            get {
                return ResourceManager.GetString("V3DriverB", resourceCulture);
            }
        }
        
        internal static string V3Mode {
            get {
                return ResourceManager.GetString("V3Mode", resourceCulture);
            }
        }
        
        internal static string VulcanCommands {
            get {
                return ResourceManager.GetString("VulcanCommands", resourceCulture);
            }
        }
        
        internal static string Vulkan {
            get {
                return ResourceManager.GetString("Vulkan", resourceCulture);
            }
        }
        
        internal static string VulkanI {
            get {
                return ResourceManager.GetString("VulkanI", resourceCulture);
            }
        }
        
        internal static string VulkanU {
            get {
                return ResourceManager.GetString("VulkanU", resourceCulture);
            }
        }
    }
}
