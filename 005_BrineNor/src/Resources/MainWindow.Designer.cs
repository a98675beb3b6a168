namespace BrineNor.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MainWindow {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainWindow() {
        }

        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BrineNor.Resources.MainWindow", typeof(MainWindow).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string acoustic {
            get {
                return ResourceManager.GetString("acoustic", resourceCulture);
            }
        }
        
        internal static string acousticGain {
            get {
                return ResourceManager.GetString("acousticGain", resourceCulture);
            }
        }
        
        internal static string acousticPalett {
            get {
                return ResourceManager.GetString("acousticPalett", resourceCulture);
            }
        }
        
        internal static string acousticParams {
            get {
                return ResourceManager.GetString("acousticParams", resourceCulture);
            }
        }
        
        internal static string acPower {
            get {
                return ResourceManager.GetString("acPower", resourceCulture);
            }
        }
        
        internal static string adapterParameters {
            get {
                return ResourceManager.GetString("adapterParameters", resourceCulture);
            }
        }
        
        internal static string adaptersAndConverters {
            get {
                return ResourceManager.GetString("adaptersAndConverters", resourceCulture);
            }
        }
        
        internal static string adcChannels {
            get {
                return ResourceManager.GetString("adcChannels", resourceCulture);
            }
        }
        
        internal static string add {
            get {
                return ResourceManager.GetString("add", resourceCulture);
            }
        }
        
        internal static string add_arrowR {
            get {
                return ResourceManager.GetString("add_arrowR", resourceCulture);
            }
        }
        
        internal static string add_curves {
            get {
                return ResourceManager.GetString("add_curves", resourceCulture);
            }
        }
        
        internal static string addHrzFiles {
            get {
                return ResourceManager.GetString("addHrzFiles", resourceCulture);
            }
        }
        
        internal static string additional {
            get {
                return ResourceManager.GetString("additional", resourceCulture);
            }
        }
        
        internal static string additionalParameters {
            get {
                return ResourceManager.GetString("additionalParameters", resourceCulture);
            }
        }
        
        internal static string addPoint {
            get {
                return ResourceManager.GetString("addPoint", resourceCulture);
            }
        }
        
        internal static string addSelectedInterval {
            get {
                return ResourceManager.GetString("addSelectedInterval", resourceCulture);
            }
        }
        
        internal static string addTrack {
            get {
                return ResourceManager.GetString("addTrack", resourceCulture);
            }
        }
        
        internal static string addValues {
            get {
                return ResourceManager.GetString("addValues", resourceCulture);
            }
        }
        
        internal static string addWholeInterval {
            get {
                return ResourceManager.GetString("addWholeInterval", resourceCulture);
            }
        }
        
        internal static string all {
            get {
                return ResourceManager.GetString("all", resourceCulture);
            }
        }
        
        internal static string analyze {
            get {
                return ResourceManager.GetString("analyze", resourceCulture);
            }
        }
        
        internal static string analyzeInProgress {
            get {
                return ResourceManager.GetString("analyzeInProgress", resourceCulture);
            }
        }
        
        internal static string answer {
            get {
                return ResourceManager.GetString("answer", resourceCulture);
            }
        }
        
        internal static string apply {
            get {
                return ResourceManager.GetString("apply", resourceCulture);
            }
        }
        
        internal static string applyToCurve {
            get {
                return ResourceManager.GetString("applyToCurve", resourceCulture);
            }
        }
        
        internal static string asmImage {
            get {
                return ResourceManager.GetString("asmImage", resourceCulture);
            }
        }
        
        internal static string asmItemsSelect {
            get {
                return ResourceManager.GetString("asmItemsSelect", resourceCulture);
            }
        }
        
        internal static string assemblyCreation {
            get {
                return ResourceManager.GetString("assemblyCreation", resourceCulture);
            }
        }
        
        internal static string auto {
            get {
                return ResourceManager.GetString("auto", resourceCulture);
            }
        }
        
        internal static string autonomousRecorderSelfTest {
            get {
                return ResourceManager.GetString("autonomousRecorderSelfTest", resourceCulture);
            }
        }
        
        internal static string availableItems {
            get {
                return ResourceManager.GetString("availableItems", resourceCulture);
            }
        }
        
        internal static string average {
            get {
                return ResourceManager.GetString("average", resourceCulture);
            }
        }
        
        internal static string averageTheSecondVariable_Y {
            get {
                return ResourceManager.GetString("averageTheSecondVariable_Y", resourceCulture);
            }
        }
        
        internal static string baseM {
            get {
                return ResourceManager.GetString("baseM", resourceCulture);
            }
        }
        
        internal static string battery {
            get {
                return ResourceManager.GetString("battery", resourceCulture);
            }
        }
        
        internal static string batteryInformation {
            get {
                return ResourceManager.GetString("batteryInformation", resourceCulture);
            }
        }
        
        internal static string bbrInContainer {
            get {
                return ResourceManager.GetString("bbrInContainer", resourceCulture);
            }
        }
        
        internal static string begin {
            get {
                return ResourceManager.GetString("begin", resourceCulture);
            }
        }
        
        internal static string blockTime {
            get {
                return ResourceManager.GetString("blockTime", resourceCulture);
            }
        }
        
        internal static string bufferGDT {
            get {
                return ResourceManager.GetString("bufferGDT", resourceCulture);
            }
        }
        
        internal static string byWindowStart {
            get {
                return ResourceManager.GetString("byWindowStart", resourceCulture);
            }
        }
        
        internal static string calcErrors {
            get {
                return ResourceManager.GetString("calcErrors", resourceCulture);
            }
        }
        
        internal static string calculate {
            get {
                return ResourceManager.GetString("calculate", resourceCulture);
            }
        }
        
        internal static string calibration {
            get {
                return ResourceManager.GetString("calibration", resourceCulture);
            }
        }
        
        internal static string calibrationData_dd {
            get {
                return ResourceManager.GetString("calibrationData_dd", resourceCulture);
            }
        }
        
        internal static string calibrationFile {
            get {
                return ResourceManager.GetString("calibrationFile", resourceCulture);
            }
        }
        
        internal static string calibrationTable {
            get {
                return ResourceManager.GetString("calibrationTable", resourceCulture);
            }
        }
        
        internal static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        internal static string cancelTask {
            get {
                return ResourceManager.GetString("cancelTask", resourceCulture);
            }
        }
        
        internal static string cantSelectWithoutTalrezo {
            get {
                return ResourceManager.GetString("cantSelectWithoutTalrezo", resourceCulture);
            }
        }
        
        internal static string capacityDuringCharging_dd {
            get {
                return ResourceManager.GetString("capacityDuringCharging_dd", resourceCulture);
            }
        }
        
        internal static string capacityDuringDischarge_dd {
            get {
                return ResourceManager.GetString("capacityDuringDischarge_dd", resourceCulture);
            }
        }
        
        internal static string captureMark {
            get {
                return ResourceManager.GetString("captureMark", resourceCulture);
            }
        }
        
        internal static string category {
            get {
                return ResourceManager.GetString("category", resourceCulture);
            }
        }
        
        internal static string changeCalibrationDate {
            get {
                return ResourceManager.GetString("changeCalibrationDate", resourceCulture);
            }
        }
        
        internal static string changeNumber {
            get {
                return ResourceManager.GetString("changeNumber", resourceCulture);
            }
        }
        
        internal static string channel {
            get {
                return ResourceManager.GetString("channel", resourceCulture);
            }
        }
        
        internal static string channels {
            get {
                return ResourceManager.GetString("channels", resourceCulture);
            }
        }
        
        internal static string channelSelect {
            get {
                return ResourceManager.GetString("channelSelect", resourceCulture);
            }
        }
        
        internal static string channelsView {
            get {
                return ResourceManager.GetString("channelsView", resourceCulture);
            }
        }
        
        internal static string chargeCycles_dd {
            get {
                return ResourceManager.GetString("chargeCycles_dd", resourceCulture);
            }
        }
        
        internal static string clear {
            get {
                return ResourceManager.GetString("clear", resourceCulture);
            }
        }
        
        internal static string clearData {
            get {
                return ResourceManager.GetString("clearData", resourceCulture);
            }
        }
        
        internal static string clearImport {
            get {
                return ResourceManager.GetString("clearImport", resourceCulture);
            }
        }
        
        internal static string cloud {
            get {
                return ResourceManager.GetString("cloud", resourceCulture);
            }
        }
        
        internal static string cloudConnectionStatus {
            get {
                return ResourceManager.GetString("cloudConnectionStatus", resourceCulture);
            }
        }
        
        internal static string command {
            get {
                return ResourceManager.GetString("command", resourceCulture);
            }
        }
        
        internal static string commonCurves {
            get {
                return ResourceManager.GetString("commonCurves", resourceCulture);
            }
        }
        
        internal static string commonSettings {
            get {
                return ResourceManager.GetString("commonSettings", resourceCulture);
            }
        }
        
        internal static string communicationWithTheAutonomousRecorder {
            get {
                return ResourceManager.GetString("communicationWithTheAutonomousRecorder", resourceCulture);
            }
        }
        
        internal static string complex {
            get {
                return ResourceManager.GetString("complex", resourceCulture);
            }
        }
        
        internal static string configureLoggingObjectivesList {
            get {
                return ResourceManager.GetString("configureLoggingObjectivesList", resourceCulture);
            }
        }
        
        internal static string configureParameterList {
            get {
                return ResourceManager.GetString("configureParameterList", resourceCulture);
            }
        }
        
        internal static string connectedInstruments {
            get {
                return ResourceManager.GetString("connectedInstruments", resourceCulture);
            }
        }
        
        internal static string connectionTest {
            get {
                return ResourceManager.GetString("connectionTest", resourceCulture);
            }
        }
        
        internal static string connectorType {
            get {
                return ResourceManager.GetString("connectorType", resourceCulture);
            }
        }
        
        internal static string connectRegistrator {
            get {
                return ResourceManager.GetString("connectRegistrator", resourceCulture);
            }
        }
        
        internal static string constants {
            get {
                return ResourceManager.GetString("constants", resourceCulture);
            }
        }
        
        internal static string constants_dd {
            get {
                return ResourceManager.GetString("constants_dd", resourceCulture);
            }
        }
        
        internal static string container {
            get {
                return ResourceManager.GetString("container", resourceCulture);
            }
        }
        
        internal static string containerLength_mm {
            get {
                return ResourceManager.GetString("containerLength_mm", resourceCulture);
            }
        }
        
        internal static string convert {
            get {
                return ResourceManager.GetString("convert", resourceCulture);
            }
        }
        
        internal static string copy {
            get {
                return ResourceManager.GetString("copy", resourceCulture);
            }
        }
        
        internal static string copyToClipboard {
            get {
                return ResourceManager.GetString("copyToClipboard", resourceCulture);
            }
        }
        
        internal static string copyToClipboardAvg {
            get {
                return ResourceManager.GetString("copyToClipboardAvg", resourceCulture);
            }
        }
        
        internal static string createFiles {
            get {
                return ResourceManager.GetString("createFiles", resourceCulture);
            }
        }
        
        internal static string createLASFlesFromStations {
            get {
                return ResourceManager.GetString("createLASFlesFromStations", resourceCulture);
            }
        }
        
        internal static string current_ma {
            get {
                return ResourceManager.GetString("current_ma", resourceCulture);
            }
        }
        
        internal static string CurrentMeasurement_dd {
            get {
                return ResourceManager.GetString("CurrentMeasurement_dd", resourceCulture);
            }
        }
        
        internal static string currentModule_dd {
            get {
                return ResourceManager.GetString("currentModule_dd", resourceCulture);
            }
        }
        
        internal static string currentTime_dd {
            get {
                return ResourceManager.GetString("currentTime_dd", resourceCulture);
            }
        }
        
        internal static string currentValues {
            get {
                return ResourceManager.GetString("currentValues", resourceCulture);
            }
        }
        
        internal static string cursor {
            get {
                return ResourceManager.GetString("cursor", resourceCulture);
            }
        }
        
        internal static string cursor1 {
            get {
                return ResourceManager.GetString("cursor1", resourceCulture);
            }
        }
        
        internal static string cursor2 {
            get {
                return ResourceManager.GetString("cursor2", resourceCulture);
            }
        }
        
        internal static string curve {
            get {
                return ResourceManager.GetString("curve", resourceCulture);
            }
        }
        
        internal static string curveName_dd {
            get {
                return ResourceManager.GetString("curveName_dd", resourceCulture);
            }
        }
        
        internal static string curveRecordParams {
            get {
                return ResourceManager.GetString("curveRecordParams", resourceCulture);
            }
        }
        
        internal static string curves_dd {
            get {
                return ResourceManager.GetString("curves_dd", resourceCulture);
            }
        }
        
        internal static string curvesEdit {
            get {
                return ResourceManager.GetString("curvesEdit", resourceCulture);
            }
        }
        
        internal static string customDataFormat {
            get {
                return ResourceManager.GetString("customDataFormat", resourceCulture);
            }
        }
        
        internal static string dataModule {
            get {
                return ResourceManager.GetString("dataModule", resourceCulture);
            }
        }
        
        internal static string dataSourceName_dd {
            get {
                return ResourceManager.GetString("dataSourceName_dd", resourceCulture);
            }
        }
        
        internal static string dataSourceType_dd {
            get {
                return ResourceManager.GetString("dataSourceType_dd", resourceCulture);
            }
        }
        
        internal static string date {
            get {
                return ResourceManager.GetString("date", resourceCulture);
            }
        }
        
        internal static string days {
            get {
                return ResourceManager.GetString("days", resourceCulture);
            }
        }
        
        internal static string dcPower {
            get {
                return ResourceManager.GetString("dcPower", resourceCulture);
            }
        }
        
        internal static string defaultGainPorogs {
            get {
                return ResourceManager.GetString("defaultGainPorogs", resourceCulture);
            }
        }
        
        internal static string defaultThreshold {
            get {
                return ResourceManager.GetString("defaultThreshold", resourceCulture);
            }
        }
        
        internal static string delete {
            get {
                return ResourceManager.GetString("delete", resourceCulture);
            }
        }
        
        internal static string deleteEmptyTrack {
            get {
                return ResourceManager.GetString("deleteEmptyTrack", resourceCulture);
            }
        }
        
        internal static string delta {
            get {
                return ResourceManager.GetString("delta", resourceCulture);
            }
        }
        
        internal static string depth {
            get {
                return ResourceManager.GetString("depth", resourceCulture);
            }
        }
        
        internal static string depthDiapason {
            get {
                return ResourceManager.GetString("depthDiapason", resourceCulture);
            }
        }
        
        internal static string depthDiapasonM {
            get {
                return ResourceManager.GetString("depthDiapasonM", resourceCulture);
            }
        }
        
        internal static string depthFormat {
            get {
                return ResourceManager.GetString("depthFormat", resourceCulture);
            }
        }
        
        internal static string depthImm {
            get {
                return ResourceManager.GetString("depthImm", resourceCulture);
            }
        }
        
        internal static string depthIntervals {
            get {
                return ResourceManager.GetString("depthIntervals", resourceCulture);
            }
        }
        
        internal static string depthSet {
            get {
                return ResourceManager.GetString("depthSet", resourceCulture);
            }
        }
        
        internal static string depthShift {
            get {
                return ResourceManager.GetString("depthShift", resourceCulture);
            }
        }
        
        internal static string desc {
            get {
                return ResourceManager.GetString("desc", resourceCulture);
            }
        }
        
        internal static string developMenu {
            get {
                return ResourceManager.GetString("developMenu", resourceCulture);
            }
        }
        
        internal static string deviation {
            get {
                return ResourceManager.GetString("deviation", resourceCulture);
            }
        }
        
        internal static string deviation_dd {
            get {
                return ResourceManager.GetString("deviation_dd", resourceCulture);
            }
        }
        
        internal static string direction {
            get {
                return ResourceManager.GetString("direction", resourceCulture);
            }
        }
        
        internal static string directReadHRZ {
            get {
                return ResourceManager.GetString("directReadHRZ", resourceCulture);
            }
        }
        
        internal static string disableDischarge {
            get {
                return ResourceManager.GetString("disableDischarge", resourceCulture);
            }
        }
        
        internal static string disableDischargeCharge {
            get {
                return ResourceManager.GetString("disableDischargeCharge", resourceCulture);
            }
        }
        
        internal static string disconnectRegistrator {
            get {
                return ResourceManager.GetString("disconnectRegistrator", resourceCulture);
            }
        }
        
        internal static string down {
            get {
                return ResourceManager.GetString("down", resourceCulture);
            }
        }
        
        internal static string downing {
            get {
                return ResourceManager.GetString("downing", resourceCulture);
            }
        }
        
        internal static string duration {
            get {
                return ResourceManager.GetString("duration", resourceCulture);
            }
        }
        
        internal static string edit {
            get {
                return ResourceManager.GetString("edit", resourceCulture);
            }
        }
        
        internal static string editAdapterList {
            get {
                return ResourceManager.GetString("editAdapterList", resourceCulture);
            }
        }
        
        internal static string editData {
            get {
                return ResourceManager.GetString("editData", resourceCulture);
            }
        }
        
        internal static string editHeader {
            get {
                return ResourceManager.GetString("editHeader", resourceCulture);
            }
        }
        
        internal static string editingAssemblyContents {
            get {
                return ResourceManager.GetString("editingAssemblyContents", resourceCulture);
            }
        }
        
        internal static string editPhisValues {
            get {
                return ResourceManager.GetString("editPhisValues", resourceCulture);
            }
        }
        
        internal static string editWellInfo {
            get {
                return ResourceManager.GetString("editWellInfo", resourceCulture);
            }
        }
        
        internal static string elementCount_dd {
            get {
                return ResourceManager.GetString("elementCount_dd", resourceCulture);
            }
        }
        
        internal static string enabled_she {
            get {
                return ResourceManager.GetString("enabled_she", resourceCulture);
            }
        }
        
        internal static string end {
            get {
                return ResourceManager.GetString("end", resourceCulture);
            }
        }
        
        internal static string end_dd {
            get {
                return ResourceManager.GetString("end_dd", resourceCulture);
            }
        }
        
        internal static string enterByMM {
            get {
                return ResourceManager.GetString("enterByMM", resourceCulture);
            }
        }
        
        internal static string enterPhysicalValues {
            get {
                return ResourceManager.GetString("enterPhysicalValues", resourceCulture);
            }
        }
        
        internal static string errors {
            get {
                return ResourceManager.GetString("errors", resourceCulture);
            }
        }
        
        internal static string exit {
            get {
                return ResourceManager.GetString("exit", resourceCulture);
            }
        }
        
        internal static string explorer {
            get {
                return ResourceManager.GetString("explorer", resourceCulture);
            }
        }
        
        internal static string export {
            get {
                return ResourceManager.GetString("export", resourceCulture);
            }
        }
        
        internal static string failedToDetermine {
            get {
                return ResourceManager.GetString("failedToDetermine", resourceCulture);
            }
        }
        
        internal static string fastCharge {
            get {
                return ResourceManager.GetString("fastCharge", resourceCulture);
            }
        }
        
        internal static string fastViewHRZ {
            get {
                return ResourceManager.GetString("fastViewHRZ", resourceCulture);
            }
        }
        
        internal static string field {
            get {
                return ResourceManager.GetString("field", resourceCulture);
            }
        }
        
        internal static string file {
            get {
                return ResourceManager.GetString("file", resourceCulture);
            }
        }
        
        internal static string fileName {
            get {
                return ResourceManager.GetString("fileName", resourceCulture);
            }
        }
        
        internal static string fileNavigation {
            get {
                return ResourceManager.GetString("fileNavigation", resourceCulture);
            }
        }
        
        internal static string files {
            get {
                return ResourceManager.GetString("files", resourceCulture);
            }
        }
        
        internal static string filter {
            get {
                return ResourceManager.GetString("filter", resourceCulture);
            }
        }
        
        internal static string findMaximum {
            get {
                return ResourceManager.GetString("findMaximum", resourceCulture);
            }
        }
        
        internal static string formatMemory {
            get {
                return ResourceManager.GetString("formatMemory", resourceCulture);
            }
        }
        
        internal static string formula_dd {
            get {
                return ResourceManager.GetString("formula_dd", resourceCulture);
            }
        }
        
        internal static string formulas {
            get {
                return ResourceManager.GetString("formulas", resourceCulture);
            }
        }
        
        internal static string from {
            get {
                return ResourceManager.GetString("from", resourceCulture);
            }
        }
        
        internal static string fromFile {
            get {
                return ResourceManager.GetString("fromFile", resourceCulture);
            }
        }
        
        internal static string fromTool {
            get {
                return ResourceManager.GetString("fromTool", resourceCulture);
            }
        }
        
        internal static string functionOfTwoVariables_FXY {
            get {
                return ResourceManager.GetString("functionOfTwoVariables_FXY", resourceCulture);
            }
        }
        
        internal static string gain {
            get {
                return ResourceManager.GetString("gain", resourceCulture);
            }
        }
        
        internal static string gains {
            get {
                return ResourceManager.GetString("gains", resourceCulture);
            }
        }
        
        internal static string help {
            get {
                return ResourceManager.GetString("help", resourceCulture);
            }
        }
        
        internal static string hileAll {
            get {
                return ResourceManager.GetString("hileAll", resourceCulture);
            }
        }
        
        internal static string horizontal {
            get {
                return ResourceManager.GetString("horizontal", resourceCulture);
            }
        }
        
        internal static string hours {
            get {
                return ResourceManager.GetString("hours", resourceCulture);
            }
        }
        
        internal static string identification {
            get {
                return ResourceManager.GetString("identification", resourceCulture);
            }
        }
        
        internal static string idle {
            get {
                return ResourceManager.GetString("idle", resourceCulture);
            }
        }
        
        internal static string import {
            get {
                return ResourceManager.GetString("import", resourceCulture);
            }
        }
        
        internal static string importLAS {
            get {
                return ResourceManager.GetString("importLAS", resourceCulture);
            }
        }
        
        internal static string importRD {
            get {
                return ResourceManager.GetString("importRD", resourceCulture);
            }
        }
        
        internal static string importRDImm {
            get {
                return ResourceManager.GetString("importRDImm", resourceCulture);
            }
        }
        
        internal static string info {
            get {
                return ResourceManager.GetString("info", resourceCulture);
            }
        }
        
        internal static string instrumentCount_dd {
            get {
                return ResourceManager.GetString("instrumentCount_dd", resourceCulture);
            }
        }
        
        internal static string internalDcPower {
            get {
                return ResourceManager.GetString("internalDcPower", resourceCulture);
            }
        }
        
        internal static string interpolateDepth {
            get {
                return ResourceManager.GetString("interpolateDepth", resourceCulture);
            }
        }
        
        internal static string interval {
            get {
                return ResourceManager.GetString("interval", resourceCulture);
            }
        }
        
        internal static string intervalSelection {
            get {
                return ResourceManager.GetString("intervalSelection", resourceCulture);
            }
        }
        
        internal static string isOff {
            get {
                return ResourceManager.GetString("isOff", resourceCulture);
            }
        }
        
        internal static string itemSelection {
            get {
                return ResourceManager.GetString("itemSelection", resourceCulture);
            }
        }
        
        internal static string itemsSelection {
            get {
                return ResourceManager.GetString("itemsSelection", resourceCulture);
            }
        }
        
        internal static string lornelio {
            get {
                return ResourceManager.GetString("lornelio", resourceCulture);
            }
        }
        
        internal static string kaskad {
            get {
                return ResourceManager.GetString("kaskad", resourceCulture);
            }
        }
        
        internal static string kronos {
            get {
                return ResourceManager.GetString("kronos", resourceCulture);
            }
        }
        
        internal static string lastDay {
            get {
                return ResourceManager.GetString("lastDay", resourceCulture);
            }
        }
        
        internal static string lastMonth {
            get {
                return ResourceManager.GetString("lastMonth", resourceCulture);
            }
        }
        
        internal static string lastWeek {
            get {
                return ResourceManager.GetString("lastWeek", resourceCulture);
            }
        }
        
        internal static string length_mm {
            get {
                return ResourceManager.GetString("length_mm", resourceCulture);
            }
        }
        
        internal static string load {
            get {
                return ResourceManager.GetString("load", resourceCulture);
            }
        }
        
        internal static string loadFile {
            get {
                return ResourceManager.GetString("loadFile", resourceCulture);
            }
        }
        
        internal static string lockDepth {
            get {
                return ResourceManager.GetString("lockDepth", resourceCulture);
            }
        }
        
        internal static string lockValues {
            get {
                return ResourceManager.GetString("lockValues", resourceCulture);
            }
        }
        
        internal static string loggerInformation {
            get {
                return ResourceManager.GetString("loggerInformation", resourceCulture);
            }
        }
        
        internal static string loggingNumber {
            get {
                return ResourceManager.GetString("loggingNumber", resourceCulture);
            }
        }
        
        internal static string loggingTask {
            get {
                return ResourceManager.GetString("loggingTask", resourceCulture);
            }
        }
        
        internal static string loggingType {
            get {
                return ResourceManager.GetString("loggingType", resourceCulture);
            }
        }
        
        internal static string mA {
            get {
                return ResourceManager.GetString("mA", resourceCulture);
            }
        }
        
        internal static string main {
            get {
                return ResourceManager.GetString("main", resourceCulture);
            }
        }
        
        internal static string mainCharge {
            get {
                return ResourceManager.GetString("mainCharge", resourceCulture);
            }
        }
        
        internal static string manual {
            get {
                return ResourceManager.GetString("manual", resourceCulture);
            }
        }
        
        internal static string maximum {
            get {
                return ResourceManager.GetString("maximum", resourceCulture);
            }
        }
        
        internal static string menu {
            get {
                return ResourceManager.GetString("menu", resourceCulture);
            }
        }
        
        internal static string menuFile {
            get {
                return ResourceManager.GetString("menuFile", resourceCulture);
            }
        }
        
        internal static string menuKip {
            get {
                return ResourceManager.GetString("menuKip", resourceCulture);
            }
        }
        
        internal static string menuRegistrator {
            get {
                return ResourceManager.GetString("menuRegistrator", resourceCulture);
            }
        }
        
        internal static string mesagesView {
            get {
                return ResourceManager.GetString("mesagesView", resourceCulture);
            }
        }
        
        internal static string methods {
            get {
                return ResourceManager.GetString("methods", resourceCulture);
            }
        }
        
        internal static string metrology {
            get {
                return ResourceManager.GetString("metrology", resourceCulture);
            }
        }
        
        internal static string metrologyForModule {
            get {
                return ResourceManager.GetString("metrologyForModule", resourceCulture);
            }
        }
        
        internal static string minimum {
            get {
                return ResourceManager.GetString("minimum", resourceCulture);
            }
        }
        
        internal static string minutes {
            get {
                return ResourceManager.GetString("minutes", resourceCulture);
            }
        }
        
        internal static string mks {
            get {
                return ResourceManager.GetString("mks", resourceCulture);
            }
        }
        
        internal static string mksPerPoint {
            get {
                return ResourceManager.GetString("mksPerPoint", resourceCulture);
            }
        }
        
        internal static string mode {
            get {
                return ResourceManager.GetString("mode", resourceCulture);
            }
        }
        
        internal static string module {
            get {
                return ResourceManager.GetString("module", resourceCulture);
            }
        }
        
        internal static string moduleADC {
            get {
                return ResourceManager.GetString("moduleADC", resourceCulture);
            }
        }
        
        internal static string moveDown {
            get {
                return ResourceManager.GetString("moveDown", resourceCulture);
            }
        }
        
        internal static string moveGraphToTime {
            get {
                return ResourceManager.GetString("moveGraphToTime", resourceCulture);
            }
        }
        
        internal static string moveUp {
            get {
                return ResourceManager.GetString("moveUp", resourceCulture);
            }
        }
        
        internal static string name {
            get {
                return ResourceManager.GetString("name", resourceCulture);
            }
        }
        
        internal static string noConnectionWithBlock {
            get {
                return ResourceManager.GetString("noConnectionWithBlock", resourceCulture);
            }
        }
        
        internal static string noFile {
            get {
                return ResourceManager.GetString("noFile", resourceCulture);
            }
        }
        
        internal static string NumberOfMeasurements {
            get {
                return ResourceManager.GetString("NumberOfMeasurements", resourceCulture);
            }
        }
        
        internal static string onlyErrorMessages {
            get {
                return ResourceManager.GetString("onlyErrorMessages", resourceCulture);
            }
        }
        
        internal static string open {
            get {
                return ResourceManager.GetString("open", resourceCulture);
            }
        }
        
        internal static string openDepthFile {
            get {
                return ResourceManager.GetString("openDepthFile", resourceCulture);
            }
        }
        
        internal static string openFolder {
            get {
                return ResourceManager.GetString("openFolder", resourceCulture);
            }
        }
        
        internal static string openPlanshet {
            get {
                return ResourceManager.GetString("openPlanshet", resourceCulture);
            }
        }
        
        internal static string osc {
            get {
                return ResourceManager.GetString("osc", resourceCulture);
            }
        }
        
        internal static string oscCursorHelp {
            get {
                return ResourceManager.GetString("oscCursorHelp", resourceCulture);
            }
        }
        
        internal static string parameterName {
            get {
                return ResourceManager.GetString("parameterName", resourceCulture);
            }
        }
        
        internal static string parameters {
            get {
                return ResourceManager.GetString("parameters", resourceCulture);
            }
        }
        
        internal static string paste {
            get {
                return ResourceManager.GetString("paste", resourceCulture);
            }
        }
        
        internal static string pause {
            get {
                return ResourceManager.GetString("pause", resourceCulture);
            }
        }
        
        internal static string physicalValue {
            get {
                return ResourceManager.GetString("physicalValue", resourceCulture);
            }
        }
        
        internal static string physicalValues {
            get {
                return ResourceManager.GetString("physicalValues", resourceCulture);
            }
        }
        
        internal static string planshet {
            get {
                return ResourceManager.GetString("planshet", resourceCulture);
            }
        }
        
        internal static string planshets {
            get {
                return ResourceManager.GetString("planshets", resourceCulture);
            }
        }
        
        internal static string planshSettings {
            get {
                return ResourceManager.GetString("planshSettings", resourceCulture);
            }
        }
        
        internal static string pollingInterval_s {
            get {
                return ResourceManager.GetString("pollingInterval_s", resourceCulture);
            }
        }
        
        internal static string pollingPeriod_ms {
            get {
                return ResourceManager.GetString("pollingPeriod_ms", resourceCulture);
            }
        }
        
        internal static string postSynchronization {
            get {
                return ResourceManager.GetString("postSynchronization", resourceCulture);
            }
        }
        
        internal static string power {
            get {
                return ResourceManager.GetString("power", resourceCulture);
            }
        }
        
        internal static string powerIsOn {
            get {
                return ResourceManager.GetString("powerIsOn", resourceCulture);
            }
        }
        
        internal static string powerModule {
            get {
                return ResourceManager.GetString("powerModule", resourceCulture);
            }
        }
        
        internal static string pressEscToRemoveCursor {
            get {
                return ResourceManager.GetString("pressEscToRemoveCursor", resourceCulture);
            }
        }
        
        internal static string priborNumber {
            get {
                return ResourceManager.GetString("priborNumber", resourceCulture);
            }
        }
        
        internal static string print {
            get {
                return ResourceManager.GetString("print", resourceCulture);
            }
        }
        
        internal static string printHeaderTemplate {
            get {
                return ResourceManager.GetString("printHeaderTemplate", resourceCulture);
            }
        }
        
        internal static string printSettings {
            get {
                return ResourceManager.GetString("printSettings", resourceCulture);
            }
        }
        
        internal static string processed {
            get {
                return ResourceManager.GetString("processed", resourceCulture);
            }
        }
        
        internal static string processingAutonomousRecorderRecords {
            get {
                return ResourceManager.GetString("processingAutonomousRecorderRecords", resourceCulture);
            }
        }
        
        internal static string range {
            get {
                return ResourceManager.GetString("range", resourceCulture);
            }
        }
        
        internal static string read {
            get {
                return ResourceManager.GetString("read", resourceCulture);
            }
        }
        
        internal static string readFiles {
            get {
                return ResourceManager.GetString("readFiles", resourceCulture);
            }
        }
        
        internal static string readingFilesFromTheAutonomousRecorder {
            get {
                return ResourceManager.GetString("readingFilesFromTheAutonomousRecorder", resourceCulture);
            }
        }
        
        internal static string recalcCurves {
            get {
                return ResourceManager.GetString("recalcCurves", resourceCulture);
            }
        }
        
        internal static string recentPlanshet {
            get {
                return ResourceManager.GetString("recentPlanshet", resourceCulture);
            }
        }
        
        internal static string recordMode {
            get {
                return ResourceManager.GetString("recordMode", resourceCulture);
            }
        }
        
        internal static string recordPointM {
            get {
                return ResourceManager.GetString("recordPointM", resourceCulture);
            }
        }
        
        internal static string recordStart {
            get {
                return ResourceManager.GetString("recordStart", resourceCulture);
            }
        }
        
        internal static string recordTime {
            get {
                return ResourceManager.GetString("recordTime", resourceCulture);
            }
        }
        
        internal static string recStepS {
            get {
                return ResourceManager.GetString("recStepS", resourceCulture);
            }
        }
        
        internal static string regByTime {
            get {
                return ResourceManager.GetString("regByTime", resourceCulture);
            }
        }
        
        internal static string regData {
            get {
                return ResourceManager.GetString("regData", resourceCulture);
            }
        }
        
        internal static string registration {
            get {
                return ResourceManager.GetString("registration", resourceCulture);
            }
        }
        
        internal static string registrationReminder {
            get {
                return ResourceManager.GetString("registrationReminder", resourceCulture);
            }
        }
        
        internal static string registratorEvents {
            get {
                return ResourceManager.GetString("registratorEvents", resourceCulture);
            }
        }
        
        internal static string regPower {
            get {
                return ResourceManager.GetString("regPower", resourceCulture);
            }
        }
        
        internal static string regTest {
            get {
                return ResourceManager.GetString("regTest", resourceCulture);
            }
        }
        
        internal static string regType {
            get {
                return ResourceManager.GetString("regType", resourceCulture);
            }
        }
        
        internal static string relay {
            get {
                return ResourceManager.GetString("relay", resourceCulture);
            }
        }
        
        internal static string remainingTime_dd {
            get {
                return ResourceManager.GetString("remainingTime_dd", resourceCulture);
            }
        }
        
        internal static string removeBottom {
            get {
                return ResourceManager.GetString("removeBottom", resourceCulture);
            }
        }
        
        internal static string removeFromList {
            get {
                return ResourceManager.GetString("removeFromList", resourceCulture);
            }
        }
        
        internal static string restoreFileSystem {
            get {
                return ResourceManager.GetString("restoreFileSystem", resourceCulture);
            }
        }
        
        internal static string restsrtTests {
            get {
                return ResourceManager.GetString("restsrtTests", resourceCulture);
            }
        }
        
        internal static string resultSaving {
            get {
                return ResourceManager.GetString("resultSaving", resourceCulture);
            }
        }
        
        internal static string reverse {
            get {
                return ResourceManager.GetString("reverse", resourceCulture);
            }
        }
        
        internal static string save {
            get {
                return ResourceManager.GetString("save", resourceCulture);
            }
        }
        
        internal static string saveAs {
            get {
                return ResourceManager.GetString("saveAs", resourceCulture);
            }
        }
        
        internal static string saveAsImage {
            get {
                return ResourceManager.GetString("saveAsImage", resourceCulture);
            }
        }
        
        internal static string saveAvgSpectr {
            get {
                return ResourceManager.GetString("saveAvgSpectr", resourceCulture);
            }
        }
        
        internal static string savePlanshet {
            get {
                return ResourceManager.GetString("savePlanshet", resourceCulture);
            }
        }
        
        internal static string savePlanshetAs {
            get {
                return ResourceManager.GetString("savePlanshetAs", resourceCulture);
            }
        }
        
        internal static string saveProfile {
            get {
                return ResourceManager.GetString("saveProfile", resourceCulture);
            }
        }
        
        internal static string saveToExcell {
            get {
                return ResourceManager.GetString("saveToExcell", resourceCulture);
            }
        }
        
        internal static string saveToExcellAs {
            get {
                return ResourceManager.GetString("saveToExcellAs", resourceCulture);
            }
        }
        
        internal static string saveToMetrology {
            get {
                return ResourceManager.GetString("saveToMetrology", resourceCulture);
            }
        }
        
        internal static string saveToTextFile {
            get {
                return ResourceManager.GetString("saveToTextFile", resourceCulture);
            }
        }
        
        internal static string saveValues {
            get {
                return ResourceManager.GetString("saveValues", resourceCulture);
            }
        }
        
        internal static string scale {
            get {
                return ResourceManager.GetString("scale", resourceCulture);
            }
        }
        
        internal static string scaleDiapasonS {
            get {
                return ResourceManager.GetString("scaleDiapasonS", resourceCulture);
            }
        }
        
        internal static string search {
            get {
                return ResourceManager.GetString("search", resourceCulture);
            }
        }
        
        internal static string searchRangeM {
            get {
                return ResourceManager.GetString("searchRangeM", resourceCulture);
            }
        }
        
        internal static string selectAll {
            get {
                return ResourceManager.GetString("selectAll", resourceCulture);
            }
        }
        
        internal static string selectDepthSensorType {
            get {
                return ResourceManager.GetString("selectDepthSensorType", resourceCulture);
            }
        }
        
        internal static string selected {
            get {
                return ResourceManager.GetString("selected", resourceCulture);
            }
        }
        
        internal static string selectedIntervalInfo {
            get {
                return ResourceManager.GetString("selectedIntervalInfo", resourceCulture);
            }
        }
        
        internal static string selectedItems {
            get {
                return ResourceManager.GetString("selectedItems", resourceCulture);
            }
        }
        
        internal static string selectTests {
            get {
                return ResourceManager.GetString("selectTests", resourceCulture);
            }
        }
        
        internal static string selectTracks {
            get {
                return ResourceManager.GetString("selectTracks", resourceCulture);
            }
        }
        
        internal static string send {
            get {
                return ResourceManager.GetString("send", resourceCulture);
            }
        }
        
        internal static string sendToMetrology {
            get {
                return ResourceManager.GetString("sendToMetrology", resourceCulture);
            }
        }
        
        internal static string serial {
            get {
                return ResourceManager.GetString("serial", resourceCulture);
            }
        }
        
        internal static string serviceCommands {
            get {
                return ResourceManager.GetString("serviceCommands", resourceCulture);
            }
        }
        
        internal static string set {
            get {
                return ResourceManager.GetString("set", resourceCulture);
            }
        }
        
        internal static string setDate {
            get {
                return ResourceManager.GetString("setDate", resourceCulture);
            }
        }
        
        internal static string show {
            get {
                return ResourceManager.GetString("show", resourceCulture);
            }
        }
        
        internal static string showAnalyzePanel {
            get {
                return ResourceManager.GetString("showAnalyzePanel", resourceCulture);
            }
        }
        
        internal static string showPlanshetHeader {
            get {
                return ResourceManager.GetString("showPlanshetHeader", resourceCulture);
            }
        }
        
        internal static string showPowerControl {
            get {
                return ResourceManager.GetString("showPowerControl", resourceCulture);
            }
        }
        
        internal static string showSidePanel {
            get {
                return ResourceManager.GetString("showSidePanel", resourceCulture);
            }
        }
        
        internal static string size {
            get {
                return ResourceManager.GetString("size", resourceCulture);
            }
        }
        
        internal static string skip {
            get {
                return ResourceManager.GetString("skip", resourceCulture);
            }
        }
        
        internal static string sourceValue {
            get {
                return ResourceManager.GetString("sourceValue", resourceCulture);
            }
        }
        
        internal static string sourceValue_x {
            get {
                return ResourceManager.GetString("sourceValue_x", resourceCulture);
            }
        }
        
        internal static string sourceValue_y {
            get {
                return ResourceManager.GetString("sourceValue_y", resourceCulture);
            }
        }
        
        internal static string specifyTheDate {
            get {
                return ResourceManager.GetString("specifyTheDate", resourceCulture);
            }
        }
        
        internal static string stabilizing {
            get {
                return ResourceManager.GetString("stabilizing", resourceCulture);
            }
        }
        
        internal static string start {
            get {
                return ResourceManager.GetString("start", resourceCulture);
            }
        }
        
        internal static string start_dd {
            get {
                return ResourceManager.GetString("start_dd", resourceCulture);
            }
        }
        
        internal static string startAll {
            get {
                return ResourceManager.GetString("startAll", resourceCulture);
            }
        }
        
        internal static string startAnalyze {
            get {
                return ResourceManager.GetString("startAnalyze", resourceCulture);
            }
        }
        
        internal static string startCalibration {
            get {
                return ResourceManager.GetString("startCalibration", resourceCulture);
            }
        }
        
        internal static string startDischargeCharge {
            get {
                return ResourceManager.GetString("startDischargeCharge", resourceCulture);
            }
        }
        
        internal static string startRec {
            get {
                return ResourceManager.GetString("startRec", resourceCulture);
            }
        }
        
        internal static string startSelected {
            get {
                return ResourceManager.GetString("startSelected", resourceCulture);
            }
        }
        
        internal static string state_dd {
            get {
                return ResourceManager.GetString("state_dd", resourceCulture);
            }
        }
        
        internal static string statistic {
            get {
                return ResourceManager.GetString("statistic", resourceCulture);
            }
        }
        
        internal static string status {
            get {
                return ResourceManager.GetString("status", resourceCulture);
            }
        }
        
        internal static string step {
            get {
                return ResourceManager.GetString("step", resourceCulture);
            }
        }
        
        internal static string stepCount_dd {
            get {
                return ResourceManager.GetString("stepCount_dd", resourceCulture);
            }
        }
        
        internal static string stop {
            get {
                return ResourceManager.GetString("stop", resourceCulture);
            }
        }
        
        internal static string stopAnalyze {
            get {
                return ResourceManager.GetString("stopAnalyze", resourceCulture);
            }
        }
        
        internal static string stopRec {
            get {
                return ResourceManager.GetString("stopRec", resourceCulture);
            }
        }
        
        internal static string summ {
            get {
                return ResourceManager.GetString("summ", resourceCulture);
            }
        }
        
        internal static string surveyInfo {
            get {
                return ResourceManager.GetString("surveyInfo", resourceCulture);
            }
        }
        
        internal static string table {
            get {
                return ResourceManager.GetString("table", resourceCulture);
            }
        }
        
        internal static string tableVisible {
            get {
                return ResourceManager.GetString("tableVisible", resourceCulture);
            }
        }
        
        internal static string task {
            get {
                return ResourceManager.GetString("task", resourceCulture);
            }
        }
        
        internal static string taskHeaderViewer {
            get {
                return ResourceManager.GetString("taskHeaderViewer", resourceCulture);
            }
        }
        
        internal static string tests {
            get {
                return ResourceManager.GetString("tests", resourceCulture);
            }
        }
        
        internal static string thresholdADC {
            get {
                return ResourceManager.GetString("thresholdADC", resourceCulture);
            }
        }
        
        internal static string thresholds {
            get {
                return ResourceManager.GetString("thresholds", resourceCulture);
            }
        }
        
        internal static string time {
            get {
                return ResourceManager.GetString("time", resourceCulture);
            }
        }
        
        internal static string time_dd {
            get {
                return ResourceManager.GetString("time_dd", resourceCulture);
            }
        }
        
        internal static string timeSynchronization {
            get {
                return ResourceManager.GetString("timeSynchronization", resourceCulture);
            }
        }
        
        internal static string to {
            get {
                return ResourceManager.GetString("to", resourceCulture);
            }
        }
        
        internal static string tool {
            get {
                return ResourceManager.GetString("tool", resourceCulture);
            }
        }
        
        internal static string toolConfig {
            get {
                return ResourceManager.GetString("toolConfig", resourceCulture);
            }
        }
        
        internal static string toolControl {
            get {
                return ResourceManager.GetString("toolControl", resourceCulture);
            }
        }
        
        internal static string toolControlShort {
            get {
                return ResourceManager.GetString("toolControlShort", resourceCulture);
            }
        }
        
        internal static string toolData {
            get {
                return ResourceManager.GetString("toolData", resourceCulture);
            }
        }
        
        internal static string toolLenM {
            get {
                return ResourceManager.GetString("toolLenM", resourceCulture);
            }
        }
        
        internal static string toolNumbers {
            get {
                return ResourceManager.GetString("toolNumbers", resourceCulture);
            }
        }
        
        internal static string toolsMenu {
            get {
                return ResourceManager.GetString("toolsMenu", resourceCulture);
            }
        }
        
        internal static string toolType {
            get {
                return ResourceManager.GetString("toolType", resourceCulture);
            }
        }
        
        internal static string toolUtils {
            get {
                return ResourceManager.GetString("toolUtils", resourceCulture);
            }
        }
        
        internal static string totalLength_dd {
            get {
                return ResourceManager.GetString("totalLength_dd", resourceCulture);
            }
        }
        
        internal static string tracks {
            get {
                return ResourceManager.GetString("tracks", resourceCulture);
            }
        }
        
        internal static string turnOff {
            get {
                return ResourceManager.GetString("turnOff", resourceCulture);
            }
        }
        
        internal static string turnOn {
            get {
                return ResourceManager.GetString("turnOn", resourceCulture);
            }
        }
        
        internal static string unselectAll {
            get {
                return ResourceManager.GetString("unselectAll", resourceCulture);
            }
        }
        
        internal static string up {
            get {
                return ResourceManager.GetString("up", resourceCulture);
            }
        }
        
        internal static string update {
            get {
                return ResourceManager.GetString("update", resourceCulture);
            }
        }
        
        internal static string UpdateAdapterFirmware {
            get {
                return ResourceManager.GetString("UpdateAdapterFirmware", resourceCulture);
            }
        }
        
        internal static string updateAR_150firmware {
            get {
                return ResourceManager.GetString("updateAR_150firmware", resourceCulture);
            }
        }
        
        internal static string updateNANDfirmware {
            get {
                return ResourceManager.GetString("updateNANDfirmware", resourceCulture);
            }
        }
        
        internal static string upping {
            get {
                return ResourceManager.GetString("upping", resourceCulture);
            }
        }
        
        internal static string USBControllerInputMode {
            get {
                return ResourceManager.GetString("USBControllerInputMode", resourceCulture);
            }
        }
        
        internal static string utils {
            get {
                return ResourceManager.GetString("utils", resourceCulture);
            }
        }
        
        internal static string v {
            get {
                return ResourceManager.GetString("v", resourceCulture);
            }
        }
        
        internal static string value {
            get {
                return ResourceManager.GetString("value", resourceCulture);
            }
        }
        
        internal static string values {
            get {
                return ResourceManager.GetString("values", resourceCulture);
            }
        }
        
        internal static string view {
            get {
                return ResourceManager.GetString("view", resourceCulture);
            }
        }
        
        internal static string viewCharts {
            get {
                return ResourceManager.GetString("viewCharts", resourceCulture);
            }
        }
        
        internal static string viewData {
            get {
                return ResourceManager.GetString("viewData", resourceCulture);
            }
        }
        
        internal static string viewLastTask {
            get {
                return ResourceManager.GetString("viewLastTask", resourceCulture);
            }
        }
        
        internal static string viewType {
            get {
                return ResourceManager.GetString("viewType", resourceCulture);
            }
        }
        
        internal static string vol_v {
            get {
                return ResourceManager.GetString("vol_v", resourceCulture);
            }
        }
        
        internal static string voltage_v {
            get {
                return ResourceManager.GetString("voltage_v", resourceCulture);
            }
        }
        
        internal static string vulcan {
            get {
                return ResourceManager.GetString("vulcan", resourceCulture);
            }
        }
        
        internal static string vulcanSensorType {
            get {
                return ResourceManager.GetString("vulcanSensorType", resourceCulture);
            }
        }
        
        internal static string warnings {
            get {
                return ResourceManager.GetString("warnings", resourceCulture);
            }
        }
        
        internal static string waveForms {
            get {
                return ResourceManager.GetString("waveForms", resourceCulture);
            }
        }
        
        internal static string well {
            get {
                return ResourceManager.GetString("well", resourceCulture);
            }
        }
        
        internal static string wellInfo {
            get {
                return ResourceManager.GetString("wellInfo", resourceCulture);
            }
        }
        
        internal static string wellLoggingObjective {
            get {
                return ResourceManager.GetString("wellLoggingObjective", resourceCulture);
            }
        }
        
        internal static string windowsCalc {
            get {
                return ResourceManager.GetString("windowsCalc", resourceCulture);
            }
        }
        
        internal static string write {
            get {
                return ResourceManager.GetString("write", resourceCulture);
            }
        }
        
        internal static string writeCalibrations {
            get {
                return ResourceManager.GetString("writeCalibrations", resourceCulture);
            }
        }
        
        internal static string talrezo {
            get {
                return ResourceManager.GetString("talrezo", resourceCulture);
            }
        }
        
        internal static string talrezoDeptImm {
            get {
                return ResourceManager.GetString("talrezoDeptImm", resourceCulture);
            }
        }
        
        internal static string talrezoNotFound {
            get {
                return ResourceManager.GetString("talrezoNotFound", resourceCulture);
            }
        }
        
        internal static string talrezoParams {
            get {
                return ResourceManager.GetString("talrezoParams", resourceCulture);
            }
        }
        
        internal static string talrezoSensorType {
            get {
                return ResourceManager.GetString("talrezoSensorType", resourceCulture);
            }
        }
        
        internal static string zaboyDepth {
            get {
                return ResourceManager.GetString("zaboyDepth", resourceCulture);
            }
        }
        
        internal static string сalculationOfMetrologicalConstants {
            get {
                return ResourceManager.GetString("сalculationOfMetrologicalConstants", resourceCulture);
            }
        }
        
        internal static string сurrentAssembly {
            get {
                return ResourceManager.GetString("сurrentAssembly", resourceCulture);
            }
        }
    }
}
