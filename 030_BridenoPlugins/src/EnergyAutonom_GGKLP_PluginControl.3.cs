using System;
using System.Windows.Forms;
using System.Drawing;
using ZedGraph;

namespace Brideno.Plugins
{
    public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
    {
        /// <summary>
        /// Builds the panel; settings stay disabled until enabled elsewhere, value minimum 0.1.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            modeLabel = new System.Windows.Forms.Label();
            modeComboBox = new System.Windows.Forms.ComboBox();
            selectButton = new System.Windows.Forms.Button();
            resultsFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            applyButton = new System.Windows.Forms.Button();
            settingsPanel = new System.Windows.Forms.Panel();
            parametersGroupBox = new System.Windows.Forms.GroupBox();
            timeLabel = new System.Windows.Forms.Label();
            timePicker = new System.Windows.Forms.DateTimePicker();
            setButton = new System.Windows.Forms.Button();
            valueLabel = new System.Windows.Forms.Label();
            valueNumericUpDown = new System.Windows.Forms.NumericUpDown();
            startButton = new System.Windows.Forms.Button();
            updateTimer = new System.Windows.Forms.Timer(components);
            graphControl = new ZedGraph.ZedGraphControl();
            secondGraphCheckBox = new System.Windows.Forms.CheckBox();
            controlGroupBox = new System.Windows.Forms.GroupBox();
            controlCheckBox = new System.Windows.Forms.CheckBox();
            firstControlButton = new System.Windows.Forms.Button();
            secondControlButton = new System.Windows.Forms.Button();
            controlNumericUpDown = new System.Windows.Forms.NumericUpDown();
            controlLabel = new System.Windows.Forms.Label();
            graphPanel = new System.Windows.Forms.Panel();
            firstGraphCheckBox = new System.Windows.Forms.CheckBox();
            topPanel = new System.Windows.Forms.Panel();
            settingsPanel.SuspendLayout();
            parametersGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)valueNumericUpDown).BeginInit();
            controlGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)controlNumericUpDown).BeginInit();
            graphPanel.SuspendLayout();
            topPanel.SuspendLayout();
            SuspendLayout();
            // 
            // modeLabel
            // 
            modeLabel.AutoSize = true;
            modeLabel.Location = new System.Drawing.Point(0, 0);
            modeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            modeLabel.Name = "";
            modeLabel.Size = new System.Drawing.Size(40, 16);
            modeLabel.TabIndex = 5;
            modeLabel.Text = "";
            // 
            // modeComboBox
            // 
            modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            modeComboBox.FormattingEnabled = true;
            modeComboBox.Location = new System.Drawing.Point(4, 20);
            modeComboBox.Margin = new System.Windows.Forms.Padding(4);
            modeComboBox.Name = "";
            modeComboBox.Size = new System.Drawing.Size(112, 24);
            modeComboBox.TabIndex = 4;
            // 
            // selectButton
            // 
            selectButton.Font = new System.Drawing.Font("", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            selectButton.Location = new System.Drawing.Point(131, 18);
            selectButton.Margin = new System.Windows.Forms.Padding(4);
            selectButton.Name = "";
            selectButton.Size = new System.Drawing.Size(145, 28);
            selectButton.TabIndex = 6;
            selectButton.Text = "";
            selectButton.UseVisualStyleBackColor = true;
            selectButton.Click += new System.EventHandler(selectButton_Click);
            // 
            // resultsFlowPanel
            // 
            resultsFlowPanel.AutoScroll = true;
            resultsFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            resultsFlowPanel.Location = new System.Drawing.Point(296, 4);
            resultsFlowPanel.Margin = new System.Windows.Forms.Padding(4);
            resultsFlowPanel.Name = "";
            resultsFlowPanel.Size = new System.Drawing.Size(616, 332);
            resultsFlowPanel.TabIndex = 7;
            resultsFlowPanel.WrapContents = false;
            // 
            // applyButton
            // 
            applyButton.Font = new System.Drawing.Font("", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            applyButton.Location = new System.Drawing.Point(28, 52);
            applyButton.Margin = new System.Windows.Forms.Padding(4);
            applyButton.Name = "";
            applyButton.Size = new System.Drawing.Size(145, 28);
            applyButton.TabIndex = 8;
            applyButton.Text = "";
            applyButton.UseVisualStyleBackColor = true;
            applyButton.Click += new System.EventHandler(applyButton_Click);
            // 
            // settingsPanel
            // 
            settingsPanel.Controls.Add(parametersGroupBox);
            settingsPanel.Controls.Add(applyButton);
            settingsPanel.Controls.Add(startButton);
            settingsPanel.Enabled = false;
            settingsPanel.Location = new System.Drawing.Point(8, 55);
            settingsPanel.Margin = new System.Windows.Forms.Padding(4);
            settingsPanel.Name = "";
            settingsPanel.Size = new System.Drawing.Size(280, 281);
            settingsPanel.TabIndex = 9;
            // 
            // parametersGroupBox
            // 
            parametersGroupBox.Controls.Add(timeLabel);
            parametersGroupBox.Controls.Add(timePicker);
            parametersGroupBox.Controls.Add(setButton);
            parametersGroupBox.Controls.Add(valueLabel);
            parametersGroupBox.Controls.Add(valueNumericUpDown);
            parametersGroupBox.Location = new System.Drawing.Point(16, 87);
            parametersGroupBox.Margin = new System.Windows.Forms.Padding(4);
            parametersGroupBox.Name = "";
            parametersGroupBox.Padding = new System.Windows.Forms.Padding(4);
            parametersGroupBox.Size = new System.Drawing.Size(257, 180);
            parametersGroupBox.TabIndex = 13;
            parametersGroupBox.TabStop = false;
            parametersGroupBox.Text = "";
            // 
            // timeLabel
            // 
            timeLabel.AutoSize = true;
            timeLabel.Location = new System.Drawing.Point(8, 30);
            timeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            timeLabel.Name = "";
            timeLabel.Size = new System.Drawing.Size(99, 16);
            timeLabel.TabIndex = 15;
            timeLabel.Text = "";
            // 
            // timePicker
            // 
            timePicker.CustomFormat = "";
            timePicker.Font = new System.Drawing.Font("", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
            timePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            timePicker.Location = new System.Drawing.Point(8, 49);
            timePicker.Margin = new System.Windows.Forms.Padding(4);
            timePicker.Name = "";
            timePicker.ShowUpDown = true;
            timePicker.Size = new System.Drawing.Size(235, 30);
            timePicker.TabIndex = 14;
            // 
            // setButton
            // 
            setButton.Font = new System.Drawing.Font("", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            setButton.Location = new System.Drawing.Point(8, 133);
            setButton.Margin = new System.Windows.Forms.Padding(4);
            setButton.Name = "";
            setButton.Size = new System.Drawing.Size(236, 37);
            setButton.TabIndex = 9;
            setButton.Text = "";
            setButton.UseVisualStyleBackColor = true;
            setButton.Click += new System.EventHandler(setButton_Click);
            // 
            // valueLabel
            // 
            valueLabel.AutoSize = true;
            valueLabel.Location = new System.Drawing.Point(77, 98);
            valueLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            valueLabel.Name = "";
            valueLabel.Size = new System.Drawing.Size(45, 16);
            valueLabel.TabIndex = 12;
            valueLabel.Text = "";
            // 
            // valueNumericUpDown
            // 
            valueNumericUpDown.DecimalPlaces = 1;
            valueNumericUpDown.Font = new System.Drawing.Font("", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
            valueNumericUpDown.Location = new System.Drawing.Point(137, 89);
            valueNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            valueNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            valueNumericUpDown.Name = "";
            valueNumericUpDown.Size = new System.Drawing.Size(107, 30);
            valueNumericUpDown.TabIndex = 11;
            valueNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // startButton
            // 
            startButton.Location = new System.Drawing.Point(28, 16);
            startButton.Margin = new System.Windows.Forms.Padding(4);
            startButton.Name = "";
            startButton.Size = new System.Drawing.Size(145, 28);
            startButton.TabIndex = 6;
            startButton.Text = "";
            startButton.UseVisualStyleBackColor = true;
            startButton.Click += new System.EventHandler(startButton_Click);
            // 
            // updateTimer
            // 
            updateTimer.Interval = 1000;
            updateTimer.Tick += new System.EventHandler(updateTimer_Tick);
            // 
            // graphControl
            // 
            graphControl.ContextMenuStrip = null;
            graphControl.CursorEnabled = false;
            graphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            graphControl.CursorValuesVisible = true;
            graphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            graphControl.IsEnableSelection = true;
            graphControl.IsShowPointValues = true;
            graphControl.Location = new System.Drawing.Point(4, 32);
            graphControl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            graphControl.Name = "";
            graphControl.NextSelectionEveryTime = false;
            graphControl.ScrollGrace = 0d;
            graphControl.ScrollMaxX = 0d;
            graphControl.ScrollMaxY = 0d;
            graphControl.ScrollMaxY2 = 0d;
            graphControl.ScrollMinX = 0d;
            graphControl.ScrollMinY = 0d;
            graphControl.SelectedPointIndex = -1;
            graphControl.ShowToolTips = true;
            graphControl.Size = new System.Drawing.Size(741, 273);
            graphControl.TabIndex = 10;
            // 
            // secondGraphCheckBox
            // 
            secondGraphCheckBox.AutoSize = true;
            secondGraphCheckBox.Checked = true;
            secondGraphCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            secondGraphCheckBox.Location = new System.Drawing.Point(96, 9);
            secondGraphCheckBox.Name = "";
            secondGraphCheckBox.Size = new System.Drawing.Size(101, 20);
            secondGraphCheckBox.TabIndex = 11;
            secondGraphCheckBox.Text = "";
            secondGraphCheckBox.UseVisualStyleBackColor = true;
            secondGraphCheckBox.CheckedChanged += new System.EventHandler(secondGraphCheckBox_CheckedChanged);
            // 
            // controlGroupBox
            // 
            controlGroupBox.Controls.Add(controlCheckBox);
            controlGroupBox.Controls.Add(firstControlButton);
            controlGroupBox.Controls.Add(secondControlButton);
            controlGroupBox.Controls.Add(controlNumericUpDown);
            controlGroupBox.Controls.Add(controlLabel);
            controlGroupBox.Location = new System.Drawing.Point(752, 32);
            controlGroupBox.Name = "";
            controlGroupBox.Size = new System.Drawing.Size(149, 191);
            controlGroupBox.TabIndex = 12;
            controlGroupBox.TabStop = false;
            controlGroupBox.Text = "";
            // 
            // controlCheckBox
            // 
            controlCheckBox.AutoSize = true;
            controlCheckBox.Checked = true;
            controlCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            controlCheckBox.Location = new System.Drawing.Point(6, 154);
            controlCheckBox.Name = "";
            controlCheckBox.Size = new System.Drawing.Size(141, 20);
            controlCheckBox.TabIndex = 3;
            controlCheckBox.Text = "";
            controlCheckBox.UseVisualStyleBackColor = true;
            controlCheckBox.CheckedChanged += new System.EventHandler(controlCheckBox_CheckedChanged);
            // 
            // firstControlButton
            // 
            firstControlButton.Location = new System.Drawing.Point(6, 120);
            firstControlButton.Name = "";
            firstControlButton.Size = new System.Drawing.Size(105, 28);
            firstControlButton.TabIndex = 2;
            firstControlButton.Text = "";
            firstControlButton.UseVisualStyleBackColor = true;
            firstControlButton.Click += new System.EventHandler(firstControlButton_Click);
            // 
            // secondControlButton
            // 
            secondControlButton.Location = new System.Drawing.Point(6, 91);
            secondControlButton.Name = "";
            secondControlButton.Size = new System.Drawing.Size(105, 28);
            secondControlButton.TabIndex = 2;
            secondControlButton.Text = "";
            secondControlButton.UseVisualStyleBackColor = true;
            secondControlButton.Click += new System.EventHandler(secondControlButton_Click);
            // 
            // controlNumericUpDown
            // 
            controlNumericUpDown.Font = new System.Drawing.Font("", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
            controlNumericUpDown.Location = new System.Drawing.Point(6, 56);
            controlNumericUpDown.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            controlNumericUpDown.Name = "";
            controlNumericUpDown.Size = new System.Drawing.Size(105, 27);
            controlNumericUpDown.TabIndex = 1;
            controlNumericUpDown.Value = new decimal(new int[] { 2700, 0, 0, 0 });
            // 
            // controlLabel
            // 
            controlLabel.AutoSize = true;
            controlLabel.Font = new System.Drawing.Font("", 7.8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            controlLabel.Location = new System.Drawing.Point(20, 30);
            controlLabel.Name = "";
            controlLabel.Size = new System.Drawing.Size(17, 16);
            controlLabel.TabIndex = 0;
            controlLabel.Text = "";
            // 
            // graphPanel
            // 
            graphPanel.Controls.Add(controlGroupBox);
            graphPanel.Controls.Add(firstGraphCheckBox);
            graphPanel.Controls.Add(secondGraphCheckBox);
            graphPanel.Controls.Add(graphControl);
            graphPanel.Location = new System.Drawing.Point(8, 343);
            graphPanel.Name = "";
            graphPanel.Size = new System.Drawing.Size(904, 305);
            graphPanel.TabIndex = 13;
            graphPanel.TabStop = false;
            // 
            // firstGraphCheckBox
            // 
            firstGraphCheckBox.AutoSize = true;
            firstGraphCheckBox.Checked = true;
            firstGraphCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            firstGraphCheckBox.Location = new System.Drawing.Point(4, 9);
            firstGraphCheckBox.Name = "";
            firstGraphCheckBox.Size = new System.Drawing.Size(66, 20);
            firstGraphCheckBox.TabIndex = 11;
            firstGraphCheckBox.Text = "";
            firstGraphCheckBox.UseVisualStyleBackColor = true;
            firstGraphCheckBox.CheckedChanged += new System.EventHandler(firstGraphCheckBox_CheckedChanged);
            // 
            // topPanel
            // 
            topPanel.Controls.Add(modeComboBox);
            topPanel.Controls.Add(modeLabel);
            topPanel.Controls.Add(selectButton);
            topPanel.Location = new System.Drawing.Point(8, 3);
            topPanel.Name = "";
            topPanel.Size = new System.Drawing.Size(281, 48);
            topPanel.TabIndex = 0;
            // 
            // EnergyAutonom_GGKLP_PluginControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(topPanel);
            Controls.Add(graphPanel);
            Controls.Add(settingsPanel);
            Controls.Add(resultsFlowPanel);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "";
            Size = new System.Drawing.Size(923, 656);
            settingsPanel.ResumeLayout(false);
            parametersGroupBox.ResumeLayout(false);
            parametersGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)valueNumericUpDown).EndInit();
            controlGroupBox.ResumeLayout(false);
            controlGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)controlNumericUpDown).EndInit();
            graphPanel.ResumeLayout(false);
            graphPanel.PerformLayout();
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
