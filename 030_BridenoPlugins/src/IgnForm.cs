/*
 * A WinForms window that plots five preset curves on a ZedGraph cursor control, with status,
 * values and radiation labels. It may also host a device control from the connected registrator.
 * DrawData and UpdateCurves pass curve data and refreshes straight to the graph. Closing is
 * refused until RealClose is called.
 */
using System.ComponentModel;
using System.Drawing;
using ZedGraph;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class IgnForm : Form
	{
		public ZedGraphCursorControl Graph
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return zedGraphControl1;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IgnForm(int specSize)
		{
			InitializeComponent();
			Graph.GraphPane.XAxis.Title.Text = "";
			Graph.GraphPane.YAxis.Title.Text = "";
			Graph.GraphPane.Title.IsVisible = false;

			// With font scaling off, text keeps its size when the pane is resized.
			Graph.GraphPane.IsFontsScaled = false; 
			// Zooming needs the Control key held, so plain mouse drags are left to the graph's
			// other actions.
			Graph.ZoomModifierKeys = System.Windows.Forms.Keys.Control;

			// DrawData passes its name straight to the graph, so callers must use these names.
			// Each curve is created with the same specSize.
			Graph.AddCurve("U12", specSize, Color.Red);
			Graph.AddCurve("U13", specSize, Color.Blue);
			Graph.AddCurve("U23", specSize, Color.Red);
			Graph.AddCurve("Curve4", specSize, Color.Blue);
			Graph.AddCurve("Curve5", specSize, Color.Black);

			lblStatus.Text = "";
			
			// The device control is added only when a registrator is connected. If the helper's
			// result is not a Control, the panel stays empty.
			if (Registrator.CurrentConnected)
			{
				var z = Registrator.Current.RegistratorUIHelper.GetDeviceControlControl() as Control;
				if (z != null)
					pInput.Controls.Add(z);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DrawData(string name, float[] z)
		{
			Graph.DrawCurve(name, z);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpdateCurves()
		{
			Graph.UpdateCurves();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetStatus(string txt)
		{
			lblStatus.Text = txt;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RealClose()
		{
			// The flag must be set before Close, or the FormClosing handler cancels this close as
			// well.
			allowClose = true;
			Close();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void IgnForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Any close, such as from the title bar, is cancelled until RealClose has set the
			// flag.
			e.Cancel = !allowClose;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetVals(string str)
		{
			lblVals.Text = str;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetRadiation(bool rad, int count)
		{
			// The rad argument decides whether the label is shown or hidden.
			lbRadiation.Visible = rad;
			// The count is appended to the localized text with no separator. The text is updated
			// even while the label is hidden.
			lbRadiation.Text = Utils.Loc("Radiation", "Dt_IgnFrm", null) + count.ToString();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IgnForm));
			this.lblStatus = new System.Windows.Forms.Label();
			this.lblVals = new System.Windows.Forms.Label();
			this.lbRadiation = new System.Windows.Forms.Label();
			this.pInput = new System.Windows.Forms.Panel();
			this.zedGraphControl1 = new ZedGraph.ZedGraphCursorControl();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			// 
			// lblVals
			// 
			resources.ApplyResources(this.lblVals, "lblVals");
			this.lblVals.Name = "lblVals";
			// 
			// lbRadiation
			// 
			resources.ApplyResources(this.lbRadiation, "lbRadiation");
			this.lbRadiation.ForeColor = System.Drawing.Color.Red;
			this.lbRadiation.Name = "lbRadiation";
			// 
			// pInput
			// 
			resources.ApplyResources(this.pInput, "pInput");
			this.pInput.Name = "pInput";
			// 
			// zedGraphControl1
			// 
			resources.ApplyResources(this.zedGraphControl1, "zedGraphControl1");
			this.zedGraphControl1.CurrentCursor = null;
			this.zedGraphControl1.CursorEnabled = false;
			this.zedGraphControl1.CursorModiferKeys = System.Windows.Forms.Keys.None;
			this.zedGraphControl1.CursorRemoveOnDBClick = true;
			this.zedGraphControl1.EditModifierKeys = System.Windows.Forms.Keys.None;
			this.zedGraphControl1.IsEnableHWhellZoom = false;
			this.zedGraphControl1.IsEnableVWhellZoom = true;
			this.zedGraphControl1.Name = "zedGraphControl1";
			this.zedGraphControl1.NextSelectionEveryTime = false;
			this.zedGraphControl1.ScrollMaxX = 0D;
			this.zedGraphControl1.ScrollMaxY = 0D;
			this.zedGraphControl1.ScrollMaxY2 = 0D;
			this.zedGraphControl1.ScrollMinX = 0D;
			this.zedGraphControl1.ScrollMinY = 0D;
			this.zedGraphControl1.ScrollMinY2 = 0D;
			this.zedGraphControl1.SelectionIndex = -1;
			this.zedGraphControl1.SelectionsEnabled = true;
			// 
			// IgnForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pInput);
			this.Controls.Add(this.lblVals);
			this.Controls.Add(this.lbRadiation);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.zedGraphControl1);
			this.Name = "IgnForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IgnForm_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Starts false and is only ever set to true, by RealClose.
		/// </summary>
		private bool allowClose = false;
		private System.ComponentModel.IContainer components = null;
		private ZedGraph.ZedGraphCursorControl zedGraphControl1;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblVals;
		private System.Windows.Forms.Label lbRadiation;
		private System.Windows.Forms.Panel pInput;
	}
}
