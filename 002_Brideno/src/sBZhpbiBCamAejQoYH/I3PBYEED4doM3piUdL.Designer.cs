namespace sBZhpbiBCamAejQoYH {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class I3PBYEED4doM3piUdL {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal I3PBYEED4doM3piUdL() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("sBZhpbiBCamAejQoYH.I3PBYEED4doM3piUdL", typeof(I3PBYEED4doM3piUdL).Assembly);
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
        
        internal static string AdditionalExpressions {
            get {
                return ResourceManager.GetString("AdditionalExpressions", resourceCulture);
            }
        }
        
        internal static string Constants {
            get {
                return ResourceManager.GetString("Constants", resourceCulture);
            }
        }
        
        internal static string ConstsForCurve {
            get {
                return ResourceManager.GetString("ConstsForCurve", resourceCulture);
            }
        }
        
        internal static string CountStart {
            get {
                return ResourceManager.GetString("CountStart", resourceCulture);
            }
        }
        
        internal static string CreateNewCfg {
            get {
                return ResourceManager.GetString("CreateNewCfg", resourceCulture);
            }
        }
        
        internal static string CurveScale {
            get {
                return ResourceManager.GetString("CurveScale", resourceCulture);
            }
        }
        
        internal static string Delta {
            get {
                return ResourceManager.GetString("Delta", resourceCulture);
            }
        }
        
        internal static string EndPosition {
            get {
                return ResourceManager.GetString("EndPosition", resourceCulture);
            }
        }
        
        internal static string Expression {
            get {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }
        
        internal static string InterpretationType {
            get {
                return ResourceManager.GetString("InterpretationType", resourceCulture);
            }
        }
        
        internal static string LineColor {
            get {
                return ResourceManager.GetString("LineColor", resourceCulture);
            }
        }
        
        internal static string LineWidth {
            get {
                return ResourceManager.GetString("LineWidth", resourceCulture);
            }
        }
        
        internal static string MaxPlanshWidth {
            get {
                return ResourceManager.GetString("MaxPlanshWidth", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string PalettFile {
            get {
                return ResourceManager.GetString("PalettFile", resourceCulture);
            }
        }
        
        internal static string PlanshetFiles {
            get {
                return ResourceManager.GetString("PlanshetFiles", resourceCulture);
            }
        }
        
        internal static string PlanshetSettings {
            get {
                return ResourceManager.GetString("PlanshetSettings", resourceCulture);
            }
        }
        
        internal static string PriborName {
            get {
                return ResourceManager.GetString("PriborName", resourceCulture);
            }
        }
        
        internal static string PriborNumber {
            get {
                return ResourceManager.GetString("PriborNumber", resourceCulture);
            }
        }
        
        internal static string PriborPicture {
            get {
                return ResourceManager.GetString("PriborPicture", resourceCulture);
            }
        }
        
        internal static string RecordPoint {
            get {
                return ResourceManager.GetString("RecordPoint", resourceCulture);
            }
        }
        
        internal static string RepFactor {
            get {
                return ResourceManager.GetString("RepFactor", resourceCulture);
            }
        }
        
        internal static string ReplaceChanels {
            get {
                return ResourceManager.GetString("ReplaceChanels", resourceCulture);
            }
        }
        
        internal static string ReplaceCurves {
            get {
                return ResourceManager.GetString("ReplaceCurves", resourceCulture);
            }
        }
        
        internal static string Road {
            get {
                return ResourceManager.GetString("Road", resourceCulture);
            }
        }
        
        internal static string Roads {
            get {
                return ResourceManager.GetString("Roads", resourceCulture);
            }
        }
        
        internal static string SaveChanel {
            get {
                return ResourceManager.GetString("SaveChanel", resourceCulture);
            }
        }
        
        internal static string SaveCurveToLas {
            get {
                return ResourceManager.GetString("SaveCurveToLas", resourceCulture);
            }
        }
        
        internal static string SpectrLength {
            get {
                return ResourceManager.GetString("SpectrLength", resourceCulture);
            }
        }
        
        internal static string SpectrStart {
            get {
                return ResourceManager.GetString("SpectrStart", resourceCulture);
            }
        }
        
        internal static string StartPosition {
            get {
                return ResourceManager.GetString("StartPosition", resourceCulture);
            }
        }
        
        internal static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        internal static string V3Mode {
            get {
                return ResourceManager.GetString("V3Mode", resourceCulture);
            }
        }
        
        internal static string ValueCost {
            get {
                return ResourceManager.GetString("ValueCost", resourceCulture);
            }
        }
        
        internal static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        internal static string WaveLengthChannel {
            get {
                return ResourceManager.GetString("WaveLengthChannel", resourceCulture);
            }
        }
        
        internal static string WaveLengthMks {
            get {
                return ResourceManager.GetString("WaveLengthMks", resourceCulture);
            }
        }
        
        internal static string WaveStartChannel {
            get {
                return ResourceManager.GetString("WaveStartChannel", resourceCulture);
            }
        }
        
        internal static string WaveStartMks {
            get {
                return ResourceManager.GetString("WaveStartMks", resourceCulture);
            }
        }
    }
}
