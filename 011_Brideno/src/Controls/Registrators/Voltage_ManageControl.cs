using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Controls.Registrators
{
    public class Voltage_ManageControl : UserControl
    {
        public event EventHandler<RegCmdEventArgs> RegCommandSent;
        private IContainer components;
        private CheckBox tuningCheckBox;
        private Label voltUnitLabel;
        private Label chooseULabel;
        private Label chooseILabel;
        private NumericUpDown numericUpDownU;
        private NumericUpDown numericUpDownI;
        private Label uCalcLabel;
        private Label iCalcLabel;
        private Button saveButton;
        private Button setButton;
        public CheckBox VoltageTuning_checkBox;
        private Button stopButton;
        private TextBox outputUTextBox;
        private Label outputUILabel;

        public Voltage_ManageControl()
        {
            InitializeComponent();
            VoltageTuning_checkBox = tuningCheckBox;
        }

        public decimal U
        {
            get
            {
                return numericUpDownU.Value;
            }
        }

        public decimal I
        {
            get
            {
                return numericUpDownI.Value;
            }
        }

        public void SetUI(decimal u, decimal i)
        {
            // The recorder takes volts and mA (RegCommandType.UI): its limits bound the inputs.
            var v = Registrator.Current as VulcanRegistrator;
            numericUpDownU.Maximum = Math.Max(v?.MaxVoltage ?? numericUpDownU.Maximum, u);
            numericUpDownI.Maximum = Math.Max(v?.MaxI ?? numericUpDownI.Maximum, i);
            numericUpDownU.Value = u;
            numericUpDownI.Value = i;
        }

        /// <summary>
        /// Задаёт регистратору напряжение (В) и ток (мА) командой UI.
        /// </summary>
        private void ApplySettings(decimal u, decimal i)
        {
            RegCommandSent?.Invoke(this, new RegCmdEventArgs(new RegCommand(RegCommandType.UI, u, i)));
        }

        /// <summary>
        /// Показывает выходные напряжение и ток из данных регистратора; подпись зеленая, когда
        /// они равны заданным.
        /// </summary>
        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<DataReceiveEventArgs>(OnDataReceived), sender, e);
                return;
            }
            outputUTextBox.Text = e.Data.U + " В, " + e.Data.I + " мА";
            outputUILabel.BackColor = (U == e.Data.U && I == e.Data.I) ? Color.Green : SystemColors.Control;
        }

        private void OnSetButtonClick(object sender, EventArgs e)
        {
            ApplySettings(U, I);
        }

        private void OnStopButtonClick(object sender, EventArgs e)
        {
            ApplySettings(0, 0);
        }

        /// <summary>
        /// Режим настройки: автоматическая подстройка напряжения регистратора.
        /// </summary>
        private void OnTuningCheckedChanged(object sender, EventArgs e)
        {
            var v = Registrator.Current as VulcanRegistrator;
            if (v?.VoltageAutoControl == null)
                return;
            if (tuningCheckBox.Checked)
                v.VoltageAutoControl.Start(v.CurrentConfig.Name);
            else
                v.VoltageAutoControl.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Hides the voltage input, its labels and the current input; the read-only output value
        /// stays visible.
        /// </summary>
        public void SetShortMode()
        {
            voltUnitLabel.Visible = false;
            numericUpDownU.Visible = false;
            chooseULabel.Visible = false;
            numericUpDownI.Visible = false;
        }

        private void InitializeComponent()
        {
            voltUnitLabel = new Label();
            tuningCheckBox = new CheckBox();
            chooseULabel = new Label();
            numericUpDownU = new NumericUpDown();
            chooseILabel = new Label();
            numericUpDownI = new NumericUpDown();
            uCalcLabel = new Label();
            iCalcLabel = new Label();
            saveButton = new Button();
            setButton = new Button();
            stopButton = new Button();
            outputUTextBox = new TextBox();
            outputUILabel = new Label();
            ((ISupportInitialize)numericUpDownU).BeginInit();
            ((ISupportInitialize)numericUpDownI).BeginInit();

            outputUILabel.AutoSize = true;
            outputUILabel.Font = new Font(new FontFamily("Microsoft Sans Serif"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)204));
            outputUILabel.Location = new Point(79, 4);
            outputUILabel.Name = "labelOutputUI";
            outputUILabel.Size = new Size(122, 13);
            outputUILabel.TabIndex = 33;
            outputUILabel.Text = "Выходное напряжение:";

            outputUTextBox.Location = new Point(207, 1);
            outputUTextBox.Name = "textBoxOutputU";
            outputUTextBox.ReadOnly = true;
            outputUTextBox.Size = new Size(82, 20);
            outputUTextBox.TabIndex = 32;

            stopButton.BackColor = Color.Yellow;
            stopButton.FlatStyle = FlatStyle.Flat;
            stopButton.Font = new Font(new FontFamily("Microsoft Sans Serif"), 8.25F, FontStyle.Bold);

            stopButton.Location = new Point(213, 63);
            stopButton.Name = "buttonStop";
            stopButton.Size = new Size(74, 23);
            stopButton.TabIndex = 31;
            stopButton.Text = "Сброс";

            setButton.Location = new Point(0, 63);
            setButton.Name = "buttonSetting";
            setButton.Size = new Size(100, 23);
            setButton.TabIndex = 30;
            setButton.Text = "Задать";

            saveButton.Location = new Point(106, 63);
            saveButton.Name = "buttonSave";
            saveButton.Size = new Size(101, 23);
            saveButton.TabIndex = 29;
            saveButton.Text = "Сохранить";

            iCalcLabel.Location = new Point(153, 50);
            iCalcLabel.Name = "labelIcalc";
            iCalcLabel.Size = new Size(46, 13);
            iCalcLabel.TabIndex = 27;
            iCalcLabel.Text = "ток (A):";

            uCalcLabel.Location = new Point(3, 50);
            uCalcLabel.Name = "labelUcalc";
            uCalcLabel.Size = new Size(88, 13);
            uCalcLabel.TabIndex = 26;
            uCalcLabel.Text = "Напряжение (В):";

            numericUpDownI.DecimalPlaces = 1;
            numericUpDownI.Increment = new decimal(new[] { 1, 0, 0, 65536 });
            numericUpDownI.Location = new Point(153, 33);
            numericUpDownI.Maximum = new decimal(new[] { 45, 0, 0, 65536 });
            numericUpDownI.Name = "numericUpDownI";
            numericUpDownI.Size = new Size(54, 20);
            numericUpDownI.TabIndex = 28;
            numericUpDownI.Value = new decimal(new[] { 45, 0, 0, 65536 });

            chooseILabel.AutoSize = true;
            chooseILabel.Location = new Point(152, 17);
            chooseILabel.Name = "labelChooseI";
            chooseILabel.Size = new Size(58, 13);
            chooseILabel.TabIndex = 25;
            chooseILabel.Text = "Сила тока:";

            numericUpDownU.Location = new Point(11, 33);
            numericUpDownU.Maximum = new decimal(new[] { 510, 0, 0, 65536 });
            numericUpDownU.Name = "numericUpDownU";
            numericUpDownU.Size = new Size(67, 20);
            numericUpDownU.TabIndex = 24;
            numericUpDownU.Value = new decimal(new[] { 45, 0, 0, 65536 });

            chooseULabel.Location = new Point(68, 17);
            chooseULabel.Name = "labelChooseU";
            chooseULabel.Size = new Size(83, 13);
            chooseULabel.TabIndex = 23;
            chooseULabel.Text = "Напряжение:";

            tuningCheckBox.Location = new Point(14, 1);
            tuningCheckBox.Name = "TuningCheckBox";
            tuningCheckBox.Checked = true;
            tuningCheckBox.Size = new Size(124, 17);
            tuningCheckBox.TabIndex = 36;
            tuningCheckBox.Text = "Режим настройки";

            voltUnitLabel.AutoSize = true;
            voltUnitLabel.Location = new Point(77, 33);
            voltUnitLabel.Name = "label1";
            voltUnitLabel.Size = new Size(15, 13);
            voltUnitLabel.TabIndex = 26;
            voltUnitLabel.Text = "В";

            BackColor = Color.LightSkyBlue;
            Controls.Add(outputUILabel);
            Controls.Add(outputUTextBox);
            Controls.Add(iCalcLabel);
            Controls.Add(uCalcLabel);
            Controls.Add(voltUnitLabel);
            Controls.Add(chooseULabel);
            Controls.Add(chooseILabel);
            Controls.Add(tuningCheckBox);
            Controls.Add(saveButton);
            Controls.Add(setButton);
            Controls.Add(numericUpDownI);
            Controls.Add(stopButton);
            Controls.Add(numericUpDownU);
            Name = "Voltage_ManageControl";
            Size = new Size(296, 86);
            setButton.Click += OnSetButtonClick;
            stopButton.Click += OnStopButtonClick;
            tuningCheckBox.CheckedChanged += OnTuningCheckedChanged;
            ((ISupportInitialize)numericUpDownU).EndInit();
            ((ISupportInitialize)numericUpDownI).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
