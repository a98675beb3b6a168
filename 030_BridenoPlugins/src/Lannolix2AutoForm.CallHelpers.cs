/*
 * Forwards calls to Windows Forms controls, BackgroundWorker, strings, files and the registrator,
 * config, valve and auto-detect types through small static wrappers, and sets up the form's shared
 * static state in a static constructor. Each wrapper takes its arguments as object, casts them to
 * one concrete type and calls a single member. A wrong type therefore throws InvalidCastException,
 * while a null reference passes the cast, so any failure comes from the member that is called.
 * Every wrapper is marked NoInlining, so each stays a separate call. The static constructor and
 * the instance accessors share the static fields ConfigFile, readSendsCommand and instance.
 */
using System.Runtime.CompilerServices;


using System;


using System.Linq;


using System.Text;


using System.Threading;




using System.Drawing;


using System.Collections.Generic;


using System.ComponentModel;


using System.Data;


using System.Windows.Forms;


using System.IO;






using Brideno.Plugins;


using Brideno.Registrators.Forms;


using Brideno.Registrators;


using Brideno.Controls.Registrators;

namespace Brideno.Plugins;

public partial class Lannolix2AutoForm : Form
{
	/// <summary>
	/// The runtime runs this constructor once, before any static member of the form is read or an
	/// instance is made. The runtime setup call comes first, so it has already run when the
	/// resource string for the config path is fetched.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static Lannolix2AutoForm()
	{
		InitializeRuntime();
		// The config file path is the user device settings path followed by resource
		// 110726, joined with no separator. Any separator must already be part of one of the two
		// parts.
		ConfigFile = (string)ConcatTwo(GetUserDeviceSettingsPath(), GetResourceString(110726));
		readSendsCommand = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsControlDisposed(object a)
	{
		// IsDisposed becomes true once Dispose has run, so a caller can test a control before
		// touching it. A disposed control throws ObjectDisposedException on many calls.
		return ((Control)a).IsDisposed;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static DateTime GetNow()
	{
		// DateTime.Now is local time, so the difference between two readings can jump when
		// daylight saving time changes.
		return DateTime.Now;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetResourceString(int a)
	{
		// The result comes back as object, and callers cast it to string, as the static
		// constructor does before ConcatTwo.
		return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ConcatFour(object a, object b, object c, object d)
	{
		// string.Concat treats a null part as empty, and the same holds for ConcatTwo and
		// ConcatThree: ConcatThree("a", null, "c") gives "ac".
		return string.Concat((string)a, (string)b, (string)c, (string)d);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetControlText(object a)
	{
		return ((Control)a).Text;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ConcatTwo(object a, object b)
	{
		return string.Concat((string)a, (string)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlText(object a, object b)
	{
		((Control)a).Text = (string)b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetStringLength(object a)
	{
		// A null string throws NullReferenceException. Length counts UTF-16 code units, so a
		// letter written with a combining mark counts 2.
		return ((string)a).Length;
	}

	/// <summary>
	/// A negative value throws ArgumentOutOfRangeException. GetStringLength of GetControlText gives
	/// 3 for "abc", and setting that value puts the caret after the last character.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetSelectionStart(object a, int b)
	{
		((TextBoxBase)a).SelectionStart = b;
	}

	/// <summary>
	/// TextWriter.Write(string) writes nothing for a null string.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void WriteText(object a, object b)
	{
		((TextWriter)a).Write((string)b);
	}

	/// <summary>
	/// After this runs on a Control, IsControlDisposed reports true for it.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DisposeObject(object a)
	{
		((IDisposable)a).Dispose();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsInstanceNull()
	{
		// IsInstanceNull and GetInstance read the same static field, and IsInstanceNull stays true
		// until something assigns that field.
		return Lannolix2AutoForm.instance == null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Lannolix2AutoForm GetInstance()
	{
		return Lannolix2AutoForm.instance;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetConfigTable(object a)
	{
		return ((Lannolix2AutoConfig)a).Table;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void InitializeRuntime()
	{
		jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetReg3Config()
	{
		return Reg3Config.Instance;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static V3ExtPowerMode GetV3ExtPowerMode(object a)
	{
		return ((Reg3Config)a).V3ExtPowerMode;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool FileExists(object a)
	{
		// File.Exists returns false instead of throwing for a null, empty or malformed path, or
		// when access is denied, so false does not prove that the file is absent.
		return File.Exists((string)a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static RuntimeTypeHandle ResolveTypeHandle(int token)
	{
		// The handle this returns can go to TypeFromHandle, which gives the Type that
		// LoadPluginConfig takes as its second argument.
		return mGZC6wupcvQbhiskP8w.NygJhwuP8kNuBjwy5w1.DdnOhQAmoOwE2(token);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Type TypeFromHandle(RuntimeTypeHandle a)
	{
		return Type.GetTypeFromHandle(a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object LoadPluginConfig(object a, Type b)
	{
		return PluginConfig.FromFile((string)a, b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SavePluginConfig(object a, object b)
	{
		((PluginConfig)a).Save((string)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAktorMaxI(object a, int b)
	{
		((AktorGekatControl)a).SetMaxI(b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsRegistratorConnected()
	{
		// CurrentConnected and Current are two separate static reads with no lock between them.
		return Registrator.CurrentConnected;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetCurrentRegistrator()
	{
		return Registrator.Current;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetAktorState(object a)
	{
		return ((UserDeviceSettings)a).AktorState;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAktorLastState(object a, object b)
	{
		((AktorGekatControl)a).SetLastState((Brideno.UIState)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAktorGekat(object a, object b)
	{
		((AktorGekatControl)a).AktorGekat = (AktorGekatControlerBase)b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetTabPages(object a)
	{
		return ((TabControl)a).TabPages;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void RemoveTabPage(object a, object b)
	{
		((TabControl.TabPageCollection)a).Remove((TabPage)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetAppPath()
	{
		return RegPaths.App;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ShowControl(object a)
	{
		((Control)a).Show();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ActivateForm(object a)
	{
		Utils.ActivateWindow((Form)a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ClearComboItems(object a)
	{
		((ComboBox.ObjectCollection)a).Clear();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetComboItems(object a)
	{
		return ((ComboBox)a).Items;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddComboItems(object a, object b)
	{
		((ComboBox.ObjectCollection)a).AddRange((object[])b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetComboItemCount(object a)
	{
		return ((ComboBox.ObjectCollection)a).Count;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetSelectedIndex(object a, int b)
	{
		((ListControl)a).SelectedIndex = b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetProgressUserState(object a)
	{
		// UserState is the object passed as the second argument to ReportProgress, for example
		// through ReportWorkerProgress.
		return ((ProgressChangedEventArgs)a).UserState;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void PerformRegistratorCommand(object a, object b, object c)
	{
		((Registrator)a).PerformComand((RegCommand)b, c);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool StringStartsWith(object a, object b)
	{
		// StartsWith(string) compares using the current culture. An empty prefix always matches,
		// and a null prefix throws ArgumentNullException.
		return ((string)a).StartsWith((string)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Lannolix2AutoForm.OpenClosePowerType GetPowerType(object a)
	{
		return ((Lannolix2AutoConfig)a).PowerType;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static RegCommandType GetCommandType(object a)
	{
		return ((RegCommand)a).CommandType;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetCommandParam(object a)
	{
		return ((RegCommand)a).Param;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int DecimalToInt(decimal a)
	{
		// The cast truncates toward zero, so 12.7m gives 12 and -12.7m gives -12. A value outside
		// the int range throws OverflowException.
		return (int)a;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlVisible(object a, bool b)
	{
		((Control)a).Visible = b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ApplyControlVoltages(object a, int b, int c)
	{
		((VoltageControl)a).SetControlVoltages(b, c);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetOpenVoltage(object a, int value)
	{
		((Lannolix2AutoConfig)a).OpenVoltage = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetCloseVoltage(object a, int value)
	{
		((Lannolix2AutoConfig)a).CloseVoltage = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetCompletedError(object a)
	{
		// Error is null when DoWork finished without throwing.
		return ((AsyncCompletedEventArgs)a).Error;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ReportWorkerProgress(object a, int b, object c)
	{
		((BackgroundWorker)a).ReportProgress(b, c);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SleepThread(int a)
	{
		// The time is in milliseconds and blocks the calling thread. A value of 0 gives up only
		// the rest of the current time slice.
		Thread.Sleep(a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ConcatThree(object a, object b, object c)
	{
		return string.Concat((string)a, (string)b, (string)c);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetExceptionMessage(object a)
	{
		return ((Exception)a).Message;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetDataB(object a)
	{
		return ((RegData)a).DataB;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void CancelWorker(object a)
	{
		((BackgroundWorker)a).CancelAsync();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetWorkerReportsProgress(object a, bool b)
	{
		((BackgroundWorker)a).WorkerReportsProgress = b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetWorkerSupportsCancellation(object a, bool b)
	{
		((BackgroundWorker)a).WorkerSupportsCancellation = b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddDoWorkHandler(object a, object b)
	{
		((BackgroundWorker)a).DoWork += (DoWorkEventHandler)b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddRunWorkerCompletedHandler(object a, object b)
	{
		((BackgroundWorker)a).RunWorkerCompleted += (RunWorkerCompletedEventHandler)b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void RunWorker(object a)
	{
		((BackgroundWorker)a).RunWorkerAsync();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlEnabled(object a, bool b)
	{
		((Control)a).Enabled = b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool CheckReceiveOK(object a)
	{
		return Lannolix2AutoStatus.ReceiveOK((RegData)a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool CheckData(object a)
	{
		return Lannolix2AutoStatus.IsTableData((RegData)a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool CheckPowerInit(object a)
	{
		return Lannolix2AutoStatus.IsPowerInit((RegData)a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Color GetRedColor()
	{
		return Color.Red;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetPltEntry(object a)
	{
		return ((AsmAutoDetectEntry)a).PltEntry;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetWordCount(object a)
	{
		return ((AsmAutoDetectEntry)a).WordCount;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetPluginPlanshet(object a)
	{
		return ((BasePlugin)a).Planshet;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetCurveName(object a)
	{
		return ((Brideno.Registration.Curve)a).Name;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object StringToLower(object a)
	{
		// ToLower uses the current culture, while StringContains compares ordinally and
		// case-sensitively. Lowering both sides gives a case-insensitive match: "Temp" becomes
		// "temp", which contains "emp".
		return ((string)a).ToLower();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool StringContains(object a, object b)
	{
		return ((string)a).Contains((string)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetCurveTableValueText(object a, object b)
	{
		return ((Brideno.Registration.Curve)a).GetTableValueText((OneStepRecord)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetEntryCount(object a)
	{
		return ((List<AsmAutoDetectEntry>)a).Count;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool CheckNormalData(object a)
	{
		return Lannolix2AutoStatus.IsNormalData((RegData)a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool EntryReceiveErr(object a, object b)
	{
		return ((AsmAutoDetectEntry)a).ReceiveErr((RegistredData)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetPltAsmPlanshet(object a)
	{
		return ((Brideno.Registration.PltAsmEntry)a).Planshet;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetSerializedName(object a)
	{
		return ((XmlSerrializedObject)a).Name;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ApplyDecoderText(object a, object b)
	{
		((ValveModule)a).OnCommand((string)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetStartWord(object a)
	{
		return ((AsmAutoDetectEntry)a).StartWord;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ApplyDecoderNumber(object a, int b)
	{
		((ValveModule)a).SetDataOffset(b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static ValveState DecodeData(object a, object b)
	{
		// This wrapper is private, so only code in this class can call it, unlike the internal
		// wrappers around it.
		return ((ValveModule)a).GetValveState((RegData)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool CanDecodeData(object a, object b)
	{
		return ((ValveModule)a).IsBatteryLow((RegData)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetEnumDisplayName(object a)
	{
		// An enum value arrives boxed as object and is passed on unchanged.
		return EnumTypeConverter.GetEnumName(a);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetEntryErrCodeState(object a, object b)
	{
		return ((AsmAutoDetectEntry)a).GetErrCodeState((RegistredData)b);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Color GetDarkGreenColor()
	{
		return Color.DarkGreen;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object KeyValueItemsToArray(object a)
	{
		// ToArray copies the list, so later changes to the list do not reach an array already
		// handed to a combo box.
		return ((List<KeyValueItem>)a).ToArray();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsCancellationPending(object a)
	{
		return ((BackgroundWorker)a).CancellationPending;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Keys GetModifierKeys()
	{
		// ModifierKeys holds the modifier keys pressed right now as flags. Test one with
		// (GetModifierKeys() & Keys.Control) != 0.
		return Control.ModifierKeys;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddProgressChangedHandler(object a, object b)
	{
		((BackgroundWorker)a).ProgressChanged += (ProgressChangedEventHandler)b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ClearRegDataList(object a)
	{
		((List<RegData>)a).Clear();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object CloneRegData(object a)
	{
		// The clone is returned as object, and the caller casts it back to RegData.
		return ((RegData)a).Clone();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetRegDataCount(object a)
	{
		return ((List<RegData>)a).Count;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetSuspendPlugins(object a, bool value)
	{
		((Lannolix2AutoStatus)a).SuspendPlugins = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object FindAsmAutoDetectEntries(object a, object b, int c, int d)
	{
		// The first argument must be a real ushort[] (an int[] fails the cast), and the call
		// returns the Result of what GetAsmAutoDetectEntries gives back.
		return Lannolix2AutoFormModel.GetAsmAutoDetectEntries((ushort[])a, (Brideno.Registration.Asm)b, c, d).Result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetEntryAdress(object a)
	{
		return ((AsmAutoDetectEntry)a).Adress;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetEntryDataLength(object a)
	{
		return ((AsmAutoDetectEntry)a).DataLength;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object AppendFormatThree(object a, object b, object c, object d, object e)
	{
		// AppendFormat returns the same builder, so calls can be chained. Format "{0}:{1}={2}"
		// with 1, 2, 3 appends "1:2=3", and a placeholder index above 2 throws FormatException.
		return ((StringBuilder)a).AppendFormat((string)b, c, d, e);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetChanelSource(object a)
	{
		return ((ChanelInfo)a).ChanelSource;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object StringSubstring(object a, int b, int c)
	{
		// Substring("abcdef", 1, 3) gives "bcd". A start plus length past the end of the string
		// throws ArgumentOutOfRangeException.
		return ((string)a).Substring(b, c);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetPltAsmChannels(object a)
	{
		return ((Brideno.Registration.PltAsmEntry)a).Channels;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ClearChannels(object a)
	{
		((List<ChanelInfo>)a).Clear();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetDecoderModuleName(object a, object b)
	{
		((DeviceNumberDecoder)a).ModuleName = (string)b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetDecoderDecodeType(object a, NumberDecodeType b)
	{
		((DeviceNumberDecoder)a).DecodeType = b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetChanelName(object a)
	{
		return ((ChanelInfo)a).ChanelName;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetDecoderChannelNumber(object a, object b)
	{
		((DeviceNumberDecoder)a).ChannelNumber = (string)b;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetAsmSelected(object a)
	{
		return ((Brideno.Registration.Asm)a).Selected;
	}
}
