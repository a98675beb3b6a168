/*
 * Provides the static setup and a set of one-line static helpers for the registration-by-time
 * dialog, each taking loosely typed object arguments, casting them to the concrete WinForms,
 * ZedGraph or Brideno type and performing a single property access or call. Callers pass controls,
 * graph panes, axes, timers, records and configuration through these helpers rather than touching
 * the members directly. A wrong argument type raises InvalidCastException at the cast. A null
 * argument passes the cast but then raises NullReferenceException on the member access, except
 * where the value is only cast to string.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using System.IO;
using Brideno;
using Brideno.Controls;
using System.Runtime.CompilerServices;

#endregion


namespace Registration3
{
    public partial class RegByTimeDlg : Form
    {
        /// <summary>
        /// Runs once, before the first access to any static member or the first instance is
        /// created, so the step value starts at 100, no log writer is attached and the step counter
        /// is zero.
        /// </summary>
        static RegByTimeDlg()
        {
            ImmStep = 100;
            logWriter = null;
            StepCounter = 0;
        }

        /// <summary>
        /// Lets callers test for a live dialog before calling GetInstance, which returns the same
        /// static field and so can yield null.
        /// </summary>
        internal static bool IsInstanceNull()
        {
            return activeInstance == null;
        }

        internal static RegByTimeDlg GetInstance()
        {
            return activeInstance;
        }

        /// <summary>
        /// All three arguments are cast to string, so passing a non-string throws, while null
        /// passes the cast and reaches Utils.Loc unchanged.
        /// </summary>
        internal static object LocalizeText(object key, object text, object context)
        {
            return Brideno.Utils.Loc((string)key, (string)text, (string)context);
        }

        /// <summary>
        /// Exact conversion: every long fits in decimal without rounding.
        /// </summary>
        internal static decimal LongToDecimal(long value)
        {
            return (decimal)value;
        }

        /// <summary>
        /// string.Concat treats null parts as empty, so ConcatThree("a", null, "b") returns "ab"
        /// rather than throwing.
        /// </summary>
        internal static object ConcatThree(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        internal static void SetToolStripItemText(object item, object text)
        {
            ((ToolStripItem)item).Text = (string)text;
        }

        internal static void SetToolStripItemEnabled(object item, bool enabled)
        {
            ((ToolStripItem)item).Enabled = enabled;
        }

        internal static void SetControlEnabled(object control, bool enabled)
        {
            ((Control)control).Enabled = enabled;
        }

        /// <summary>
        /// Returns the shared configuration object that the GetXxx(config) helpers below expect as
        /// their argument.
        /// </summary>
        internal static object GetConfig()
        {
            return Brideno.Reg3Config.Instance;
        }

        /// <summary>
        /// The WinForms timer rejects an interval of zero or less with ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetTimerInterval(object timer, int interval)
        {
            ((Timer)timer).Interval = interval;
        }

        internal static decimal IntToDecimal(int value)
        {
            return (decimal)value;
        }

        internal static void SetStabTime(object detector, int value)
        {
            ((MovementDetector)detector).StabTimeSec = value;
        }

        internal static object GetSoundsPath()
        {
            return Brideno.RegPaths.SoundsPath;
        }

        /// <summary>
        /// Same null handling as ConcatThree: a null part contributes nothing.
        /// </summary>
        internal static object ConcatTwo(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// Local wall-clock time, so differences between two calls can jump if the system clock or
        /// daylight saving changes.
        /// </summary>
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        internal static object GetXAxis(object pane)
        {
            return ((GraphPane)pane).XAxis;
        }

        /// <summary>
        /// Uses += on the event, so registering the same handler twice makes ZedGraph call it twice
        /// per label; the handler must already be an Axis.ScaleFormatHandler delegate or the cast
        /// fails.
        /// </summary>
        internal static void AddScaleFormatHandler(object axis, object handler)
        {
            ((Axis)axis).ScaleFormatEvent += (Axis.ScaleFormatHandler)handler;
        }

        /// <summary>
        /// Turning MinAuto off keeps ZedGraph from recomputing the minimum, so a value set through
        /// SetScaleMin survives the next axis scaling.
        /// </summary>
        internal static void SetScaleMinAuto(object scale, bool auto)
        {
            ((Scale)scale).MinAuto = auto;
        }

        internal static object GetAxisScale(object axis)
        {
            return ((Axis)axis).Scale;
        }

        internal static void SetScaleMin(object scale, double min)
        {
            ((Scale)scale).Min = min;
        }

        internal static void SetScaleMax(object scale, double max)
        {
            ((Scale)scale).Max = max;
        }

        internal static object GetAxisTitle(object axis)
        {
            return ((Axis)axis).Title;
        }

        internal static void SetLabelVisible(object label, bool visible)
        {
            ((ZedGraph.Label)label).IsVisible = visible;
        }

        internal static object GetYAxis(object pane)
        {
            return ((GraphPane)pane).YAxis;
        }

        internal static object GetPaneTitle(object pane)
        {
            return ((PaneBase)pane).Title;
        }

        internal static void SetCursorModifierKeys(object graph, Keys keys)
        {
            ((ZedGraphControl)graph).CursorModiferKeys = keys;
        }

        internal static object GetGraphPane(object graph)
        {
            return ((ZedGraphControl)graph).GraphPane;
        }

        internal static object GetMinorGrid(object axis)
        {
            return ((Axis)axis).MinorGrid;
        }

        internal static void SetMinorGridVisible(object grid, bool visible)
        {
            ((MinorGrid)grid).IsVisible = visible;
        }

        internal static void SetMinorGridDashOn(object grid, float dashOn)
        {
            ((MinorGrid)grid).DashOn = dashOn;
        }

        /// <summary>
        /// Each component must lie in 0..255 or Color.FromArgb throws ArgumentException; for
        /// example MakeColor(255, 200, 200, 200) gives an opaque light gray, and alpha 0 gives a
        /// fully transparent color.
        /// </summary>
        internal static Color MakeColor(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(alpha, red, green, blue);
        }

        internal static void SetMinorGridColor(object grid, Color color)
        {
            ((MinorGrid)grid).Color = color;
        }

        internal static object GetMajorGrid(object axis)
        {
            return ((Axis)axis).MajorGrid;
        }

        /// <summary>
        /// Adds rather than replaces, so repeated calls stack handlers; Tick fires on the UI thread
        /// once the timer is started.
        /// </summary>
        internal static void AddTimerTickHandler(object timer, object handler)
        {
            ((Timer)timer).Tick += (EventHandler)handler;
        }

        internal static void StartTimer(object timer)
        {
            ((Timer)timer).Start();
        }

        internal static Color GetCurveLineColor(object curve)
        {
            return ((Brideno.Registration.Curve)curve).LineColor;
        }

        /// <summary>
        /// Returns the new curve item, which can then be passed to SetCurveVisible.
        /// </summary>
        internal static object AddGraphCurve(object pane, object label, object points, Color color, SymbolType symbol)
        {
            return ((GraphPane)pane).AddCurve((string)label, (IPointList)points, color, symbol);
        }

        internal static bool IsLineCurveVisibleInRegByTime(object curve)
        {
            return ((Brideno.Registration.LineCurve)curve).VisibleInRegByTime;
        }

        internal static void SetCurveVisible(object curve, bool visible)
        {
            ((CurveItem)curve).IsVisible = visible;
        }

        internal static object GetCurveName(object curve)
        {
            return ((Brideno.Registration.Curve)curve).Name;
        }

        internal static object GetCheckedListItems(object listBox)
        {
            return ((CheckedListBox)listBox).Items;
        }

        /// <summary>
        /// Returns the zero-based index of the added item in the checked list.
        /// </summary>
        internal static int AddCheckedListItem(object items, object item, bool isChecked)
        {
            return ((CheckedListBox.ObjectCollection)items).Add(item, isChecked);
        }

        internal static void SetEnumItems(object comboBox, Type enumType)
        {
            ((EnumCombpBox)comboBox).SetItems(enumType);
        }

        /// <summary>
        /// Forwards the name and the append flag unchanged to RecSession.Start.
        /// </summary>
        internal static void StartRecSession(object session, object name, bool append)
        {
            ((Brideno.Registration.RecSession)session).Start((string)name, append);
        }

        internal static void SetControlAnchor(object control, AnchorStyles anchor)
        {
            ((Control)control).Anchor = anchor;
        }

        internal static void SetCheckBoxChecked(object checkBox, bool isChecked)
        {
            ((CheckBox)checkBox).Checked = isChecked;
        }

        internal static bool GetRegByTimeStretchToDepth(object config)
        {
            return ((Brideno.Reg3Config)config).RegByTimeStretchToDepth;
        }

        internal static object GetEnumNameOf(object value)
        {
            return Brideno.EnumTypeConverter.GetEnumName(value);
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        internal static int GetStopBeepTime(object config)
        {
            return ((Brideno.Reg3Config)config).StopBeepTime;
        }

        internal static bool IsRecording()
        {
            return Registration.Recording;
        }

        /// <summary>
        /// Interprets the value as an OLE Automation date whose fractional part is the time of day,
        /// so 0.5 maps to noon; values outside the supported range make DateTime.FromOADate throw
        /// ArgumentException.
        /// </summary>
        internal static DateTime DateFromOADate(double value)
        {
            return DateTime.FromOADate(value);
        }

        internal static Color GetIndianRedColor()
        {
            return Color.IndianRed;
        }

        internal static Color GetRedColor()
        {
            return Color.Red;
        }

        internal static void SetToolStripItemForeColor(object item, Color color)
        {
            ((ToolStripItem)item).ForeColor = color;
        }

        /// <summary>
        /// The record and data arguments must be a Brideno.OneStepRecord and a
        /// Brideno.RegistredData respectively.
        /// </summary>
        internal static void AddOneStepRecordData(object record, object data)
        {
            ((Brideno.OneStepRecord)record).AddData((Brideno.RegistredData)data);
        }

        /// <summary>
        /// Decimal equality ignores trailing zeros, so 1.0m and 1.00m compare equal.
        /// </summary>
        internal static bool DecimalIsEqual(decimal first, decimal second)
        {
            return first == second;
        }

        internal static decimal GetNumericUpDownValue(object numericUpDown)
        {
            return ((NumericUpDown)numericUpDown).Value;
        }

        /// <summary>
        /// Can lose precision: decimal holds up to 28–29 significant digits and double about 15–17,
        /// so large or finely divided values are rounded.
        /// </summary>
        internal static double DecimalToDouble(decimal value)
        {
            return (double)value;
        }

        internal static bool GetAutoWriteTimeLas(object config)
        {
            return ((Brideno.Reg3Config)config).AutoWriteTimeLas;
        }

        internal static void AddTimeLasData(object writer, object record)
        {
            ((TimeLASAutoWriter)writer).AddData((Brideno.OneStepRecord)record);
        }

        internal static DateTime GetOneStepRecordTime(object record)
        {
            return ((Brideno.OneStepRecord)record).Time;
        }

        /// <summary>
        /// Hands the depth together with the time it was measured to the movement detector in a
        /// single call.
        /// </summary>
        internal static void SetMovementDepth(object detector, long depth, DateTime time)
        {
            ((MovementDetector)detector).SetDepth(depth, time);
        }

        internal static void AddOneStepRecord(object point, object record)
        {
            ((RegistredOnPoint)point).Add((Brideno.OneStepRecord)record);
        }

        /// <summary>
        /// Subtracts start from end, so reversing the arguments flips the sign; with end 10:00:05
        /// and start 10:00:00 the result is 5 seconds, and with them swapped it is minus 5 seconds.
        /// </summary>
        internal static TimeSpan GetTimeSpanBetween(DateTime end, DateTime start)
        {
            return end - start;
        }

        /// <summary>
        /// Turning MaxAuto off keeps ZedGraph from overriding a maximum set through SetScaleMax,
        /// the counterpart of SetScaleMinAuto.
        /// </summary>
        internal static void SetScaleMaxAuto(object scale, bool auto)
        {
            ((Scale)scale).MaxAuto = auto;
        }

        internal static double GetScaleMax(object scale)
        {
            return ((Scale)scale).Max;
        }

        internal static double GetScaleMin(object scale)
        {
            return ((Scale)scale).Min;
        }

        internal static object GetCurrentCursor(object graph)
        {
            return ((ZedGraphControl)graph).CurrentCursor;
        }

        /// <summary>
        /// Works on ListBox.ObjectCollection, which is also the type behind CheckedListBox.Items,
        /// so the collection from GetCheckedListItems can be enumerated this way.
        /// </summary>
        internal static object GetListBoxEnumerator(object items)
        {
            return ((ListBox.ObjectCollection)items).GetEnumerator();
        }

        /// <summary>
        /// Current is only valid after the enumerator has been advanced with MoveNext and has not
        /// run past the end; otherwise it throws InvalidOperationException.
        /// </summary>
        internal static object GetEnumeratorCurrent(object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).Current;
        }

        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        /// <summary>
        /// Must be paired with ResumeControlLayout on the same control; until then layout changes
        /// are deferred.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        /// <summary>
        /// The parameterless ResumeLayout also applies any layout that was deferred since
        /// SuspendLayout.
        /// </summary>
        internal static void ResumeControlLayout(object control)
        {
            ((Control)control).ResumeLayout();
        }

        internal static void UpdateCurves2(object graph)
        {
            ((ZedGraphControl)graph).UpdateCurves();
        }

        /// <summary>
        /// Forwards the instrument configuration and the planshet to the record's channel
        /// calculation.
        /// </summary>
        internal static void CalculateChannels(object record, object priborConfig, object planshet)
        {
            ((Brideno.OneStepRecord)record).CalculateChanels((Brideno.PriborConfig)priborConfig, (Brideno.Registration.Planshet)planshet);
        }

        /// <summary>
        /// Only the planshet is passed here; the instrument configuration goes to CalculateChannels
        /// instead.
        /// </summary>
        internal static void CalculateCurves2(object record, object planshet)
        {
            ((Brideno.OneStepRecord)record).CalculateCurves((Brideno.Registration.Planshet)planshet);
        }

        internal static void SetDestIndex(object record, long index)
        {
            ((Brideno.OneStepRecord)record).DestIndex = index;
        }

        internal static bool GetSuspendExchange(object registrator)
        {
            return ((Brideno.Registrator)registrator).SuspendExchange;
        }

        /// <summary>
        /// Lets callers avoid touching a control after it has been disposed, where most member
        /// access would throw ObjectDisposedException.
        /// </summary>
        internal static bool IsControlDisposed(object control)
        {
            return ((Control)control).IsDisposed;
        }

        /// <summary>
        /// Like DecimalIsEqual, the comparison is by value, so 2.0m and 2m are not unequal.
        /// </summary>
        internal static bool DecimalIsNotEqual(decimal first, decimal second)
        {
            return first != second;
        }

        internal static int GetAutoWriteTimeLasInterval(object config)
        {
            return ((Brideno.Reg3Config)config).AutoWriteTimeLasInterval;
        }

        /// <summary>
        /// Starts the writer against the given planshet; StopTimeLasWriter ends it.
        /// </summary>
        internal static void StartTimeLasWriter(object writer, object planshet)
        {
            ((TimeLASAutoWriter)writer).Start((Brideno.Registration.Planshet)planshet);
        }

        internal static bool GetBlockTimeAndDepthRecord(object config)
        {
            return ((Brideno.Reg3Config)config).BlockTimeAndDepthRecord;
        }

        /// <summary>
        /// Modal: it blocks the calling thread until the user closes the box, then reports which
        /// button closed it.
        /// </summary>
        internal static DialogResult ShowMessageBox(object text, object caption)
        {
            return MessageBox.Show((string)text, (string)caption);
        }

        internal static void SetDiapason(object point, object diapason)
        {
            ((RegistredOnPoint)point).Diapason = (Brideno.Registration.DepthDiapason)diapason;
        }

        internal static object GetPriborCfg()
        {
            return Registration.PriborCfg;
        }

        internal static void AddRecord2(object session, object record)
        {
            ((Brideno.Registration.RecSession)session).AddRecord((Brideno.OneStepRecord)record);
        }

        internal static object GetBackUpPath()
        {
            return Brideno.RegPaths.BackUpPath;
        }

        internal static object GetDateString(bool withTime)
        {
            return Brideno.StringExtentions.GetDateString(withTime);
        }

        /// <summary>
        /// Text goes into the writer's buffer; FlushWriter pushes it to the underlying stream.
        /// </summary>
        internal static void WriteLine2(object writer, object line)
        {
            ((TextWriter)writer).WriteLine((string)line);
        }

        internal static void FlushWriter(object writer)
        {
            ((TextWriter)writer).Flush();
        }

        internal static void DisposeStream(object stream)
        {
            WriteLogLine(stream);
        }

        internal static void StopTimeLasWriter(object writer)
        {
            ((TimeLASAutoWriter)writer).Stop();
        }

        internal static void StopTimer(object timer)
        {
            ((Timer)timer).Stop();
        }

        internal static object GetCurrentRegistrator()
        {
            return Brideno.Registrator.Current;
        }

        /// <summary>
        /// Setter counterpart of GetSuspendExchange on the same registrator object.
        /// </summary>
        internal static void SetSuspendExchange(object registrator, bool suspend)
        {
            ((Brideno.Registrator)registrator).SuspendExchange = suspend;
        }

        internal static bool GetCheckBoxChecked(object checkBox)
        {
            return ((CheckBox)checkBox).Checked;
        }

        /// <summary>
        /// Accepts only a List&lt;RegistredOnPoint&gt;; another list type, even of a compatible
        /// element type, fails the cast.
        /// </summary>
        internal static int GetListCount(object list)
        {
            return ((List<RegistredOnPoint>)list).Count;
        }

        internal static long MaxLong(long first, long second)
        {
            return Math.Max(first, second);
        }

        /// <summary>
        /// Math.Abs throws OverflowException for long.MinValue because its positive value does not
        /// fit in a long; AbsLong(-250) returns 250.
        /// </summary>
        internal static long AbsLong(long value)
        {
            return Math.Abs(value);
        }

        internal static int GetRegistredOnPointCount(object point)
        {
            return ((RegistredOnPoint)point).Count;
        }

        internal static object GetAvgRecord2(object point)
        {
            return ((RegistredOnPoint)point).GetAvgRecord();
        }

        internal static int GetDataContainerCount(object container)
        {
            return ((Brideno.DataContainer<Brideno.OneStepRecord>)container).Count;
        }

        /// <summary>
        /// Passes both the current value and the maximum on each call, so the progress display can
        /// be rescaled as the total changes.
        /// </summary>
        internal static void SetProgressValue(decimal value, decimal maximum)
        {
            Brideno.Progress.SetValue(value, maximum);
        }

        internal static void CloseProgress()
        {
            Brideno.Progress.Close();
        }

        internal static int GetRecSessionCount(object session)
        {
            return ((Brideno.Registration.RecSession)session).Count;
        }

        /// <summary>
        /// Reads the depth stored on the registered point as a whole long, with no conversion.
        /// </summary>
        internal static long GetRegistredOnPointDepth(object point)
        {
            return ((RegistredOnPoint)point).Depth;
        }
    }
}
