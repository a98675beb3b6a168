using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing;

namespace Brideno.Controls.Registrators
{
    public class Voltage_ManageControl : UserControl
    {
        public event EventHandler<RegCmdEventArgs> RegCommandSent;
        private RegData regData;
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

#if ORIGINAL_PROTOCOL // The original byte-stream protocol, kept as written. It needs what the repo has nowhere:
        // DataReceiveEventArgs.ResiveData (raw bytes; the built one carries RegData), RegCmdEventArgs(type, data, funcIndex)
        // with .Data/.FuncIndex, RegCundBData, RegData.GetSet/SetCnd/SendTuningMode, and byte codes for
        // RegCommandType.Delay/PACn/INFO/END (appended after 1026 with no known value, so (byte) casts do not compile).
        // The methods above (SetUI, ApplySettings, OnDataReceived, OnSetButtonClick, OnTuningCheckedChanged) send
        // RegCommandType.UI instead and are what the built forms use.
        private void OnRegCommand(object sender, RegCmdEventArgs e)
        {
            RegCundBData currU = new RegCundBData();
            currU.GetFromBytes(e.Data);
            if (numericUpDownU.Value != (decimal)regData.GetSet(e.FuncIndex).U || numericUpDownI.Value != (decimal)regData.GetSet(e.FuncIndex).I)
            {
                numericUpDownU.Value = (decimal)regData.GetSet(e.FuncIndex).U;
                numericUpDownI.Value = (decimal)regData.GetSet(e.FuncIndex).I;
            }
            outputUTextBox.Text = currU.U.ToString();
        }

        private void ApplySettings(decimal u, decimal i)
        {
            UISetEventArgs k = new UISetEventArgs(u, i);
            regData.SetCnd(k, 0, false);
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            bool setSettings = false;
            ushort delay = 0;
            byte funcIndex;
            byte[] uU = new byte[2];
            byte[] iU = new byte[2];
            byte[] delayU = new byte[2];
            // Each case consumes its command byte plus its operands by advancing i; the loop's own
            // i++ then moves past the last operand to the next command byte.
            for (int i = 0; i < e.ResiveData.Length; i++)
            {
                switch (e.ResiveData[i])
                {
                    // Needs two bytes after the command byte; a shorter buffer ends processing at
                    // once, so nothing after a truncated Delay is handled and the post-loop step
                    // is skipped.
                    case (byte)RegCommandType.Delay:
                        {
                            if (e.ResiveData.Length - i < 3)
                            {
                                return;
                            }

                            // The two Delay bytes are kept in their own buffer, apart from uU,
                            // which PACn uses for voltage.
                            i++;
                            delayU[0] = e.ResiveData[i];
                            i++;
                            delayU[1] = e.ResiveData[i];
                            break;
                        }

                    case (byte)RegCommandType.PACn:
                        {
                            // Needs five bytes after the command byte (function index, two voltage
                            // bytes, two current bytes); anything shorter ends processing before
                            // any stored setting changes.
                            if (e.ResiveData.Length - i < 6)
                            {
                                return;
                            }

                            i++;
                            funcIndex = e.ResiveData[i];

                            uU[0] = e.ResiveData[++i];
                            uU[1] = e.ResiveData[++i];

                            iU[0] = e.ResiveData[++i];
                            iU[1] = e.ResiveData[++i];

                            // Sub-commands follow until an END byte. Running off the end of the
                            // buffer returns without applying the decoded voltage and current.
                            do
                            {
                                i++;
                                if (i >= e.ResiveData.Length)
                                {
                                    return;
                                }

                                // Handlers may fill newE.Data; its bytes are written back into the
                                // receive buffer starting two bytes before the sub-command.
                                RegCmdEventArgs newE = new RegCmdEventArgs((RegCommandType)e.ResiveData[i], null, funcIndex);
                                RegCommandSent?.Invoke(this, newE);
                                // The bounds check keeps the copy inside the buffer: it needs a
                                // start index of at least zero and enough room for the whole
                                // reply.
                                if (newE.Data != null && i >= 2 && newE.Data.Length <= e.ResiveData.Length - (i - 2))
                                {
                                    Array.Copy(newE.Data, 0, e.ResiveData, i - 2, newE.Data.Length);
                                }
                                i++;
                                if (i >= e.ResiveData.Length)
                                {
                                    return;
                                }
                            } while (e.ResiveData[i] != (byte)RegCommandType.END);

                            // Little-endian 16-bit value: bytes {0x2C, 0x01} give 1*256 + 44 =
                            // 300. The uU[1] == 0 branch gives the same result as the formula.
                            decimal setU = 0;
                            if (uU[1] == 0)
                            {
                                setU = uU[0];
                            }
                            else
                            {
                                setU = uU[1] * 256 + uU[0];
                            }

                            decimal setI = 0;
                            if (iU[1] == 0)
                            {
                                setI = iU[0];
                            }
                            else
                            {
                                setI = iU[1] * 256 + iU[0];
                            }

                            setSettings = true;

                            // The stored set for funcIndex is updated before the comparison, so
                            // the label reflects the device reply, not the previous stored value.
                            regData.GetSet(funcIndex).U = setU;
                            regData.GetSet(funcIndex).I = setI;
                            // Green only when both controls exactly equal the raw decoded values,
                            // with no scaling; a 45 read as 45 will not match a control showing
                            // 4.5.
                            if (U == setU && I == setI)
                            {
                                outputUILabel.BackColor = Color.Green;
                            }
                            else
                            {
                                outputUILabel.BackColor = SystemColors.Control;
                            }

                            break;
                        }

                    case (byte)RegCommandType.INFO:
                        // Skips 21 operand bytes; the loop's increment then steps onto the next
                        // command byte. No length check is made here.
                        i += 16 + 5;
                        break;

                    case (byte)RegCommandType.END:
                        break;

                    default:
                        {
                            // Unrecognised bytes are forwarded with the whole buffer and function
                            // index 0, and decoding continues at the next byte.
                            RegCommandSent?.Invoke(this,
                                new RegCmdEventArgs((RegCommandType)e.ResiveData[i], e.ResiveData, 0));
                            break;
                        }
                }
            }

            // Runs only when no complete PACn frame was applied. delay is always 0 here, so any
            // non-zero value in uU loads the controls from uU and iU.
            if (!setSettings)
            {
                var currentDelay = 0;
                if (uU[1] == 0)
                {
                    currentDelay = uU[0];
                }
                else
                {
                    currentDelay = uU[1] * 256 + uU[0];
                }

                if (currentDelay != delay)
                {
                    decimal setU = 0;
                    if (uU[1] == 0)
                    {
                        setU = uU[0];
                    }
                    else
                    {
                        setU = uU[1] * 256 + uU[0];
                    }

                    decimal setI = 0;
                    if (iU[1] == 0)
                    {
                        setI = iU[0];
                    }
                    else
                    {
                        setI = iU[1] * 256 + iU[0];
                    }

                    // NumericUpDown throws ArgumentOutOfRangeException if a decoded value lies
                    // outside Minimum/Maximum (voltage 0–51.0, current 0–4.5).
                    numericUpDownU.Value = setU;
                    numericUpDownI.Value = setI;

                    outputUILabel.BackColor = SystemColors.Control;
                }
            }
        }

