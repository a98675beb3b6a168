/*
 * Shows a bar chart of summed spectra, with an error count above it. SetParams stores the column
 * used for the X labels and reloads every spectrum from BlokAink. The "clear" parameter swaps the
 * data for a single empty AinkSpectr. Both routes end in SetSum, which asks BlokAink for per-bin
 * sums and labels, takes the error counter from the first spectrum and rebuilds the pane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Plugins;
using ZedGraph;

namespace Brideno
{
    public class AinkForm : PluginForm
    {
        float[] _sum;
        string[] _lbls;
        int _xCol;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Количество ошибок
        /// </summary>
        public ErrorCountControl ErrorCount;

        private ZedGraphControl zedGraphControl1;
        private GroupBox groupBox1;
        private Label label1;

        public AinkForm()
        {
            InitializeComponent();
        }

        public ZedGraphControl Graph
        {
            get { return zedGraphControl1; }
        }

        #region Install parameters

        public override void SetCaption(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// Any other parameter is ignored, including null or a value that is not a string.
        /// </summary>
        public override void SetParamInvoked(object param)
        {
            string par = param as string;
            if (par == "clear")
            {
                List<AinkSpectr> specs = new List<AinkSpectr>();
                specs.Add(new AinkSpectr());
                SetSum(specs);
            }
        }

        /// <summary>
        /// Only p1 is used: it becomes the label column for this and every later SetSum call.
        /// </summary>
        public void SetParams(int p1, int p2)
        {
            _xCol = p1;
            SetSum(BlokAink.GetAll());
        }


        /// <summary>
        /// Установить сумму спектров
        /// </summary>
        /// <param name="specs"></param>
        public void SetSum(List<AinkSpectr> specs)
        {
            _sum = BlokAink.GetSummerry(specs);
            _lbls = BlokAink.GetLabels(specs, _xCol);
            // The counter shows only the first spectrum's figures, and an empty list shows 0 of 0.
            if (specs.Count > 0)
                ErrorCount.SetValues(specs[0].Errors, specs[0].TotalCount);
            else
                ErrorCount.SetValues(0, 0);
            // While the form is hidden, the counter and the stored sums and labels are updated,
            // but the chart keeps its old picture.
            if (!Visible) return;
            try
            {
                GraphPane myPane = zedGraphControl1.GraphPane;
                // Clearing first stops a new bar series from stacking onto the previous one.
                myPane.CurveList.Clear();
                PointPairList sumPoints = new PointPairList();
                for (int i = 0; i < _sum.Length; i++)
                {
                    // Bars start at X = 1, so _sum[0] is drawn at 1 and _sum[4] at 5, and they
                    // line up with _lbls by position.
                    sumPoints.Add(i + 1, _sum[i]);
                }
                myPane.AddBar("", sumPoints, Color.Black);
                BarItem.CreateBarLabels(myPane, false, "f");
                myPane.XAxis.Scale.TextLabels = _lbls;
                // The Y scale is pinned at 100 whatever the data holds.
                myPane.YAxis.Scale.Max = 100;
                myPane.XAxis.Title.Text = "Амплитуда";
                // AxisChange recalculates the scales for the new curve and labels before Refresh
                // repaints the control.
                myPane.AxisChange();
                zedGraphControl1.Refresh();
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ErrorCount = new Brideno.Plugins.ErrorCountControl();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // zedGraphControl1
            // 
            this.zedGraphControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl1.Name = "zedGraphControl1";
            this.zedGraphControl1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ErrorCount);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            // 
            // ErrorCount
            // 
            this.ErrorCount.Name = "ErrorCount";
            this.ErrorCount.TabIndex = 1;
            // 
            // AinkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.zedGraphControl1);
            this.Controls.Add(this.groupBox1);
            this.Name = "AinkForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
