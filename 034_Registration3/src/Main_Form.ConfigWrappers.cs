/*
 * Gives the main registration window a set of static one-line forwarders. They reach
 * configuration, registrator, planshet, dialog, plugin, graph and file-output members, mostly
 * through parameters typed as object. Each forwarder casts its arguments to the concrete type and
 * makes one call or property access, with no checks of its own. A wrong runtime type throws
 * InvalidCastException at the cast. A null reference passes the cast and only fails when a member
 * is used on it. Every forwarder is marked NoInlining, so the JIT keeps each as its own call
 * frame, and none of them holds any state.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Brideno;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Dialogs.Registrators;
using Brideno.Registration;
using Brideno.Registration.Print;
using Brideno.Registrators;
using Brideno.WinForms;
using System.Collections.Generic;
using BrineNor;
using System.Text.Json;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Returns the formatter's name boxed as object. The second argument is only cast to
        /// string, so a null suffix reaches FileNameFormatter.GetName unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object BuildIntervalFileName(object a, object b) { return FileNameFormatter.GetName((IntervalInfo)a, (string)b); }
        /// <summary>
        /// Because the parameter is object and the cast to string happens here, this can take
        /// BuildIntervalFileName's object result directly without a cast at the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string LimitFileNameLength(object a) { return Utils.LimitFileNameLen((string)a); }
        /// <summary>
        /// Arguments go in the order plugin, file name, interval, session.
        /// CallPluginAfterWriteInterval takes the same four in the same order, so both plugin hooks
        /// can be fed the same values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CallPluginWritingInterval(object a, object b, object c, object d) { ((IRegPluginBase)a).WritingInterval((string)b, (IntervalInfo)c, (RecSession)d); }
        /// <summary>
        /// The argument order differs from the plugin forwarders: the session comes first and the
        /// file name last, matching RecordInterval.WriteInterval.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void WriteIntervalRecord(object a, object b, object c) { RecordInterval.WriteInterval((RecSession)a, (IntervalInfo)b, (string)c); }
        /// <summary>
        /// The cast is to TcpClientRegistrator, so any registrator object of another type throws
        /// InvalidCastException here before AskClientSettings runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void AskTcpClientSettings(object a) { ((TcpClientRegistrator)a).AskClientSettings(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsRegistratorConnected(object a) { return ((Registrator)a).Connected; }
        /// <summary>
        /// Returns the clone as object. The Reg3Config getters below, such as resolution, header
        /// style, MM depth correction and the output flags, take that object as their argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object CloneConfig() { return Reg3Config.GetClone(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetConfigResolution(object a) { return ((Reg3Config)a).Resolution; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetHeaderLightStyle(object a) { return ((Reg3Config)a).HeaderLightStyle; }
        /// <summary>
        /// The int is assigned as given, with no range check in this forwarder. SetRecordStepCm
        /// below likewise writes its int straight to the registrator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetConfigStep(object a, int b) { ((Reg3Config)a).Step = b; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetRecordStepCm(object a, int b) { ((Registrator)a).RecordStepCm = b; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetMainGraph(object a) { return ((GraphPaneControl)a).MainGraph; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetMmDepthCorrect(object a) { return ((Reg3Config)a).MMDepthCorrect; }
        /// <summary>
        /// Only writes the flag. Reading the matching config value is a separate call,
        /// GetMmDepthCorrect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetMmCorrectionEnabled(object a, bool b) { ((Registrator)a).MMCorrectionEnabled = b; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ApplyStandardLibVariables() {
            // The Utils member is spelled differently from this wrapper's name, and that spelling
            // must stay as it is for the call to bind.
            Utils.ApplyStandardLibVaribles();
        }
        /// <summary>
        /// The second argument is cast to PalettIntervals and assigned, so a null argument is
        /// stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetPalletIntervals(object a, object b) { ((AcousticPalletDialog)a).Intervals = (PalettIntervals)b; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsPalletDialogSaved(object a) { return ((AcousticPalletDialog)a).Saved; }
        /// <summary>
        /// Control.ControlCollection derives from ArrangedElementCollection, so a control's
        /// Controls collection can be passed here. For a panel holding three child controls, the
        /// result is 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetArrangedElementCount(object a) { return ((ArrangedElementCollection)a).Count; }
        /// <summary>
        /// Returns the localized resume text as object, with no formatting applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetResumeCommand() { return Localization.LocalizedStrings.Q_Resume; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetImFrameInterval(object a) { return ((Reg3Config)a).ImFrameInterval; }
        /// <summary>
        /// Timer here is the Windows Forms timer, whose Interval must be at least 1. If
        /// GetImFrameInterval yields 0 or a negative number and the caller passes it here, the
        /// assignment throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetTimerInterval(object a, int b) { ((Timer)a).Interval = b; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetPlanshetCurves(object a) { return ((Planshet)a).Curves; }
        /// <summary>
        /// List.ToArray copies the elements into a new array of the same length. Curves added to
        /// the list afterwards do not appear in it: a list of three curves gives a length-3 array,
        /// and an empty list gives an empty array. This can take GetPlanshetCurves' result when
        /// that is a List&lt;Curve&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object CurvesToArray(object a) { return ((List<Curve>)a).ToArray(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ReadTalrezoSettings() { return TalrezoExtentions.ReadSettingsV6(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ShowBuspControlForm() { BuspControlForm.ShowOrActivate(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ReloadRegistratorDriver(object a) { ((Registrator)a).ReloadDriver(); }
        /// <summary>
        /// Both depth dialogs return decimal, and GetSetDepth below reads the same-named property
        /// from SetDepthDlg. Neither forwarder rounds or checks the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static decimal GetShiftDepth(object a) { return ((ShiftDepthDlg)a).SelectedDepth; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ShowControl(object a) { ((Control)a).Show(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetPriborNumber2(object a, object b, object c) { ((PriborNumber)a).SetNumber((string)b, (string)c); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void PreparePlanshetCurves(object a) { ((Planshet)a).PrepareCurvesForRecord(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetPlanshetPriborNumber(object a) { return ((Planshet)a).PriborNumber; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetConstPath() { return RegPaths.ConstPath; }
        /// <summary>
        /// Takes a path as object, so GetConstPath's result can be passed without a cast at the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object LoadConstantsFromFile(object a) { return ConstantsCollection.FromFile((string)a); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetConstantsCollection(object a) { return ((ConstantsCollection)a).Collection; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SortDeviceConstants(object a) { ((DeviceConstantsCollection)a).Sort(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetDeviceConstantNumber(object a) { return ((DeviceConstants)a).Number; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetVariablePriborList(object a) { return ((Planshet)a).GetVariblePribors(); }
        /// <summary>
        /// string.ToUpper uses the current culture, so the same input can give different results
        /// under different cultures. A null argument throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ToUpperText(object a) { return ((string)a).ToUpper(); }
        /// <summary>
        /// Returns an int that fits the second parameter of ShowAktorGekatDialog, which is typed
        /// int rather than object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetActorFrequency(object a) { return ((PriborConfig)a).GetActorFreq(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ShowAktorGekatDialog(AktorGekatMode a, int b) { AktorGekatForm.ShowAktorGekatForm(a, b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void RunSti(object a) { ((Registrator)a).STI(); }
        /// <summary>
        /// The second argument is passed on still typed as object. Any conversion is left to
        /// Registrator.DeviceControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SendDeviceControl(object a, object b) { ((Registrator)a).DeviceControl(b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static decimal GetSetDepth(object a) { return ((SetDepthDlg)a).SelectedDepth; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetGoToDepthFlag(object a) { return ((SetDepthDlg)a).GoToDepth; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetBrowsableDepth(object a) { return ((GraphPaneControl)a).BrawsableDepth; }
        /// <summary>
        /// Depth is taken as long here, while the depth dialogs above return decimal. A caller must
        /// convert, and the decimal-to-long cast truncates toward zero, so 12.7 becomes 12.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void JumpGraphToDepth(object a, long b) { ((GraphPaneControl)a).JumpToDepth(b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetSaveValueContext(object a, object b) { ((SetDepthDlg)a).SaveValueContext = (string)b; }
        /// <summary>
        /// Hands the cast dialog to SetRegByTimeWindow. That member must be static, since it is
        /// called from a static method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void RunRegByTimeDialog(object a) { SetRegByTimeWindow((RegByTimeDlg)a); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void StartNewActivation(object a) { ((RegByTimeDlg)a).NewActivation(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetSelectedWellInfo(object a) { return ((WellInfoForm)a).SelectedWellInfo; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SaveWellInfo(object a) { ((WellInfo)a).Save(); }
        /// <summary>
        /// Takes no arguments. It only signals the cloud client through a static call, separately
        /// from SaveWellInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void NotifyWellInfoChanged() { Brideno.GeoCloudClient.CloudClient.SetWellInfoChanged(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CloseStream(object a) { ((Stream)a).Close(); }
        /// <summary>
        /// Both paths are cast to string, source first and destination second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CopyFileWithProgress(object a, object b) { Utils.CopyFileProgress((string)a, (string)b); }
        /// <summary>
        /// File.Delete does not throw when the file does not exist. It throws ArgumentException for
        /// an empty path and ArgumentNullException for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void DeleteFile(object a) { File.Delete((string)a); }
        /// <summary>
        /// Writes into the given stream but does not close it. CloseStream is a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SerializeRegData(object a, object b) { ((RegData)a).Serrialize((Stream)b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetSuggestClearDataOnStart(object a) { return ((Reg3Config)a).SuggestClearDataOnStart; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Color GetRedColor() { return Color.Red; }
        /// <summary>
        /// Sets a static flag, so the new value applies to all readers of Registration.Recording,
        /// not to one instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetRegistrationRecording(bool a) { Registration.Recording = a; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ApplyRegByTimeMode(object a) { ((RegByTimeDlg)a).ApplyRegMode(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void StartPluginRecord(object a) { ((IRegPluginBase)a).StartRecord(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetRecordIntervalRd(object a) { return ((Reg3Config)a).RecordIntervalRD; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static UserFormat GetPlanshetUserFormat(object a) { return ((Planshet)a).UserFormat; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static UserDataRocordMode GetUserFormatRecMode(object a) { return ((UserFormat)a).RecMode; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OpenUserFormatFile(object a, object b) { ((UserFormat)a).OpenCurrentFile((string)b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetWcfRecording(bool a) { WcfDataProvider.Recording = a; }
        /// <summary>
        /// Math.Abs(-7) returns 7. Math.Abs(int.MinValue) throws OverflowException, because its
        /// positive value does not fit in int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int AbsoluteValue(int a) { return Math.Abs(a); }
        /// <summary>
        /// Assigns a static property, so the interval is shared by everything that reads
        /// BigDepth.RecInterval.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetBigDepthRecInterval(decimal value) { Brideno.Dialogs.Registration.BigDepth.RecInterval = value; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetDeviceConstantsCollection(object a) { return ((DeviceConstants)a).Collection; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Color GetBlackColor() { return Color.Black; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void StopRegByTime(object a) { ((RegByTimeDlg)a).Stop(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void WriteRegByTimeSession(object a) { ((RegByTimeDlg)a).WriteTimeSession(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsUserFormatEnabled(object a) { return ((UserFormat)a).Enabled; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CloseUserFormatFile(object a) { ((UserFormat)a).CloseCurrentFile(); }
        /// <summary>
        /// List.Clear sets Count to 0 but keeps the list's capacity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ClearIntList(object a) { ((List<int>)a).Clear(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static long GetSessionLastDepth(object a) { return ((RecSession)a).LastDepth; }
        /// <summary>
        /// Up and Down are read by separate forwarders, and neither compares them with the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static long GetDepthDiapasonUp(object a) { return ((DepthDiapason)a).Up; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static long GetDepthDiapasonDown(object a) { return ((DepthDiapason)a).Down; }
        /// <summary>
        /// The decimal is assigned as given to the interval's NabegM property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetIntervalNabeg(object a, decimal b) { ((IntervalInfo)a).NabegM = b; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetRegistratorRecordInfo(object a) { return ((Registrator)a).GetRecordInfo(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetNumberDecoderCollection(object a) { return ((PriborConfig)a).NumberDecoderCollection; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetDecoderMnemonic(object a) { return ((DeviceNumberDecoder)a).Mnemonic; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetDecoderModuleName(object a) { return ((DeviceNumberDecoder)a).ModuleName; }
        /// <summary>
        /// The interval's mnemonic is set from two strings, which can come from GetDecoderMnemonic
        /// and GetDecoderModuleName through their object results.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetIntervalMnemonic(object a, object b, object c) { ((IntervalInfo)a).SetMnemonic((string)b, (string)c); }
        /// <summary>
        /// Any MemberInfo works, including Type, MethodInfo and PropertyInfo. For
        /// typeof(List&lt;int&gt;), Name is "List`1", without namespace or type arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetMemberName(object a) { return ((MemberInfo)a).Name; }
        /// <summary>
        /// The exception comes first and the text second; both are cast before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void WriteExceptionToLog(object a, object b) { Utils.WriteExceptionLog((Exception)a, (string)b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetRtfHeader(object a) { return RegPrinterExtentions.GetRTFHEader((IntervalInfo)a); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CallPluginAfterWriteInterval(object a, object b, object c, object d) { ((IRegPluginBase)a).AfterWriteInterval((string)b, (IntervalInfo)c, (RecSession)d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetBackUpIntervalsPath() { return RegPaths.BackUpIntervalsPath; }
        /// <summary>
        /// WriteToGDT and WriteGDTToIntervalFolder are read as separate flags, and nothing here
        /// ties one to the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetWriteToGdt(object a) { return ((Reg3Config)a).WriteToGDT; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetWriteGdtToIntervalFolder(object a) { return ((Reg3Config)a).WriteGDTToIntervalFolder; }
        /// <summary>
        /// The curve argument is cast to Curve[], so an array from CurvesToArray fits directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SaveIntervalCurvesToGdt(object a, object b, object c, object d) { ((RecSession)a).SaveCurvesToGdt((DepthDiapason)b, (Curve[])c, (IntervalInfo)d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetLasAutoSaveFolder(object a) { return ((Reg3Config)a).LasAutoSaveFolder; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetLasPath() { return RegPaths.LASPath; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetUniqueFileNameFor(object a) { return FileUtils.GetUniqueFileName((string)a); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetPlanshetLasWritingParams(object a) { return ((Planshet)a).LasWritingParams; }
        /// <summary>
        /// The curve argument is cast to LineCurve[]. A Curve[] such as CurvesToArray returns fails
        /// this cast with InvalidCastException, even if every element is a LineCurve. The seventh
        /// parameter, i, is passed last, matching SaveCurvesToLAS.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SaveCurvesToLasFile(object a, object b, object c, object d, bool e, object f, object i) { ((RecSession)a).SaveCurvesToLAS((DepthDiapason)b, (LineCurve[])c, (string)d, e, (IntervalInfo)f, (LasWritingParams)i); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetWriteToLis(object a) { return ((Reg3Config)a).WriteToLIS; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetLisPath() { return RegPaths.LISPath; }
        /// <summary>
        /// Unlike the LAS forwarder, this one takes a Curve[] and has no bool or writing-parameters
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SaveCurvesToLisFile(object a, object b, object c, object d, object e) { ((RecSession)a).SaveCurvesToLIS((DepthDiapason)b, (Curve[])c, (string)d, (IntervalInfo)e); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetRecordedDataPath() { return RegPaths.RecordedDataPath; }
        /// <summary>
        /// The argument order here is name, diapason, session, which differs from
        /// WriteIntervalRecord's session-first order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void WriteUserFormatInterval(object a, object b, object c, object d) { ((UserFormat)a).WriteInterval((string)b, (DepthDiapason)c, (RecSession)d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void AddResearchInterval(object a, object b) { ((Research)a).AddInterval((IntervalInfo)b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetToolStripItemEnabled(object a, bool b) { ((ToolStripItem)a).Enabled = b; }
        /// <summary>
        /// The recording and registering statuses are set by two separate calls on the same
        /// acoustic view form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetAcousticRecordingStatus(object a, bool b) { ((Brideno.Registration.AcousticViewForm)a).SetRecordingStatus(b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetAcousticRegistringStatus(object a, bool b) { ((Brideno.Registration.AcousticViewForm)a).SetRegistringStatus(b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetAutoLoadNumbers(object a) { return ((PriborConfig)a).AutoLoadNumbers; }
        /// <summary>
        /// Returns the decoder list's Count. An empty list gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetDecoderListCount(object a) { return ((List<DeviceNumberDecoder>)a).Count; }
        /// <summary>
        /// The registered data comes before the RegData, and both are cast before the plugin is
        /// called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CallPluginChannelsCalculated(object a, object b, object c) { ((IRegPluginBase)a).ChannelsCalculated((RegistredData)b, (RegData)c); }
    }
}
