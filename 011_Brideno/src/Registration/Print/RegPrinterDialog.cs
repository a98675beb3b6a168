/*
 * Modal dialog that edits the first depth range of a RegPrinter and starts printing. On load it
 * copies that range into the two numeric fields, clamped to their limits. Print writes the fields
 * back and calls PrintStart with the dialog's title. It closes with OK on success; on failure it
 * stays open and shows the stop button. Stop cancels printing and closes with Cancel.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Registration.Print
{
    /// <summary>
    /// Окно, запрашивающее у пользователя интервалы для печати
    /// </summary>
    public class RegPrinterDialog : Form
    {
        private RegPrinter printer;

        /// <summary>
        /// Хранит в себе данные печати
        /// </summary>
        public RegPrinter Printer
        {
            get { return printer; }
            set { printer = value; }
        }
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox;
        private Label fromLabel;
        private Label toLabel;
        /// <summary>
        /// Начало пользовательского диапазона
        /// </summary>
        public NumericUpDown To_numericUpDown;
        /// <summary>
        /// Конец пользовательского диапазона
        /// </summary>
        public NumericUpDown From_numericUpDown;
        private Button messageButton;
        private Button printButton;
        private Button stopButton;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="printer">Данные печати</param>
        public RegPrinterDialog(RegPrinter printer)
        {
            InitializeComponent();
            Printer = printer;
            // Binding the button's text to Printer.Message.Text shows the printer's status
            // messages on the button.
            messageButton.DataBindings.Add("Text", Printer.Message, "Text");
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            // doPrint is cleared before Stop is called.
            printer.doPrint = false;
            printer.Stop();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void PrintButton_Click(object sender, EventArgs e)
        {
            // Down is taken from the To field and Up from the From field. Diapason reads element 0
            // of the printer's list with no count check.
            this.Diapason.Down = decimal.ToInt32(To_numericUpDown.Value);
            this.Diapason.Up = decimal.ToInt32(From_numericUpDown.Value);

            if (!Printer.PrintStart(Text))
            {
                stopButton.Visible = true;
                stopButton.Enabled = true;
                messageButton.Enabled = true;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void RegPrinterDialog_Load(object sender, EventArgs e)
        {
            // No limits are set in InitializeComponent, so NumericUpDown's defaults of 0 and 100
            // apply. For example, a range with Up -20 and Down 500 loads as From 0 and To 100.
            int minimum = decimal.ToInt32(From_numericUpDown.Minimum);
            int maximum = decimal.ToInt32(To_numericUpDown.Maximum);
            int start = minimum;
            int end = maximum;
            // With no ranges stored, the fields start at the full minimum and maximum.
            if (printer.diapasons.Count > 0)
            {
                start = (int)printer.diapasons[0].Up;
                end = (int)printer.diapasons[0].Down;
            }
            if (start < minimum)
            {
                start = minimum;
            }
            if (start > maximum)
            {
                start = maximum;
            }
            if (end < minimum)
            {
                end = minimum;
            }
            if (end > maximum)
            {
                end = maximum;
            }
            From_numericUpDown.Value = start;
            To_numericUpDown.Value = end;
        }

        /// <summary>
        /// Диапазон глубины, в котором будет печататься стандартная кривая
        /// </summary>
        public DepthDiapason Diapason
        {
            get { return printer.diapasons[0]; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The stop button starts hidden. The form stays on top, and automatic validation is turned
        /// off.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox = new GroupBox();
            stopButton = new Button();
            messageButton = new Button();
            printButton = new Button();
            fromLabel = new Label();
            toLabel = new Label();
            To_numericUpDown = new NumericUpDown();
            From_numericUpDown = new NumericUpDown();
            groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(To_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(From_numericUpDown)).BeginInit();
            SuspendLayout();
            groupBox.Controls.Add(stopButton);
            groupBox.Controls.Add(messageButton);
            groupBox.Controls.Add(printButton);
            groupBox.Controls.Add(fromLabel);
            groupBox.Controls.Add(toLabel);
            groupBox.Controls.Add(To_numericUpDown);
            groupBox.Controls.Add(From_numericUpDown);
            groupBox.Location = new System.Drawing.Point(0, 0);
            groupBox.Name = "groupBox";
            groupBox.Size = new System.Drawing.Size(255, 99);
            groupBox.TabIndex = 0;
            groupBox.TabStop = false;
            stopButton.Location = new System.Drawing.Point(161, 62);
            stopButton.Name = "stopButton";
            stopButton.Size = new System.Drawing.Size(87, 26);
            stopButton.TabIndex = 9;
            stopButton.UseVisualStyleBackColor = true;
            stopButton.Visible = false;
            stopButton.Click += StopButton_Click;
            messageButton.ForeColor = System.Drawing.Color.Blue;
            messageButton.Location = new System.Drawing.Point(6, 12);
            messageButton.Name = "messageButton";
            messageButton.Size = new System.Drawing.Size(241, 23);
            messageButton.TabIndex = 8;
            printButton.Location = new System.Drawing.Point(68, 62);
            printButton.Name = "printButton";
            printButton.Size = new System.Drawing.Size(87, 26);
            printButton.TabIndex = 9;
            printButton.UseVisualStyleBackColor = true;
            printButton.Click += PrintButton_Click;
            fromLabel.AutoSize = true;
            fromLabel.Location = new System.Drawing.Point(3, 38);
            fromLabel.Name = "fromLabel";
            fromLabel.Size = new System.Drawing.Size(31, 13);
            fromLabel.TabIndex = 2;
            toLabel.AutoSize = true;
            toLabel.Location = new System.Drawing.Point(3, 68);
            toLabel.Name = "toLabel";
            toLabel.Size = new System.Drawing.Size(21, 13);
            toLabel.TabIndex = 3;
            To_numericUpDown.Location = new System.Drawing.Point(141, 66);
            To_numericUpDown.Name = "To_numericUpDown";
            To_numericUpDown.Size = new System.Drawing.Size(96, 20);
            To_numericUpDown.TabIndex = 4;
            From_numericUpDown.Location = new System.Drawing.Point(141, 36);
            From_numericUpDown.Name = "From_numericUpDown";
            From_numericUpDown.Size = new System.Drawing.Size(96, 20);
            From_numericUpDown.TabIndex = 5;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoValidate = AutoValidate.Disable;
            ClientSize = new System.Drawing.Size(255, 75);
            Controls.Add(groupBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "RegPrinterDialog";
            StartPosition = FormStartPosition.CenterParent;
            TopMost = true;
            Load += RegPrinterDialog_Load;
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(To_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(From_numericUpDown)).EndInit();
            ResumeLayout(false);
        }
    }
}
