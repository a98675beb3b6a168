/*
 * Draws one acoustic waveform as a small bare chart in a curve table header cell, with the curve
 * name above it and two ruler labels below it. Render rebuilds the chart for the current Curve: it
 * adds a wave curve sized to the view window and a gray zero line, and redraws the last wave if
 * that wave still fits. SetData and SetAcData cut the view window out of incoming samples with
 * GetVisibleWave, keep the result in LastVisibleWave, rescale through CaclcScale and draw it.
 * Hovering shows a tooltip with the curve's description, and leaving removes it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls;
using Brideno.Registration;
using ZedGraph;

namespace Brideno.Controls.Registration
{
	public partial class AcousticHeaderCellControl : CurveTableCellBase
    {
        /// <summary>
        /// Strips the chart down to a plain trace by hiding the legend, titles, axes, borders and
        /// margins. Horizontal and vertical zoom, pan and horizontal wheel zoom are switched off.
        /// Auto scaling is off on both axes, so the fixed ±5000 Y range stays until CaclcScale
        /// replaces it.
        /// </summary>
        public AcousticHeaderCellControl()
        {
            InitializeComponent();
            var Pane = GraphControl;
            Pane.GraphPane.Legend.IsVisible = false;
            Pane.GraphPane.XAxis.Title.Text = "";
            Pane.GraphPane.YAxis.Title.IsVisible = false;
            Pane.GraphPane.YAxis.IsAxisSegmentVisible = false;
            Pane.GraphPane.XAxis.IsVisible = false;
            Pane.GraphPane.YAxis.IsVisible = false;
            Pane.GraphPane.Title.IsVisible = false;
            Pane.GraphPane.Margin.All = 0f;
            Pane.ContextMenuStrip = null;
            Pane.GraphPane.Border.IsVisible = false;
            GraphControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            Pane.GraphPane.Chart.Border.IsVisible = false;
            Pane.GraphPane.YAxis.Scale.Max = 5000;
            Pane.GraphPane.YAxis.Scale.Min = -5000;
            Pane.CursorModiferKeys = Keys.Control;
            Pane.CursorEnabled = false;
            Pane.IsEnableHZoom = false;
            Pane.IsEnableHPan = false;
            Pane.IsEnableVZoom = false;
            Pane.IsEnableVPan = false;
            Pane.IsEnableHWhellZoom = false;
            Pane.ZoomModifierKeys = Keys.None;
            Pane.PanModifierKeys = Keys.Control;
            Pane.PanButtons2 = MouseButtons.Middle;
            Pane.GraphPane.XAxis.Scale.MaxAuto = false;
            Pane.GraphPane.XAxis.Scale.MinAuto = false;
            Pane.GraphPane.YAxis.Scale.MaxAuto = false;
            Pane.GraphPane.YAxis.Scale.MinAuto = false;
        }

        #region Small mode
        bool _SmallMode = false;
        /// <summary>
        /// Setting this resizes the cell to 32 pixels high in small mode and 128 otherwise.
        /// </summary>
        public override bool SmallMode
        {
            get { return _SmallMode; }
            set
            {
                _SmallMode = value;
                Height = value ? 32 : 128; //30+2;
            }
        }
        #endregion

        int ScaleCounter = 0;
        /// <summary>
        /// Rescales on every other call only. The Y range is symmetric, at 1.2 times the largest
        /// absolute sample but never below MinScaleOnTable, which falls back to 100 when it is zero
        /// or negative. Example: a peak of 250 gives ±300, and a peak of 50 gives ±100. X runs from
        /// 0 to the sample count.
        /// </summary>
        void CaclcScale(float[] data)
        {
            if (!(Curve is Acoustic)) return;
            // The counter is read before it is incremented, so calls with counts 0, 2, 4 rescale
            // and calls with counts 1, 3 return here.
            if ((ScaleCounter++ % 2) == 1) return;
            int fixedmin = (Curve as Acoustic).MinScaleOnTable;
            if (fixedmin <= 0) fixedmin = 100; // стандартное значение
            double max = data.Select(v => Math.Abs(v)).Max() * 1.2;
            max = Math.Max(max, fixedmin);

            var Pane = GraphControl;
            Pane.GraphPane.YAxis.Scale.Max = max;
            Pane.GraphPane.YAxis.Scale.Min = -max;
            double zeroX = 0;
            Pane.GraphPane.XAxis.Scale.Min = zeroX;
            Pane.GraphPane.XAxis.Scale.Max = data.Length;
        }


        /// <summary>
        /// Draws only when the curve is Acoustic, the record has samples under its name, and Render
        /// has already added a chart curve of that name. A wave whose length is not WaveSize is not
        /// drawn, but UpdateCurves still runs.
        /// </summary>
        public override void SetData(OneStepRecord data)
        {
            var curve = Curve as Acoustic;
            if (curve == null) return;
            if (!data.AcData.ContainsKey(curve.Name)) return;
            if (!GraphControl.Curves.ContainsKey(curve.Name)) return;

            if (data.AcData[curve.Name].Length == curve.WaveSize)
            {
                var vis = GetVisibleWave(data.AcData[curve.Name]);
                // When the record also carries a float array under the name plus "@F", that array
                // is shown instead of the raw samples.
                if (data.FloatArray.ContainsKey(curve.Name + "@F"))
                    vis = GetVisibleWave(data.FloatArray[curve.Name + "@F"]);
                LastVisibleWave = vis;
                CaclcScale(vis);
                GraphControl.DrawCurve(curve.Name, vis);
            }
            GraphControl.UpdateCurves();
        }
        /// <summary>
        /// Sample index = (time − WaveStartMks) / Delta. Example: WaveStartMks 0, StartViewMks 100,
        /// EndViewMks 600 and Delta 2 copy 250 samples from index 50. Positions before or past the
        /// data stay 0, so the result always has len entries.
        /// </summary>
        float[] GetVisibleWave(float[] data)
        {
            var curve = Curve as Acoustic;
            int len = (int)((curve.EndViewMks - curve.StartViewMks) / curve.Delta);
            int start = (int)((curve.StartViewMks - curve.WaveStartMks) / curve.Delta);

            var res = new float[len];
            for (int i = 0; i < len; i++)
            {
                int ix = start + i;
                if (ix < 0)     continue;
                if (ix >= data.Length)     continue;
                res[i] = data[ix];
            }
            return res;
        }
        float[] GetVisibleWave(ushort[] data)
        {
            var curve = Curve as Acoustic;
            int len = (int)((curve.EndViewMks - curve.StartViewMks) / curve.Delta);
            int start = (int)((curve.StartViewMks - curve.WaveStartMks) / curve.Delta);

            var res = new float[len];
            for (int i = 0; i < len; i++)
            {
                int ix = start + i;
                if (ix < 0)     continue;
                if (ix >= data.Length)     continue;
                // The cast to short reads each word as signed 16-bit, so 65535 becomes -1.
                res[i] = (short)data[ix];
            }
            return res;
        }

        /// <summary>
        /// Kept so that Render can redraw the wave after it clears the chart.
        /// </summary>
        float[] LastVisibleWave;
        /// <summary>
        /// Data whose length is not WaveLengthChannel times ValuesPerPoint is ignored entirely, and
        /// no chart update is made.
        /// </summary>
        public void SetAcData(ushort[] data)
        {
            var curve = Curve as Acoustic;
            if (curve == null) return;

            if (data.Length == curve.WaveLengthChannel * curve.ValuesPerPoint)
            {
                var vis = GetVisibleWave(data);
                LastVisibleWave = vis;
                CaclcScale(vis);
                GraphControl.DrawCurve(curve.Name, vis);
                GraphControl.UpdateCurves();
            }
        }

        public override void Render()
        {
            var acoustic = Curve as Acoustic;
            if (acoustic == null) return;

            // The name is bold unless the light header style is configured.
            Name_label1.Font = new Font(Name_label1.Font, Reg3Config.Instance.HeaderLightStyle ? FontStyle.Regular : FontStyle.Bold);
            Name_label1.Text = Curve.Name;
            if(Curve.Unit.Trim().Length > 0)
                Name_label1.Text += ", " + Curve.Unit;
            Name_label1.ForeColor = acoustic.WaveLineColor;
            GraphControl.GraphPane.XAxis.Scale.Max = acoustic.WaveLengthChannel;

            // Both the control's curve map and the pane's curve list are emptied, so the AddCurve
            // calls below start from nothing.
            GraphControl.Curves.Clear();
            if (GraphControl.GraphPane.CurveList != null)
                GraphControl.GraphPane.CurveList.Clear();
            
            int vslen = (int) ((acoustic.EndViewMks - acoustic.StartViewMks) / acoustic.Delta);

            GraphControl.AddCurve(acoustic.Name, vslen, acoustic.WaveLineColor);
            GraphControl.GraphPane.XAxis.Scale.Max = vslen;

            // A gray all-zero line of WaveLengthChannel points marks the baseline.
            GraphControl.AddCurve("zero", acoustic.WaveLengthChannel, Color.Gray);
            GraphControl.DrawCurve("zero", new float[acoustic.WaveLengthChannel]);

            LeftMark_label.Text = Curve.GetRulerLabelText(0, 2);
            RightMark_label.Text = Curve.GetRulerLabelText(1, 2);

            // A changed view window changes vslen, and then the stored wave no longer fits and is
            // not redrawn.
            if(LastVisibleWave != null && LastVisibleWave.Length == vslen)
                GraphControl.DrawCurve(acoustic.Name, LastVisibleWave);
            GraphControl.UpdateCurves();
        }

        /// <summary>
        /// Forwards double-clicks from the child controls, so the cell raises its own DoubleClick.
        /// </summary>
        void DoDOubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        ToolTip CurveTip = null;
        /// <summary>
        /// Does nothing when no tooltip exists.
        /// </summary>
        protected void RemoveToolTIp()
        {
            if (CurveTip != null)
            {
                CurveTip.RemoveAll();
                CurveTip.Dispose();
                CurveTip = null;
            }
        }

        /// <summary>
        /// Wired to hovering over the chart, the layout panel and the name label. Each hover
        /// replaces the old tooltip. It is shown just above the bottom edge for 10000 ms, and only
        /// when the description is not empty.
        /// </summary>
        protected void OnHover(object sender, EventArgs e)
        {
            RemoveToolTIp();
            CurveTip = new ToolTip();
            CurveTip.ToolTipTitle = Curve.GetMethodName() + " '" + Curve.Name + "'";
            string ZoomText = Curve.GetDescription();
            CurveTip.UseFading = false;
            CurveTip.UseAnimation = false;
            if (ZoomText.Length > 0)
                CurveTip.Show(ZoomText, this, 0, Height - 5, 10000);
        }

        protected void OnLeave(object sender, EventArgs e)
        {
            RemoveToolTIp();
        }

    }
}
