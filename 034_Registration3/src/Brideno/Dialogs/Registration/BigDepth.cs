/*
 * Shows a small tool window of large readouts for depth, speed, tension, clock time and record
 * interval, plus one readout per line curve flagged ShowInWindow. OnData fills the fixed readouts
 * from raw data events, while CurvesByDepthCalculated updates the shared static Tense and the
 * per-curve readouts. CreateControls applies visibility from Reg3Config's BigDepthSettings and
 * rebuilds the curve readouts; it runs on load, on ShowWindow, on UpDateControls and after each
 * context-menu change. The context menu is rebuilt each time it opens, with one check item per
 * settings property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls.Registration;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
	/// <summary>
	/// Табло глубин в окне реального времени.
	/// </summary>
	public class BigDepth : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private BigValueControl DepthControl;
		private BigValueControl SpeedControl;
		private BigValueControl TenseControl;
		private BigValueControl NabegControl;
		private BigValueControl lastMMControl;
		private ContextMenuStrip contextMenu;
		private BigValueControl LowDepthControl;
		private TableLayoutPanel layoutHost;
		private TableLayoutPanel curvesPanel;
		private BigValueControl TimeControl;
		private BigValueControl RecIntervalControl;

		public BigDepth()
		{
			InitializeComponent();
			// Uses Width set by InitializeComponent, so this must run after it; places the window
			// 3 px from the primary screen's right edge.
			Left = Screen.PrimaryScreen.Bounds.Width - Width - 3;
			Top = 25;

			string unit = Reg3Config.Instance.DepthUnits.ToString().ToLower();

			DepthControl.ValueName = Utils.Loc("Глубина, ", "Depth, ", "Tiefe, ") + unit;
			SpeedControl.ValueName = Utils.Loc("Скорость (" + unit + "/м)", "Speed (" + unit + "/m)",
			                                   "Geschwindigkeit (" + unit + "/m)");
			lastMMControl.ValueName = Utils.Loc("Набег, ", "Run-in, ", "Vorlauf, ") + unit;
			NabegControl.ValueName = Utils.Loc("Наборы", "Sets", "Sätze");
			TenseControl.ValueName = Utils.Loc("Натяж (кг)", "Tense (kg)", "Spannung (kg)");
			LowDepthControl.ValueName = Utils.Loc("Низ прибора", "Low depth", "Untere Tiefe");
			TimeControl.ValueName = Utils.Loc("Время", "Time", "Zeit");
			RecIntervalControl.ValueName = Utils.Loc("инт", "int", "int");
		}

		private Planshet Planshet
		{
			get { return Registration3.Registration.Planshet; }
		}

		private void CreateControls()
		{
			BigDepthSettings bdset = Reg3Config.Instance.BigDepthSettings;
			DepthControl.Visible = bdset.ShowDepth;
			SpeedControl.Visible = bdset.ShowSpeed;
			lastMMControl.Visible = bdset.ShowLastMM;
			NabegControl.Visible = bdset.ShowNabeg;
			TenseControl.Visible = bdset.ShowTense;
			LowDepthControl.Visible = bdset.LowDepth;
			TimeControl.Visible = bdset.Time;
			RecIntervalControl.Visible = bdset.RecInterval;

			// Each rebuild starts from an empty panel, so toggling curves never duplicates
			// readouts.
			curvesPanel.Controls.Clear();

			curvesPanel.RowStyles.Clear();

			int j = 0;
			// j is the row index, so curve readouts stack in LineCurves order; Tag keeps the
			// LineCurve so CurvesByDepthCalculated can map readouts back to curves.
			foreach (LineCurve c in Planshet.LineCurves.Where(x => x.ShowInWindow))
			{
				string name = c.Name;
				// A blank or whitespace unit leaves the bare name; unit "API" on curve "GR" gives
				// "GR, API".
				if (c.Unit.Trim().Length > 0)
					name = name + ", " + c.Unit;

				BigValueControl ctrl = new BigValueControl()
				                       {
					                       ValueName = name,
					                       Color = c.LineColor,
					                       Tag = c
				                       };
				curvesPanel.Controls.Add(ctrl, 0, j);
				j++;
			}
		}

		/// <summary>
		/// Shared across instances: written by CurvesByDepthCalculated and read by OnData; it keeps
		/// its last value when a record matches no tension source.
		/// </summary>
		public static double Tense { get; set; }

		/// <summary>
		/// Расчитанные глубины.
		/// </summary>
		public void CurvesByDepthCalculated(object sender, NewDataAtDepthEventArgs e)
		{
			double value;
			string tenseChannel = "tense";

			// The channel name is trimmed and lower-cased; a blank setting keeps the default
			// "tense".
			if (Reg3Config.Instance.TenseResultChannel.Trim().Length > 0)
				tenseChannel = Reg3Config.Instance.TenseResultChannel.Trim().ToLower();

			// Lookup order: the two CurvesData keys first, then the raw Chanels entry, with the
			// first match winning.
			if (e.Record.CurvesData.TryGetValue("Натяж (кг)", out value))
				Tense = value;
			else if (e.Record.CurvesData.TryGetValue("натяжение", out value))
				Tense = value;
			else if (e.Record.Chanels.TryGetValue(tenseChannel, out value))
				Tense = value;

			foreach (var obj in curvesPanel.Controls)
			{
				BigValueControl ctrl = obj as BigValueControl;
				if (ctrl != null)
				{
					LineCurve c = ctrl.Tag as LineCurve;
					// Curves missing from this record keep their previous readout text.
					if (c != null && e.Record.CurvesData.ContainsKey(c.Name))
					{
						string text = c.GetTableValueText(e.Record);
						string lower = text.ToLower();
						// The two marker texts are compared case-insensitively and skipped, so the
						// last real value stays on screen.
						if (lower != "н/д" && lower != "nan")
							ctrl.Value = text;
					}
				}
			}
		}

		public void UpDateControls()
		{
			CreateControls();
		}

		/// <summary>
		/// Интервал записи.
		/// </summary>
		public static decimal RecInterval { get; set; }

		public void OnData(object sender, RawDataReceivedEventArgs e)
		{
			// Returns before touching controls once the form has been disposed.
			if (IsDisposed)
				return;

			// The "+" marker appears only for positive Speed and is cleared when RoundedSpeed is
			// 0, so a Speed of 0.3 that rounds to 0 shows no sign.
			string speed = e.RegData.Speed > 0 ? "+" : "";

			if (e.RegData.RoundedSpeed == 0)
				speed = "";

			DepthControl.Value = e.RegData.Depth_M.ToString("0.00");

			// Zero or positive speed shows dark slate gray; negative speed shows green.
			if (e.RegData.Speed >= 0)
				DepthControl.Color = Color.DarkSlateGray;
			else
				DepthControl.Color = Color.Green;

			// Depth plus device length, e.g. 1200.50 + 12.3 gives "1212.80".
			LowDepthControl.Value = ((decimal) e.RegData.Depth_M + Planshet.CurrentDeviceLength).ToString("0.00");

			DepthControl.WingValue = speed;

			// Absolute value, so the direction shows only through the marker and the depth colour.
			SpeedControl.Value = Math.Abs(e.RegData.RoundedSpeed).ToString();

			// Cast to decimal before dividing so the fraction survives: 1234 gives "12.34".
			lastMMControl.Value = ((decimal) e.RegData.LastMMDepth/100).ToString();

			NabegControl.Value = e.RegData.Nabeg.ToString();

			TenseControl.Value = Tense.ToString("0.0");

			// Local clock time at the moment of display, not a time carried by the data.
			TimeControl.Value = DateTime.Now.ToLongTimeString();

			RecIntervalControl.Value = RecInterval.ToString("0.00");
		}

		/// <summary>
		/// With CheckOnClick, Checked is already toggled when Click fires, so the new state is
		/// written, saved and applied.
		/// </summary>
		private void MenuItemClick(object a, EventArgs b)
		{
			if (a is ToolStripMenuItem)
			{
				ToolStripMenuItem tag = (ToolStripMenuItem) a;
				if (tag.Tag is PropertyDescriptor)
				{
					(tag.Tag as PropertyDescriptor).SetValue(Reg3Config.Instance.BigDepthSettings, tag.Checked);
					Reg3Config.Save();
					CreateControls();
				}
			}
		}

		private void ContextMenuOpening(object a, CancelEventArgs b)
		{
			BigDepthSettings bdset = Reg3Config.Instance.BigDepthSettings;
			contextMenu.Items.Clear();
			// Only bool property values set the initial check state.
			foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(bdset))
			{
				ToolStripMenuItem i;
				i = new ToolStripMenuItem(p.DisplayName);
				i.CheckOnClick = true;
				i.Tag = p;
				i.Click += MenuItemClick;
				object val = p.GetValue(bdset);
				if (val is bool)
				{
					i.Checked = (bool) val;
				}

				contextMenu.Items.Add(i);
			}
			// The Lines submenu is filled on each opening so it lists the current LineCurves.
			ToolStripMenuItem miLlw = new ToolStripMenuItem(Utils.Loc("Линии  >>", "Lines  >>",
			                                                          "Zeilen  >>"));
			miLlw.DropDownOpening += LinesDropDownOpening;
			contextMenu.Items.Add(miLlw);
		}

		private void LinesDropDownOpening(object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem miLlw = (ToolStripMenuItem) sender;
				miLlw.DropDownItems.Clear();
				foreach (var c in Planshet.LineCurves)
				{
					var mi = new ToolStripMenuItem(c.Name) {CheckOnClick = true};
					mi.Checked = c.ShowInWindow;
					mi.Tag = c;
					mi.CheckedChanged += mi_CheckedChanged;
					miLlw.DropDownItems.Add(mi);
				}
			}
		}

		/// <summary>
		/// Changing the check state sets the curve's ShowInWindow and rebuilds the readouts at
		/// once.
		/// </summary>
		void mi_CheckedChanged(object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem mi = (ToolStripMenuItem)sender;
				if (mi.Tag is LineCurve)
				{
					(mi.Tag as LineCurve).ShowInWindow = mi.Checked;
					CreateControls();
				}
			}
		}

		public void ShowWindow()
		{
			CreateControls();
			// Rebuilds first so the readouts match current settings when the window appears.
			Utils.ShowNotFocused(this);
		}


		private void OnLoad(object a, EventArgs b)
		{
			CreateControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (disposing)
            {
                // components owns the context menu, so disposing it releases the menu too.
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof (BigDepth));
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.layoutHost = new System.Windows.Forms.TableLayoutPanel();
			this.RecIntervalControl = new Brideno.Controls.Registration.BigValueControl();
			this.LowDepthControl = new Brideno.Controls.Registration.BigValueControl();
			this.SpeedControl = new Brideno.Controls.Registration.BigValueControl();
			this.TimeControl = new Brideno.Controls.Registration.BigValueControl();
			this.TenseControl = new Brideno.Controls.Registration.BigValueControl();
			this.NabegControl = new Brideno.Controls.Registration.BigValueControl();
			this.lastMMControl = new Brideno.Controls.Registration.BigValueControl();
			this.DepthControl = new Brideno.Controls.Registration.BigValueControl();
			this.curvesPanel = new System.Windows.Forms.TableLayoutPanel();
			this.layoutHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.Name = "contextMenu";
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuOpening);
			// 
			// layoutHost
			// 
			resources.ApplyResources(this.layoutHost, "layoutHost");
			this.layoutHost.Controls.Add(this.RecIntervalControl, 0, 8);
			this.layoutHost.Controls.Add(this.LowDepthControl, 0, 5);
			this.layoutHost.Controls.Add(this.SpeedControl, 0, 1);
			this.layoutHost.Controls.Add(this.TimeControl, 0, 6);
			this.layoutHost.Controls.Add(this.TenseControl, 0, 4);
			this.layoutHost.Controls.Add(this.NabegControl, 0, 3);
			this.layoutHost.Controls.Add(this.lastMMControl, 0, 2);
			this.layoutHost.Controls.Add(this.DepthControl, 0, 0);
			this.layoutHost.Controls.Add(this.curvesPanel, 0, 7);
			this.layoutHost.Name = "layoutHost";
			// 
			// RecIntervalControl
			// 
			this.RecIntervalControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.RecIntervalControl.Color = System.Drawing.Color.Purple;
			resources.ApplyResources(this.RecIntervalControl, "RecIntervalControl");
			this.RecIntervalControl.Name = "RecIntervalControl";
			this.RecIntervalControl.Value = "ChartBBMM";
			this.RecIntervalControl.ValueName = "int";
			this.RecIntervalControl.WingValue = "";
			// 
			// LowDepthControl
			// 
			this.LowDepthControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.LowDepthControl.Color = System.Drawing.Color.FromArgb(((int) (((byte) (192)))), ((int) (((byte) (0)))),
			                                                           ((int) (((byte) (0)))));
			resources.ApplyResources(this.LowDepthControl, "LowDepthControl");
			this.LowDepthControl.Name = "LowDepthControl";
			this.LowDepthControl.Value = "ChartBBMM";
			this.LowDepthControl.ValueName = "Low depth";
			this.LowDepthControl.WingValue = "";
			// 
			// SpeedControl
			// 
			this.SpeedControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.SpeedControl.Color = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.SpeedControl, "SpeedControl");
			this.SpeedControl.Name = "SpeedControl";
			this.SpeedControl.Value = "ChartBBMM";
			this.SpeedControl.ValueName = "Скорость";
			this.SpeedControl.WingValue = "";
			// 
			// TimeControl
			// 
			this.TimeControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.TimeControl.Color = System.Drawing.Color.DarkGreen;
			resources.ApplyResources(this.TimeControl, "TimeControl");
			this.TimeControl.Name = "TimeControl";
			this.TimeControl.Value = "ChartBBMM";
			this.TimeControl.ValueName = "Время";
			this.TimeControl.WingValue = "";
			// 
			// TenseControl
			// 
			this.TenseControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.TenseControl.Color = System.Drawing.Color.SaddleBrown;
			resources.ApplyResources(this.TenseControl, "TenseControl");
			this.TenseControl.Name = "TenseControl";
			this.TenseControl.Value = "ChartBBMM";
			this.TenseControl.ValueName = "Tense (kg)";
			this.TenseControl.WingValue = "";
			// 
			// NabegControl
			// 
			this.NabegControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.NabegControl.Color = System.Drawing.Color.ForestGreen;
			resources.ApplyResources(this.NabegControl, "NabegControl");
			this.NabegControl.Name = "NabegControl";
			this.NabegControl.Value = "ChartBBMM";
			this.NabegControl.ValueName = "Sets";
			this.NabegControl.WingValue = "";
			// 
			// lastMMControl
			// 
			this.lastMMControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lastMMControl.Color = System.Drawing.Color.Black;
			resources.ApplyResources(this.lastMMControl, "lastMMControl");
			this.lastMMControl.Name = "lastMMControl";
			this.lastMMControl.Value = "ChartBBMM";
			this.lastMMControl.ValueName = "Нaбег (м/м)";
			this.lastMMControl.WingValue = "";
			// 
			// DepthControl
			// 
			this.DepthControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DepthControl.Color = System.Drawing.Color.DarkGreen;
			resources.ApplyResources(this.DepthControl, "DepthControl");
			this.DepthControl.Name = "DepthControl";
			this.DepthControl.Value = "ChartBBMM";
			this.DepthControl.ValueName = "Глубина (м/м)";
			this.DepthControl.WingValue = "";
			// 
			// curvesPanel
			// 
			resources.ApplyResources(this.curvesPanel, "curvesPanel");
			this.curvesPanel.Name = "curvesPanel";
			// 
			// BigDepth
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ContextMenuStrip = this.contextMenu;
			this.Controls.Add(this.layoutHost);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "BigDepth";
			this.Opacity = 0.8;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoad);
			this.layoutHost.ResumeLayout(false);
			this.layoutHost.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
