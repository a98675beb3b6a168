using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using BrineNor;
using Brideno.Controls.Registration;
using Brideno.Dialogs;
using Brideno.GeoCloudClient;
using Registration3.Localization;

namespace Registration3
{
    public partial class Main_Form : System.Windows.Forms.Form, IMainRegWindow
    {

        /// <summary>
        /// Each wrapper is marked NoInlining so it stays a separate call in stack traces and is not
        /// folded into the caller by the JIT. Every object parameter is cast directly, so passing
        /// the wrong type throws InvalidCastException, and a null receiver throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DecimalEquals(decimal a, decimal b) => a == b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetConfigStep(object a) => ((Reg3Config)a).Step;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDepthCm(object a, int b) => ((RegData)a).DepthCM = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DepthUnits GetConfigDepthUnits(object a) => ((Reg3Config)a).DepthUnits;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsToolButtonChecked(object a) => ((ToolStripButton)a).Checked;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DecimalNotEquals(decimal a, decimal b) => a != b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSpeed(object a, double b) => ((RegData)a).Speed = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReceiveRegData(object a) => Registration.Receive((RegData)a);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImmDepth() => LocalizedStrings.ImmDepth;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDepth() => LocalizedStrings.CurrentDepth;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetDepthM(object a) => ((RegData)a).Depth_M;
        /// <summary>
        /// string.Concat treats null elements as empty strings. It throws ArgumentNullException
        /// when the array itself is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a) => string.Concat((string[])a);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LocalizeText2(object a, object b, object c) => Utils.Loc((string)a, (string)b, (string)c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetNabeg(object a) => ((RegData)a).Nabeg;
        /// <summary>
        /// RoundedSpeed and Speed are read separately, so display code can show the rounded value
        /// while keeping the raw one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetRoundedSpeed(object a) => ((RegData)a).RoundedSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetSpeed(object a) => ((RegData)a).Speed;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetTense(object a) => ((RegData)a).Tense;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short GetIValue(object a) => ((RegData)a).I;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short GetUValue(object a) => ((RegData)a).U;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetResolutionScaled(object a) => ((Reg3Config)a).ResolutionScaled;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCommand(object a) => ((RegCmdEventArgs)a).Command;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokePerformCommand(object a, object b, object c) => ((Registrator)a).PerformComand((RegCommand)b, c);
        /// <summary>
        /// Clearing Changed marks the object as matching its saved state. Set it after Save
        /// succeeds, not before.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSerializedChanged(object a, bool b) => ((XmlSerrializedObject)a).Changed = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCursorDepth(object a) => ((Brideno.Registration.SetCursorEventArgs)a).Depth;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSession() => Registration.Session;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComboItems(object a) => ((ToolStripComboBox)a).Items;
        /// <summary>
        /// Substring(b) throws ArgumentOutOfRangeException when b is negative or greater than the
        /// string length. When b equals the length, it returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringFrom(object a, int b) => ((string)a).Substring(b);
        /// <summary>
        /// Convert.ToDecimal(string) parses with the current culture, so the decimal separator
        /// follows the user's regional settings. A null string gives zero. Text that is not a
        /// number throws FormatException, and a value beyond decimal range throws
        /// OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ParseDecimal(object a) => Convert.ToDecimal((string)a);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScale(object a) => ((Reg3Config)a).Scale;
        /// <summary>
        /// SelectedIndex must be -1 or a valid index into Items, otherwise it throws
        /// ArgumentOutOfRangeException. Setting it raises the combo's selection-changed events.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComboSelectedIndex(object a, int b) => ((ToolStripComboBox)a).SelectedIndex = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetComboItemCount(object a) => ((ComboBox.ObjectCollection)a).Count;
        /// <summary>
        /// This enumerates the items of a layout collection, such as a tool strip's Items. It is
        /// used with MoveNextItem and GetEnumeratorCurrent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLayoutEnumerator(object a) => ((System.Windows.Forms.Layout.ArrangedElementCollection)a).GetEnumerator();
        /// <summary>
        /// Current is only valid after MoveNextItem has returned true. Reading it before that, or
        /// after the end, throws InvalidOperationException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorCurrent(object a) => ((System.Collections.IEnumerator)a).Current;
        /// <summary>
        /// Tag may be null for items that were not given one. Callers converting it to decimal get
        /// zero in that case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItemTag(object a) => ((ToolStripItem)a).Tag;
        /// <summary>
        /// Convert.ToDecimal(object) returns zero for null. Strings are parsed with the current
        /// culture, and a type that does not implement IConvertible throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ToDecimalValue(object a) => Convert.ToDecimal(a);
        /// <summary>
        /// This returns false once the end is reached. Changing the collection during enumeration
        /// makes the next call throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveNextItem(object a) => ((System.Collections.IEnumerator)a).MoveNext();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessageTitle(object a) => ((TextMessageEventArgs)a).Title;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NotifyIconType GetMessageIcon(object a) => ((TextMessageEventArgs)a).Icon;
        /// <summary>
        /// Control.Invoke runs the delegate on the thread that owns the control's handle and blocks
        /// the caller until it returns. Calling it while that thread waits on the caller deadlocks.
        /// It throws if the handle has not been created or the control is disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeOnControl(object a, object b, object c) => ((Control)a).Invoke((Delegate)b, (object[])c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RegByTimeDlg GetDefaultSession() => GetRegByTimeWindow();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStabTimeSec(object a, int value) => ((RegByTimeDlg)a).StabTimeSec = value;
        /// <summary>
        /// Check IsControlDisposed before forwarding data to the dialog, because a closed dialog is
        /// disposed and calls on it fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTimeRegistering(object a) => ((RegByTimeDlg)a).TimeRegistring;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlDisposed(object a) => ((Control)a).IsDisposed;
        /// <summary>
        /// hasNewData tells the dialog whether b and c carry a fresh sample or repeat the previous
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ForwardAddData(object a, object b, object c, bool hasNewData) => ((RegByTimeDlg)a).AddData((RegData)b, (RegistredData)c, hasNewData);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RenderGraphPane(object a) => ((Brideno.Registration.GraphPaneControl)a).Render();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTablePane(object a) => ((Brideno.Registration.GraphPaneControl)a).TablePane;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RenderTablePane(object a) => ((TablePaneControl2)a).Render();
        /// <summary>
        /// Drawing and Render are separate calls. DrawGraphData adds a step, and RenderGraphPane or
        /// RenderTablePane repaints the pane.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawGraphData(object a, object b, object c) => ((Brideno.Registration.GraphPaneControl)a).DrawData((OneStepRecord)b, (RecSession)c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphPlanshet(object a, object b) => ((Brideno.Registration.GraphPaneControl)a).Planshet = (Planshet)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphRegistring(object a, bool b) => ((Brideno.Registration.GraphPaneControl)a).Registring = b;
        /// <summary>
        /// The SystemIcons properties return shared instances, so they must not be disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInformationIcon() => SystemIcons.Information;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWarningIcon() => SystemIcons.Warning;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetErrorIcon() => SystemIcons.Error;
        /// <summary>
        /// The icon is cast to System.Drawing.Icon, so callers pass SystemIcons values from the
        /// three getters above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowNotifyMessage2(object a, object b, object c, object d, int e) => ((NotifyProc)a).ShowMessage((string)b, (string)c, (System.Drawing.Icon)d, e);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetItemForeColor(object a, Color b) => ((ToolStripItem)a).ForeColor = b;
        /// <summary>
        /// This uses a modal box owned by the given window, so the caller waits until the user
        /// closes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageBox2(object a, object b, object c) => MessageBox.Show((IWin32Window)a, (string)b, (string)c);
        /// <summary>
        /// The returned DialogResult matches one of the buttons in d.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageBoxWithOptions(object a, object b, object c, MessageBoxButtons d, MessageBoxIcon e) => MessageBox.Show((IWin32Window)a, (string)b, (string)c, d, e);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlEnabled(object a, bool b) => ((Control)a).Enabled = b;
#if ORIGINAL_API
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExecuteExternalAction() => Placeholders.NoOpHelper.Warmup();
#endif
        /// <summary>
        /// Both this and SetRegistrationMainForm publish the window through static fields. Set them
        /// before anything raises events that call back into the main window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMainRegWindow(object a) => MainForm.MainWindowHelper.MainRegWindow = (IMainRegWindow)a;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveExePathToRegistry() => Utils.SetExePathToRegistry();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CreateRegistrationPaths() => RegPaths.CreateRegistrationPaths();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseGeoCloud(object a) => ((Reg3Config)a).UseGeoCloud;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ForwardToVulcanRegistrator(object a, object b, object c) => VulcanRegistrator.M1(a, b, c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ForwardToV3x64(object a, object b, object c) => V3x64.M1(a, b, c);
        /// <summary>
        /// Reading Control.Handle creates the window handle if it does not exist yet. This can
        /// force handle creation early, for example before the form is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static nint GetControlHandle(object a) => ((Control)a).Handle;
        /// <summary>
        /// This takes a native window handle, so call it with GetControlHandle after the form's
        /// handle exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyScaleFactor(nint a) => Utils.SetScaelFactor(a);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetItemWidth(object a) => ((ToolStripItem)a).Width;
        /// <summary>
        /// Multiply design-time pixel widths by this factor before assigning them with
        /// SetItemWidth. For example, 120 px at a factor of 1.5 gives 180 px. The product must be
        /// converted to int, which drops or rounds the fraction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetUiScaleFactor() => (decimal)UnitConvert.ScaleFactor;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetItemWidth(object a, int b) => ((ToolStripItem)a).Width = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphUnitConvert(object a, object b) => ((Brideno.Registration.GraphPaneControl)a).UnitConvert = (UnitConvert)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColorSettings(object a) => ((Reg3Config)a).ColorSettings;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphColorSettings(object a, object b) => ((Brideno.Registration.GraphPaneControl)a).ColorSettings = (PlanshColorSettings)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScrolling(object a) => ((Reg3Config)a).Scrollig;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphScrolling(object a, int b) => ((Brideno.Registration.GraphPaneControl)a).Scrollig = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIdleState() => LocalizedStrings.Idle;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCloudClientInstance() => CloudClient.Instance;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCloudClientMainForm(object a, object b) => ((CloudClient)a).MainForm = (IMainRegWindow)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetRememberWindowState(object a) => ((Reg3Config)a).RememberWindowState;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUserSetting(object a) => UserSettings.Get((string)a);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyCustomReg3Settings() => CustomReg3Settings.ApplyCustomSettings();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartGeoClientHost() => GeoClientHost.Start();
        /// <summary>
        /// Setting an item that is not in Items leaves the selection unchanged, so compare
        /// SelectedItem afterwards rather than assuming the change took.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComboSelectedItem(object a, object b) => ((ToolStripComboBox)a).SelectedItem = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComboItemEnumerator(object a) => ((ComboBox.ObjectCollection)a).GetEnumerator();
        /// <summary>
        /// This uses value equality, not reference equality. Two nulls compare equal, and null
        /// never equals an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object a, object b) => (string)a == (string)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComboSelectedItem(object a) => ((ToolStripComboBox)a).SelectedItem;
        /// <summary>
        /// This returns the zero-based index of the added item. It throws ArgumentNullException for
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AddComboItem(object a, object b) => ((ComboBox.ObjectCollection)a).Add(b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMenuItemChecked(object a, bool b) => ((ToolStripMenuItem)a).Checked = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphTableVisible(object a, bool b) => ((Brideno.Registration.GraphPaneControl)a).TableVisible = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OpenPlanshet(object a, object b) => PlanshetExtentions.Open((Planshet)a, (Form)b);
        /// <summary>
        /// This stores the last template path in config. It is persisted only when the config is
        /// later saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLastPlanshet(object a, object b) => ((Reg3Config)a).LastPlanshet = (string)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AddRoadDistance(object a, decimal b) => ((RoadsCollection)a).AddRoad(b);
        /// <summary>
        /// Directory.Exists returns false, rather than throwing, for null, empty or invalid paths
        /// and for paths the caller cannot access.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object a) => Directory.Exists((string)a);
        /// <summary>
        /// Directory.CreateDirectory creates every missing parent folder and does nothing when the
        /// path already exists. Checking DirectoryExists first is therefore not required for
        /// correctness.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectoryPath(object a) => Directory.CreateDirectory((string)a);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPriborName(object a, object b) => ((Planshet)a).PriborName = (string)b;
        /// <summary>
        /// Save takes a file path. Its folder must exist, so create it first with
        /// CreateDirectoryPath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveSerializedObject(object a, object b) => ((XmlSerrializedObject)a).Save((string)b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterWpfProgressIndicator() => OpenWindowsHelper.RegisterWpfProgress();
        /// <summary>
        /// Set Owner before Show so the indicator stays above the main form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProgressOwner(object a, object b) => ((ActiveProgressIndicator)a).Owner = (Form)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowProgressIndicator(object a) => ((ActiveProgressIndicator)a).Show();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlVisible(object a, bool b) => ((Control)a).Visible = b;
        /// <summary>
        /// This is a licence check, evaluated on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsReg3Admin() => BridenoLicence.ThisReg3IsAdmin();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlName(object a) => ((Control)a).Name;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormLocation(object a, Point b) => ((Form)a).Location = b;
        /// <summary>
        /// Registration reaches the window through this static reference, so it must be set before
        /// registration starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRegistrationMainForm(object a) => Registration.MainForm = (Main_Form)a;
        /// <summary>
        /// The record session and planshet both feed DrawData, so set them before drawing resumes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphRecordSession(object a, object b) => ((Brideno.Registration.GraphPaneControl)a).RecordSession = (RecSession)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetGraphicsHq(object a) => ((Reg3Config)a).GraphicsHQ;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMainGraphicsHq(object a, bool b) => ((MainGraphicsControl)a).HQ = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLastPlanshet(object a) => ((Reg3Config)a).LastPlanshet;
        /// <summary>
        /// This returns the file name without folder or last extension. For example,
        /// "C:\\p\\Deep.v2.pln" gives "Deep.v2". A null path gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlanshetNameFromPath(object a) => Path.GetFileNameWithoutExtension((string)a);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWellInfoFile() => WellInfo.WellInfoFile;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCurrentWellInfo(object a) => WellInfo.CurrentWellInfo = (WellInfo)a;
        /// <summary>
        /// The path is cast to string and passed on as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadPlanshetFromFile(object a) => Planshet.FromFile((string)a);
    }
}
