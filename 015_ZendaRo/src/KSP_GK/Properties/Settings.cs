// Settings of the upload form (UploadForm.LoadSettings/SaveSettings); defaults are the form's designer values.
namespace ZendaRo.KSP_GK.Properties {
    
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string XlsxPattern {
            get {
                return ((string)(this["XlsxPattern"]));
            }
            set {
                this["XlsxPattern"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UsePattern {
            get {
                return ((bool)(this["UsePattern"]));
            }
            set {
                this["UsePattern"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PageIndex {
            get {
                return ((int)(this["PageIndex"]));
            }
            set {
                this["PageIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int HvSumCh {
            get {
                return ((int)(this["HvSumCh"]));
            }
            set {
                this["HvSumCh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int PoSumCh {
            get {
                return ((int)(this["PoSumCh"]));
            }
            set {
                this["PoSumCh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int HvCountCh {
            get {
                return ((int)(this["HvCountCh"]));
            }
            set {
                this["HvCountCh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int HvStartCh {
            get {
                return ((int)(this["HvStartCh"]));
            }
            set {
                this["HvStartCh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6.44")]
        public decimal HvRatioV {
            get {
                return ((decimal)(this["HvRatioV"]));
            }
            set {
                this["HvRatioV"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int PoCountCh {
            get {
                return ((int)(this["PoCountCh"]));
            }
            set {
                this["PoCountCh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int PoStartCh {
            get {
                return ((int)(this["PoStartCh"]));
            }
            set {
                this["PoStartCh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Vsel {
            get {
                return ((bool)(this["Vsel"]));
            }
            set {
                this["Vsel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Csel {
            get {
                return ((bool)(this["Csel"]));
            }
            set {
                this["Csel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Psel {
            get {
                return ((bool)(this["Psel"]));
            }
            set {
                this["Psel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PIsel {
            get {
                return ((bool)(this["PIsel"]));
            }
            set {
                this["PIsel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PDsel {
            get {
                return ((bool)(this["PDsel"]));
            }
            set {
                this["PDsel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Vrow {
            get {
                return ((bool)(this["Vrow"]));
            }
            set {
                this["Vrow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Crow {
            get {
                return ((bool)(this["Crow"]));
            }
            set {
                this["Crow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Prow {
            get {
                return ((bool)(this["Prow"]));
            }
            set {
                this["Prow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PIrow {
            get {
                return ((bool)(this["PIrow"]));
            }
            set {
                this["PIrow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PDrow {
            get {
                return ((bool)(this["PDrow"]));
            }
            set {
                this["PDrow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int VRowIdx {
            get {
                return ((int)(this["VRowIdx"]));
            }
            set {
                this["VRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int VColIdx {
            get {
                return ((int)(this["VColIdx"]));
            }
            set {
                this["VColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CRowIdx {
            get {
                return ((int)(this["CRowIdx"]));
            }
            set {
                this["CRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CColIdx {
            get {
                return ((int)(this["CColIdx"]));
            }
            set {
                this["CColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PRowIdx {
            get {
                return ((int)(this["PRowIdx"]));
            }
            set {
                this["PRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PColIdx {
            get {
                return ((int)(this["PColIdx"]));
            }
            set {
                this["PColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PIRowIdx {
            get {
                return ((int)(this["PIRowIdx"]));
            }
            set {
                this["PIRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PIColIdx {
            get {
                return ((int)(this["PIColIdx"]));
            }
            set {
                this["PIColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PDRowIdx {
            get {
                return ((int)(this["PDRowIdx"]));
            }
            set {
                this["PDRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PDColIdx {
            get {
                return ((int)(this["PDColIdx"]));
            }
            set {
                this["PDColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OperatorRowIdx {
            get {
                return ((int)(this["OperatorRowIdx"]));
            }
            set {
                this["OperatorRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OperatorColIdx {
            get {
                return ((int)(this["OperatorColIdx"]));
            }
            set {
                this["OperatorColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateRowIdx {
            get {
                return ((int)(this["DateRowIdx"]));
            }
            set {
                this["DateRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateColIdx {
            get {
                return ((int)(this["DateColIdx"]));
            }
            set {
                this["DateColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SourceRowIdx {
            get {
                return ((int)(this["SourceRowIdx"]));
            }
            set {
                this["SourceRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SourceColIdx {
            get {
                return ((int)(this["SourceColIdx"]));
            }
            set {
                this["SourceColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ToolRowIdx {
            get {
                return ((int)(this["ToolRowIdx"]));
            }
            set {
                this["ToolRowIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ToolColIdx {
            get {
                return ((int)(this["ToolColIdx"]));
            }
            set {
                this["ToolColIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OperatorOut {
            get {
                return ((bool)(this["OperatorOut"]));
            }
            set {
                this["OperatorOut"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ToolOut {
            get {
                return ((bool)(this["ToolOut"]));
            }
            set {
                this["ToolOut"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DateOut {
            get {
                return ((bool)(this["DateOut"]));
            }
            set {
                this["DateOut"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SourceOut {
            get {
                return ((bool)(this["SourceOut"]));
            }
            set {
                this["SourceOut"] = value;
            }
        }
    }
}
