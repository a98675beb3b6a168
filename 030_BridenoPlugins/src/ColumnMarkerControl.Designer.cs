using System.Windows.Forms;
namespace Brideno.Plugins
{
    partial class ColumnMarkerControl
    {
        private System.ComponentModel.IContainer components = null;

        private NumericUpDown nudDeviation;
        private Label lblDeviation;
        private NumericUpDown nudMarkerWidth;
        private Label lblMarkerW;
        private NumericUpDown nudDepthStart;
        private Label lblDepthStart;
        private NumericUpDown nudInterval;
        private Label lblInterval;
        private ComboBox cboMarkers;
        private Label lblPreview;
        private GroupBox grpRange;
        private GroupBox grpSettings;
        private Label lblWarning;
        private Label lblCurrentDepth;
        private Label lblPrecisePrev1;
        private Button btnPlace;
        private FlowLayoutPanel pnlButtons;
        private Button btnCancel;
        private System.Windows.Forms.Timer tmrCancel;
        private GroupBox grpPrecise;
        private Label lblRange;
        private Label lblPrecisePreview;
        private Label lblPreciseNext1;
        private Label lblPreciseNext2;
        private Label lblPrecisePrev2;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            nudDeviation = new NumericUpDown();
            lblDeviation = new Label();
            nudMarkerWidth = new NumericUpDown();
            lblMarkerW = new Label();
            nudDepthStart = new NumericUpDown();
            lblDepthStart = new Label();
            nudInterval = new NumericUpDown();
            lblInterval = new Label();
            cboMarkers = new ComboBox();
            lblPreview = new Label();
            grpRange = new GroupBox();
            grpSettings = new GroupBox();
            btnPlace = new Button();
            pnlButtons = new FlowLayoutPanel();
            btnCancel = new Button();
            lblPrecisePrev1 = new Label();
            lblCurrentDepth = new Label();
            lblWarning = new Label();
            tmrCancel = new System.Windows.Forms.Timer(components);
            lblPreciseNext2 = new Label();
            lblPreciseNext1 = new Label();
            grpPrecise = new GroupBox();
            lblPrecisePreview = new Label();
            lblRange = new Label();
            lblPrecisePrev2 = new Label();

            ((System.ComponentModel.ISupportInitialize)nudDeviation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudMarkerWidth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudDepthStart).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudInterval).BeginInit();
            grpRange.SuspendLayout();
            grpSettings.SuspendLayout();
            pnlButtons.SuspendLayout();
            grpPrecise.SuspendLayout();
            SuspendLayout();

            // nudDeviation
            nudDeviation.DecimalPlaces = 1;
            nudDeviation.Location = new System.Drawing.Point(20, 39);
            nudDeviation.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudDeviation.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudDeviation.Name = "nudDeviation";
            nudDeviation.Size = new System.Drawing.Size(94, 20);
            nudDeviation.TabIndex = 0;
            nudDeviation.Value = new decimal(new int[] { 3, 0, 0, 0 });

            // lblDeviation
            lblDeviation.AutoSize = true;
            lblDeviation.Location = new System.Drawing.Point(17, 23);
            lblDeviation.Name = "lblDeviation";
            lblDeviation.Size = new System.Drawing.Size(115, 13);
            lblDeviation.TabIndex = 1;
            lblDeviation.Text = "TARGET DEVIATION [m±]";

            // nudMarkerWidth
            nudMarkerWidth.Location = new System.Drawing.Point(15, 45);
            nudMarkerWidth.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            nudMarkerWidth.Name = "nudMarkerWidth";
            nudMarkerWidth.Size = new System.Drawing.Size(94, 20);
            nudMarkerWidth.TabIndex = 0;
            nudMarkerWidth.Value = new decimal(new int[] { 250, 0, 0, 0 });

            // lblMarkerW
            lblMarkerW.AutoSize = true;
            lblMarkerW.Location = new System.Drawing.Point(12, 29);
            lblMarkerW.Name = "lblMarkerW";
            lblMarkerW.Size = new System.Drawing.Size(84, 13);
            lblMarkerW.TabIndex = 1;
            lblMarkerW.Text = "MARKER WIDTH";

            // nudDepthStart
            nudDepthStart.Location = new System.Drawing.Point(15, 97);
            nudDepthStart.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            nudDepthStart.Name = "nudDepthStart";
            nudDepthStart.Size = new System.Drawing.Size(94, 20);
            nudDepthStart.TabIndex = 0;
            nudDepthStart.Value = new decimal(new int[] { 300, 0, 0, 0 });

