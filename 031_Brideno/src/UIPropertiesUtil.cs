/*
 * Attaches design-time editors, and in one case a type converter, to properties of configuration,
 * registration, report and plugin types, so property grids showing those objects use the chosen
 * editors. SetProperties is one straight sequence of PropertyOverridingUtil calls. Each call names
 * a type, a property as a string, and the editor or converter type to apply. There is also one
 * RefreshProps call for ImportedCurve. The property names are plain strings, so renaming a
 * property means updating its string here as well.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Runtime.Remoting.Messaging;
using System.IO;
using Brideno.Dialogs.Registration;
using System.Management;



namespace Brideno
{
    public static class UIPropertiesUtil
    {


        /// <summary>
        /// All registrations happen in this single call. Its regions group entries by the owning
        /// type or feature, and the order inside a region has no data dependency between calls.
        /// </summary>
        public static void SetProperties()
        {
            #region Configuration

            #region ~ PriborConfig
            // Property names are matched as written, including spellings such as ExtractMacro's
            // type ChanelInfo, Desciption and Chanels further down. PriborCommand.Command gets its
            // own PriborComandStringEditor instead of the plain StringEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ChanelInfo), "ExtractMacro", typeof(StringEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborCommand), "Command", typeof(PriborComandStringEditor));

            // NamedCollectionEditor is applied more often than any other editor in this method.
            // Here it goes to each of PriborConfig's three command lists.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "VulcanCommands", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "GektorCommands", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "A485Commands", typeof(NamedCollectionEditor));

            // MacroFunctions is edited with the same StringEditor as ExtractMacro and Desciption.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "MacroFunctions", typeof(StringEditor));

			// V3DriverB is chosen with SelectFileTypeEditor. Reg3Config.V3DriverA gets the same
			// editor in the Reg3Config region.
			PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "V3DriverB", typeof(SelectFileTypeEditor));  
            // Porogs and Gains share PorogdsGainsCollectionEditor, and no other property gets that
            // editor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "Porogs", typeof(PorogdsGainsCollectionEditor));  
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "Gains", typeof(PorogdsGainsCollectionEditor));

            // These six PriborConfig properties all get SelectFileTypeEditor. It is the second
            // most frequent editor here and is used for every property whose value is picked
            // through it.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "VEND_AX_File", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "V6BitFile", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "V8BitFile", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "GektorDriver", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "Spectr3Driver", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "Spectr6Driver", typeof(SelectFileTypeEditor));

            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "Desciption", typeof(StringEditor));
            // NumberDecoderCollection and Chanels use the shared collection editor, as the command
            // lists do.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "NumberDecoderCollection", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(PriborConfig), "Chanels", typeof(NamedCollectionEditor));
            #endregion

            #region ~ HorizDeviceSettings
            // Three HorizDeviceSettings lists get the collection editor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(HorizDeviceSettings), "HorizCommands", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(HorizDeviceSettings), "ReceiveInfoCollection", typeof(NamedCollectionEditor));
            // ProcessingClass is the only property given SelectInterhitClassTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(HorizDeviceSettings), "ProcessingClass", typeof(SelectInterhitClassTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(HorizDeviceSettings), "Channels", typeof(NamedCollectionEditor));
            #endregion

            #region ~ CommonCurves
            // CommonCurves exposes CurvesList and Channels, both edited as named collections.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(CommonCurves), "CurvesList", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(CommonCurves), "Channels", typeof(NamedCollectionEditor));
            #endregion

            #region CommonPlanshetSettings

            // This sets the Entries property of the UserFormat type itself. Planshet's UserFormat
            // property gets SingleObjectEditor in the Planshet region.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.UserFormat), "Entries", typeof(NamedCollectionEditor));

            // DeviceNumberDecoder.ModuleName is chosen with SelectFileTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(DeviceNumberDecoder), "ModuleName", typeof(SelectFileTypeEditor));

            #endregion
            #endregion

            #region RegData

            #region Planshet
            // PriborNumber gets a type converter here and PriborNumberTypeEditor a few lines
            // below. This is the only SetUITypeConverterToProperty call in the method.
            PropertyOverridingUtil.SetUITypeConverterToProperty(typeof(Registration.Planshet), "PriborNumber", typeof(Registration.PriborNumberTypeConverter));

            // Curves, Roads, Warnings and Channels of Planshet use the collection editor.
            // RtfHeaderTemplate and PriborName use SelectFileTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "Curves", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "RtfHeaderTemplate", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "PriborName", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "Curves", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "Roads", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "Warnings", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "PriborNumber", typeof(Registration.PriborNumberTypeEditor));

            // LasWritingParams and UserFormat are single objects, so they get SingleObjectEditor
            // instead of a collection editor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "LasWritingParams", typeof(Registration.SingleObjectEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "Channels", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Planshet), "UserFormat", typeof(Registration.SingleObjectEditor));


            #endregion

            #region Spectr
            // ConstantSourse gets SelectFileTypeEditor on Spectr, Acoustic, ScanView and LineCurve
            // alike. Each type needs its own line because the type is part of every registration.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Spectr), "ConstantSourse", typeof(SelectFileTypeEditor));
            #endregion

            #region Akoustic
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Acoustic), "ConstantSourse", typeof(SelectFileTypeEditor));
            // Acoustic's PalettFile is chosen with SelectFileTypeEditor, while ScanView's palette
            // below has its own ScanViewPalettEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Acoustic), "PalettFile", typeof(SelectFileTypeEditor));
            #endregion

            #region ScanView
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.ScanView), "ConstantSourse", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.ScanView), "ScanViewPalett", typeof(ScanViewPalettEditor));

            #endregion

            #region CurveItemsInfo
            // The only call in this method that sets no editor. It runs on ImportedCurve before
            // the LineCurve entries.
            PropertyOverridingUtil.RefreshProps(typeof(ImportedCurve));

            // LineCurve.ReferInfo uses the same ReferInfoTypeEditor that WellInfo.ReferInfo gets
            // in the LinkInfo region.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "ReferInfo", typeof(Registration.Refer.ReferInfoTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "QualityDraw", typeof(Registration.SingleObjectEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "ConstantSourse", typeof(SelectFileTypeEditor));
            // Expression and AdditionalExpressions both use CurveExpressionEditor. Because the
            // edited instance is a LineCurve, that editor passes the curve's ChannlesInfo to its
            // dialog, and it edits a string on one line or a string array one entry per line.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "Expression", typeof(CurveExpressionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "AdditionalExpressions", typeof(CurveExpressionEditor));
            // Constants uses ConstStringEditor, which Reg3Config.TenseConstants shares two lines
            // below even though that property belongs to Reg3Config.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "Constants", typeof(Registration.ConstStringEditor));
            // Calibration gets ClbEditor, and StatusView gets the plain StringEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "Calibration", typeof(Registration.ClbEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.LineCurve), "StatusView", typeof(StringEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "TenseConstants", typeof(Registration.ConstStringEditor));

            // Quality and calibration types follow. Mask gets QualityMaskEditor, the Items,
            // ClbFiles and ClbCollection lists get the collection editor, and CalibrationInfo gets
            // SingleObjectEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.QualityValueItem), "Mask", typeof(Registration.QualityMaskEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.QualityDrawSettings), "Items", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.CurveClb), "CalibrationInfo", typeof(Registration.SingleObjectEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.AdditCurveInfo), "ClbFiles", typeof(NamedCollectionEditor));
            // CalibrationParams.ExcelTemplate uses SelectFileTypeEditor, as
            // LasWritingParams.ExcelTemplate does in the Las region.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.CalibrationParams), "ExcelTemplate", typeof(SelectFileTypeEditor));
            // DoLoad on CurveClbFile is the only property given CurveClbFileTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.CurveClbFile), "DoLoad", typeof(Registration.CurveClbFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Calibration), "ClbCollection", typeof(NamedCollectionEditor));


            #endregion

            #region DeviceConstants
            // DeviceConstants and ConstantsCollection each expose a property named Collection.
            // Each needs its own line because registration names the type as well as the property.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.DeviceConstants), "Collection", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.ConstantsCollection), "Collection", typeof(NamedCollectionEditor));

            #endregion
            #region PltAsm
            // KaskadAsmUniversalItemParam gets the collection editor on its four lists and
            // StringEditor on Desciption, matching PriborConfig's handling of VulcanCommands and
            // Desciption.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Plugins.KaskadAsmUniversalItemParam), "IdRequestItems", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Plugins.KaskadAsmUniversalItemParam), "AdditionalIdentItems", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Plugins.KaskadAsmUniversalItemParam), "VulcanCommands", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Plugins.KaskadAsmUniversalItemParam), "ClsReaderItems", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Plugins.KaskadAsmUniversalItemParam), "Desciption", typeof(StringEditor));
            #endregion

            #region  Las
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(LasWritingParams), "ExcelTemplate", typeof(SelectFileTypeEditor));
            // The three LAS section lists of WillInfoLASParams are edited as named collections.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WillInfoLASParams), "LasWellSection", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WillInfoLASParams), "LasParamSection", typeof(NamedCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WillInfoLASParams), "LasOtherSection", typeof(NamedCollectionEditor));
            #endregion

            #region LinkInfo
            // WellInfo.ReferInfo gets ReferInfoTypeEditor. The six properties from Well to
            // Description below all share ReferDataTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WellInfo), "ReferInfo", typeof(Registration.Refer.ReferInfoTypeEditor));

            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WellInfo), "Well", typeof(Registration.Refer.ReferDataTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WellInfo), "Kust", typeof(Registration.Refer.ReferDataTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WellInfo), "Fld", typeof(Registration.Refer.ReferDataTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WellInfo), "Mest", typeof(Registration.Refer.ReferDataTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WellInfo), "Operator", typeof(Registration.Refer.ReferDataTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(WellInfo), "Description", typeof(Registration.Refer.ReferDataTypeEditor));
            #endregion

            #region Asm
            // Asm.PriborName uses SelectFileTypeEditor as Planshet.PriborName does, and Available
            // uses the collection editor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Asm), "PriborName", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Asm), "Available", typeof(NamedCollectionEditor));
            // AsmItemPicture's File and File2 are both chosen with SelectFileTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.AsmItemPicture), "File", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.AsmItemPicture), "File2", typeof(SelectFileTypeEditor));
            #endregion

            #region MultipleInterval
            // IntervalInfo.RegistratorInfo is edited as a named collection.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.IntervalInfo), "RegistratorInfo", typeof(NamedCollectionEditor));
            #endregion

            #region Reg3Config
            // BluetoothComPort and ComPort both use ComPortNumberSelectorEditor. That editor
            // builds its selector for Bluetooth only when the property carries
            // BluetoothPortAttribute, so the same editor type covers both entries.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "BluetoothComPort", typeof(ComPortNumberSelectorEditor));
            // GeoCloudPass is the only property given PasswordEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "GeoCloudPass", typeof(PasswordEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "V6ElfFile", typeof(SelectFileTypeEditor));
            // IntervalsFolder has its own IntervalsFolderTypeEditor, while LasAutoSaveFolder,
            // ServerConstFolder and HorizIniPath share FolderTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "IntervalsFolder", typeof(IntervalsFolderTypeEditor));

            // FileNameMask and KipFileNameMask share FileMaskEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "FileNameMask", typeof(FileMaskEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "KipFileNameMask", typeof(FileMaskEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "LasAutoSaveFolder", typeof(FolderTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "ComPort", typeof(ComPortNumberSelectorEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "V3DriverA", typeof(SelectFileTypeEditor));

            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "ServerConstFolder", typeof(FolderTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "PltPrintHeader", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Reg3Config), "HorizIniPath", typeof(FolderTypeEditor));
            #endregion

            #region PrintConfig

            // PrintSettings.Logo is chosen with SelectFileTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.Print.PrintSettings), "Logo", typeof(SelectFileTypeEditor));
            #endregion
            #region CustomReport

            // ReportParam.TemplateName is chosen with SelectFileTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.KIP.ReportParam), "TemplateName", typeof(SelectFileTypeEditor));
            #endregion
            #region Clsformat
            // CLS.DataFrames is edited as a named collection.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(CLS), "DataFrames", typeof(NamedCollectionEditor));
            #endregion

            #region PltAsmEntry
            // PltAsmEntry.Desciption uses StringEditor, as the other Desciption properties here
            // do.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Registration.PltAsmEntry), "Desciption", typeof(StringEditor));
            #endregion
            #region 1gis
            // OneGisGoal.Report is chosen with SelectFileTypeEditor. Refers is the only property
            // given SelectReferListTypeEditor.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Controls.Registration.OneGisGoal), "Report", typeof(SelectFileTypeEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(Controls.Registration.OneGisGoal), "Refers", typeof(Controls.Registration.SelectReferListTypeEditor));
            #endregion
            #endregion

        }
    }
}
