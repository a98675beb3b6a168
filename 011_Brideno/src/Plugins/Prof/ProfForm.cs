/*
 * Shows a live trend chart in a fixed-size window using ZedGraph. The constructor builds one pane
 * with a solid curve and a dashed curve on a fixed Y range. Each SetData call advances a shared
 * tick counter and adds one point per series, keeping at most 300 points in each. It then slides
 * the X window to the last 100 ticks and writes selected array entries into the window title.
 * Closing is cancelled until DoRealClose sets RealClose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace Brideno.Plugins.Prof
{
    public class ProfForm : Form
    {
        public ZedGraphControl GraphControl;

        bool wasMinimize = false;
        /// <summary>
        /// Tick counter used as the X value by every series; SetData increments it before adding
        /// points, so the first point sits at X = 1.
        /// </summary>
        int curTimerCnt = 0;

        LineItem heatCurve;
        PointPairList curve1;

        LineItem currentCurve;
        PointPairList currentCurve1;
        PointPairList currentCurve2;
        PointPairList curve2;
        PointPairList curve3;

        /// <summary>
        /// Set only when the constructor finished without throwing; while false, SetData returns at
        /// once because its curves may not exist.
        /// </summary>
        bool inited = false;

        public ProfForm()
        {
            try
            {
                InitializeComponent();

                MasterPane masterPane = GraphControl.MasterPane;

                masterPane.Title.IsVisible = false;
                masterPane.Margin.All = 10; // в пикселах

                // Clearing the default pane makes the pane added below the first one, which is the
                // pane that GraphControl.GraphPane returns in SetData.
                masterPane.PaneList.Clear();

                GraphControl.Refresh();



                GraphPane pane = new GraphPane();
                pane.Title.IsVisible = false;

                curve1 = new PointPairList();
                curve2 = new PointPairList();
                curve3 = new PointPairList();

                heatCurve = pane.AddCurve("",
                    curve1, Color.Black, SymbolType.None);
                heatCurve.Line.Width = 1.5f;
                heatCurve.Line.IsAntiAlias = true;

                currentCurve = pane.AddCurve("",
                    new PointPairList(), Color.Black, SymbolType.None);
                currentCurve.Line.Width = 1.5f;
                currentCurve.Line.IsAntiAlias = true;
                currentCurve.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;

                currentCurve1 = new PointPairList();
                currentCurve2 = new PointPairList();


                pane.XAxis.Title.IsVisible = false;
                pane.XAxis.Color = Color.Black;


                pane.YAxis.Title.IsVisible = false;
                // The defaults of 14 and 10 used in SetData fall inside this 10–25 range.
                pane.YAxis.Scale.Min = 10;
                pane.YAxis.Scale.Max = 25;
                pane.YAxis.Scale.BaseTic = 0;
                pane.YAxis.Scale.MajorStep = 5;
                pane.YAxis.Scale.MinorStep = 1;
                pane.YAxis.Color = Color.Black;


                // Calculate the Axis Scale Ranges
                GraphControl.AxisChange();


                masterPane.Add(pane);

                // Force a redraw
                GraphControl.Invalidate();



                inited = true;
            }
            catch (Exception) { }
        }


        void AddPpl(PointPairList list, double value)
        {
            list.Add(curTimerCnt, (double)Convert.ToDouble(value));

            // Drops the oldest points so a list never holds more than 300.
            while (list.Count > 300)
            {
                list.RemoveAt(0);
            }
        }

        public void SetData(double[] data)
        {
            if (!inited)
                return;

            try
            {
                double presetTemp = 14;
                double curentTemp = 10;

                // Both defaults apply while data[50] is 0; a nonzero data[50] supplies the preset
                // and data[36] the current value. A data[36] of 70 or more then switches the
                // current value to data[79]. For example, data[50]=0 and data[36]=75 give preset
                // 14 and current data[79].
                if (data[50] != 0)
                {
                    presetTemp = data[50];
                    curentTemp = data[36];
                }
                if (data[36] >= 70)
                {
                    curentTemp = data[79];
                }

                // int.Parse of the formatted double throws on a fractional value such as 21.5, and
                // the outer catch then abandons the rest of this update. The result is capped at
                // 99: data[53]=75 gives 105, which is shown as 99.
                int insideT = int.Parse((data[53] + 30).ToString());
                insideT = (insideT > 99 ? 99 : insideT);

                this.Text = "p" + data[33] + " e" + data[34] + " c" + data[35] + " i" + insideT + " t" + data[36];

                int minT = int.Parse(numericTUp.Value.ToString());
                int maxT = int.Parse(numericTDown.Value.ToString());

                int minPulseL = minT - 10;
                int maxPulseL = maxT + 10;
                curTimerCnt++;
                heatCurve.AddPoint(curTimerCnt, presetTemp);

                var percent = int.Parse(data[68].ToString());
                currentCurve.Label.Text = percent + "%";

                AddPpl(curve1, presetTemp);
                AddPpl(curve2, minT);
                AddPpl(curve3, maxT);
                AddPpl((PointPairList)currentCurve.Points, curentTemp);

                // The window shows the last 100 ticks; at tick 250 it spans 150–250, while the
                // lists keep up to 300 points.
                GraphControl.GraphPane.XAxis.Scale.Max = curTimerCnt;
                GraphControl.GraphPane.XAxis.Scale.Min = curTimerCnt - 100;


                double minPulseCur = -100, maxPulseCur = -100;

                minPulseCur = int.Parse(data[40].ToString());
                maxPulseCur = int.Parse(data[39].ToString());
                

                // Raw readings are divided by 100, so 2500 becomes 25.
                AddPpl(currentCurve1, minPulseCur / 100);
                AddPpl(currentCurve2, maxPulseCur / 100);


                GraphControl.GraphPane.AxisChange();

                GraphControl.Refresh();

            } catch(Exception) { }
        }

        public void DoRealClose()
        {
            // RealClose must be set before Close, or ProfForm_FormClosing cancels the close.
            this.RealClose = true;
            this.wasMinimize = false;
            this.Close();
            this.wasMinimize = false;
        }

        public void SetStatus(string status)
        {
        }

        public bool RealClose { get; set; }


        private void ProfForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A close that was not started through DoRealClose is cancelled, and the form
                // stays open.
                if (!RealClose)
                {
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception) { }
        }

        private void numericTUp_ValueChanged(object sender, EventArgs e)
        {
            // A value of 16, 18, 20 or 22 raises numericTDown's minimum to four above it, and any
            // other value leaves that minimum unchanged. A NumericUpDown whose value is below a
            // new minimum is moved up to that minimum.
            if (numericTUp.Value == 16)
            {
                numericTDown.Minimum = 20;
            }
            else
            {
                if (numericTUp.Value == 18)
                {
                    numericTDown.Minimum = 22;
                }
                else
                {
                    if (numericTUp.Value == 20)
                    {
                        numericTDown.Minimum = 24;
                    }
                    else
                    {
                        if (numericTUp.Value == 22)
                        {
                            numericTDown.Minimum = 26;
                        }
                    }
                }
            }
        }

        private void ProfForm_Resize(object sender, EventArgs e)
        {
            // Runs on ResizeEnd. It narrows the form by one pixel on the first minimize only, and
            // stays off until DoRealClose clears wasMinimize.
            if ((this.WindowState == FormWindowState.Minimized) && !wasMinimize)
            {
                this.Width -= 1;
                wasMinimize = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxProcedure;
        private System.Windows.Forms.Label labelLowTemp;
        private System.Windows.Forms.NumericUpDown numericVoltage;
        private System.Windows.Forms.Label labelVoltage;
        private System.Windows.Forms.GroupBox groupBoxModem;
        private System.Windows.Forms.NumericUpDown numericTDown;
        private System.Windows.Forms.NumericUpDown numericTUp;
        private System.Windows.Forms.NumericUpDown numericPulse;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.GraphControl = new ZedGraph.ZedGraphControl();
            this.groupBoxProcedure = new System.Windows.Forms.GroupBox();
            this.numericVoltage = new System.Windows.Forms.NumericUpDown();
            this.labelLowTemp = new System.Windows.Forms.Label();
            this.labelVoltage = new System.Windows.Forms.Label();
            this.groupBoxModem = new System.Windows.Forms.GroupBox();
            this.numericTDown = new System.Windows.Forms.NumericUpDown();
            this.numericTUp = new System.Windows.Forms.NumericUpDown();
            this.numericPulse = new System.Windows.Forms.NumericUpDown();
            this.groupBoxProcedure.SuspendLayout();
            this.groupBoxModem.SuspendLayout();
            this.SuspendLayout();
            // 
            // GraphControl
            // 
            this.GraphControl.Location = new System.Drawing.Point(470, 12);
            this.GraphControl.Name = "GraphControl";
            this.GraphControl.Size = new System.Drawing.Size(645, 631);
            this.GraphControl.TabIndex = 0;
            // 
            // groupBoxProcedure
            // 
            this.groupBoxProcedure.Controls.Add(this.groupBoxModem);
            this.groupBoxProcedure.Controls.Add(this.labelVoltage);
            this.groupBoxProcedure.Controls.Add(this.labelLowTemp);
            this.groupBoxProcedure.Controls.Add(this.numericVoltage);
            this.groupBoxProcedure.Location = new System.Drawing.Point(13, 12);
            this.groupBoxProcedure.Name = "groupBoxProcedure";
            this.groupBoxProcedure.Size = new System.Drawing.Size(445, 285);
            this.groupBoxProcedure.TabIndex = 68;
            this.groupBoxProcedure.Text = "Параметры процедуры";
            // 
            // numericVoltage
            // 
            this.numericVoltage.Location = new System.Drawing.Point(-231, -85);
            this.numericVoltage.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericVoltage.Name = "numericVoltage";
            this.numericVoltage.Size = new System.Drawing.Size(51, 20);
            this.numericVoltage.TabIndex = 60;
            this.numericVoltage.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            //
            // labelLowTemp
            // 
            this.labelLowTemp.Location = new System.Drawing.Point(-223, -180);
            this.labelLowTemp.Name = "labelLowTemp";
            this.labelLowTemp.Size = new System.Drawing.Size(135, 25);
            this.labelLowTemp.TabIndex = 62;
            this.labelLowTemp.Text = "Нижняя температура для вывода сообщение о наружном давлении на роговице";
            this.labelLowTemp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelVoltage
            // 
            this.labelVoltage.Location = new System.Drawing.Point(-223, -84);
            this.labelVoltage.Name = "labelVoltage";
            this.labelVoltage.Size = new System.Drawing.Size(108, 23);
            this.labelVoltage.TabIndex = 61;
            this.labelVoltage.Text = "Значение напряжения";
            this.labelVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxModem
            // 
            this.groupBoxModem.Controls.Add(this.numericTUp);
            this.groupBoxModem.Controls.Add(this.numericTDown);
            this.groupBoxModem.Controls.Add(this.numericPulse);
            this.groupBoxModem.Location = new System.Drawing.Point(-146, 2);
            this.groupBoxModem.Name = "groupBoxModem";
            this.groupBoxModem.Size = new System.Drawing.Size(99, 16);
            this.groupBoxModem.TabIndex = 64;
            this.groupBoxModem.Text = "Установка модема для передачи файла обработки";
            // 
            // numericTDown
            // 
            this.numericTDown.Location = new System.Drawing.Point(-130, 61);
            this.numericTDown.Name = "numericTDown";
            this.numericTDown.Size = new System.Drawing.Size(52, 20);
            this.numericTDown.TabIndex = 43;
            // 
            // numericTUp
            // 
            this.numericTUp.Location = new System.Drawing.Point(-123, 29);
            this.numericTUp.Name = "numericTUp";
            this.numericTUp.Size = new System.Drawing.Size(45, 20);
            this.numericTUp.TabIndex = 26;
            this.numericTUp.ValueChanged += new System.EventHandler(this.numericTUp_ValueChanged);
            // 
            // numericPulse
            // 
            this.numericPulse.Location = new System.Drawing.Point(-128, 89);
            this.numericPulse.Name = "numericPulse";
            this.numericPulse.Size = new System.Drawing.Size(47, 20);
            this.numericPulse.TabIndex = 52;
            // 
            // ProfForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(1127, 655);
            this.Controls.Add(this.GraphControl);
            this.Controls.Add(this.groupBoxProcedure);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Профилактика";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProfForm_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.ProfForm_Resize);
            this.groupBoxProcedure.ResumeLayout(false);
            this.groupBoxModem.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
