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
    /// those in Main_Form.RegDataWrappers: object parameters cast to the type the callers pass.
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
        internal static RegByTimeDlg GetRegByTimeWindow() => RegByTimeWindow;
        internal static void SetRegByTimeWindow(object a) => RegByTimeWindow = (RegByTimeDlg)a;

        // paths and files
        internal static string GetAppPath() => RegPaths.App;
        internal static object GetPlanshPath() => RegPaths.PlanshPath;
        internal static string GetConfigPath() => RegPaths.CfgPath;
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
        internal static void SetDepthLocked(object a, bool b) => ((GraphPaneControl)a).SetDepthScrollBarEnabled(!b);

        // plug-ins
        internal static void InvokeAfterSetAsm(object a, object b, object c) => ((IRegPlugin)a).AfterSetAsm((Planshet)b, (PriborConfig)c, null);
        internal static bool CheckPlugin(object a, object b, object c) => ((IRegPlugin)a).BeforeConnectToRegistrator((Planshet)b, (PriborConfig)c).GetAwaiter().GetResult();
        internal static bool HasOscPlugin(object a) => ((IRegPlugin)a).HasOSC;
        internal static void StartPluginRegistration(object a) => ((IRegPlugin)a).StartRegistring();
        internal static void StopPluginRegistring(object a) => ((IRegPlugin)a).StopRegistring();
        internal static void RunDeviceControlButton(object a) => ((IRegPlugin)a).DeviceControlButton();
        internal static object GetPluginSidePanelControl(object a) => ((IRegPlugin)a).GetSidePanelControl();

        // side panel controls
        internal static void SetControlAutoSize(object a, bool b) => ((Control)a).AutoSize = b;
        internal static void SetPanelAutoSizeMode(object a, AutoSizeMode b) => ((Panel)a).AutoSizeMode = b;
        internal static void SetControlTag(object a, object b) => ((Control)a).Tag = b;
        internal static object GetControlTag(object a) => ((Control)a).Tag;
        internal static object GetWpfElementTag(object a) => ((System.Windows.FrameworkElement)a).Tag;
        internal static void SetElementHostChild(object a, object b) => ((System.Windows.Forms.Integration.ElementHost)a).Child = (System.Windows.UIElement)b;
        internal static void SetFlowDirection(object a, FlowDirection b) => ((FlowLayoutPanel)a).FlowDirection = b;
        internal static void SetControlPadding(object a, Padding b) => ((Control)a).Padding = b;
        internal static object GetChildControls(object a) => ((Control)a).Controls;
        internal static void AddToControls(object a, object b) => ((Control.ControlCollection)a).Add((Control)b);
        internal static int GetControlListCount(object a) => ((List<Control>)a).Count;
        internal static void SetControlDock(object a, DockStyle b) => ((Control)a).Dock = b;
        internal static void SetControlLocation(object a, Point b) => ((Control)a).Location = b;
        internal static void DisableGraphSidePanels(object a) => ((GraphPaneControl)a).DisableAllSidePanels();
        internal static void ResetTablePane(object a) => ((Control)a).Refresh();

        // planshet and device config
        internal static object GetComplectPlanshet(object a) => ((PlanshCfgComplect)a).Planshet;
        internal static object GetComplectPriborCfg(object a) => ((PlanshCfgComplect)a).PriborCfg;
        internal static object GetPriborName(object a) => ((Planshet)a).PriborName;
        internal static object GetDeviceSettings(object a) => ((Planshet)a).HorizDeviceSettings;
        internal static object FindCurve(object a, object b) => ((CurvesCollection)a).GetItem((string)b);
        internal static object GetCurveName(object a) => ((Curve)a).Name;
        internal static void SetCurveName(object a, object b) => ((Curve)a).Name = (string)b;
        internal static object GetSaveChannel(object a) => ((LineCurve)a).SaveChanel;
        internal static object GetChannels(object a) => ((PriborConfig)a).Chanels;
        internal static object GetActualFormName(object a) => ((Planshet)a).CurrentForm;
        internal static void RefreshPlanshet(object a) => ((Planshet)a).Changed = true;

        // registrator
        internal static void SetSuspendExchange(object a, bool b) => ((Registrator)a).SuspendExchange = b;
        internal static bool IsRegConnected(object a) => ((HorizRegistrator)a).RegConnected;
        internal static object GetStatusText(object a) => ((Registrator)a).ReceiveStatus;
        internal static bool CanSetDepth(object a) => ((Registrator)a).DepthSetAtStart;

        // received data
        internal static object GetDepthRecord(object a) => ((NewDataAtDepthEventArgs)a).Record;
        internal static object GetReceivedData(object a) => ((DataReceiveEventArgs)a).Data;
        internal static bool HasNewRegData(object a) => a != null;
        internal static int GetDepthCm(object a) => ((RegData)a).DepthCM;
        internal static long GetDestIndex(object a) => ((OneStepRecord)a).DestIndex;

        // config
        internal static bool IsRemotingStartEnabled(object a) => ((Reg3Config)a).DoStartRemoting;
        internal static bool IsWcfProviderStarted() => WcfDataProvider.Startred;
        internal static void SetWcfRegistring(bool a) => WcfDataProvider.Registring = a;
        internal static void SetScale(object a, int b) => ((Reg3Config)a).Scale = b;
        internal static void SetResolution(object a, int b) => ((Reg3Config)a).Resolution = b;
        internal static object GetServerAddress(object a) => ((Reg3Config)a).ServerAdress;
        internal static object GetUpdateServerAddress(object a) => ((Reg3Config)a).UpdateServerAdress;
        internal static decimal GetMmStep(object a) => ((Reg3Config)a).DistanceBetweenMM_M;
        internal static bool IsSetDepthOnConnect(object a) => ((Reg3Config)a).SetDepthAtLoadDriver;
        internal static bool IsRecordingEnabled(object a) => ((Reg3Config)a).RecordRawData;
        internal static bool GetReceivePlanshetConfig(object a) => ((Reg3Config)a).ReceiveSettings;
        internal static bool GetReceiveSettings(object a) => ((Reg3Config)a).ReceiveSettings;
        internal static bool GetRunMobileAppSupport(object a) => ((Reg3Config)a).RunMobileAppSuport;
        internal static object GetLastRawDataPath(object a) => ((Reg3Config)a).LastRawDataPath;
        internal static object GetExportFolder(object a) => ((Reg3Config)a).LastExportPath;
        internal static object GetClbExpirationTime(object a) => ((Reg3Config)a).ClbExparationTimeD;
        internal static ServerMode GetServerMode(object a) => ((Reg3Config)a).ServerMode;
        internal static object GetEcnPort(object a) => ((Reg3Config)a).ComPort;
        internal static object GetDriverPath() => RegPaths.App;
        internal static object GetSoundsPath() => RegPaths.App;
        internal static object GetTimeStamp(bool a) => StringExtentions.GetDateString(a);

        // dialogs
        internal static object GetSelectedItem(object a) => ((Brideno.Dialogs.OneItemSelectDlg)a).SelectedItem;
        internal static object GetSelectedIntervalFile(object a) => ((Brideno.Dialogs.Registration.OpenIntervalDlg)a).SelectedFile;
        internal static void RunHostCommand(string[] a) => Reg3HostCmd.RunReg3Host(a);
        internal static void RunProgram(bool a, string[] b)
        {
            var process = Process.Start(b[0], string.Join(" ", b.Skip(1).Select(x => "\"" + x + "\"")));
            if (a)
                process.WaitForExit();
        }
        internal static void StartToolRunningHours(object a) => ToolRuningHours.Start((Planshet)a);
        internal static void StopToolRunningHours() => ToolRuningHours.Stop();
        internal static void CloseSpectrsForm(object a) => ((Form)a).Close();
        internal static void SetRecorderFileName(object a, object b) => ((DataRecorder)a).StartRecord((string)b);
        internal static void StopDataRecord(object a) => ((DataRecorder)a).StopRecord();

        // batch: planshet, config, dialogs
        internal static void SetPlanshet2(object a) => Registration.Planshet = (Planshet)a;
        internal static object LoadPriborConfig(object a) => PriborConfig.FromFile((string)a);
        internal static bool ReadShowStayWarning(object a) => ((PriborConfig)a).ShowStayWarning;
        internal static VulkanMode GetV3Mode(object a) => ((PriborConfig)a).V3Mode;
        internal static object GetAssemblyFilter() => RegFilters.Assembly;
        internal static object GetCalibrationFolder() => RegPaths.CalibrationsPath;
        internal static object GetCalibrationFilter(object a) => ((XmlSerrializedObject)a).FileFilter;
        internal static object GetEditedItems(object a) => ((RenamableItemListEditorDlg)a).Items;
        internal static object GetCurveExpression(object a) => ((LineCurve)a).Expression;
        internal static object GetItemText(object a) => ((ToolStripItem)a).Text;
        internal static object CreateTempDataFile() => Path.GetTempFileName();
        internal static object GetConverter(object a) => ((PropertyDescriptor)a).Converter;
        internal static object ConvertFromString(object a, object b) => ((TypeConverter)a).ConvertFromString((string)b);
        internal static object FindProperty(object a, object b, bool c) => ((PropertyDescriptorCollection)a).Find((string)b, c);
        internal static void SetPropertyValue(object a, object b, object c) => ((PropertyDescriptor)a).SetValue(b, c);
        internal static bool IsFeatureLicensed(BridenoLicenceFeature a) => BridenoLicence.LicenceHasFeature(a);
        internal static void RefreshBigDepthControls(object a) => ((Brideno.Dialogs.Registration.BigDepth)a).UpDateControls();
        internal static void OpenBigDepthWindow(object a) => ((Brideno.Dialogs.Registration.BigDepth)a).ShowWindow();
        internal static void ShowSplash(object a) => ((Form)a).Show();
        /// <summary>Shows the form and closes it after the given time.</summary>
        internal static void ShowSplash(object a, int timeMs)
        {
            Form form = (Form)a;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = timeMs };
            timer.Tick += (s, e) => { timer.Dispose(); form.Close(); };
            form.Show();
            timer.Start();
        }
        internal static void RunScriptCommand(object a, object b) => ((RegScript)a).ApplyMonitorCommand((RegScriptCmd)b);
        internal static void LoadConstantsFromXls(object a, object b) => ((ConstantsCollection)a).LoadFromXls((string)b);

        // server client
        internal static void SetClientName(object a, object b) => ((ClientEnterInfo)a).Name = (string)b;
        internal static void SetClientWatcher(object a, bool b) => ((ClientEnterInfo)a).Watcher = b;
        internal static void StartTcpClientWork(object a) => ((RegTcpClient)a).StartWork();

        // las
        internal static object GetWellInfo(object a) => ((LasParams)a).WellInfo;
        internal static object GetCurveInfo(object a) => ((LasParams)a).CurvesInfo;
        internal static void ChangeInfoValue(object a, object b, object c) => ((LasInfoCollection)a).ChangeVal((string)b, (string)c);

        // more
        internal static object GetCurveConstants(object a) => ((LineCurve)a).Constants;
        internal static object GetRawDataFileFilter() => RegFilters.RD;
        internal static object GetGektorDriver(object a) => ((PriborConfig)a).GektorDriver;
        internal static object GetChatMessage(object a) => ((Brideno.GeoCloudClient.ChatMessageEventArgs)a).Message;
        internal static void SetSpectrsPlugins(object a, object b) => ((Brideno.Dialogs.SpectrsForm)a).SetPluginControl((IRegPlugin[])b);
        internal static decimal GetSkIn1Unit(object a) => ((Reg3Config)a).SkIn1Unit;
        internal static decimal GetSkIn1M(object a) => ((Reg3Config)a).SkIn1M;

        // the shorter forms the files call
        void SetWcfRawData(object a) => WcfDataProvider.SetRawData((RegData)a);
        void AddRecorderData(object a, object b) => ((DataRecorder)a).AddData((RegData)b);
        static bool IsRegistratorConnected() => Registrator.CurrentConnected;
        internal static object ConcatStrings(object a, object b) => string.Concat((string)a, (string)b);
        internal static void ShowNotification(object title, object message, NotifyIconType iconType) => ShowNotification(title, message, iconType, iconType == NotifyIconType.Error ? 10000 : 5000);

        // script mode
        internal static void SetScriptCanceling(object a, bool b) => ((RegScript)a).Canceling = b;
        internal static object GetNumericParams(object a) => ((RegScriptCmd)a).NumericParams;
        internal static RegScriptCmdType GetCommandType(object a) => ((RegScriptCmd)a).CmdType;
        internal static object GetSourceLine(object a) => ((RegScriptCmd)a).SourceLine;
        internal static object ToMonitorArray(object a) => ((List<ScriptMonitor>)a).ToArray();
        internal static void SetScriptMonitors(object a, object b) => ((ScriptingForm)a).SetMonitors((ScriptMonitor[])b);

        // IMainRegWindow: the main window as a picture, for the cloud station view (CloudClient),
        // as the WPF main window gives it.
        Bitmap CaptureWindow()
        {
            Bitmap bmp = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
            return bmp;
        }

        public byte[] GetFormImageData()
        {
            MemoryStream ms = new MemoryStream();
            using (Bitmap bmp = CaptureWindow())
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            return ms.ToArray();
        }

        public PixelImageData GetFormImagePixelData()
        {
            using (Bitmap bmp = CaptureWindow())
            {
                int[,] data = new int[bmp.Width, bmp.Height];
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        data[x, y] = bmp.GetPixel(x, y).ToArgb();
                return new PixelImageData() { Data = data, Width = Width, Height = Height };
            }
        }

        // mobile app support (Reg3Config.RunMobileAppSuport)
        internal static void StartMobileAppServer(object form) => MobileAppServer.Start();
        internal static void SetMobileAppData(object data) => MobileAppServer.SetData(data as RegData);
        internal static void SetMobileAppStepData(object record) => MobileAppServer.SetData((OneStepRecord)record);

        // LAS files, session and registrator commands
        internal static object GetLasParams(object reader) => ((LASReader)reader).LasParams;
        internal static void SaveLasFile(object reader, object fileName, object reporter) => ((LASReader)reader).WriteLAS((string)fileName, (ProgressReporter)reporter);
        internal static void RecalculateSession(object session, object planshet) => ((RecSession)session).ReCalculateAll((Planshet)planshet);
        internal static bool SelectTracks(object planshet) => ((Planshet)planshet).SelecTracks();
        internal static void TestPribor(object registrator, object param) => ((Registrator)registrator).PriborTest(param);
        internal static void SendOsc(object registrator, object param) => _ = ((Registrator)registrator).OSC(param);
        internal static object ReadRegData(object stream) => RegData.Deserialize((Stream)stream);
        internal static object ReadStepRecord(object stream) => OneStepRecord.Deserialize((Stream)stream);
        internal static void ClearSpectrStatistics(object spectr) => ((Brideno.Registration.Spectr)spectr).ClearStatisics();
        internal static void RaiseStartRegistration(object registrator) => ((Registrator)registrator).OnStartRegistration();
        internal static void ExportPlanshetToFolder(object pltFile, object destPath, bool doArch, bool copyDrivers, bool createSubDir) => Brideno.Standard.Export.ExportPlanshet((string)pltFile, (string)destPath, doArch, copyDrivers, createSubDir);
        internal static void RenderTablePane(object a, bool rebuild) => ((Brideno.Controls.Registration.TablePaneControl2)a).Render(rebuild);
        internal static void RemoveRoadAt(object roads, int index) => ((RoadsCollection)roads).RemoveAt(index);
        internal static void SortRoads(object roads) => ((RoadsCollection)roads).OrderRoads();
        internal static bool IsRoadAbove(object road) => ((Road)road).Above;
        internal static object GetVulcanCommands(object config) => ((PriborConfig)config).VulcanCommands;
        internal static void SetCommandValue(object command, double value) => ((PriborCommand)command).Value = value;
        internal static void SendRegCommand(object command, object param) => Registrator.Current.PerformComand((RegCommand)command, param);
        internal static void SetDialogValue(object dialog, object value) => ((GetStringDlg)dialog).Selected = (string)value;
        internal static object GetDialogValue(object dialog) => ((GetStringDlg)dialog).Selected;
        internal static object ParseCurveConstants(object text) => CurveConstants.FromStringList((string)text);
        internal static void StoreCurveConstants(object constants, object num, object curve) => ((ConstantsCollection)constants).SetCurveConstants((string)num, (CurveConstants)curve);
        internal static object FindByName(object collection, object name) => ((DeviceConstantsCollection)collection).GetItem((string)name);
        internal static object GetCursorPosition(object graph) => ((MainGraphicsControl)graph).CursorPosition;
        internal static int GetCursorDepth2(object cursor) => ((DepthCursor)cursor).Depth;

        /// <summary>Commands of the acoustic window go to the connected registrator (as the WPF window sends them).</summary>
        private void AcousticWindowOnRegCommandSent(object sender, RegCmdEventArgs e)
        {
            if (Registrator.CurrentConnected)
                Registrator.Current.PerformComand(e.Command, null);
        }
        internal static object ReadWellParam(object wellInfo, object mnem) => ((WellInfo)wellInfo).GetParam((string)mnem);
        internal static object ReadWellParamName(object wellInfo, object name) => ((WellInfo)wellInfo).GetParamName((string)name);
        internal static object GetGroupName(object group) => ((INIGroup)group).Name;
        internal static object GetFormName(object form) => ((PlanshetForm)form).Name;
        internal static void ApplyPlanshetForm(object form, object planshet) => ((PlanshetForm)form).Apply((Planshet)planshet);
        internal static object GetRecordName(object record) => ((INIRecord)record).Name;
        internal static void SetPlanshetCurves(object planshet, object curves) { ((Planshet)planshet).Curves = (CurvesCollection)curves; ((Planshet)planshet).Save(); }
        internal static void SaveSessionCurves(object session, object planshet) => ((RecSession)session).ReCalculateAll((Planshet)planshet);
        internal static void SetGraphicsCursor(object graph, int depth) => ((MainGraphicsControl)graph).SetCursor(depth);
        internal static void AttachPlugins(object registrator, object plugins) => ((Registrator)registrator).Plugins = (IRegPlugin[])plugins;
        internal static object GetChannelInfos(object planshet) => ((Planshet)planshet).Channels;
        internal static void SaveIntervalToLas(object interval, object fileName) { var ri = (RecordInterval)interval; ri.SaveToLas((string)fileName, true, ri.IntervalInfo.Planshet.LasWritingParams); ri.Close(); }
        internal static object GetChannelExpression(object channel) => ((ChanelInfo)channel).ChanelSource;
        internal static object GetReportParams() => Brideno.Registration.KIP.ReportParams.GetParams();
        internal static object GetChargeModes() => Brideno.Registrators.Horiz.HorizChargeModes.GetModes();
        internal static void SaveChargeModes(object modes) => Brideno.Registrators.Horiz.HorizChargeModes.SaveModes((Brideno.Registrators.Horiz.HorizChargeModes)modes);
        internal static void LoadFirmware(object horiz, object fileName) => ((HorizRegistrator)horiz).LoadFirmwareFull((string)fileName);
        internal static bool IsMirReady(object mir) => ((Brideno.MIR.MIRWCOM)mir).OpenMIR();
        internal static void ImportMirData(object mir, object path) => ((Brideno.MIR.MIRWCOM)mir).ConvertToRegdata((string)path);
        internal static DateTime GetRtcTimeStopped(object header) => ((HrzHeader)header).RTC_time_stopped;
        internal static object GetSelfTests() => Brideno.Registrators.Horiz.HorizSelfTestEntry.GetTests();
        /// <summary>Runs one self test and waits for it, letting the UI run meanwhile (the test awaits delays and DoEvents on this thread).</summary>
        internal static object RunSelfTest(object item, object horiz, object control)
        {
            var task = ((Brideno.Registrators.Horiz.HorizSelfTestEntry)item).RunTest((HorizRegistrator)horiz, (Brideno.Registrators.Horiz.ISelfTextItemControl)control);
            while (!task.IsCompleted)
                Application.DoEvents();
            return task.GetAwaiter().GetResult();
        }
        internal static bool IsSelfTestResultOk(object item) => ((Brideno.Registrators.Horiz.HorizSelfTestEntry)item).ResultOK;
        internal static object GetSelfTestDescription(object item) => ((Brideno.Registrators.Horiz.HorizSelfTestEntry)item).Desc;
        internal static void ReadFileFromRegistrator(object horiz, object hrz, object fileName) => ((HorizRegistrator)horiz).ReadFileFromReg((HrzFileInfo)hrz, (string)fileName);
        internal static object GetV3Driver(object config) => ((PriborConfig)config).V3DriverB;
        internal static object GetCurrentResearchMethod(object research) => ((Research)research).CurrentMethod;
        internal static object CheckResearchWarnings(object method, object record) => ((ResearchMethod)method).CheckWarnings((OneStepRecord)record);
        internal static void SetPriborDescription(object config, object text) => ((PriborConfig)config).Desciption = (string)text;
    }
}
