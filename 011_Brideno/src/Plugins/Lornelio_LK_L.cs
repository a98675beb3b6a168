/*
 * Declares a Windows Forms user control holding a checkbox, a status label, two group boxes, five
 * buttons and two numeric inputs, plus a plugin class derived from BasePlugin. The plugin
 * overrides the base hooks for activation, registrator connection, start of registration, received
 * data, calculated channels and control lookup. It keeps a public static Current reference, a
 * static control field shared by every instance, and a private integer state. Every method apart
 * from the control's constructor is marked NoInlining, so the JIT keeps each one as a separate
 * call.
 */
using CURL;
using Brideno;
using Brideno.Registration;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class LornelioLKLControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Public, unlike the other child controls, so code outside the control can reach this
		/// checkbox and the label below directly.
		/// </summary>
		public CheckBox Auto_checkBox;
		public Label AutoStabStatus_label;
		private GroupBox feuGroupBox;
		private Button saveRomButton;
		private Button openZButton;
		private Button closeZButton;
		private Button stopZButton;
		private GroupBox positionGroupBox;
		private Button setFeuButton;
		private NumericUpDown feu2NumericUpDown;
		private Label feu2Label;
		private NumericUpDown feu1NumericUpDown;
		private Label feu1Label;

		/// <summary>
		/// The constructor's only step is the call to InitializeComponent.
		/// </summary>
		public LornelioLKLControl()
		{
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void saveRomButton_Click(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void openZButton_Click(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void closeZButton_Click(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void stopZButton_Click(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void setFeuButton_Click(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Auto_checkBox_CheckedChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Part of the standard dispose pattern: the framework calls it with true from Dispose and
		/// with false from the finalizer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
		}
	}

	public class Lornelio_LK_L : BasePlugin
	{
		/// <summary>
		/// Public and static, so any code can reach one instance through the type itself.
		/// </summary>
		public static Lornelio_LK_L Current;
		private int state;
		/// <summary>
		/// Static, so all plugin instances share one control rather than each holding its own.
		/// </summary>
		private static LornelioLKLControl control;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SaveROM()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OpenZ()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseZ()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StopZ()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessAnswer(string text)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegistratorConnected()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRegistring()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{
		}

		/// <summary>
		/// The params array lets callers pass command strings one by one or as an array; a call
		/// with no arguments gives an empty array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string BuildCommand(params string[] cmds)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string FormatPair(int first, int second)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetFEU(double feu1, double feu2)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetControl(object param)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int ToCode(double value)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double ConvertValue(double value)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double Evaluate(float[] values, double x)
		{
			return 0;
		}

		/// <summary>
		/// Overload of the method above that adds a second coordinate, y.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double Evaluate(float[] values, double x, double y)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Lornelio_LK_L()
		{
		}
	}
}