            // lblDepthStart
            lblDepthStart.AutoSize = true;
            lblDepthStart.Location = new System.Drawing.Point(12, 81);
            lblDepthStart.Name = "lblDepthStart";
            lblDepthStart.Size = new System.Drawing.Size(47, 13);
            lblDepthStart.TabIndex = 1;
            lblDepthStart.Text = "DEPTH FROM Midpoint [m]";

            // nudInterval
            nudInterval.DecimalPlaces = 2;
            nudInterval.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudInterval.Location = new System.Drawing.Point(20, 78);
            nudInterval.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            nudInterval.Name = "nudInterval";
            nudInterval.Size = new System.Drawing.Size(94, 20);
            nudInterval.TabIndex = 0;
            nudInterval.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            nudInterval.ValueChanged += new System.EventHandler(this.NudInterval_ValueChanged);

            // lblInterval
            lblInterval.AutoSize = true;
            lblInterval.Location = new System.Drawing.Point(17, 62);
            lblInterval.Name = "lblInterval";
            lblInterval.Size = new System.Drawing.Size(92, 13);
            lblInterval.TabIndex = 1;
            lblInterval.Text = "mm INT";

            // cboMarkers
            cboMarkers.DropDownStyle = ComboBoxStyle.DropDownList;
            cboMarkers.FormattingEnabled = true;
            cboMarkers.Items.AddRange(new object[] { "DRILLER", "DEPTH" });
            cboMarkers.Location = new System.Drawing.Point(15, 142);
            cboMarkers.Name = "cboMarkers";
            cboMarkers.Size = new System.Drawing.Size(96, 21);
            cboMarkers.TabIndex = 2;

            // lblPreview
            lblPreview.AutoSize = true;
            lblPreview.Location = new System.Drawing.Point(12, 126);
            lblPreview.Name = "lblPreview";
            lblPreview.Size = new System.Drawing.Size(99, 13);
            lblPreview.TabIndex = 3;
            lblPreview.Text = "DISTANCE SCALE";

            // grpRange
            grpRange.Controls.Add(nudDepthStart);
            grpRange.Controls.Add(nudMarkerWidth);
            grpRange.Controls.Add(lblPreview);
            grpRange.Controls.Add(lblMarkerW);
            grpRange.Controls.Add(lblDepthStart);
            grpRange.Controls.Add(cboMarkers);
            grpRange.Location = new System.Drawing.Point(8, 3);
            grpRange.Name = "grpRange";
            grpRange.Size = new System.Drawing.Size(143, 198);
            grpRange.TabIndex = 4;
            grpRange.TabStop = false;
            grpRange.Text = "RANGE START";

            // grpSettings
            grpSettings.Controls.Add(nudInterval);
            grpSettings.Controls.Add(nudDeviation);
            grpSettings.Controls.Add(lblDeviation);
            grpSettings.Controls.Add(lblInterval);
            grpSettings.Location = new System.Drawing.Point(8, 207);
            grpSettings.Name = "grpSettings";
            grpSettings.Size = new System.Drawing.Size(143, 140);
            grpSettings.TabIndex = 5;
            grpSettings.TabStop = false;
            grpSettings.Text = "Settings";

            // btnPlace
            btnPlace.Location = new System.Drawing.Point(3, 3);
            btnPlace.Name = "btnPlace";
            btnPlace.Size = new System.Drawing.Size(75, 23);
            btnPlace.TabIndex = 6;
            btnPlace.Text = "CONTINUE";
            btnPlace.UseVisualStyleBackColor = true;
            btnPlace.Click += new System.EventHandler(this.BtnPlace_Click);

            // pnlButtons
            pnlButtons.Controls.Add(btnPlace);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(grpPrecise);
            pnlButtons.FlowDirection = FlowDirection.TopDown;
            pnlButtons.Location = new System.Drawing.Point(3, 353);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new System.Drawing.Size(143, 289);
            pnlButtons.TabIndex = 7;

            // btnCancel
            btnCancel.Location = new System.Drawing.Point(3, 32);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "CANCEL";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(this.CancelMarkers);

            // lblPrecisePrev1
            lblPrecisePrev1.AutoSize = true;
            lblPrecisePrev1.Location = new System.Drawing.Point(6, 61);
            lblPrecisePrev1.Name = "lblPrecisePrev1";
            lblPrecisePrev1.Size = new System.Drawing.Size(51, 13);
            lblPrecisePrev1.TabIndex = 4;
            lblPrecisePrev1.Text = "-";

