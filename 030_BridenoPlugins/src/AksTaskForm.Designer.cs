using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    // AksTaskForm's designer part, which no piece held, written in its plainest form: the controls
    // the pieces use, wired to their handlers; a button's text is the English name of its handler
    // where the code gives none.
    public partial class AksTaskForm : Form
    {
        private Label lblLink, lblToolClock, lblTask, lblTool, lblCalibration, lblError;
        private Label lblState, lblRemaining, lblStart, lblEnd, V8B7DhqdPn, lblSourceActivity;
        private Button btnAutonomTest, btnReadLongMem, btnSetAgc;
        private NumericUpDown nudAgcNumber, nudAgcValue;
        private CheckBox chkManualAgc;
        private FlowLayoutPanel commandsPanel;
        private GroupBox stateGroupBox;
        private Panel remainingPanel;

        private static Label Caption(string text) => new Label { Text = text, AutoSize = true, Margin = new Padding(3, 6, 3, 3) };

        private static Button HandlerButton(string text, EventHandler click)
        {
            var b = new Button { Text = text, AutoSize = true };
            b.Click += click;
            return b;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            timerall = new Timer(components) { Interval = 1000 };
            timerall.Tick += ClockTimer_Tick;

            var main = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = true, AutoScroll = true };

            // The tool: link state, clock, tool, task, calibration date, last command, error.
            var toolBox = new GroupBox { Text = "Tool", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var toolTable = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Location = new Point(6, 18) };
            lblLink = new Label { Name = "lblLink", AutoSize = true };
            lblToolClock = new Label { Name = "lblToolClock", AutoSize = true };
            lblTool = new Label { Name = "lblTool", AutoSize = true };
            lblTask = new Label { Name = "lblTask", AutoSize = true };
            lblCalibration = new Label { Name = "lblCalibration", AutoSize = true };
            label9 = new Label { Name = "label9", AutoSize = true };
            V8B7DhqdPn = new Label { Name = "V8B7DhqdPn", AutoSize = true, Visible = false };
            lblSourceActivity = new Label { Name = "lblSourceActivity", Text = "Source activity", AutoSize = true, Visible = false };
            toolTable.Controls.Add(Caption("Link:"), 0, 0); toolTable.Controls.Add(lblLink, 1, 0);
            toolTable.Controls.Add(Caption("Tool clock:"), 0, 1); toolTable.Controls.Add(lblToolClock, 1, 1);
            toolTable.Controls.Add(Caption("Tool:"), 0, 2); toolTable.Controls.Add(lblTool, 1, 2);
            toolTable.Controls.Add(Caption("Task:"), 0, 3); toolTable.Controls.Add(lblTask, 1, 3);
            toolTable.Controls.Add(Caption("Calibration:"), 0, 4); toolTable.Controls.Add(lblCalibration, 1, 4);
            toolTable.Controls.Add(Caption("Command:"), 0, 5); toolTable.Controls.Add(label9, 1, 5);
            toolTable.Controls.Add(V8B7DhqdPn, 0, 6); toolTable.Controls.Add(lblSourceActivity, 1, 6);
            toolBox.Controls.Add(toolTable);
            lblError = new Label { Name = "lblError", AutoSize = true, ForeColor = Color.Red };

            // The task: tool group, start, pause (days, hours, minutes) and end.
            groupBox5 = new GroupBox { Text = "Group", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            // The radio buttons stand in the group box itself: SelectedTask reads its controls as radio buttons.
            rbtn_grup1 = new RadioButton { Text = "1", Tag = "1", Width = 38, Checked = true, Location = new Point(8, 18) };
            rbtn_grup2 = new RadioButton { Text = "2", Tag = "2", Width = 38, Location = new Point(48, 18) };
            rbtn_grup3 = new RadioButton { Text = "3", Tag = "3", Width = 38, Location = new Point(88, 18) };
            rbtn_grup4 = new RadioButton { Text = "4", Tag = "4", Width = 38, Location = new Point(128, 18) };
            foreach (var rb in new[] { rbtn_grup1, rbtn_grup2, rbtn_grup3, rbtn_grup4 })
                rb.CheckedChanged += ModeRadioButton_CheckedChanged;
            groupBox5.Controls.AddRange(new Control[] { rbtn_grup1, rbtn_grup2, rbtn_grup3, rbtn_grup4 });

            var taskBox = new GroupBox { Text = "Task", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var taskTable = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Location = new Point(6, 18) };
            dateTimePicker4 = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Width = 150 };
            dateTimePicker5 = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Width = 150, Enabled = false };
            nlframe24 = new NumericUpDown { Maximum = 365, Width = 60 };
            nlframe23 = new NumericUpDown { Maximum = 23, Width = 60 };
            nlframe21 = new NumericUpDown { Maximum = 59, Width = 60 };
            nlframe24.ValueChanged += nlframe24_ValueChanged;
            nlframe23.ValueChanged += nlframe23_ValueChanged;
            nlframe21.ValueChanged += nlframe21_ValueChanged;
            label21 = Caption("Start:"); label63 = Caption("Days:"); label64 = Caption("Hours:"); label65 = Caption("Minutes:"); label16 = Caption("End:");
            taskTable.Controls.Add(label21, 0, 0); taskTable.Controls.Add(dateTimePicker4, 1, 0);
            taskTable.Controls.Add(label63, 0, 1); taskTable.Controls.Add(nlframe24, 1, 1);
            taskTable.Controls.Add(label64, 0, 2); taskTable.Controls.Add(nlframe23, 1, 2);
            taskTable.Controls.Add(label65, 0, 3); taskTable.Controls.Add(nlframe21, 1, 3);
            taskTable.Controls.Add(label16, 0, 4); taskTable.Controls.Add(dateTimePicker5, 1, 4);
            taskBox.Controls.Add(taskTable);

            // The task state: start and end times and the countdown.
            stateGroupBox = new GroupBox { Name = "stateGroupBox", Text = "State", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var stateTable = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Location = new Point(6, 18) };
            lblState = new Label { Name = "lblState", AutoSize = true };
            lblStart = new Label { Name = "lblStart", AutoSize = true };
            lblEnd = new Label { Name = "lblEnd", AutoSize = true };
            lblRemaining = new Label { Name = "lblRemaining", AutoSize = true, Location = new Point(6, 18) };
            remainingPanel = new Panel { Name = "remainingPanel", AutoSize = true, Height = 20 };
            remainingPanel.Controls.Add(lblRemaining);
            remainingPanel.Paint += StatePanel_Paint;
            stateTable.Controls.Add(Caption("State:"), 0, 0); stateTable.Controls.Add(lblState, 1, 0);
            stateTable.Controls.Add(Caption("Start:"), 0, 1); stateTable.Controls.Add(lblStart, 1, 1);
            stateTable.Controls.Add(Caption("End:"), 0, 2); stateTable.Controls.Add(lblEnd, 1, 2);
            stateTable.Controls.Add(Caption("Remaining:"), 0, 3); stateTable.Controls.Add(remainingPanel, 1, 3);
            stateGroupBox.Controls.Add(stateTable);

            // AGC of the tool.
            var agcBox = new GroupBox { Text = "AGC", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var agc = new FlowLayoutPanel { AutoSize = true, Location = new Point(6, 18) };
            nudAgcNumber = new NumericUpDown { Name = "nudAgcNumber", Maximum = 3, Width = 50 };
            chkManualAgc = new CheckBox { Name = "chkManualAgc", Text = "Manual", AutoSize = true };
            chkManualAgc.CheckedChanged += ManualAgcCheckBox_CheckedChanged;
            nudAgcValue = new NumericUpDown { Name = "nudAgcValue", Maximum = 255, Width = 60, Enabled = false };
            btnSetAgc = HandlerButton("Set AGC", SetAgcButton_Click);
            agc.Controls.AddRange(new Control[] { nudAgcNumber, chkManualAgc, nudAgcValue, btnSetAgc });
            agcBox.Controls.Add(agc);

            // Commands.
            commandsPanel = new FlowLayoutPanel { Name = "commandsPanel", AutoSize = true, MaximumSize = new Size(560, 0) };
            but_start = HandlerButton("Start", StartButton_Click);
            btnAutonomTest = HandlerButton("Autonom test", btnAutonomTest_Click);
            btnAutonomTest.Enabled = false;
            btnReadLongMem = HandlerButton("Read long memory", btnReadLongMem_Click);
            btnReadLongMem.Enabled = false;
            commandsPanel.Controls.AddRange(new Control[]
            {
                but_start, btnAutonomTest, btnReadLongMem,
                HandlerButton("Clear archive", btnClearArchive_Click),
                HandlerButton("Restore", btnRestore_Click),
                HandlerButton("Service", btnService_Click),
                HandlerButton("Reconnect", btnReconnect_Click),
                HandlerButton("Well info", btnWellInfo_Click),
                HandlerButton("Hand scan", btnHandScan_Click),
                HandlerButton("Show calibrations", ShowCalibrations_Click),
            });

            main.Controls.AddRange(new Control[] { toolBox, groupBox5, taskBox, stateGroupBox, agcBox, commandsPanel, lblError });
            Controls.Add(main);
            Text = "AKS task";
            ClientSize = new Size(900, 620);
            StartPosition = FormStartPosition.CenterScreen;
            FormClosing += AksTaskForm_FormClosing;
        }
    }
}
