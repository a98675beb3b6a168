namespace Brideno.Plugins
{
    partial class ProfilemerPluginForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
			this.right_groupBox = new System.Windows.Forms.GroupBox();
			this.zone2_label = new System.Windows.Forms.Label();
			this.zone1_label = new System.Windows.Forms.Label();
			this.Clb_groupBox = new System.Windows.Forms.GroupBox();
			this.ClearClb_button = new System.Windows.Forms.Button();
			this.UseClb_radioButton = new System.Windows.Forms.RadioButton();
			this.SaveClb_radioButton = new System.Windows.Forms.RadioButton();
			this.GraphControl = new ZedGraph.ZedGraphControl();
			this.control_groupBox = new System.Windows.Forms.GroupBox();
			this.Warmup_button = new System.Windows.Forms.Button();
			this.LisStep_label = new System.Windows.Forms.Label();
			this.Accumulate_checkBox = new System.Windows.Forms.CheckBox();
			this.LisStep_numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.Time_numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.User_button = new System.Windows.Forms.Button();
			this.Record_checkBox = new System.Windows.Forms.CheckBox();
			this.right_groupBox.SuspendLayout();
			this.Clb_groupBox.SuspendLayout();
			this.control_groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.LisStep_numericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Time_numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// right_groupBox
			// 
			this.right_groupBox.Controls.Add(this.zone2_label);
			this.right_groupBox.Controls.Add(this.zone1_label);
			this.right_groupBox.Controls.Add(this.Clb_groupBox);
			this.right_groupBox.Dock = System.Windows.Forms.DockStyle.Right;
			this.right_groupBox.Location = new System.Drawing.Point(624, 0);
			this.right_groupBox.Name = "right_groupBox";
			this.right_groupBox.Size = new System.Drawing.Size(88, 532);
			this.right_groupBox.TabIndex = 9;
			this.right_groupBox.TabStop = false;
			// 
			// zone2_label
			// 
			this.zone2_label.AutoSize = true;
			this.zone2_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.zone2_label.Location = new System.Drawing.Point(46, 176);
			this.zone2_label.Name = "zone2_label";
			this.zone2_label.Size = new System.Drawing.Size(0, 33);
			this.zone2_label.TabIndex = 29;
			this.zone2_label.Visible = false;
			// 
			// zone1_label
			// 
			this.zone1_label.AutoSize = true;
			this.zone1_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.zone1_label.Location = new System.Drawing.Point(44, 95);
			this.zone1_label.Name = "zone1_label";
			this.zone1_label.Size = new System.Drawing.Size(0, 33);
			this.zone1_label.TabIndex = 28;
			this.zone1_label.Visible = false;
			// 
			// Clb_groupBox
			// 
			this.Clb_groupBox.Controls.Add(this.ClearClb_button);
			this.Clb_groupBox.Controls.Add(this.UseClb_radioButton);
			this.Clb_groupBox.Controls.Add(this.SaveClb_radioButton);
			this.Clb_groupBox.Location = new System.Drawing.Point(8, 280);
			this.Clb_groupBox.Name = "Clb_groupBox";
			this.Clb_groupBox.Size = new System.Drawing.Size(72, 240);
			this.Clb_groupBox.TabIndex = 26;
			this.Clb_groupBox.TabStop = false;
			this.Clb_groupBox.Text = "Калибровка";
			this.Clb_groupBox.Visible = false;
			// 
			// ClearClb_button
			// 
			this.ClearClb_button.Location = new System.Drawing.Point(8, 176);
			this.ClearClb_button.Name = "ClearClb_button";
			this.ClearClb_button.Size = new System.Drawing.Size(56, 48);
			this.ClearClb_button.TabIndex = 22;
			this.ClearClb_button.Text = "Очистить";
			this.ClearClb_button.UseVisualStyleBackColor = true;
			// 
			// UseClb_radioButton
			// 
			this.UseClb_radioButton.AutoCheck = false;
			this.UseClb_radioButton.Location = new System.Drawing.Point(8, 48);
			this.UseClb_radioButton.Name = "UseClb_radioButton";
			this.UseClb_radioButton.Size = new System.Drawing.Size(56, 120);
			this.UseClb_radioButton.TabIndex = 29;
			this.UseClb_radioButton.Text = "Использовать коэффициенты калибровки";
			// 
			// SaveClb_radioButton
			// 
			this.SaveClb_radioButton.Appearance = System.Windows.Forms.Appearance.Button;
			this.SaveClb_radioButton.Location = new System.Drawing.Point(8, 16);
			this.SaveClb_radioButton.Name = "SaveClb_radioButton";
			this.SaveClb_radioButton.Size = new System.Drawing.Size(56, 24);
			this.SaveClb_radioButton.TabIndex = 28;
			this.SaveClb_radioButton.Text = "Сохранить";
			// 
			// GraphControl
			// 
			this.GraphControl.Dock = System.Windows.Forms.DockStyle.Left;
			this.GraphControl.EditButtons = System.Windows.Forms.MouseButtons.Left;
			this.GraphControl.IsAutoScrollRange = false;
			this.GraphControl.IsEnableHPan = true;
			this.GraphControl.IsEnableVPan = true;
			this.GraphControl.IsPrintFillPage = true;
			this.GraphControl.IsPrintKeepAspectRatio = true;
			this.GraphControl.IsScrollY2 = false;
			this.GraphControl.IsShowContextMenu = true;
			this.GraphControl.IsShowCopyMessage = true;
			this.GraphControl.IsShowCursorValues = false;
			this.GraphControl.IsShowHScrollBar = false;
			this.GraphControl.IsShowPointValues = false;
			this.GraphControl.IsShowVScrollBar = false;
			this.GraphControl.IsSynchronizeXAxes = false;
			this.GraphControl.IsSynchronizeYAxes = false;
			this.GraphControl.IsZoomOnMouseCenter = false;
			this.GraphControl.Location = new System.Drawing.Point(0, 0);
			this.GraphControl.Name = "GraphControl";
			this.GraphControl.PanButtons = System.Windows.Forms.MouseButtons.Left;
			this.GraphControl.PointValueFormat = "G";
			this.GraphControl.ScrollMaxX = 0;
			this.GraphControl.ScrollMaxY = 0;
			this.GraphControl.ScrollMaxY2 = 0;
			this.GraphControl.ScrollMinX = 0;
			this.GraphControl.ScrollMinY = 0;
			this.GraphControl.ScrollMinY2 = 0;
			this.GraphControl.Size = new System.Drawing.Size(520, 532);
			this.GraphControl.TabIndex = 23;
			this.GraphControl.ZoomButtons = System.Windows.Forms.MouseButtons.Left;
			this.GraphControl.ZoomButtons2 = System.Windows.Forms.MouseButtons.None;
			// 
			// control_groupBox
			// 
			this.control_groupBox.Controls.Add(this.Warmup_button);
			this.control_groupBox.Controls.Add(this.LisStep_label);
			this.control_groupBox.Controls.Add(this.Accumulate_checkBox);
			this.control_groupBox.Controls.Add(this.LisStep_numericUpDown);
			this.control_groupBox.Controls.Add(this.Time_numericUpDown);
			this.control_groupBox.Controls.Add(this.User_button);
			this.control_groupBox.Controls.Add(this.Record_checkBox);
			this.control_groupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.control_groupBox.Location = new System.Drawing.Point(520, 0);
			this.control_groupBox.Name = "control_groupBox";
			this.control_groupBox.Size = new System.Drawing.Size(104, 120);
			this.control_groupBox.TabIndex = 27;
			this.control_groupBox.TabStop = false;
			// 
			// Warmup_button
			// 
			this.Warmup_button.Enabled = false;
			this.Warmup_button.Location = new System.Drawing.Point(8, 18);
			this.Warmup_button.Name = "Warmup_button";
			this.Warmup_button.Size = new System.Drawing.Size(88, 22);
			this.Warmup_button.TabIndex = 30;
			this.Warmup_button.Text = "Прогрев";
			this.Warmup_button.UseVisualStyleBackColor = true;
			// 
			// LisStep_label
			// 
			this.LisStep_label.AutoSize = true;
			this.LisStep_label.Location = new System.Drawing.Point(8, 40);
			this.LisStep_label.Name = "LisStep_label";
			this.LisStep_label.Size = new System.Drawing.Size(88, 13);
			this.LisStep_label.TabIndex = 16;
			this.LisStep_label.Text = "Шаг записи LIS:";
			// 
			// Accumulate_checkBox
			// 
			this.Accumulate_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.Accumulate_checkBox.Location = new System.Drawing.Point(8, 88);
			this.Accumulate_checkBox.Name = "Accumulate_checkBox";
			this.Accumulate_checkBox.Size = new System.Drawing.Size(88, 22);
			this.Accumulate_checkBox.TabIndex = 25;
			this.Accumulate_checkBox.Text = "Копить";
			// 
			// LisStep_numericUpDown
			// 
			this.LisStep_numericUpDown.DecimalPlaces = 1;
			this.LisStep_numericUpDown.Location = new System.Drawing.Point(8, 56);
			this.LisStep_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.LisStep_numericUpDown.Minimum = new decimal(new int[] {
            304,
            0,
            0,
            0});
			this.LisStep_numericUpDown.Name = "LisStep_numericUpDown";
			this.LisStep_numericUpDown.Size = new System.Drawing.Size(88, 20);
			this.LisStep_numericUpDown.TabIndex = 17;
			this.LisStep_numericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.LisStep_numericUpDown.Value = new decimal(new int[] {
            304,
            0,
            0,
            0});
			// 
			// Time_numericUpDown
			// 
			this.Time_numericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.Time_numericUpDown.Location = new System.Drawing.Point(8, 96);
			this.Time_numericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.Time_numericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.Time_numericUpDown.Name = "Time_numericUpDown";
			this.Time_numericUpDown.Size = new System.Drawing.Size(88, 20);
			this.Time_numericUpDown.TabIndex = 11;
			this.Time_numericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.Time_numericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// User_button
			// 
			this.User_button.Enabled = false;
			this.User_button.Location = new System.Drawing.Point(8, 16);
			this.User_button.Name = "User_button";
			this.User_button.Size = new System.Drawing.Size(88, 0);
			this.User_button.TabIndex = 15;
			this.User_button.Text = "User";
			// 
			// Record_checkBox
			// 
			this.Record_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.Record_checkBox.Location = new System.Drawing.Point(8, 68);
			this.Record_checkBox.Name = "Record_checkBox";
			this.Record_checkBox.Size = new System.Drawing.Size(88, 22);
			this.Record_checkBox.TabIndex = 24;
			this.Record_checkBox.Text = "Писать";
			// 
			// ProfilemerPluginForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(712, 532);
			this.Controls.Add(this.right_groupBox);
			this.Controls.Add(this.GraphControl);
			this.Controls.Add(this.control_groupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MinimumSize = new System.Drawing.Size(720, 548);
			this.Name = "ProfilemerPluginForm";
			this.Text = "allina";
			this.right_groupBox.ResumeLayout(false);
			this.right_groupBox.PerformLayout();
			this.Clb_groupBox.ResumeLayout(false);
			this.control_groupBox.ResumeLayout(false);
			this.control_groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.LisStep_numericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Time_numericUpDown)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        public ZedGraph.ZedGraphControl GraphControl;
        private System.Windows.Forms.GroupBox control_groupBox;
        private System.Windows.Forms.NumericUpDown LisStep_numericUpDown;
        private System.Windows.Forms.NumericUpDown Time_numericUpDown;
        private System.Windows.Forms.Button User_button;
        private System.Windows.Forms.CheckBox Accumulate_checkBox;
        private System.Windows.Forms.CheckBox Record_checkBox;
        private System.Windows.Forms.GroupBox Clb_groupBox;
        private System.Windows.Forms.RadioButton SaveClb_radioButton;
        private System.Windows.Forms.Button ClearClb_button;
        public System.Windows.Forms.RadioButton UseClb_radioButton;
        private System.Windows.Forms.Button Warmup_button;
        private System.Windows.Forms.Label zone1_label;
        private System.Windows.Forms.Label zone2_label;
        private System.Windows.Forms.Label LisStep_label;
        private System.Windows.Forms.GroupBox right_groupBox;
    }
}
