using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public partial class AksTaskForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Every helper below is marked NoInlining so that each one remains its own method in the
		/// stack, and none of them gets merged into its caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			// Call this before the other helpers, so that whatever it sets up is in place first.
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetNow()
		{
			// This is local wall-clock time, so across a daylight-saving change a difference
			// between two readings can be off by an hour.
			return DateTime.Now;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasLicenceFeature(Brideno.BridenoLicenceFeature feature)
		{
			return Brideno.BridenoLicence.LicenceHasFeature(feature);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceString(int id)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessage(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// A null text or caption passes the cast, but any other non-string type throws
			// InvalidCastException. The result tells the caller which button was pressed.
			return MessageBox.Show((string)text, (string)caption, buttons, icon);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPickerValue(object picker, DateTime value)
		{
			((DateTimePicker)picker).Value = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUserSetting(object key)
		{
			return Brideno.UserSettings.Get((string)key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LoadAksTaskInfo()
		{
			// Load must run before GetCurrentTaskInfo so that the current task info is filled in.
			AksTaskInfo.Load();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentTaskInfo()
		{
			return AksTaskInfo.CurrentAksTaskInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetStartTime(object info)
		{
			// The property is read under its own spelling, StarTime.
			return ((AksTaskInfo)info).StarTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsLater(DateTime first, DateTime second)
		{
			// This is strictly later, so equal times return false. Kind is ignored here as well.
			return first > second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetEndTime(object info)
		{
			return ((AksTaskInfo)info).EndTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static TimeSpan Subtract(DateTime first, DateTime second)
		{
			// Both values are subtracted as they are, without converting their Kind, so mixing
			// local and UTC times shifts the result by the UTC offset. For example, 10:30 minus
			// 10:00 gives 00:30:00, and reversing the order gives a negative span.
			return first - second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal ToDecimal(int value)
		{
			return (decimal)value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNumericValue(object control, decimal value)
		{
			((NumericUpDown)control).Value = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsInstanceMissing()
		{
			// Check this before GetInstance, which returns the same field and may be null.
			return CurrentTaskForm == null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AksTaskForm GetInstance()
		{
			return CurrentTaskForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ToInt(decimal value)
		{
			// The cast to int truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2. A value
			// outside the Int32 range throws OverflowException instead of wrapping.
			return (int)value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetNumericValue(object control)
		{
			return ((NumericUpDown)control).Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetPickerValue(object picker)
		{
			return ((DateTimePicker)picker).Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime Add(DateTime time, TimeSpan span)
		{
			// This throws ArgumentOutOfRangeException if the sum leaves the DateTime range.
			return time + span;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPlanshetPath()
		{
			return Brideno.RegPaths.PlanshPath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceObject()
		{
			return GetConfFile();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAssemblyPlanshet(object planshet)
		{
			return ((Brideno.Registration.Planshet)planshet).IsAssembly;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileName(object serialized)
		{
			return ((Brideno.XmlSerrializedObject)serialized).FileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDirectoryName(object path)
		{
			// This returns null for a root path or a null input. It throws when the path is empty
			// or contains invalid characters.
			return System.IO.Path.GetDirectoryName((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FileExists(object path)
		{
			// This returns false instead of throwing on a null, empty or malformed path, and also
			// when access is denied.
			return System.IO.File.Exists((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFileName(object serialized, object fileName)
		{
			((Brideno.XmlSerrializedObject)serialized).FileName = (string)fileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConvertObject(object value)
		{
			return GetSubEntries(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAvailable(object asm, object entries)
		{
			((Brideno.Registration.Asm)asm).Available = (Brideno.Registration.AsmEntriesCollection)entries;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAvailable(object asm)
		{
			return ((Brideno.Registration.Asm)asm).Available;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetIntParam(object entry, object name, int defaultValue)
		{
			// The default is returned as given when the entry has no such parameter.
			return ((Brideno.Registration.PltAsmEntry)entry).GetIntParam((string)name, defaultValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEntryObject()
		{
#if ORIGINAL_API
			return ucFf3MWtiD();
#else
			return null;
#endif
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetEntryAdress(object entry)
		{
			return ((Brideno.Registration.PltAsmEntry)entry).Adress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveNext(object enumerator)
		{
			// This returns false once the end is reached. The caller must stop there and then
			// dispose the enumerator through DisposeObject if it is disposable.
			return ((System.Collections.IEnumerator)enumerator).MoveNext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object disposable)
		{
			((IDisposable)disposable).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object InvokeWithFlag(int value, bool flag)
		{
			return GetPlt(value, flag);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStringParam(object entry, object name, object defaultValue)
		{
			// The default is handed through unchanged, and it may be null.
			return ((Brideno.Registration.PltAsmEntry)entry).GetStringParam((string)name, (string)defaultValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToUpper(object text)
		{
			// This uses the current culture, so results can vary by locale. Comparisons that are
			// meant to match fixed tags should keep this in mind. A null text throws
			// NullReferenceException.
			return ((string)text).ToUpper();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEntryPlanshet(object entry)
		{
			return ((Brideno.Registration.PltAsmEntry)entry).Planshet;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CloneXml(object source)
		{
			// The clone is a separate object, so edits to it are not written back to the source.
			return Brideno.ObjectExtensions.CloneXml(source);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurves(object planshet)
		{
			return ((Brideno.Registration.Planshet)planshet).Curves;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEntryLib(object entry)
		{
			return ((Brideno.Registration.PltAsmEntry)entry).Lib;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemLib(object item, object lib)
		{
			((AksAsm.AksAsmItem)item).Lib = (string)lib;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemAdress(object item, int value)
		{
			((AksAsm.AksAsmItem)item).Adress = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemResCnt(object item, int value)
		{
			((AksAsm.AksAsmItem)item).ResCnt = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemChPos(object item, int value)
		{
			((AksAsm.AksAsmItem)item).ChPos = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemShortName(object item, object name)
		{
			((AksAsm.AksAsmItem)item).ShortName = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemDataProcString(object item, object text)
		{
			((AksAsm.AksAsmItem)item).DataProcString = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemHasSourceAct(object item, bool value)
		{
			((AksAsm.AksAsmItem)item).HasSourceAct = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemNeedSetCycle(object item, bool value)
		{
			((AksAsm.AksAsmItem)item).NeedSetCycle = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemLen(object item, decimal value)
		{
			((AksAsm.AksAsmItem)item).Len = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetEntryWeight(object entry)
		{
			return ((Brideno.Registration.AsmEntry)entry).Weight;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemWeight(object item, decimal value)
		{
			((AksAsm.AksAsmItem)item).Weight = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetEntryDiam(object entry)
		{
			return ((Brideno.Registration.AsmEntry)entry).Diam;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat2(object first, object second)
		{
			// string.Concat treats a null part as empty, so Concat2(null, "a") gives "a".
			return string.Concat((string)first, (string)second);
		}

#if ORIGINAL_API
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CallHelperFirst(object helper)
		{
			return ((AksTaskForm.DEM73JtFiU6qbITWk2)helper).C2BO1D2egoA();
		}
#endif

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAksAsmItemObject(int adr)
		{
			return GetAksAsmItem(adr);
		}

#if ORIGINAL_API
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CallHelperSecond(object helper)
		{
			return ((AksTaskForm.DEM73JtFiU6qbITWk2)helper).DoIO1BNuJsi();
		}
#endif

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemSN(object item, int value)
		{
			((AksAsm.AksAsmItem)item).SN = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SendReaderCommand(object reader, ushort cmd)
		{
			((FTDReader)reader).SendCmd(cmd);
		}

#if ORIGINAL_API
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CallHelperThird(object helper, int value)
		{
			((AksTaskForm.DEM73JtFiU6qbITWk2)helper).KuIO17xHJ92(value);
		}
#endif

#if ORIGINAL_API
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CallHelperFourth(object helper, int value)
		{
			((AksTaskForm.DEM73JtFiU6qbITWk2)helper).Xb0O1pZpI2l(value);
		}
#endif

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlText(object control, object text)
		{
			((Control)control).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlCursor(object control)
		{
			return ((Control)control).Cursor;
		}

		/// <summary>
		/// Restore the cursor saved by GetControlCursor after the work is done, even when that work
		/// throws, so the wait cursor does not stay on.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlCursor(object control, object cursor)
		{
			((Control)control).Cursor = (Cursor)cursor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlEnabled(object control, bool enabled)
		{
			((Control)control).Enabled = enabled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SleepFor(int milliseconds)
		{
			// This blocks the calling thread. On the UI thread the form stops repainting and stops
			// responding for the whole interval.
			System.Threading.Thread.Sleep(milliseconds);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetProgress(decimal value, decimal max)
		{
			// The value is reported against max, so the caller must keep value between zero and
			// max for the display to make sense.
			Brideno.Progress.SetValue(value, max);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetForeColor(object control, System.Drawing.Color color)
		{
			((Control)control).ForeColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControls(object control)
		{
			return ((Control)control).Controls;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsRadioChecked(object radio)
		{
			return ((RadioButton)radio).Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlTag(object control)
		{
			return ((Control)control).Tag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRadioChecked(object radio, bool value)
		{
			((RadioButton)radio).Checked = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReaderConnected(object reader)
		{
			return ((FTDReader)reader).Connected;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetRedColor()
		{
			return System.Drawing.Color.Red;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ShowProgress(object text, bool flag)
		{
			// The returned flag comes from the progress display, and the caller decides what to do
			// with it.
			return Brideno.Progress.Show((string)text, flag);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitReader(object reader)
		{
			((FTDReader)reader).Init();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object exception)
		{
			// This reads only the outer message; the inner exceptions are not included.
			return ((Exception)exception).Message;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConfigPath()
		{
			return Brideno.RegPaths.CfgPath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePath(object first, object second)
		{
			// This throws on a null part. If the second part is rooted, the first part is dropped.
			return System.IO.Path.Combine((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemPlt(object item)
		{
			return ((AksAsm.AksAsmItem)item).Plt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemMnem(object item)
		{
			return ((AksAsm.AksAsmItem)item).Mnem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemShortName(object item)
		{
			return ((AksAsm.AksAsmItem)item).ShortName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPlanshetChannels(object planshet)
		{
			return ((Brideno.Registration.Planshet)planshet).Channels;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPriborChannels(object config, object channels)
		{
			((Brideno.PriborConfig)config).Chanels = (Brideno.ChanelInfoCollection)channels;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetObjectName(object serialized)
		{
			return ((Brideno.XmlSerrializedObject)serialized).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringContains(object text, object part)
		{
			// This is an ordinal, case-sensitive match, and an empty part always matches. A null
			// text or part throws.
			return ((string)text).Contains((string)part);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SaveItemConsts(object item)
		{
			((AksAsm.AksAsmItem)item).SaveConsts();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPriborNumber(object planshet)
		{
			return ((Brideno.Registration.Planshet)planshet).PriborNumber;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReadPlanshetConstants(object planshet, bool flag)
		{
			((Brideno.Registration.Planshet)planshet).ReadConstants(flag);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemCalibration(object item)
		{
			return ((AksAsm.AksAsmItem)item).Clb;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCalibrationDate(object calibration)
		{
			return ((AKSCalibration)calibration).DateStr;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlVisible(object control, bool visible)
		{
			((Control)control).Visible = visible;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemDataProcString(object item)
		{
			return ((AksAsm.AksAsmItem)item).DataProcString;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object TryCreateDataProc(object text)
		{
			return AksDataProc.TryCreate((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemSN(object item)
		{
			return ((AksAsm.AksAsmItem)item).SN;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat3(object first, object second, object third)
		{
			// Null parts are treated as empty here too, so no separator or placeholder appears for
			// a missing value.
			return string.Concat((string)first, (string)second, (string)third);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemAdress(object item)
		{
			return ((AksAsm.AksAsmItem)item).Adress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasTaskError(object task)
		{
			return ((AKSTask)task).Error;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AKSTask.TaskState GetTaskState(object task)
		{
			return ((AKSTask)task).State;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseReader(object reader)
		{
			((FTDReader)reader).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUserSetting(object key, int value)
		{
			// The value is stored as an int under the given key, and GetUserSetting returns it as
			// an object.
			Brideno.UserSettings.Set((string)key, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVariblePribors(object planshet)
		{
			return ((Brideno.Registration.Planshet)planshet).GetVariblePribors();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPriborName(object planshet)
		{
			return ((Brideno.Registration.Planshet)planshet).PriborName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetInnerAdr(object first, object second)
		{
			return AksAsm.GetInnerAdr((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemReadClbCmd(object item)
		{
			return ((AksAsm.AksAsmItem)item).ReadClbCmd;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteUInt16(object writer, ushort value)
		{
			((System.IO.BinaryWriter)writer).Write(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStreamPosition(object stream, long position)
		{
			((System.IO.Stream)stream).Position = position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetClbItemCount(object items)
		{
			// This counts only a List of AKSClbItem. Any other collection type throws
			// InvalidCastException.
			return ((System.Collections.Generic.List<AKSClbItem>)items).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCalibrationAdress(object calibration, int value)
		{
			((AKSCalibration)calibration).Adress = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCalibrationName(object calibration, object name)
		{
			((AKSCalibration)calibration).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object text)
		{
			// A null text throws NullReferenceException rather than returning zero.
			return ((string)text).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCalibrationSN(object calibration, object sn)
		{
			((AKSCalibration)calibration).SN = (string)sn;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCalibrationSN(object calibration)
		{
			return ((AKSCalibration)calibration).SN;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPriborNumber(object number, object first, object second)
		{
			((Brideno.Registration.PriborNumber)number).SetNumber((string)first, (string)second);
		}
	}
}
