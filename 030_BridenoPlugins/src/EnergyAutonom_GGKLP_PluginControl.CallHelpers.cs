/*
 * Static pass-through helpers for the plugin control, most of which take their target as an
 * untyped object. Each casts that target to a concrete Windows Forms, ZedGraph, I/O or device type
 * and performs one property read or write, method call, event subscription or string join. Results
 * come back as object, so callers can chain them; for example, a pane from GetGraphPane feeds
 * GetYAxis, then GetAxisScale, then SetScaleMin. Every helper is marked NoInlining, so each stays
 * a distinct call. The only shared state is the control's static instance field, which
 * IsInstanceNull and GetInstance read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
#pragma warning disable CS0618

using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using ZedGraph;
using PrivaVio;
using Brideno;

namespace Brideno.Plugins
{
	public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
	{
		/// <summary>
		/// Forwards with no arguments to a static method on another type and adds nothing of its
		/// own; any exception raised there reaches the caller unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RuntimeInit()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
		}

		/// <summary>
		/// DateTime.Now is local time with Kind Local, so successive values can step forwards or
		/// backwards when the system clock or daylight saving time changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetNow()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// The value must lie between the picker's MinDate and MaxDate, otherwise the setter throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPickerValue(object target, DateTime value)
		{
			((DateTimePicker)target).Value = value;
		}

		/// <summary>
		/// SerialPort.GetPortNames returns a string[], which is empty when no ports exist. It is
		/// handed back as object so it can go straight into AddRangeToItems, whose object[] cast
		/// succeeds through array covariance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPortNames()
		{
			return SerialPort.GetPortNames();
		}

		/// <summary>
		/// Returns the combo box's live item collection, not a copy, so items added through
		/// AddRangeToItems or AddToItems appear in the box at once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetComboItems(object target)
		{
			return ((ComboBox)target).Items;
		}

		/// <summary>
		/// A null array makes AddRange throw ArgumentNullException. A value that is not an array of
		/// a reference type fails the object[] cast with InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddRangeToItems(object target, object items)
		{
			((ComboBox.ObjectCollection)target).AddRange((object[])items);
		}

		/// <summary>
		/// Setting -1 clears the selection. Any value below -1, or at or beyond the item count,
		/// throws ArgumentOutOfRangeException, so items must be added before an index is selected.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectedIndex(object target, int value)
		{
			((ListControl)target).SelectedIndex = value;
		}

		/// <summary>
		/// Passes the id through unchanged and returns the other type's result as object; what that
		/// result is depends on that call alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LookupById(int id)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}

		/// <summary>
		/// Add returns the zero-based position of the new item. For an unsorted box already holding
		/// three items it returns 3, which can then be passed to SetSelectedIndex.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AddToItems(object target, object item)
		{
			return ((ComboBox.ObjectCollection)target).Add(item);
		}

		/// <summary>
		/// GetY2Axis, GetAxisScale, SetScaleMin and SetScaleMax form a chain: the pane, then its
		/// secondary Y axis, then that axis's Scale, then its bounds. Setting Min or Max on a
		/// ZedGraph Scale also turns off automatic ranging for that bound.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetY2Axis(object target)
		{
			return ((GraphPane)target).Y2Axis;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAxisScale(object target)
		{
			return ((Axis)target).Scale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScaleMin(object target, double value)
		{
			((Scale)target).Min = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScaleMax(object target, double value)
		{
			((Scale)target).Max = value;
		}

		/// <summary>
		/// The scroll range for the secondary Y axis is set separately, through SetScrollMinY2 and
		/// SetScrollMaxY2.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollY2(object target, bool value)
		{
			((ZedGraphControl)target).IsScrollY2 = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHorizontalWheelZoom(object target, bool value)
		{
			((ZedGraphCursorControl)target).IsEnableHWhellZoom = value;
		}

		/// <summary>
		/// The returned GraphPane is the target that the axis, title, font-scaling and margin
		/// helpers here expect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGraphPane(object target)
		{
			return ((ZedGraphControl)target).GraphPane;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPaneTitle(object target)
		{
			return ((PaneBase)target).Title;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAxisTitle(object target)
		{
			return ((Axis)target).Title;
		}

		/// <summary>
		/// ZedGraph.Label is fully qualified because System.Windows.Forms also defines a Label. The
		/// expected target is a title returned by GetPaneTitle or GetAxisTitle.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLabelVisible(object target, bool value)
		{
			((ZedGraph.Label)target).IsVisible = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetYAxis(object target)
		{
			return ((GraphPane)target).YAxis;
		}

		/// <summary>
		/// A value that is not a string fails the cast with InvalidCastException before the title
		/// text changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLabelText(object target, object value)
		{
			((ZedGraph.Label)target).Text = (string)value;
		}

		/// <summary>
		/// With IsFontsScaled false, ZedGraph draws fonts at their set size instead of scaling them
		/// with the pane, so a size given through SetFontSpecSize is drawn as given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFontsScaled(object target, bool value)
		{
			((PaneBase)target).IsFontsScaled = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCursorEnabled(object target, bool value)
		{
			((ZedGraphCursorControl)target).CursorEnabled = value;
		}

		/// <summary>
		/// Keys values are flags, so modifiers combine with bitwise or, for example Keys.Control |
		/// Keys.Shift.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPanModifierKeys(object target, Keys value)
		{
			((ZedGraphControl)target).PanModifierKeys = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetZoomModifierKeys(object target, Keys value)
		{
			((ZedGraphControl)target).ZoomModifierKeys = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetScaleFontSpec(object target)
		{
			return ((Scale)target).FontSpec;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFontSpecSize(object target, float value)
		{
			((FontSpec)target).Size = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetXAxis(object target)
		{
			return ((GraphPane)target).XAxis;
		}

		/// <summary>
		/// The Margin object belongs to the pane, so SetMarginTop and SetMarginBottom change the
		/// pane's layout directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPaneMargin(object target)
		{
			return ((PaneBase)target).Margin;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMarginTop(object target, float value)
		{
			((Margin)target).Top = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMarginBottom(object target, float value)
		{
			((Margin)target).Bottom = value;
		}

		/// <summary>
		/// Color is a struct, so each caller receives its own copy of the value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetGreen()
		{
			return Color.Green;
		}

		/// <summary>
		/// Converts label to string, adds a curve with the given index and colour, and returns that
		/// curve as object; SetCurveVisible takes such a curve as its target.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AddCurve(object graph, object label, int index, Color color)
		{
			return ((ZedGraphCursorControl)graph).AddCurve((string)label, index, color);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBackUpPath()
		{
			return RegPaths.BackUpPath;
		}

		/// <summary>
		/// Path.Combine throws ArgumentNullException if either part is null. If the second part is
		/// rooted, it is returned as is: combining a backup folder with an absolute file name drops
		/// the folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePath(object first, object second)
		{
			return Path.Combine((string)first, (string)second);
		}

		/// <summary>
		/// Passes the flag straight through; the shape of the returned text is decided by the
		/// extension helper.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDateString(bool value)
		{
			return StringExtentions.GetDateString(value);
		}

		/// <summary>
		/// C# string concatenation treats null as empty, so Concat3 of "log", null and ".txt" gives
		/// "log.txt". A non-string argument throws InvalidCastException at its cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat3(object first, object second, object third)
		{
			return (string)first + (string)second + (string)third;
		}

		/// <summary>
		/// Gives the same answer as comparing the static instance field with null; GetInstance
		/// returns that same field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsInstanceNull()
		{
			if (EnergyAutonom_GGKLP_PluginControl.instance == null) {
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static EnergyAutonom_GGKLP_PluginControl GetInstance()
		{
			return EnergyAutonom_GGKLP_PluginControl.instance;
		}

		/// <summary>
		/// Create returns a fresh builder and captures the current SynchronizationContext. On the
		/// UI thread, an exception escaping the async void body is therefore raised back on that
		/// context.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AsyncVoidMethodBuilder CreateAsyncVoidBuilder()
		{
			return AsyncVoidMethodBuilder.Create();
		}

		/// <summary>
		/// The target must be a PrivaVio.EnergyAutonom, otherwise the cast throws before DisConnect
		/// is called.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisconnectDevice(object target)
		{
			((PrivaVio.EnergyAutonom)target).DisConnect();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetEnabled(object target, bool value)
		{
			((Control)target).Enabled = value;
		}

		/// <summary>
		/// DynamicInvoke binds late: args must match the delegate's parameters in count and type.
		/// An exception thrown inside the target arrives wrapped in TargetInvocationException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object InvokeDelegate(object target, object args)
		{
			return ((Delegate)target).DynamicInvoke((object[])args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object target, object value)
		{
			((Control)target).Text = (string)value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetRed()
		{
			return Color.Red;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetForeColor(object target, Color value)
		{
			((Control)target).ForeColor = value;
		}

		/// <summary>
		/// GetControls and GetChildControls read the same Controls property and return the live
		/// collection, so RemoveControlAt and AddControl change what the parent shows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControls(object target)
		{
			return ((Control)target).Controls;
		}

		/// <summary>
		/// RemoveAt throws ArgumentOutOfRangeException for an index outside 0 to Count-1, and
		/// controls after the removed one shift down by one position.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveControlAt(object target, int index)
		{
			((Control.ControlCollection)target).RemoveAt(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControl(object target, object control)
		{
			((Control.ControlCollection)target).Add((Control)control);
		}

		/// <summary>
		/// ResumeLayout() behaves like ResumeLayout(true): it ends a SuspendLayout and runs any
		/// pending layout immediately.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeLayoutDefault(object target)
		{
			((Control)target).ResumeLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVerticalScroll(object target)
		{
			return ((ScrollableControl)target).VerticalScroll;
		}

		/// <summary>
		/// ScrollProperties.Value must lie between Minimum and Maximum, or the setter throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollValue(object target, int value)
		{
			((ScrollProperties)target).Value = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat4(object first, object second, object third, object fourth)
		{
			return (string)first + (string)second + (string)third + (string)fourth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat2(object first, object second)
		{
			return (string)first + (string)second;
		}

		/// <summary>
		/// AppendAllText creates the file when it is missing and appends otherwise. The folder must
		/// already exist, or DirectoryNotFoundException is thrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AppendText(object path, object contents)
		{
			File.AppendAllText((string)path, (string)contents);
		}

		/// <summary>
		/// ClearSeries and GetSeriesCount both expect a List&lt;float[]&gt;; after Clear, Count is
		/// 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearSeries(object target)
		{
			((List<float[]>)target).Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StopTimer(object target)
		{
			((System.Windows.Forms.Timer)target).Stop();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object target, bool value)
		{
			((Control)target).Visible = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSeriesCount(object target)
		{
			return ((List<float[]>)target).Count;
		}

		/// <summary>
		/// ToArray copies the list, so later changes to the List&lt;float&gt; do not reach the
		/// returned float[].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToFloatArray(object target)
		{
			return ((List<float>)target).ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsChecked(object target)
		{
			return ((CheckBox)target).Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCurveVisible(object target, bool value)
		{
			((CurveItem)target).IsVisible = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UpdateCurves(object target)
		{
			((ZedGraphCursorControl)target).UpdateCurves();
		}

		/// <summary>
		/// SuspendLayoutOf and BeginInitOf open pairs. Each must be closed by one of the
		/// ResumeLayout helpers and by EndInitOf, or layout stays suspended and the component stays
		/// in initialization.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuspendLayoutOf(object target)
		{
			((Control)target).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BeginInitOf(object target)
		{
			((ISupportInitialize)target).BeginInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLocation(object target, Point value)
		{
			((Control)target).Location = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMargin(object target, Padding value)
		{
			((Control)target).Margin = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetName(object target, object value)
		{
			((Control)target).Name = (string)value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSize(object target, Size value)
		{
			((Control)target).Size = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTabIndex(object target, int value)
		{
			((Control)target).TabIndex = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormattingEnabled(object target, bool value)
		{
			((ListControl)target).FormattingEnabled = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFont(object target, object value)
		{
			((Control)target).Font = (Font)value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseVisualStyleBackColor(object target, bool value)
		{
			((ButtonBase)target).UseVisualStyleBackColor = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddClick(object target, object handler)
		{
			((Control)target).Click += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoScroll(object target, bool value)
		{
			((ScrollableControl)target).AutoScroll = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFlowDirection(object target, FlowDirection value)
		{
			((FlowLayoutPanel)target).FlowDirection = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetWrapContents(object target, bool value)
		{
			((FlowLayoutPanel)target).WrapContents = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPadding(object target, Padding value)
		{
			((Control)target).Padding = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoSize(object target, bool value)
		{
			((Control)target).AutoSize = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCustomFormat(object target, object value)
		{
			((DateTimePicker)target).CustomFormat = (string)value;
		}

		/// <summary>
		/// DecimalPlaces accepts 0 through 99; other values throw ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDecimalPlaces(object target, int value)
		{
			((NumericUpDown)target).DecimalPlaces = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMinimum(object target, decimal value)
		{
			((NumericUpDown)target).Minimum = value;
		}

		/// <summary>
		/// Outside initialization, NumericUpDown rejects a Value outside Minimum and Maximum with
		/// ArgumentOutOfRangeException, so SetMinimum goes first unless BeginInitOf is in effect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNumericValue(object target, decimal value)
		{
			((NumericUpDown)target).Value = value;
		}

		/// <summary>
		/// Interval is in milliseconds and must be greater than zero, or the setter throws
		/// ArgumentOutOfRangeException; 1000 gives one Tick per second once the timer runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetInterval(object target, int value)
		{
			((System.Windows.Forms.Timer)target).Interval = value;
		}

		/// <summary>
		/// Handlers accumulate: subscribing the same handler twice makes it run twice on every
		/// Tick.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddTick(object target, object handler)
		{
			((System.Windows.Forms.Timer)target).Tick += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCurrentCursor(object target, object value)
		{
			((ZedGraphCursorControl)target).CurrentCursor = (ZedGraphCursor)value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCursorRemoveOnDoubleClick(object target, bool value)
		{
			((ZedGraphCursorControl)target).CursorRemoveOnDBClick = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVerticalWheelZoom(object target, bool value)
		{
			((ZedGraphCursorControl)target).IsEnableVWhellZoom = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollMaxX(object target, double value)
		{
			((ZedGraphControl)target).ScrollMaxX = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollMaxY(object target, double value)
		{
			((ZedGraphControl)target).ScrollMaxY = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollMaxY2(object target, double value)
		{
			((ZedGraphControl)target).ScrollMaxY2 = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollMinX(object target, double value)
		{
			((ZedGraphControl)target).ScrollMinX = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollMinY(object target, double value)
		{
			((ZedGraphControl)target).ScrollMinY = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetScrollMinY2(object target, double value)
		{
			((ZedGraphControl)target).ScrollMinY2 = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectionIndex(object target, int value)
		{
			((ZedGraphCursorControl)target).SelectionIndex = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectionsEnabled(object target, bool value)
		{
			((ZedGraphCursorControl)target).SelectionsEnabled = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetChecked(object target, bool value)
		{
			((CheckBox)target).Checked = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGroupTabStop(object target, bool value)
		{
			((GroupBox)target).TabStop = value;
		}

		/// <summary>
		/// CheckState and Checked stay in step: Indeterminate and Checked both make Checked true,
		/// and Unchecked makes it false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCheckState(object target, CheckState value)
		{
			((CheckBox)target).CheckState = value;
		}

		/// <summary>
		/// CheckedChanged also fires on changes made through SetChecked or SetCheckState, so a
		/// handler added before the initial state is set runs during setup too.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddCheckedChanged(object target, object handler)
		{
			((CheckBox)target).CheckedChanged += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChildControls(object target)
		{
			return ((Control)target).Controls;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetChildMargin(object target, Padding value)
		{
			((Control)target).Margin = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetChildName(object target, object value)
		{
			((Control)target).Name = (string)value;
		}

		/// <summary>
		/// ResumeLayout(false) ends the suspension without laying out; a later PerformLayoutOf
		/// applies the pending layout in one pass.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeLayoutOf(object target, bool value)
		{
			((Control)target).ResumeLayout(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndInitOf(object target)
		{
			((ISupportInitialize)target).EndInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PerformLayoutOf(object target)
		{
			((Control)target).PerformLayout();
		}

		/// <summary>
		/// Behaves exactly like ResumeLayoutOf.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeChildLayout(object target, bool value)
		{
			((Control)target).ResumeLayout(value);
		}
	}
}