        private void OnSetButtonClick(object sender, EventArgs e)
        {
            // Values are rounded to one decimal place before sending, so the stored condition
            // always matches what the controls show.
            decimal mU = Math.Round(U, 1), mI = Math.Round(I, 1);
            if (mU != U)
            {
                numericUpDownU.Value = mU;
            }

            if (mI != I)
            {
                numericUpDownI.Value = mI;
            }

            UISetEventArgs k = new UISetEventArgs(numericUpDownU.Value, numericUpDownI.Value);
            regData.SetCnd(k, 0, false);
        }

        private void OnUIncreaseClick(object sender, EventArgs e)
        {
            // The +1 step can pass Maximum, and the matching −1 step in OnUDecreaseClick can go
            // below Minimum; either throws when written back to the control.
            decimal mU = Math.Round(numericUpDownU.Value + 1, 1), mI = Math.Round(numericUpDownI.Value, 1);
            if (mU != numericUpDownU.Value)
            {
                numericUpDownU.Value = mU;
            }

            if (mI != numericUpDownI.Value)
            {
                numericUpDownI.Value = mI;
            }

            UISetEventArgs k = new UISetEventArgs(numericUpDownU.Value, numericUpDownI.Value);
            regData.SetCnd(k, 0, false);
        }

        private void OnUDecreaseClick(object sender, EventArgs e)
        {
            decimal mU = Math.Round(numericUpDownU.Value - 1, 1), mI = Math.Round(numericUpDownI.Value, 1);
            if (mU != numericUpDownU.Value)
            {
                numericUpDownU.Value = mU;
            }

            if (mI != numericUpDownI.Value)
            {
                numericUpDownI.Value = mI;
            }

            UISetEventArgs k = new UISetEventArgs(numericUpDownU.Value, numericUpDownI.Value);
            regData.SetCnd(k, 0, false);
        }

        private void OnIIncreaseClick(object sender, EventArgs e)
        {
            // Steps of 0.1 A; the current control allows 0 to 4.5 with one decimal place.
            decimal mU = Math.Round(numericUpDownU.Value, 1), mI = Math.Round(numericUpDownI.Value + 0.1M, 1);
            if (mU != numericUpDownU.Value)
            {
                numericUpDownU.Value = mU;
            }

            if (mI != numericUpDownI.Value)
            {
                numericUpDownI.Value = mI;
            }

            UISetEventArgs k = new UISetEventArgs(numericUpDownU.Value, numericUpDownI.Value);
            regData.SetCnd(k, 0, false);
        }

        private void OnIDecreaseClick(object sender, EventArgs e)
        {
            decimal mU = Math.Round(numericUpDownU.Value, 1), mI = Math.Round(numericUpDownI.Value - 0.1M, 1);
            if (mU != numericUpDownU.Value)
            {
                numericUpDownU.Value = mU;
            }

            if (mI != numericUpDownI.Value)
            {
                numericUpDownI.Value = mI;
            }

            UISetEventArgs k = new UISetEventArgs(numericUpDownU.Value, numericUpDownI.Value);
            regData.SetCnd(k, 0, false);
        }

        private void OnTuningCheckedChanged(object sender, EventArgs e)
        {
            // Always sends mode 1, whichever state the box changed to.
            regData.SendTuningMode(1);
        }
#endif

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
            regData = new RegData();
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