            // lblCurrentDepth
            lblCurrentDepth.AutoSize = true;
            lblCurrentDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            lblCurrentDepth.Location = new System.Drawing.Point(63, 61);
            lblCurrentDepth.Name = "lblCurrentDepth";
            lblCurrentDepth.Size = new System.Drawing.Size(15, 13);
            lblCurrentDepth.TabIndex = 5;
            lblCurrentDepth.Text = "0.0";

            // lblWarning
            lblWarning.AutoSize = true;
            lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            lblWarning.ForeColor = System.Drawing.Color.Red;
            lblWarning.Location = new System.Drawing.Point(10, 167);
            lblWarning.Name = "lblWarning";
            lblWarning.Size = new System.Drawing.Size(96, 26);
            lblWarning.TabIndex = 6;
            lblWarning.Text = "Select Column to Begin";
            lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblWarning.Visible = false;

            // tmrCancel
            tmrCancel.Tick += new System.EventHandler(this.TmrCancel_Tick);

            // lblPreciseNext2
            lblPreciseNext2.AutoSize = true;
            lblPreciseNext2.Location = new System.Drawing.Point(6, 116);
            lblPreciseNext2.Name = "lblPreciseNext2";
            lblPreciseNext2.Size = new System.Drawing.Size(121, 13);
            lblPreciseNext2.TabIndex = 7;
            lblPreciseNext2.Text = "-";

            // lblPreciseNext1
            lblPreciseNext1.AutoSize = true;
            lblPreciseNext1.Location = new System.Drawing.Point(6, 83);
            lblPreciseNext1.Name = "lblPreciseNext1";
            lblPreciseNext1.Size = new System.Drawing.Size(118, 13);
            lblPreciseNext1.TabIndex = 8;
            lblPreciseNext1.Text = "-";

            // grpPrecise
            grpPrecise.Controls.Add(lblRange);
            grpPrecise.Controls.Add(lblPrecisePreview);
            grpPrecise.Controls.Add(lblPreciseNext1);
            grpPrecise.Controls.Add(lblPrecisePrev2);
            grpPrecise.Controls.Add(lblWarning);
            grpPrecise.Controls.Add(lblPreciseNext2);
            grpPrecise.Controls.Add(lblPrecisePrev1);
            grpPrecise.Controls.Add(lblCurrentDepth);
            grpPrecise.Location = new System.Drawing.Point(3, 68);
            grpPrecise.Margin = new Padding(3, 10, 3, 3);
            grpPrecise.Name = "grpPrecise";
            grpPrecise.Size = new System.Drawing.Size(129, 208);
            grpPrecise.TabIndex = 8;
            grpPrecise.TabStop = false;
            grpPrecise.Text = "PRECISE";
            grpPrecise.Visible = false;

            // lblPrecisePreview
            lblPrecisePreview.AutoSize = true;
            lblPrecisePreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            lblPrecisePreview.Location = new System.Drawing.Point(9, 96);
            lblPrecisePreview.Name = "lblPrecisePreview";
            lblPrecisePreview.Size = new System.Drawing.Size(15, 13);
            lblPrecisePreview.TabIndex = 9;
            lblPrecisePreview.Text = "0.0";

            // lblRange
            lblRange.AutoSize = true;
            lblRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            lblRange.Location = new System.Drawing.Point(9, 129);
            lblRange.Name = "lblRange";
            lblRange.Size = new System.Drawing.Size(15, 13);
            lblRange.TabIndex = 10;
            lblRange.Text = "0.0";

            // lblPrecisePrev2
            lblPrecisePrev2.AutoSize = true;
            lblPrecisePrev2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            lblPrecisePrev2.ForeColor = System.Drawing.Color.Green;
            lblPrecisePrev2.Location = new System.Drawing.Point(9, 27);
            lblPrecisePrev2.Name = "lblPrecisePrev2";
            lblPrecisePrev2.Size = new System.Drawing.Size(112, 13);
            lblPrecisePrev2.TabIndex = 6;
            lblPrecisePrev2.Text = "-";
            lblPrecisePrev2.Visible = false;

            // ColumnMarkerControl
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlButtons);
            Controls.Add(grpSettings);
            Controls.Add(grpRange);
            Name = "ColumnMarkerControl";
            Size = new System.Drawing.Size(151, 649);
            Tag = "COLUMN MARKER";

            ((System.ComponentModel.ISupportInitialize)nudDeviation).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudMarkerWidth).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudDepthStart).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudInterval).EndInit();
            grpRange.ResumeLayout(false);
            grpRange.PerformLayout();
            grpSettings.ResumeLayout(false);
            grpSettings.PerformLayout();
            pnlButtons.ResumeLayout(false);
            grpPrecise.ResumeLayout(false);
            grpPrecise.PerformLayout();
            ResumeLayout(false);
        }
    }
}
