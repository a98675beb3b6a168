/*
 * A WinForms user control that shows four GraphControl charts in rows: graphControl1 on top,
 * graphControl2 below it, and a bottom panel with graphControl3 and graphControl4 side by side,
 * plus a hidden right-hand panel holding a vertical graphControl5. Curves are bound on Load,
 * either from the constructor arrays or from a default prefix, or later through SetData, which
 * builds curve names from one or two prefixes and then refreshes. Next, Prev, First, Last and Set
 * move the four main charts together, while the arrow methods reach only the last clicked chart.
 * Resize splits the height evenly among the visible rows, and any chart's visibility change reruns
 * that layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ZedGraph;
using Spectr.Graphs;



namespace Spectr.CO73.Controls.View
{
    public class ViewMiddle : UserControl
    {
        /// <summary>
        /// Curve names for each of the four charts, kept until Load; when startData1 is null, all
        /// four sets are ignored and the default prefix is used.
        /// </summary>
        private string[] startData1;
        private string[] startData2;
        private string[] startData3;
        private string[] startData4;

        /// <summary>
        /// Index arrays paired with startData1..4, passed as the second argument of SetCurves for
        /// the same chart.
        /// </summary>
        private int[] si1;
        private int[] si2;
        private int[] si3;
        private int[] si4;

        /// <summary>
        /// Chart that receives ArrowLeft and ArrowRight; it starts as graphControl1 and changes
        /// when any of the four main charts is clicked.
        /// </summary>
        GraphControl ActiveGraph;
        public GraphControl graphControl1;
        public GraphControl graphControl2;
        private Splitter splitter1;
        private Splitter splitter2;
        public Panel panel1;
        public GraphControl graphControl4;
        private Splitter splitter3;
        public GraphControl graphControl3;
        private Panel panel2;
        public Panel panel3;
        public Splitter splitter4;

        public GraphControl graphControl5;


        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public ViewMiddle
        (
            string[] sd1 = null, int[] i1 = null,
            string[] sd2 = null, int[] i2 = null,
            string[] sd3 = null, int[] i3 = null,
            string[] sd4 = null, int[] i4 = null
        )
        {
            InitializeComponent();

            // Must follow InitializeComponent, because graphControl1 is created there.
            ActiveGraph = graphControl1;

            startData1 = sd1;
            startData2 = sd2;
            startData3 = sd3;
            startData4 = sd4;
            si1 = i1;
            si2 = i2;
            si3 = i3;
            si4 = i4;

            graphControl5.IsVertical = true;
        }

        /// <summary>
        /// Forwards only to ActiveGraph, unlike Next or Prev, which move all four charts.
        /// </summary>
        public void ArrowLeft(int v)
        {
            ActiveGraph.ArrowLeft( v);
        }

        public void ArrowRight(int v)
        {
            ActiveGraph.ArrowRight(v);
        }


        /// <summary>
        /// Each chart gets the curves of both prefixes, with the first prefix's names first, while
        /// the index arrays match the single-prefix overload; for example, Prefix1 "A" gives
        /// "A.Near.Energy0" as the first name for graphControl1.
        /// </summary>
        public void SetData(string Prefix1, string Prefix2)
        {
            graphControl1.SetCurves(new string[] {
                Prefix1 +".Near.Energy0",
                Prefix1 +".Near.Energy1",
                Prefix1 +".Near.Energy2",
                Prefix1 +".Near.Energy3",
                Prefix2 +".Near.Energy0",
                Prefix2 +".Near.Energy1",
                Prefix2 +".Near.Energy2",
                Prefix2 +".Near.Energy3"},
                new int[] { 0, 1, 2, 3 });


            graphControl2.SetCurves(new string[] {
                Prefix1 +".Far.Energy0",
                Prefix1 +".Far.Energy1",
                Prefix1 +".Far.Energy2",
                Prefix1 +".Far.Energy3",
                Prefix2 +".Far.Energy0",
                Prefix2 +".Far.Energy1",
                Prefix2 +".Far.Energy2",
                Prefix2 +".Far.Energy3" },
                new int[] { 0, 1, 2, 3 });

            graphControl3.SetCurves(new string[] {
                Prefix1 +".Near.Time",
                Prefix1 +".Far.Time",
                Prefix2 + ".Near.Time",
                Prefix2 + ".Far.Time" },
                new int[] { 0, 1 });

            graphControl4.SetCurves(new string[] {
                Prefix1 +".Gk" ,
                Prefix2 +".Gk"},
                new int[] { 0 });


            Refresh();
        }

        /// <summary>
        /// Here graphControl3 gets three names, including Far.Time_norm, with the index array {0,
        /// 1}.
        /// </summary>
        public void SetData(string Prefix)
        {
            graphControl1.SetCurves(new string[] {
                Prefix +".Near.Energy0",
                Prefix +".Near.Energy1",
                Prefix +".Near.Energy2",
                Prefix +".Near.Energy3"},
                new int[] { 0, 1, 2, 3 });


            graphControl2.SetCurves(new string[] {
                Prefix +".Far.Energy0",
                Prefix +".Far.Energy1",
                Prefix +".Far.Energy2",
                Prefix +".Far.Energy3" },
                new int[] { 0, 1, 2, 3 });

            graphControl3.SetCurves(new string[] {
                Prefix +".Near.Time",
                Prefix +".Far.Time",
                Prefix +".Far.Time_norm"},
                new int[] { 0, 1 });

            graphControl4.SetCurves(new string[] {
                Prefix +".Gk" },
                new int[] { 0 });

            Refresh();
        }

        /// <summary>
        /// With start data, the curves are set directly and Refresh is not called, whereas SetData
        /// refreshes.
        /// </summary>
        private void ViewMiddle_Load(object sender, EventArgs e)
        {
            if (startData1 == null)
                SetData("CO73.RegistrationSrc");
            else
            {
                graphControl1.SetCurves(startData1, si1);
                graphControl2.SetCurves(startData2, si2);
                graphControl3.SetCurves(startData3, si3);
                graphControl4.SetCurves(startData4, si4);
            }
        }

        /// <summary>
        /// For each chart, the curves are reloaded, then AxisChange recomputes the axes from them,
        /// then Invalidate repaints; graphControl5 is not touched.
        /// </summary>
        public override void Refresh()
        {
            graphControl1.RefreshCurves();
            graphControl1.AxisChange();
            graphControl1.Invalidate();

            graphControl2.RefreshCurves();
            graphControl2.AxisChange();
            graphControl2.Invalidate();

            graphControl3.RefreshCurves();
            graphControl3.AxisChange();
            graphControl3.Invalidate();

            graphControl4.RefreshCurves();
            graphControl4.AxisChange();
            graphControl4.Invalidate();

            base.Refresh();
        }

        private void graphControl1_Click(object sender, EventArgs e)
        {
            // One handler serves all four main charts, so sender is whichever chart was clicked.
            ActiveGraph = sender as GraphControl;
        }

        private void ViewMiddle_Resize(object sender, EventArgs e)
        {
            // The bottom panel is shown first, so the Visible state of its charts can be read.
            panel1.Visible = true;

            // Counts the visible rows; the bottom row counts once if either graphControl3 or
            // graphControl4 is visible.
            int a = 0;
            if (graphControl1.Visible) a++;
            if (graphControl2.Visible) a++;
            if (graphControl3.Visible || graphControl4.Visible) a++;

            if (a == 0) return;

            // The 5 pixels leave room for a splitter; with a height of 599 and three rows, 599 / 3
            // - 5 = 194.
            int h = this.ClientRectangle.Height / a - 5;
            splitter1.Visible = graphControl1.Visible;
            splitter2.Visible = graphControl2.Visible;
            // The vertical splitter between the two bottom charts is needed only when both are
            // shown.
            splitter3.Visible = graphControl4.Visible && graphControl3.Visible;

            graphControl1.Height = h;
            graphControl2.Height = h;
            graphControl3.Height = h;
            graphControl4.Height = h;


            // graphControl3 is docked Left, so when it is alone it is widened to fill the panel.
            if (graphControl3.Visible && !graphControl4.Visible)
            {
                graphControl3.Width = panel1.Width - 2;
            }

            if (graphControl3.Visible && graphControl4.Visible)
            {
                // Resets to half width when either chart would be narrower than 20 pixels; with a
                // panel width of 576, a width of 560 exceeds 556 and becomes 288.
                if( (graphControl3.Width > (panel1.Width -20) ) || (graphControl3.Width < 20 ))
                    graphControl3.Width = panel1.Width / 2;
            }

            if (!graphControl3.Visible && !graphControl4.Visible)
            {
                // The panel is hidden here and shown again at the start of this method.
                panel1.Visible = false;
            }


        }

        /// <summary>
        /// Wired to the VisibleChanged event of all four main charts, so hiding or showing one
        /// redistributes the heights.
        /// </summary>
        private void graphControl1_VisibleChanged(object sender, EventArgs e)
        {
            ViewMiddle_Resize(sender,e);
        }


        /// <summary>
        /// Moving all four charts together keeps them in step; Prev, First, Last and Set follow the
        /// same pattern.
        /// </summary>
        public void Next()
        {
            graphControl1.Next();
            graphControl2.Next();
            graphControl3.Next();
            graphControl4.Next();
        }

        public void Prev()
        {
            graphControl1.Prev();
            graphControl2.Prev();
            graphControl3.Prev();
            graphControl4.Prev();
        }

        public void First()
        {
            graphControl1.First();
            graphControl2.First();
            graphControl3.First();
            graphControl4.First();
        }

        public void Last()
        {
            graphControl1.Last();
            graphControl2.Last();
            graphControl3.Last();
            graphControl4.Last();
        }

        /// <summary>
        /// The same idx goes to every chart.
        /// </summary>
        public void Set(int idx)
        {
            graphControl1.Set(idx);
            graphControl2.Set(idx);
            graphControl3.Set(idx);
            graphControl4.Set(idx);
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// In panel2, controls are added bottom-up because WinForms docks the last-added control
        /// first, so graphControl1 ends up on top and the Fill-docked panel1 takes the space left
        /// over.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewMiddle));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.splitter4 = new System.Windows.Forms.Splitter();
            this.graphControl4 = new Spectr.Graphs.GraphControl();
            this.graphControl3 = new Spectr.Graphs.GraphControl();
            this.graphControl2 = new Spectr.Graphs.GraphControl();
            this.graphControl1 = new Spectr.Graphs.GraphControl();
            this.graphControl5 = new Spectr.Graphs.GraphControl();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 338);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(576, 5);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.Location = new System.Drawing.Point(0, 169);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(576, 5);
            this.splitter2.TabIndex = 3;
            this.splitter2.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.graphControl4);
            this.panel1.Controls.Add(this.splitter3);
            this.panel1.Controls.Add(this.graphControl3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 343);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(576, 256);
            this.panel1.TabIndex = 4;
            // 
            // splitter3
            // 
            this.splitter3.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter3.Location = new System.Drawing.Point(348, 0);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new System.Drawing.Size(5, 256);
            this.splitter3.TabIndex = 3;
            this.splitter3.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.splitter1);
            this.panel2.Controls.Add(this.graphControl2);
            this.panel2.Controls.Add(this.splitter2);
            this.panel2.Controls.Add(this.graphControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(576, 599);
            this.panel2.TabIndex = 5;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.graphControl5);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(581, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 599);
            this.panel3.TabIndex = 5;
            this.panel3.Visible = false;
            // 
            // splitter4
            // 
            this.splitter4.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter4.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter4.Location = new System.Drawing.Point(576, 0);
            this.splitter4.Name = "splitter4";
            this.splitter4.Size = new System.Drawing.Size(5, 599);
            this.splitter4.TabIndex = 5;
            this.splitter4.TabStop = false;
            this.splitter4.Visible = false;
            // 
            // graphControl4
            // 
            this.graphControl4.ControlPanelVisible = true;
            this.graphControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphControl4.IsVertical = false;
            this.graphControl4.Location = new System.Drawing.Point(353, 0);
            this.graphControl4.Name = "graphControl4";
            this.graphControl4.Size = new System.Drawing.Size(223, 256);
            this.graphControl4.TabIndex = 4;
            this.graphControl4.XLabelsVisible = true;
            this.graphControl4.YLabelsVisible = true;
            this.graphControl4.VisibleChanged += new System.EventHandler(this.graphControl1_VisibleChanged);
            this.graphControl4.Click += new System.EventHandler(this.graphControl1_Click);
            // 
            // graphControl3
            // 
            this.graphControl3.ControlPanelVisible = true;
            this.graphControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.graphControl3.IsVertical = false;
            this.graphControl3.Location = new System.Drawing.Point(0, 0);
            this.graphControl3.Name = "graphControl3";
            this.graphControl3.Size = new System.Drawing.Size(348, 256);
            this.graphControl3.TabIndex = 2;
            this.graphControl3.XLabelsVisible = true;
            this.graphControl3.YLabelsVisible = true;
            this.graphControl3.VisibleChanged += new System.EventHandler(this.graphControl1_VisibleChanged);
            this.graphControl3.Click += new System.EventHandler(this.graphControl1_Click);
            // 
            // graphControl2
            // 
            this.graphControl2.ControlPanelVisible = true;
            this.graphControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.graphControl2.IsVertical = false;
            this.graphControl2.Location = new System.Drawing.Point(0, 174);
            this.graphControl2.Name = "graphControl2";
            this.graphControl2.Size = new System.Drawing.Size(576, 164);
            this.graphControl2.TabIndex = 1;
            this.graphControl2.XLabelsVisible = true;
            this.graphControl2.YLabelsVisible = true;
            this.graphControl2.VisibleChanged += new System.EventHandler(this.graphControl1_VisibleChanged);
            this.graphControl2.Click += new System.EventHandler(this.graphControl1_Click);
            // 
            // graphControl1
            // 
            this.graphControl1.ControlPanelVisible = true;
            this.graphControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.graphControl1.IsVertical = false;
            this.graphControl1.Location = new System.Drawing.Point(0, 0);
            this.graphControl1.Name = "graphControl1";
            this.graphControl1.Size = new System.Drawing.Size(576, 169);
            this.graphControl1.TabIndex = 0;
            this.graphControl1.XLabelsVisible = true;
            this.graphControl1.YLabelsVisible = true;
            this.graphControl1.VisibleChanged += new System.EventHandler(this.graphControl1_VisibleChanged);
            this.graphControl1.Click += new System.EventHandler(this.graphControl1_Click);
            // 
            // graphControl5
            // 
            this.graphControl5.ControlPanelVisible = true;
            this.graphControl5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphControl5.IsVertical = true;
            this.graphControl5.Location = new System.Drawing.Point(0, 0);
            this.graphControl5.Name = "graphControl5";
            this.graphControl5.Size = new System.Drawing.Size(200, 599);
            this.graphControl5.TabIndex = 0;
            this.graphControl5.XLabelsVisible = true;
            this.graphControl5.YLabelsVisible = true;
            // 
            // ViewMiddle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.splitter4);
            this.Controls.Add(this.panel3);
            this.Name = "ViewMiddle";
            this.Size = new System.Drawing.Size(781, 599);
            this.Load += new System.EventHandler(this.ViewMiddle_Load);
            this.Resize += new System.EventHandler(this.ViewMiddle_Resize);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
