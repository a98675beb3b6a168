/*
 * A WinForms user control with two ZedGraph plots: a closed radial trace built from a sample
 * array, and a plot of one wave's 16 (T, A) pairs. The wave is picked by the combo box and
 * filtered by the beam spin box. The constructor builds the child controls first, then adds one
 * curve to each graph over a point list field. SetData and SetWaves clear and refill those lists,
 * then call AxisChange and Invalidate to rescale and redraw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Brideno.Plugins
{
    public class KaskadACT_IMG_Control : UserControl
    {
        // Declaration statements for ZedGraphControl -related variables.
			private LineItem polarCurve;
			private PointPairList polarPoints = new PointPairList();
			private LineItem waveCurve;
			private PointPairList wavePoints = new PointPairList();

        private System.ComponentModel.IContainer components;
        public ZedGraphCursorControl GraphControl;
        public ZedGraphCursorControl WF_zedGraphControl;
        private ComboBox waveComboBox;
        private Label beamLabel;
        private NumericUpDown beamNumericUpDown;
        private Label infoLabel;
        private Label waveInfoLabel;
        private Kaskad_ACT_Time_Control timeControl;

        public KaskadACT_IMG_Control()
        {
            InitializeComponent();
            // GraphPane is only available once InitializeComponent has created the graph controls,
            // so the curves must be added after it.
            polarCurve = GraphControl.GraphPane.AddCurve("", polarPoints, System.Drawing.Color.Blue, SymbolType.None);
            waveCurve = WF_zedGraphControl.GraphPane.AddCurve("", wavePoints, System.Drawing.Color.Red, SymbolType.Circle);
            
            // Add combo items (ensure these work after designer sets up Items)
            if (waveComboBox.Items.Count == 0)
            {
                 // Defaults are added only when no items exist. Both branches select index 0, so
                 // SelectedWaveIndex starts at 0.
                 waveComboBox.Items.Add("I1");
                 waveComboBox.Items.Add("I2");
                 waveComboBox.SelectedIndex = 0;
            }
            else
            {
                 waveComboBox.SelectedIndex = 0;
            }
        }

        public int SelectedWaveIndex => waveComboBox.SelectedIndex;

        public void SetWaves(List<ACT_ImgWave> waves)
        {
            int idx = waveComboBox.SelectedIndex;
            
            // An index past the end of the list leaves the old wave points and info text in place.
            // The axis refresh below still runs.
            if (idx < waves.Count)
            {
                // Wave Graph
                var wave = waves[idx];
                UpdateWaveInfo(wave);
                wavePoints.Clear();
                // Assumes wave.T and wave.A each hold at least 16 entries.
                for (int i = 0; i < 16; i++)
                {
                    double t = wave.T[i];
                    double a = wave.A[i];
                    // The spin box value is truncated to an int, and points with a smaller T are
                    // dropped. With value 5, T=4.9 is skipped and T=5 is kept.
                    if (t >= (int)beamNumericUpDown.Value) 
                    {
                        wavePoints.Add(t, a);
                    }
                }
            }
             WF_zedGraphControl.AxisChange();
             WF_zedGraphControl.Invalidate();
        }

        private void UpdateWaveInfo(ACT_ImgWave wave)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < 16; i++)
            {
                double t = wave.T[i];

                string pct = string.Format("T={0}, A={1:F1}", t, wave.A[i]);

                sb.Append(string.Format("{0,-25}", pct));
                // Breaks the line after every fourth entry, so 16 entries give 4 rows of
                // 25-character columns.
                if ((i + 1) % 4 == 0) sb.AppendLine();
            }
            waveInfoLabel.Text = sb.ToString();
        }

        public void SetData(double[] data)
        {
            // Null or empty input returns early and leaves the previous radial plot unchanged.
            if (data == null || data.Length == 0) return;

            int len = data.Length;
            
            List<double> listX = new List<double>();
            List<double> listY = new List<double>();

            for(int i=0; i<len; i++)
            {
                double y = data[i];

                // Polar mapping: each sample sits at its own angle
                double angle = Math.PI / len * i * 2;
                listX.Add(y * Math.Cos(angle));
                listY.Add(y * Math.Sin(angle));

                // Midpoint between this sample and the next one (wrapping to the first)
                double next = i == len - 1 ? data[0] : data[i + 1];
                // Adds a point halfway between sample angles, with the average of both radii. With
                // len=4, i=3 sits at 315° and averages data[3] with data[0], which closes the
                // loop. The result is 2×len points.
                double midAngle = Math.PI / len * (i + 0.5) * 2;
                double midY = (y + next) / 2;
                listX.Add(midY * Math.Cos(midAngle));
                listY.Add(midY * Math.Sin(midAngle));
            }
            
            // The old points are cleared only after every new point has been computed.
            polarPoints.Clear();
            for (int i = 0; i < listX.Count; i++)
            {
                polarPoints.Add(listX[i], listY[i]);
            }
            
            GraphControl.AxisChange();
            GraphControl.Invalidate();
        }

        private void waveComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the selection only sets the title. The plotted wave changes on the next
            // SetWaves call, which reads SelectedIndex.
            WF_zedGraphControl.GraphPane.Title.Text = string.Format("", waveComboBox.SelectedItem);
        }

        private void UserControl1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A new beam value is applied only when SetWaves is next called.
        /// </summary>
        private void beamNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. The beam spin box is limited to 0–64.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            waveComboBox = new System.Windows.Forms.ComboBox();
            beamLabel = new System.Windows.Forms.Label();
            beamNumericUpDown = new System.Windows.Forms.NumericUpDown();
            infoLabel = new System.Windows.Forms.Label();
            waveInfoLabel = new System.Windows.Forms.Label();
            WF_zedGraphControl = new ZedGraph.ZedGraphCursorControl();
            GraphControl = new ZedGraph.ZedGraphCursorControl();
            timeControl = new Kaskad_ACT_Time_Control();
            ((System.ComponentModel.ISupportInitialize)(beamNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // waveComboBox
            // 
            waveComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            waveComboBox.FormattingEnabled = true;
            waveComboBox.Location = new System.Drawing.Point(32, 385);
            waveComboBox.Name = "";
            waveComboBox.Size = new System.Drawing.Size(76, 21);
            waveComboBox.TabIndex = 2;
            waveComboBox.SelectedIndexChanged += new System.EventHandler(waveComboBox_SelectedIndexChanged);
            // 
            // beamLabel
            // 
            beamLabel.AutoSize = true;
            beamLabel.Font = new System.Drawing.Font("", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            beamLabel.Location = new System.Drawing.Point(3, 388);
            beamLabel.Name = "beamLabel";
            beamLabel.Size = new System.Drawing.Size(26, 13);
            beamLabel.TabIndex = 3;
            beamLabel.Text = "Луч:";
            // 
            // beamNumericUpDown
            // 
            beamNumericUpDown.Location = new System.Drawing.Point(255, 385);
            beamNumericUpDown.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            beamNumericUpDown.Name = "beamNumericUpDown";
            beamNumericUpDown.Size = new System.Drawing.Size(48, 20);
            beamNumericUpDown.TabIndex = 4;
            // 
            // infoLabel
            // 
            infoLabel.AutoSize = true;
            infoLabel.Location = new System.Drawing.Point(195, 389);
            infoLabel.Name = "infoLabel";
            infoLabel.Size = new System.Drawing.Size(57, 13);
            infoLabel.TabIndex = 5;
            infoLabel.Text = "Информация";
            // 
            // waveInfoLabel
            // 
            waveInfoLabel.AutoSize = true;
            waveInfoLabel.Font = new System.Drawing.Font("", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            waveInfoLabel.Location = new System.Drawing.Point(3, 688);
            waveInfoLabel.Name = "waveInfoLabel";
            waveInfoLabel.Size = new System.Drawing.Size(15, 12);
            waveInfoLabel.TabIndex = 6;
            waveInfoLabel.Text = "Информация";
            // 
            // WF_zedGraphControl
            // 
            WF_zedGraphControl.CurrentCursor = null;
            WF_zedGraphControl.CursorEnabled = false;
            WF_zedGraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            WF_zedGraphControl.CursorRemoveOnDBClick = true;
            WF_zedGraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            WF_zedGraphControl.IsAntiAlias = true;
            WF_zedGraphControl.IsEnableHWhellZoom = true;
            WF_zedGraphControl.IsEnableVWhellZoom = true;
            WF_zedGraphControl.Location = new System.Drawing.Point(3, 412);
            WF_zedGraphControl.Name = "GraphControl2";
            WF_zedGraphControl.NextSelectionEveryTime = false;
            WF_zedGraphControl.ScrollMaxX = 0D;
            WF_zedGraphControl.ScrollMaxY = 0D;
            WF_zedGraphControl.ScrollMaxY2 = 0D;
            WF_zedGraphControl.ScrollMinX = 0D;
            WF_zedGraphControl.ScrollMinY = 0D;
            WF_zedGraphControl.ScrollMinY2 = 0D;
            WF_zedGraphControl.SelectionIndex = -1;
            WF_zedGraphControl.SelectionsEnabled = true;
            WF_zedGraphControl.Size = new System.Drawing.Size(311, 270);
            WF_zedGraphControl.TabIndex = 1;
            // 
            // GraphControl
            // 
            GraphControl.CurrentCursor = null;
            GraphControl.CursorEnabled = false;
            GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            GraphControl.CursorRemoveOnDBClick = true;
            GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            GraphControl.IsAntiAlias = true;
            GraphControl.IsEnableHWhellZoom = true;
            GraphControl.IsEnableVWhellZoom = true;
            GraphControl.Location = new System.Drawing.Point(3, 75);
            GraphControl.Name = "";
            GraphControl.NextSelectionEveryTime = false;
            GraphControl.ScrollMaxX = 0D;
            GraphControl.ScrollMaxY = 0D;
            GraphControl.ScrollMaxY2 = 0D;
            GraphControl.ScrollMinX = 0D;
            GraphControl.ScrollMinY = 0D;
            GraphControl.ScrollMinY2 = 0D;
            GraphControl.SelectionIndex = -1;
            GraphControl.SelectionsEnabled = true;
            GraphControl.Size = new System.Drawing.Size(311, 265);
            GraphControl.TabIndex = 1;
            // 
            // timeControl
            // 
            timeControl.Location = new System.Drawing.Point(0, 3);
            timeControl.Name = "timeControl";
            timeControl.Size = new System.Drawing.Size(317, 72);
            timeControl.TabIndex = 7;
            // 
            // KaskadACT_IMG_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(timeControl);
            this.Controls.Add(waveInfoLabel);
            this.Controls.Add(infoLabel);
            this.Controls.Add(beamNumericUpDown);
            this.Controls.Add(beamLabel);
            this.Controls.Add(waveComboBox);
            this.Controls.Add(WF_zedGraphControl);
            this.Controls.Add(GraphControl);
            this.Name = "KaskadACT_IMG_Control";
            this.Size = new System.Drawing.Size(319, 745);
            ((System.ComponentModel.ISupportInitialize)(beamNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
