using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;
using Brideno.WinForms;
using BrineNor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Registration3
{
   public partial class Main_Form : Form, IMainRegWindow
   {
      /// <summary>
      /// Every helper below takes its operands as object and casts them inside. A wrong runtime
      /// type throws InvalidCastException at the cast, not at the call site. NoInlining keeps each
      /// helper as its own stack frame, so such failures are reported against the helper.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void RecalculateScrollRange(object paneControl)
      {
         ((Brideno.Registration.GraphPaneControl)paneControl).CalcDScrollBarMaxMin();
      }

      /// <summary>
      /// The handler must really be a System.EventHandler, or the cast throws. A null handler
      /// passes the cast, and adding it changes nothing. Tick runs on the thread that owns the
      /// form's message loop, so handlers may touch controls directly. Each call adds another
      /// subscription, so calling twice makes the handler fire twice per tick.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void AddTimerTickHandler(object timer, object handler)
      {
         ((System.Windows.Forms.Timer)timer).Tick += (System.EventHandler)handler;
      }

      /// <summary>
      /// Starting a timer that is already running has no extra effect. Ticks arrive only while the
      /// message loop is pumping.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void StartTimer(object timer)
      {
         ((System.Windows.Forms.Timer)timer).Start();
      }

      /// <summary>
      /// The returned Process holds an operating-system handle, and the caller owns it. It is typed
      /// as object here, so the caller must cast it back to dispose it.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object FetchCurrentProcess()
      {
         return Process.GetCurrentProcess();
      }

      /// <summary>
      /// Changing the priority class can throw Win32Exception when the process lacks the right.
      /// Without that privilege, RealTime is silently applied as High. The change applies to the
      /// whole process, not just the calling thread.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetProcessPriority(object process, ProcessPriorityClass priority)
      {
         ((Process)process).PriorityClass = priority;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string GetGisGoalType(object wellInfo)
      {
         return ((Brideno.WellInfo)wellInfo).GisGoalType;
      }

      /// <summary>
      /// The argument is cast to string, so a null argument reaches Start as null. Passing any
      /// non-string object throws.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void StartRecSession(object session, object argument, bool flag)
      {
         ((Brideno.Registration.RecSession)session).Start((string)argument, flag);
      }

      /// <summary>
      /// Length throws NotSupportedException on streams that cannot seek. Check CanSeek before
      /// relying on it.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static long GetStreamLength(object stream)
      {
         return ((System.IO.Stream)stream).Length;
      }

      /// <summary>
      /// SetLength truncates the stream when the new length is shorter. For example, a 100-byte
      /// stream set to 40 loses bytes 40 to 99. It throws on read-only or non-seekable streams.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetStreamLength(object stream, long length)
      {
         ((Stream)stream).SetLength(length);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool GetShowWellInfoOnStart(object config)
      {
         return ((Brideno.Reg3Config)config).ShowWellInfoOnStart;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static decimal ReadFreeDiskSpace()
      {
         return Brideno.Utils.GetFreeSpaceMb();
      }

      /// <summary>
      /// Only placeholder {0} can be filled, because a single argument is passed. A format that
      /// refers to {1} throws FormatException. A null format throws ArgumentNullException.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object FormatText(object format, object argument)
      {
         return string.Format((string)format, argument);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ShowNotification(object title, object message, NotifyIconType iconType, int timeout)
      {
         Registration.ShowNotifyMessage((string)title, (string)message, iconType, timeout);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object LocalizeText(object text, object firstParam, object secondParam)
      {
         return StringExtentions.Loc((string)text, (string)firstParam, (string)secondParam);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static double GetBackupSizeMb()
      {
         return Brideno.BackUpWorker.GetBackUpDataSizeMb();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void CloseProgressIndicator(object indicator, bool flag)
      {
         ((Brideno.Dialogs.ActiveProgressIndicator)indicator).Close(flag);
      }

      /// <summary>
      /// This clears the backup folders. Read GetBackupSizeMb first if the freed size is to be
      /// reported, because after purging the size no longer reflects the old data.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void PurgeBackupFolders()
      {
         Brideno.BackUpWorker.ClearBackUpFolders();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void BringWindowToFront(object form)
      {
         Brideno.Utils.ActivateWindow((Form)form);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void StoreUserSetting(object key, object value)
      {
         UserSettings.Set((string)key, value);
      }

      /// <summary>
      /// A static helper cannot reach base.OnClosed directly, so it goes through the instance
      /// method below. That method raises the Closed event for subscribers.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void InvokeFormClosed(object form, object args)
      {
         ((Main_Form)form).OnClosedBase((EventArgs)args);
      }

      /// <summary>
      /// This calls only the base implementation and bypasses any override of OnClosed in this
      /// form. Callers that need the override's behaviour must not use this path.
      /// </summary>
      private void OnClosedBase(EventArgs e)
      {
         base.OnClosed(e);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetControlVisible2(object control, bool visible)
      {
         ((Control)control).Visible = visible;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetRegistratorType(object config, RegistratorType type)
      {
         ((Brideno.Reg3Config)config).RegType = type;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetCurrentRegTypeCode(int code)
      {
         Registrator.CurrentRegTypeCode = code;
      }

      /// <summary>
      /// Reading DropDownItems creates the collection on first access if it does not exist yet. The
      /// result is therefore never null.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetDropDownItems(object item)
      {
         return ((ToolStripDropDownItem)item).DropDownItems;
      }

      /// <summary>
      /// Clear detaches the items but does not dispose them. Items that are no longer used keep
      /// their resources until they are disposed separately.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ClearToolStripItems(object items)
      {
         ((ToolStripItemCollection)items).Clear();
      }

#if ORIGINAL_API
      /// <summary>
      /// The token is passed through unchanged. It has meaning only to the module resolver, so do
      /// not compute or alter it here.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static RuntimeTypeHandle ResolveTypeHandle(int token)
      {
         return ModuleLoading.ModuleResolver.GetRuntimeTypeHandle(token);
      }

#endif
      /// <summary>
      /// A default (empty) handle yields null rather than throwing. Callers must check the result
      /// before using it.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static Type ResolveTypeFromHandle(RuntimeTypeHandle handle)
      {
         return Type.GetTypeFromHandle(handle);
      }

      /// <summary>
      /// The enumerator is non-generic, so value-type elements come back boxed. Changing the array
      /// while enumerating does not invalidate it, unlike List.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetArrayEnumerator(object array)
      {
         return ((Array)array).GetEnumerator();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetEnumNameOf(object value)
      {
         return EnumTypeConverter.GetEnumName(value);
      }

      /// <summary>
      /// With CheckOnClick set, each click toggles Checked before the Click handlers run. Handlers
      /// therefore see the new state.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetMenuCheckOnClick(object menuItem, bool checkOnClick)
      {
         ((ToolStripMenuItem)menuItem).CheckOnClick = checkOnClick;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetToolItemTag(object item, object tag)
      {
         ((ToolStripItem)item).Tag = tag;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static RegistratorType GetRegistratorType(object config)
      {
         return ((Brideno.Reg3Config)config).RegType;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool IsXmlObjectChanged(object xmlObject)
      {
         return ((Brideno.XmlSerrializedObject)xmlObject).Changed;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetTabletKey()
      {
         return Localization.LocalizedStrings.Планшет;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetXmlObjectName(object xmlObject)
      {
         return ((Brideno.XmlSerrializedObject)xmlObject).Name;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetWasChangedSaveKey()
      {
         return Localization.LocalizedStrings.Q_WasChangedSave;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object LoadPlanshetForm(object planshet)
      {
         return PlanshetForms.Load((Planshet)planshet);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SaveCurrentPlanshetForm(object forms, object planshet)
      {
         ((PlanshetForms)forms).SaveCurrentForm((Planshet)planshet);
      }

      /// <summary>
      /// This reads a shared static flag. Check it before actions such as closing a registrator or
      /// resetting data while recording is active.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool IsRecording()
      {
         return Registration.Recording;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool CanDisconnectRegistrator(object registrator)
      {
         return ((Registrator)registrator).AllowDisconnect();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void CloseRegistrator(object registrator, object argument)
      {
         ((Registrator)registrator).Close(argument);
      }

      /// <summary>
      /// This throws ArgumentOutOfRangeException when startIndex plus length exceeds the text
      /// length. For example, "ABCDEF" with 2 and 3 gives "CDE", while 4 and 3 throws.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object ExtractSubstring(object text, int startIndex, int length)
      {
         return ((string)text).Substring(startIndex, length);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void CreateDevicesReport()
      {
         Brideno.Utils.MakeDevicesReport();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetToolTipText(object item)
      {
         return ((ToolStripItem)item).ToolTipText;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int CountAcousticItems(object list)
      {
         return ((List<Acoustic>)list).Count;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetAcWinsParams(object planshet)
      {
         return ((Planshet)planshet).AcWinsParams;
      }

      /// <summary>
      /// The clone comes from XML serialization, so only serialized members carry over. Members the
      /// serializer skips start at their defaults in the copy.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object CloneObjectXml(object source)
      {
         return Brideno.ObjectExtensions.CloneXml(source);
      }

      /// <summary>
      /// Give this a separate copy, for example one from CloneObjectXml. Assigning a shared
      /// instance would let later edits to the copy alter the layout.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetAcWinsParams(object planshet, object parameters)
      {
         ((Planshet)planshet).AcWinsParams = (CalcAcWinsParams)parameters;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetCurrentCurves()
      {
         return CommonCurvesExtentions.Current;
      }

      /// <summary>
      /// ShowDialog blocks until the form closes. The form is not disposed afterwards, so the
      /// caller must dispose it once it has read any results.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static DialogResult ShowModalForm(object form)
      {
         return ((Form)form).ShowDialog();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetConfigSelectedObject(object configForm)
      {
         return ((Brideno.ConfigForm)configForm).SelectedObject;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetCurvesFileName()
      {
         return CommonCurvesExtentions.FileName;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int CountStrings(object list)
      {
         return ((List<string>)list).Count;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetSelectedRecentPlanshet(object recentForm)
      {
         return ((Brideno.Dialogs.RecentPlanshetsForm)recentForm).SelectedItem;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetPlanshetFileName(object pathInfo)
      {
         return ((Brideno.Dialogs.RecentPlanshetsForm.PlanshetPathInfo)pathInfo).FileName;
      }

      /// <summary>
      /// The handler must be an EventHandler, or the cast throws. As with the timer, repeating the
      /// call adds a duplicate subscription.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void AddToolItemClickHandler(object item, object handler)
      {
         ((ToolStripItem)item).Click += (EventHandler)handler;
      }

      /// <summary>
      /// The return value is the index the item was given in the collection. Adding an item that
      /// belongs to another collection moves it here.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int AddToolStripItem(object items, object item)
      {
         return ((ToolStripItemCollection)items).Add((ToolStripItem)item);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetAssemblyFile(object planshet)
      {
         return ((Planshet)planshet).AssemblyFile;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetSelectedAssembly(object selectorForm)
      {
         return ((Brideno.Dialogs.Registration.AssemblySelectorForm)selectorForm).Asm;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetRoads(object planshet)
      {
         return ((Planshet)planshet).Roads;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object CreateCloneOfPlanshet(object planshet)
      {
         return ((Planshet)planshet).GetClone();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetEditorCurrentPlanshet(object editorForm)
      {
         return ((PlanshEditor_Form)editorForm).CurrentPlanshet;
      }

      /// <summary>
      /// This clears data held at application level, not only for this form. Confirm with the user
      /// first, for example with the RealClearAllData text.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ResetAppData()
      {
         Registration.ClearData();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void AddRecentPlanshetPath(object config, object path)
      {
         ((Brideno.Reg3Config)config).AddRecentPlanshet((string)path);
      }

      /// <summary>
      /// This writes the configuration shared by every caller. Changes made through the setters
      /// above are lost unless this runs.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SaveReg3Config()
      {
         Brideno.Reg3Config.Save();
      }

      /// <summary>
      /// Removing an item that is not in the collection does nothing. A removed item is not
      /// disposed.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void RemoveToolStripItem(object items, object item)
      {
         ((ToolStripItemCollection)items).Remove((ToolStripItem)item);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool IsPluginMenuChecked(object pluginMenu)
      {
         return ((PluginMenu)pluginMenu).CheckOnclick;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void RaisePluginMenuClick(object plugin, object pluginMenu, object menuItem)
      {
         ((IRegPlugin)plugin).PluginMenuClick((PluginMenu)pluginMenu);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int CountRecords(object session)
      {
         return ((Brideno.Registration.RecSession)session).Count;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetSelectedPlanshet(object openDialog)
      {
         return ((Brideno.Dialogs.Registration.OpenPltDlg)openDialog).SelectedPlanshet;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SaveSessionToBitmap(object session, object planshet, int value)
      {
         RecSessionExtentions.SaveToBMP((RecSession)session, (Planshet)planshet, value);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetIntervalsFolder(object config)
      {
         return ((Brideno.Reg3Config)config).IntervalsFolder;
      }

      /// <summary>
      /// The value the editor returns replaces the old one. The base UITypeEditor returns its input
      /// unchanged, so a cancelled edit leaves the value as it was.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object EditUiValue(object editor, object provider, object value)
      {
         return ((System.Drawing.Design.UITypeEditor)editor).EditValue((IServiceProvider)provider, value);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetIntervalsFolder(object config, object folder)
      {
         ((Brideno.Reg3Config)config).IntervalsFolder = (string)folder;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetIntervalsPath()
      {
         return RegPaths.IntervalsPath;
      }

      /// <summary>
      /// An empty prefix always returns true. The comparison argument decides case and culture
      /// rules; Ordinal compares raw characters.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool TextStartsWith(object text, object prefix, StringComparison comparison)
      {
         return ((string)text).StartsWith((string)prefix, comparison);
      }

      /// <summary>
      /// Together with GetMinIndex and GetSessionStep, this bounds the indexes that can be passed
      /// to FetchSessionData. For example, min 0, max 100 and step 10 give 11 indexes.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static long GetMaxIndex(object session)
      {
         return ((Brideno.Registration.RecSession)session).MaxIndex;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetCurrentWellInfo()
      {
         return Brideno.WellInfo.CurrentWellInfo;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetPrintSettings(object config)
      {
         return ((Brideno.Reg3Config)config).PrintSettings;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetPrinterSettings(object printer, object settings)
      {
         ((Brideno.Registration.Print.RegPrinter)printer).Settings = (Brideno.Registration.Print.PrintSettings)settings;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetPrinterSettings(object printer)
      {
         return ((Brideno.Registration.Print.RegPrinter)printer).Settings;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetPrintSettings(object config, object settings)
      {
         ((Brideno.Reg3Config)config).PrintSettings = (Brideno.Registration.Print.PrintSettings)settings;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetPrinterDialogPrinter(object printerDialog)
      {
         return ((Brideno.Registration.Print.RegPrinterDialog)printerDialog).Printer;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetPrinterDialogDiapason(object printerDialog)
      {
         return ((Brideno.Registration.Print.RegPrinterDialog)printerDialog).Diapason;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void PrintDepthDiapason(object printer, object diapason, int value)
      {
         ((Brideno.Registration.Print.RegPrinter)printer).Print((Brideno.Registration.DepthDiapason)diapason, value);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetRawDataPath()
      {
         return RegPaths.RawDataPath;
      }

      /// <summary>
      /// A folder that does not exist is ignored by the dialog, which then starts in a default
      /// location.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetDialogInitialDirectory(object dialog, object directory)
      {
         ((System.Windows.Forms.FileDialog)dialog).InitialDirectory = (string)directory;
      }

      /// <summary>
      /// This blocks while the dialog is open. The result is OK only when the user confirms the
      /// choice.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static DialogResult ShowCommonDialog(object dialog)
      {
         return ((System.Windows.Forms.CommonDialog)dialog).ShowDialog();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetOneItemSelection(object selectDialog, object item)
      {
         ((OneItemSelectDlg)selectDialog).SelectedItem = item;
      }

      /// <summary>
      /// GetTempFileName creates a zero-byte file on disk, and the caller must delete it. It throws
      /// IOException when the temp folder cannot hold any more unique names.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object CreateTempFileName()
      {
         return Path.GetTempFileName();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ApplyDataProcessorContext(object processor, object planshet, object priborConfig)
      {
         ((Brideno.Registrators.DataProcessor)processor).SetContext((Planshet)planshet, (Brideno.PriborConfig)priborConfig);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void CreateDataProcessorItem(object processor, int number, object text)
      {
         ((Brideno.Registrators.DataProcessor)processor).Create(number, (string)text);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetSaveDataToQueue(object processor, bool saveToQueue)
      {
         ((Brideno.Registrators.DataProcessor)processor).SaveDataTuQueue = saveToQueue;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void AddProcessorData(object processor, object data)
      {
         ((Brideno.Registrators.DataProcessor)processor).AddData((Brideno.RegData)data);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static long GetStreamPosition(object stream)
      {
         return ((Stream)stream).Position;
      }

      /// <summary>
      /// Read this after AddProcessorData calls to see how much new output the processor produced.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int GetNewDataCount(object processor)
      {
         return ((Brideno.Registrators.DataProcessor)processor).NewDataCount;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetProgressCaption(object caption)
      {
         Progress.SetCaption((string)caption);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static long GetMinIndex(object session)
      {
         return ((Brideno.Registration.RecSession)session).MinIndex;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int GetSessionStep(object session)
      {
         return ((Brideno.Registration.RecSession)session).Step;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object FetchSessionData(object session, long index)
      {
         return ((Brideno.Registration.RecSession)session).GetData(index);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void AddSessionRecord(object session, object record)
      {
         ((Brideno.Registration.RecSession)session).AddRecord((Brideno.OneStepRecord)record);
      }

      /// <summary>
      /// Once closed, the processor should not receive further AddData or Create calls.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void CloseDataProcessor(object processor)
      {
         ((Brideno.Registrators.DataProcessor)processor).Close();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetRealClearAllDataKey()
      {
         return Localization.LocalizedStrings.RealClearAllData;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ExportCurvesToLis(object session, object planshet, object interval)
      {
         RecSessionExtentions.SaveCurvesToLIS((RecSession)session, (Planshet)planshet, (IntervalInfo)interval);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ExportCurvesToExcel(object session, object planshet)
      {
         RecSessionExtentions.SaveCurvesToExcel((RecSession)session, (Planshet)planshet);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetDepthDiapasonDialog(object diapasonDialog, object diapason)
      {
         ((Brideno.Dialogs.Registration.DepthDiapasonDlg)diapasonDialog).Diapason = (DepthDiapason)diapason;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetDepthDiapasonDialog(object diapasonDialog)
      {
         return ((Brideno.Dialogs.Registration.DepthDiapasonDlg)diapasonDialog).Diapason;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetIntervalRegistratorInfo(object interval, object registratorInfo)
      {
         ((Brideno.Registration.IntervalInfo)interval).RegistratorInfo = (LasInfoCollection)registratorInfo;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetFileNameMask(object config)
      {
         return ((Brideno.Reg3Config)config).FileNameMask;
      }
   }
}
