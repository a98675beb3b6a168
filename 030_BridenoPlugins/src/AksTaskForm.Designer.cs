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
        private Label zMj7cns6Sq, C5iD9vDVfJ, pxADG0mJL5, zMED1jgkWT, aYD7Og3SvW, R7PDW76JVn;
        private Label TOe7HM8lcP, xRU7Mo1GpR, Sip7Iu2cZq, PyH7riijDu, V8B7DhqdPn, hPD7sGU1Tl;
        private Button W4mDbE4EE3, LKaDnCA6Vw, XIr7pATHNL;
        private NumericUpDown oOS7QkuIr5, RlW7A0eRNT;
        private CheckBox HtS776T6u1;
        private FlowLayoutPanel GjXDPfPgd9;
        private GroupBox MUw7LUxNJ9;
        private Panel FyU7jpyuAK;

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
            zMj7cns6Sq = new Label { Name = "zMj7cns6Sq", AutoSize = true };
            C5iD9vDVfJ = new Label { Name = "C5iD9vDVfJ", AutoSize = true };
            zMED1jgkWT = new Label { Name = "zMED1jgkWT", AutoSize = true };
            pxADG0mJL5 = new Label { Name = "pxADG0mJL5", AutoSize = true };
            aYD7Og3SvW = new Label { Name = "aYD7Og3SvW", AutoSize = true };
            label9 = new Label { Name = "label9", AutoSize = true };
            V8B7DhqdPn = new Label { Name = "V8B7DhqdPn", AutoSize = true, Visible = false };
            hPD7sGU1Tl = new Label { Name = "hPD7sGU1Tl", Text = "Source activity", AutoSize = true, Visible = false };
            toolTable.Controls.Add(Caption("Link:"), 0, 0); toolTable.Controls.Add(zMj7cns6Sq, 1, 0);
            toolTable.Controls.Add(Caption("Tool clock:"), 0, 1); toolTable.Controls.Add(C5iD9vDVfJ, 1, 1);
            toolTable.Controls.Add(Caption("Tool:"), 0, 2); toolTable.Controls.Add(zMED1jgkWT, 1, 2);
            toolTable.Controls.Add(Caption("Task:"), 0, 3); toolTable.Controls.Add(pxADG0mJL5, 1, 3);
            toolTable.Controls.Add(Caption("Calibration:"), 0, 4); toolTable.Controls.Add(aYD7Og3SvW, 1, 4);
            toolTable.Controls.Add(Caption("Command:"), 0, 5); toolTable.Controls.Add(label9, 1, 5);
            toolTable.Controls.Add(V8B7DhqdPn, 0, 6); toolTable.Controls.Add(hPD7sGU1Tl, 1, 6);
            toolBox.Controls.Add(toolTable);
            R7PDW76JVn = new Label { Name = "R7PDW76JVn", AutoSize = true, ForeColor = Color.Red };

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
            MUw7LUxNJ9 = new GroupBox { Name = "MUw7LUxNJ9", Text = "State", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var stateTable = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Location = new Point(6, 18) };
            TOe7HM8lcP = new Label { Name = "TOe7HM8lcP", AutoSize = true };
            Sip7Iu2cZq = new Label { Name = "Sip7Iu2cZq", AutoSize = true };
            PyH7riijDu = new Label { Name = "PyH7riijDu", AutoSize = true };
            xRU7Mo1GpR = new Label { Name = "xRU7Mo1GpR", AutoSize = true, Location = new Point(6, 18) };
            FyU7jpyuAK = new Panel { Name = "FyU7jpyuAK", AutoSize = true, Height = 20 };
            FyU7jpyuAK.Controls.Add(xRU7Mo1GpR);
            FyU7jpyuAK.Paint += StatePanel_Paint;
            stateTable.Controls.Add(Caption("State:"), 0, 0); stateTable.Controls.Add(TOe7HM8lcP, 1, 0);
            stateTable.Controls.Add(Caption("Start:"), 0, 1); stateTable.Controls.Add(Sip7Iu2cZq, 1, 1);
            stateTable.Controls.Add(Caption("End:"), 0, 2); stateTable.Controls.Add(PyH7riijDu, 1, 2);
            stateTable.Controls.Add(Caption("Remaining:"), 0, 3); stateTable.Controls.Add(FyU7jpyuAK, 1, 3);
            MUw7LUxNJ9.Controls.Add(stateTable);

            // AGC of the tool.
            var agcBox = new GroupBox { Text = "AGC", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var agc = new FlowLayoutPanel { AutoSize = true, Location = new Point(6, 18) };
            oOS7QkuIr5 = new NumericUpDown { Name = "oOS7QkuIr5", Maximum = 3, Width = 50 };
            HtS776T6u1 = new CheckBox { Name = "HtS776T6u1", Text = "Manual", AutoSize = true };
            HtS776T6u1.CheckedChanged += ManualAgcCheckBox_CheckedChanged;
            RlW7A0eRNT = new NumericUpDown { Name = "RlW7A0eRNT", Maximum = 255, Width = 60, Enabled = false };
            XIr7pATHNL = HandlerButton("Set AGC", SetAgcButton_Click);
            agc.Controls.AddRange(new Control[] { oOS7QkuIr5, HtS776T6u1, RlW7A0eRNT, XIr7pATHNL });
            agcBox.Controls.Add(agc);

            // Commands.
            GjXDPfPgd9 = new FlowLayoutPanel { Name = "GjXDPfPgd9", AutoSize = true, MaximumSize = new Size(560, 0) };
            but_start = HandlerButton("Start", StartButton_Click);
            W4mDbE4EE3 = HandlerButton("Autonom test", btnAutonomTest_Click);
            W4mDbE4EE3.Enabled = false;
            LKaDnCA6Vw = HandlerButton("Read long memory", btnReadLongMem_Click);
            LKaDnCA6Vw.Enabled = false;
            GjXDPfPgd9.Controls.AddRange(new Control[]
            {
                but_start, W4mDbE4EE3, LKaDnCA6Vw,
                HandlerButton("Clear archive", btnClearArchive_Click),
                HandlerButton("Restore", btnRestore_Click),
                HandlerButton("Service", btnService_Click),
                HandlerButton("Reconnect", btnReconnect_Click),
                HandlerButton("Well info", btnWellInfo_Click),
                HandlerButton("Hand scan", btnHandScan_Click),
                HandlerButton("Show calibrations", ShowCalibrations_Click),
            });

            main.Controls.AddRange(new Control[] { toolBox, groupBox5, taskBox, MUw7LUxNJ9, agcBox, GjXDPfPgd9, R7PDW76JVn });
            Controls.Add(main);
            Text = "AKS task";
            ClientSize = new Size(900, 620);
            StartPosition = FormStartPosition.CenterScreen;
            FormClosing += AksTaskForm_FormClosing;
        }
    }
}
