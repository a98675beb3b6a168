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
            TxtWorkingMode = new System.Windows.Forms.Label();
            cmbComPort = new System.Windows.Forms.ComboBox();
            btnConnect = new System.Windows.Forms.Button();
            OutPanel = new System.Windows.Forms.FlowLayoutPanel();
            btnRefreshPorts = new System.Windows.Forms.Button();
            OutputWrapper = new System.Windows.Forms.Panel();
            parametersGroupBox = new System.Windows.Forms.GroupBox();
            timeLabel = new System.Windows.Forms.Label();
            Time = new System.Windows.Forms.DateTimePicker();
            setButton = new System.Windows.Forms.Button();
            valueLabel = new System.Windows.Forms.Label();
            RegParameter = new System.Windows.Forms.NumericUpDown();
            startButton = new System.Windows.Forms.Button();
            timer1 = new System.Windows.Forms.Timer(components);
            ZedGraphKLP = new ZedGraphCursorControl();
            Chx_EnableFilter = new System.Windows.Forms.CheckBox();
            controlGroupBox = new System.Windows.Forms.GroupBox();
            chkAutoGain = new System.Windows.Forms.CheckBox();
            firstControlButton = new System.Windows.Forms.Button();
            secondControlButton = new System.Windows.Forms.Button();
            NumberUpDown_CurrLampLevel = new System.Windows.Forms.NumericUpDown();
            controlLabel = new System.Windows.Forms.Label();
            GraphPanel = new System.Windows.Forms.Panel();
            Chx_EnergyCurve = new System.Windows.Forms.CheckBox();
            OutPanelAddressWrapper = new System.Windows.Forms.Panel();
            OutputWrapper.SuspendLayout();
            parametersGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)RegParameter).BeginInit();
            controlGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)NumberUpDown_CurrLampLevel).BeginInit();
            GraphPanel.SuspendLayout();
            OutPanelAddressWrapper.SuspendLayout();
            SuspendLayout();
            // 
            // TxtWorkingMode
            // 
            TxtWorkingMode.AutoSize = true;
            TxtWorkingMode.Location = new System.Drawing.Point(0, 0);
            TxtWorkingMode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            TxtWorkingMode.Name = "";
            TxtWorkingMode.Size = new System.Drawing.Size(40, 16);
            TxtWorkingMode.TabIndex = 5;
            TxtWorkingMode.Text = "";
            // 
            // cmbComPort
            // 
            cmbComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbComPort.FormattingEnabled = true;
            cmbComPort.Location = new System.Drawing.Point(4, 20);
            cmbComPort.Margin = new System.Windows.Forms.Padding(4);
            cmbComPort.Name = "";
            cmbComPort.Size = new System.Drawing.Size(112, 24);
            cmbComPort.TabIndex = 4;
            // 
            // btnConnect
            // 
            btnConnect.Font = new System.Drawing.Font("", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            btnConnect.Location = new System.Drawing.Point(131, 18);
            btnConnect.Margin = new System.Windows.Forms.Padding(4);
            btnConnect.Name = "";
            btnConnect.Size = new System.Drawing.Size(145, 28);
            btnConnect.TabIndex = 6;
            btnConnect.Text = "";
            btnConnect.UseVisualStyleBackColor = true;
            btnConnect.Click += new System.EventHandler(selectButton_Click);
            // 
            // OutPanel
            // 
            OutPanel.AutoScroll = true;
            OutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            OutPanel.Location = new System.Drawing.Point(296, 4);
            OutPanel.Margin = new System.Windows.Forms.Padding(4);
            OutPanel.Name = "";
            OutPanel.Size = new System.Drawing.Size(616, 332);
            OutPanel.TabIndex = 7;
            OutPanel.WrapContents = false;
            // 
            // btnRefreshPorts
            // 
            btnRefreshPorts.Font = new System.Drawing.Font("", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            btnRefreshPorts.Location = new System.Drawing.Point(28, 52);
            btnRefreshPorts.Margin = new System.Windows.Forms.Padding(4);
            btnRefreshPorts.Name = "";
            btnRefreshPorts.Size = new System.Drawing.Size(145, 28);
            btnRefreshPorts.TabIndex = 8;
            btnRefreshPorts.Text = "";
            btnRefreshPorts.UseVisualStyleBackColor = true;
            btnRefreshPorts.Click += new System.EventHandler(applyButton_Click);
            // 
            // OutputWrapper
            // 
            OutputWrapper.Controls.Add(parametersGroupBox);
            OutputWrapper.Controls.Add(btnRefreshPorts);
            OutputWrapper.Controls.Add(startButton);
            OutputWrapper.Enabled = false;
            OutputWrapper.Location = new System.Drawing.Point(8, 55);
            OutputWrapper.Margin = new System.Windows.Forms.Padding(4);
            OutputWrapper.Name = "";
            OutputWrapper.Size = new System.Drawing.Size(280, 281);
            OutputWrapper.TabIndex = 9;
            // 
            // parametersGroupBox
            // 
            parametersGroupBox.Controls.Add(timeLabel);
            parametersGroupBox.Controls.Add(Time);
            parametersGroupBox.Controls.Add(setButton);
            parametersGroupBox.Controls.Add(valueLabel);
            parametersGroupBox.Controls.Add(RegParameter);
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
            // Time
            // 
            Time.CustomFormat = "";
            Time.Font = new System.Drawing.Font("", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
            Time.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            Time.Location = new System.Drawing.Point(8, 49);
            Time.Margin = new System.Windows.Forms.Padding(4);
            Time.Name = "";
            Time.ShowUpDown = true;
            Time.Size = new System.Drawing.Size(235, 30);
            Time.TabIndex = 14;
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
            setButton.Click += new System.EventHandler(toolStripButton_WriteParameters_Click);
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
            // RegParameter
            // 
            RegParameter.DecimalPlaces = 1;
            RegParameter.Font = new System.Drawing.Font("", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
            RegParameter.Location = new System.Drawing.Point(137, 89);
            RegParameter.Margin = new System.Windows.Forms.Padding(4);
            RegParameter.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            RegParameter.Name = "";
            RegParameter.Size = new System.Drawing.Size(107, 30);
            RegParameter.TabIndex = 11;
            RegParameter.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new System.EventHandler(ReadTimer_Tick);
            // 
            // ZedGraphKLP
            // 
            ZedGraphKLP.ContextMenuStrip = null;
            ZedGraphKLP.CursorEnabled = false;
            ZedGraphKLP.CursorModiferKeys = System.Windows.Forms.Keys.None;
            ZedGraphKLP.CursorValuesVisible = true;
            ZedGraphKLP.EditModifierKeys = System.Windows.Forms.Keys.None;
            ZedGraphKLP.IsEnableSelection = true;
            ZedGraphKLP.IsShowPointValues = true;
            ZedGraphKLP.Location = new System.Drawing.Point(4, 32);
            ZedGraphKLP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            ZedGraphKLP.Name = "";
            ZedGraphKLP.NextSelectionEveryTime = false;
            ZedGraphKLP.ScrollGrace = 0d;
            ZedGraphKLP.ScrollMaxX = 0d;
            ZedGraphKLP.ScrollMaxY = 0d;
            ZedGraphKLP.ScrollMaxY2 = 0d;
            ZedGraphKLP.ScrollMinX = 0d;
            ZedGraphKLP.ScrollMinY = 0d;
            ZedGraphKLP.SelectedPointIndex = -1;
            ZedGraphKLP.ShowToolTips = true;
            ZedGraphKLP.Size = new System.Drawing.Size(741, 273);
            ZedGraphKLP.TabIndex = 10;
            // 
            // Chx_EnableFilter
            // 
            Chx_EnableFilter.AutoSize = true;
            Chx_EnableFilter.Checked = true;
            Chx_EnableFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            Chx_EnableFilter.Location = new System.Drawing.Point(96, 9);
            Chx_EnableFilter.Name = "";
            Chx_EnableFilter.Size = new System.Drawing.Size(101, 20);
            Chx_EnableFilter.TabIndex = 11;
            Chx_EnableFilter.Text = "";
            Chx_EnableFilter.UseVisualStyleBackColor = true;
            Chx_EnableFilter.CheckedChanged += new System.EventHandler(Chx_EnableFilter_CheckedChanged);
            // 
            // controlGroupBox
            // 
            controlGroupBox.Controls.Add(chkAutoGain);
            controlGroupBox.Controls.Add(firstControlButton);
            controlGroupBox.Controls.Add(secondControlButton);
            controlGroupBox.Controls.Add(NumberUpDown_CurrLampLevel);
            controlGroupBox.Controls.Add(controlLabel);
            controlGroupBox.Location = new System.Drawing.Point(752, 32);
            controlGroupBox.Name = "";
            controlGroupBox.Size = new System.Drawing.Size(149, 191);
            controlGroupBox.TabIndex = 12;
            controlGroupBox.TabStop = false;
            controlGroupBox.Text = "";
            // 
            // chkAutoGain
            // 
            chkAutoGain.AutoSize = true;
            chkAutoGain.Checked = true;
            chkAutoGain.CheckState = System.Windows.Forms.CheckState.Checked;
            chkAutoGain.Location = new System.Drawing.Point(6, 154);
            chkAutoGain.Name = "";
            chkAutoGain.Size = new System.Drawing.Size(141, 20);
            chkAutoGain.TabIndex = 3;
            chkAutoGain.Text = "";
            chkAutoGain.UseVisualStyleBackColor = true;
            chkAutoGain.CheckedChanged += new System.EventHandler(controlCheckBox_CheckedChanged);
            // 
            // firstControlButton
            // 
            firstControlButton.Location = new System.Drawing.Point(6, 120);
            firstControlButton.Name = "";
            firstControlButton.Size = new System.Drawing.Size(105, 28);
            firstControlButton.TabIndex = 2;
            firstControlButton.Text = "";
            firstControlButton.UseVisualStyleBackColor = true;
            firstControlButton.Click += new System.EventHandler(toolStripButton_SetLamps_Click);
            // 
            // secondControlButton
            // 
            secondControlButton.Location = new System.Drawing.Point(6, 91);
            secondControlButton.Name = "";
            secondControlButton.Size = new System.Drawing.Size(105, 28);
            secondControlButton.TabIndex = 2;
            secondControlButton.Text = "";
            secondControlButton.UseVisualStyleBackColor = true;
            secondControlButton.Click += new System.EventHandler(toolStripButton_SetLampsAll_Click);
            // 
            // NumberUpDown_CurrLampLevel
            // 
            NumberUpDown_CurrLampLevel.Font = new System.Drawing.Font("", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
            NumberUpDown_CurrLampLevel.Location = new System.Drawing.Point(6, 56);
            NumberUpDown_CurrLampLevel.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            NumberUpDown_CurrLampLevel.Name = "";
            NumberUpDown_CurrLampLevel.Size = new System.Drawing.Size(105, 27);
            NumberUpDown_CurrLampLevel.TabIndex = 1;
            NumberUpDown_CurrLampLevel.Value = new decimal(new int[] { 2700, 0, 0, 0 });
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
            // GraphPanel
            // 
            GraphPanel.Controls.Add(controlGroupBox);
            GraphPanel.Controls.Add(Chx_EnergyCurve);
            GraphPanel.Controls.Add(Chx_EnableFilter);
            GraphPanel.Controls.Add(ZedGraphKLP);
            GraphPanel.Location = new System.Drawing.Point(8, 343);
            GraphPanel.Name = "";
            GraphPanel.Size = new System.Drawing.Size(904, 305);
            GraphPanel.TabIndex = 13;
            GraphPanel.TabStop = false;
            // 
            // Chx_EnergyCurve
            // 
            Chx_EnergyCurve.AutoSize = true;
            Chx_EnergyCurve.Checked = true;
            Chx_EnergyCurve.CheckState = System.Windows.Forms.CheckState.Checked;
            Chx_EnergyCurve.Location = new System.Drawing.Point(4, 9);
            Chx_EnergyCurve.Name = "";
            Chx_EnergyCurve.Size = new System.Drawing.Size(66, 20);
            Chx_EnergyCurve.TabIndex = 11;
            Chx_EnergyCurve.Text = "";
            Chx_EnergyCurve.UseVisualStyleBackColor = true;
            Chx_EnergyCurve.CheckedChanged += new System.EventHandler(Chx_EnergyCurve_CheckedChanged);
            // 
            // OutPanelAddressWrapper
            // 
            OutPanelAddressWrapper.Controls.Add(cmbComPort);
            OutPanelAddressWrapper.Controls.Add(TxtWorkingMode);
            OutPanelAddressWrapper.Controls.Add(btnConnect);
            OutPanelAddressWrapper.Location = new System.Drawing.Point(8, 3);
            OutPanelAddressWrapper.Name = "";
            OutPanelAddressWrapper.Size = new System.Drawing.Size(281, 48);
            OutPanelAddressWrapper.TabIndex = 0;
            // 
            // EnergyAutonom_GGKLP_PluginControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(OutPanelAddressWrapper);
            Controls.Add(GraphPanel);
            Controls.Add(OutputWrapper);
            Controls.Add(OutPanel);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "";
            Size = new System.Drawing.Size(923, 656);
            OutputWrapper.ResumeLayout(false);
            parametersGroupBox.ResumeLayout(false);
            parametersGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)RegParameter).EndInit();
            controlGroupBox.ResumeLayout(false);
            controlGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)NumberUpDown_CurrLampLevel).EndInit();
            GraphPanel.ResumeLayout(false);
            GraphPanel.PerformLayout();
            OutPanelAddressWrapper.ResumeLayout(false);
            OutPanelAddressWrapper.PerformLayout();
            ResumeLayout(false);
        }
    }
}
