using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
    /// <summary>
    /// The call wrappers that the other Main_Form files call and that no file held, in the form of
    /// those in Main_Form.35: object parameters cast to the type the callers pass.
    /// </summary>
    public partial class Main_Form
    {
        // registration state
        internal static object GetPlanshet() => Registration.Planshet;
        internal static Registrator GetCurrentRegistrator() => Registrator.Current;
        internal static void SetCurrentRegistrator(object a) => Registrator.Current = (Registrator)a;
        internal static object GetPriborConfig() => Registration.PriborCfg;
        internal static object GetPlugins() => Registration.Plugins;
        internal static bool IsRegistering() => Registration.Registring;
        internal static void SetRegistring2(bool a) => Registration.Registring = a;
        internal static object GetRegByTimeWindow() => RegByTimeWindow;
        internal static void SetRegByTimeWindow(object a) => RegByTimeWindow = (RegByTimeDlg)a;

        // paths and files
        internal static object GetAppPath() => RegPaths.App;
        internal static object GetPlanshPath() => RegPaths.PlanshPath;
        internal static object GetConfigPath() => RegPaths.CfgPath;
        internal static object GetDirectoryName(object a) => Path.GetDirectoryName((string)a);
        internal static object GetFileName(object a) => a is FileDialog ? ((FileDialog)a).FileName : Path.GetFileName((string)a);
        internal static object GetFileNames(object a) => ((OpenFileDialog)a).FileNames;
        internal static object GetFiles(object a) => Directory.GetFiles((string)a);
        internal static object GetFilesInFolder(object a, object b) => Directory.GetFiles((string)a, (string)b);
        internal static object CombinePaths(object a, object b) => Path.Combine((string)a, (string)b);
        internal static bool FileExists(object a) => File.Exists((string)a);
        internal static void CopyFile(object a, object b) => File.Copy((string)a, (string)b);
        internal static void WriteFileBytes(object a, object b) => File.WriteAllBytes((string)a, (byte[])b);
        internal static void RunFile(object a) => Process.Start((string)a);
        internal static void RunFile(object a, object b) => Process.Start((string)a, (string)b);
        internal static void OpenFolder(object a) => Process.Start((string)a);
        internal static void WaitProcessExit(object a) => ((Process)a).WaitForExit();
        internal static object GetXmlFileName(object a) => ((XmlSerrializedObject)a).FileName;
        internal static void SetXmlFileName(object a, object b) => ((XmlSerrializedObject)a).FileName = (string)b;
        internal static bool SaveXmlFile(object a) => ((XmlSerrializedObject)a).Save();

        // dialogs and controls
        internal static void SetFileFilter(object a, object b) => ((FileDialog)a).Filter = (string)b;
        internal static void SetFolderPath(object a, object b) => ((FolderBrowserDialog)a).Description = (string)b;
        internal static object GetFolderPath(object a) => ((FolderBrowserDialog)a).SelectedPath;
        internal static void SetMultiselect(object a, bool b) => ((OpenFileDialog)a).Multiselect = b;
        internal static void SetDialogTitle(object a, object b) => ((FileDialog)a).Title = (string)b;
        internal static void SetDialogSize(object a, Size b) => ((Form)a).Size = b;
        internal static void DisposeObject(object a) => ((IDisposable)a).Dispose();
        internal static void CloseForm(object a) => ((Form)a).Close();
        internal static void CloseMainForm(object a) => ((Form)a).Close();
        internal static void ShowForm(object a) => ((Form)a).Show();
        internal static DialogResult ShowDialogForm(object a) => ((Form)a).ShowDialog();
        internal static void FocusControl(object a) => ((Control)a).Focus();
        internal static bool IsControlDisposed2(object a) => ((Control)a).IsDisposed;
        internal static void ActivateWindow(object a) => ((Form)a).Activate();
        internal static void SetToolStripItemText(object a, object b) => ((ToolStripItem)a).Text = (string)b;
        internal static void SetToolButtonChecked(object a, bool b) => ((ToolStripButton)a).Checked = b;
        internal static bool IsMenuItemChecked(object a) => ((ToolStripMenuItem)a).Checked;
        internal static void LoadRichText(object a, object b) => ((RichTextBox)a).LoadFile((string)b, RichTextBoxStreamType.PlainText);
        internal static void ProcessPendingEvents() => Application.DoEvents();
        internal static void SleepThread(int a) => Thread.Sleep(a);
        internal static void StartBackgroundWork(object a) => ((BackgroundWorker)a).RunWorkerAsync();
        internal static void SetExitCode(int a) => Environment.ExitCode = a;
        internal static Color GetDarkGreenColor() => Color.DarkGreen;
        internal static Color GetLightGreenColor() => Color.LightGreen;

        // progress
        internal static bool ShowProgress(object a, bool b) => Progress.Show((string)a, b);
        internal static void CloseProgress() => Progress.Close();
        internal static void SetProgressValue(int a) => Progress.SetValue(a);
        internal static void SetProgressValueRange(decimal a, decimal b) => Progress.SetValue(a, b);
        internal static void SetProgressInfoText(object a) => Progress.SetCaption((string)a);
        internal static bool IsProgressCanceling() => Progress.Canceling;

        // text and numbers
        internal static int GetStringLength(object a) => ((string)a).Length;
        internal static object ConcatFourStrings(object a, object b, object c, object d) => string.Concat((string)a, (string)b, (string)c, (string)d);
        internal static object ConcatFilterParts(object a, object b, object c) => string.Concat((string)a, (string)b, (string)c);
        internal static object TrimChars(object a, char[] b) => ((string)a).Trim(b);
        internal static object ReplaceText(object a, object b, object c) => ((string)a).Replace((string)b, (string)c);
        internal static object NormalizeDecimal(object a) => ((string)a).Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        internal static int ConvertToInt(object a) => Convert.ToInt32(a);
        internal static ushort ConvertToUInt16(object a) => Convert.ToUInt16(a);
        internal static decimal ConvertToDecimal(object a) => Convert.ToDecimal(a);
        internal static object ConvertToDouble(object a) => Convert.ToDouble(a);
        internal static object ConvertToString(object a) => Convert.ToString(a);
        internal static int ParseInt(object a) => int.Parse((string)a);
        internal static TimeSpan SubtractDateTimes(DateTime a, DateTime b) => a - b;
        internal static bool IsEnumDefined(Type a, object b) => Enum.IsDefined(a, b);
        internal static object GetExceptionMessage(Exception a) => a.Message;
        internal static void AppendToBuilder(object a, object b) => ((StringBuilder)a).Append((string)b);
        internal static int GetBuilderLength(object a) => ((StringBuilder)a).Length;

        // user settings
        internal static void SaveUserSetting(object a, object b) => UserSettings.Set((string)a, b);
        internal static void SetUserSetting(object a, object b) => UserSettings.Set((string)a, b);

        // warnings
        internal static object GetWarningError(object a) => ((Warning)a).Error;
        internal static object GetWarningName(object a) => ((Warning)a).Name;
        internal static object GetWarningMessage(object a) => ((Warning)a).Message;
        internal static object GetWarningPlaySound(object a) => ((Warning)a).PlaySound;
        internal static bool GetWarningOnlyWhenRegistering(object a) => ((Warning)a).OnlyWhenRegistring;

        // excel
        internal static void OpenExcelFile(object a, object b) => ((Brideno.Office.ExcelProvider)a).OpenFile((string)b);
        internal static void SelectExcelSheet(object a, int b) => ((Brideno.Office.ExcelProvider)a).SelectSheet(b);
        internal static object GetExcelCell(object a, int b, int c) => ((Brideno.Office.ExcelProvider)a)[b, c];
        internal static void CloseExcelProvider(object a) => ((Brideno.Office.ExcelProvider)a).Close();

        // graph pane
        internal static object GetDepthScrollBar(object a) => ((GraphPaneControl)a).DepthScrollBar;
        internal static bool IsTableVisible(object a) => ((GraphPaneControl)a).TableVisible;
        internal static void SetDepthLocked(object a, bool b) => ((GraphPaneControl)a).DepthLocked = b;

        // script mode
        internal static void SetScriptCanceling(object a, bool b) => ((RegScript)a).Canceling = b;
        internal static object GetNumericParams(object a) => ((RegScriptCmd)a).NumericParams;
        internal static RegScriptCmdType GetCommandType(object a) => ((RegScriptCmd)a).CmdType;
        internal static object GetSourceLine(object a) => ((RegScriptCmd)a).SourceLine;
        internal static object ToMonitorArray(object a) => ((List<ScriptMonitor>)a).ToArray();
        internal static void SetScriptMonitors(object a, object b) => ((ScriptingForm)a).SetMonitors((ScriptMonitor[])b);
    }
}
