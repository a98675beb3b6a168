/*
 * A plugin window that shows a chart, two error counters and a running total for each channel.
 * SetParamInvoked or SetParams pass the error counts to ErrorCount. Each call to SetSum adds
 * element 3 of each spectrum's Data to that channel's total. Every 1000th call writes the totals
 * to the label and starts them again.
 */
using Brideno.Plugins;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno
{
	public class AinkForm : PluginForm
	{
		/// <summary>
		/// Totals indexed like the spectra list given to SetSum; UpdateLabelsText pairs them with
		/// chanelNames by index.
		/// </summary>
		float[] chanelSum;
		string[] chanelNames;
		/// <summary>
		/// Calls to SetSum since the last reset, shown in the group box caption.
		/// </summary>
		int sumCount;

		private System.ComponentModel.IContainer components = null;
		public ErrorCountControl ErrorCount;
		private ZedGraph.ZedGraphCursorControl graph;
		private GroupBox groupBox1;
		private Label label1;

		public AinkForm()
		{
			InitializeComponent();

			chanelSum = new float[0];
			chanelNames = new string[0];
			Graph.GraphPane.YAxis.Title.Text =
			Graph.GraphPane.XAxis.Title.Text = "";
			label1.Text = "";
			Graph.GraphPane.IsFontsScaled = false;
		}

		public ZedGraph.ZedGraphCursorControl Graph
		{
			get { return graph; }
		}

		public override void SetCaption(string text)
		{
			base.SetCaption(text);
			this.Graph.GraphPane.Title.Text = (Lang.S(5864) + text.Replace('_', ' '));
		}

		/// <summary>
		/// Sets the error counters from an int array of two items
		/// </summary>
		/// <param name="param"></param>
		public override void SetParamInvoked(object param)
		{
			int[] errs = param as int[];

			// A parameter that is not an int[], or has fewer than two items, is ignored; items
			// after the second are unused.
			if (errs == null)
				return;

			if (errs.Length < 2)
				return;

			// параметры, штуки в массиве
			ErrorCount.SetErrCount(errs[0], errs[1]);

		}

		/// <summary>
		/// Sets the error counters
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		public void SetParams(int p1, int p2)
		{
			ErrorCount.SetErrCount(p1, p2);
		}
	

		/// <summary>
		/// Sum of specters
		/// </summary>
		/// <param name="specs"></param>
		public void SetSum(List<AinkSpectr> specs)
		{
			sumCount++;

			groupBox1.Text = Lang.S(5880) + sumCount.ToString() + Lang.S(5932);
			// On the 1000th call the label shows the totals of the previous 999 calls, since this
			// call's spectra are added after the reset; the next caption then reads 1.
			if (sumCount % 1000 == 0)
			{
				UpdateLabelsText();
				chanelSum = new float[specs.Count];
				sumCount = 0;
			}

			// A change in channel count drops the totals collected so far.
			if (chanelSum.Length != specs.Count)
				chanelSum = new float[specs.Count];

			if (chanelNames.Length != specs.Count)
				chanelNames = new string[specs.Count];

			for (int i = 0; i < specs.Count; i++)
			{
				chanelSum[i] += specs[i].Data[3];
				chanelNames[i] = specs[i].Name;
			}
		}

		private void UpdateLabelsText()
		{
			string text = "";
			for (int i = 0; i < chanelSum.Length; i++)
			{
				text += chanelNames[i] + Lang.S(5938) + chanelSum[i].ToString() + Lang.S(1020);
			}
			label1.Text = text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ErrorCount = new ErrorCountControl();
			this.graph = new ZedGraph.ZedGraphCursorControl();
			this.groupBox1 = new GroupBox();
			this.label1 = new Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ErrorCount
			// 
			this.ErrorCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.ErrorCount.Location = new Point(12, 299);
			this.ErrorCount.Name = Lang.S(5946);
			this.ErrorCount.Size = new Size(149, 60);
			this.ErrorCount.TabIndex = 1;
			// 
			// graph
			// 
			this.graph.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.graph.CurrentCursor = null;
			this.graph.CursorEnabled = false;
			this.graph.CursorModiferKeys = Keys.None;
			this.graph.CursorRemoveOnDBClick = true;
			this.graph.EditModifierKeys = Keys.None;
			this.graph.IsEnableHPan = false;
			this.graph.IsEnableHWhellZoom = true;
			this.graph.IsEnableHZoom = false;
			this.graph.IsEnableVWhellZoom = true;
			this.graph.Location = new Point(12, 12);
			this.graph.Name = Lang.S(5970);
			this.graph.NextSelectionEveryTime = false;
			this.graph.ScrollMaxX = 0D;
			this.graph.ScrollMaxY = 0D;
			this.graph.ScrollMaxY2 = 0D;
			this.graph.ScrollMinX = 0D;
			this.graph.ScrollMinY = 0D;
			this.graph.ScrollMinY2 = 0D;
			this.graph.SelectionIndex = -1;
			this.graph.Size = new Size(552, 281);
			this.graph.TabIndex = 2;
			this.graph.ZoomButtons = MouseButtons.None;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new Point(167, 299);
			this.groupBox1.Name = Lang.S(5998);
			this.groupBox1.Size = new Size(209, 60);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = Lang.S(6028);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(6, 16);
			this.label1.Name = Lang.S(6058);
			this.label1.Size = new Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = Lang.S(1418);
			// 
			// AinkForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(576, 368);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.graph);
			this.Controls.Add(this.ErrorCount);
			this.MinimizeBox = true;
			this.Name = Lang.S(6080);
			this.ShowInTaskbar = true;
			this.Text = Lang.S(6080);
			this.TopMost = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
