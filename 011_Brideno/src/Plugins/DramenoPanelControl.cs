/*
 * A WinForms user control with a serial-port picker, connect and refresh buttons, an address box,
 * two mode radio buttons, a value label and a poll timer. The constructor calls
 * InitializeComponent, which creates all of these, wires the Click, Tick and Load handlers, and
 * adds the serial port and timer to the components container so that Dispose releases them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class DramenoPanelControl : UserControl
    {
        /// <summary>
        /// Created inside the components container, so it is disposed along with that container.
        /// </summary>
        private System.IO.Ports.SerialPort serialPort;
        private IContainer components;
        private Button connectButton;
        private ComboBox portComboBox;
        private Label portLabel;
        private GroupBox settingsGroupBox;
        private Label addressLabel;
        private TextBox addressTextBox;
        private Label statusLabel;
        private Button refreshButton;
        private RadioButton firstModeRadioButton;
        private RadioButton secondModeRadioButton;
        private System.Windows.Forms.Timer pollTimer;
        private Label valueLabel;

        public DramenoPanelControl()
        {
            InitializeComponent();
        }

        private bool IsConnected
        {
            // Valid only after InitializeComponent has assigned serialPort, which the constructor
            // does first.
            get { return serialPort.IsOpen; }
        }

        public void Connect()
        {
        }

        public void Disconnect()
        {
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
        }

        private void RefreshPorts()
        {
        }

        private void pollTimer_Tick(object sender, EventArgs e)
        {
        }

        private void DramenoPanelControl_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Managed children are released only on an explicit dispose, not from a finalizer. The
            // null check covers the case where InitializeComponent never ran.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while children are configured and resumed at the end. This applies
        /// the whole layout once instead of once per added control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.connectButton = new Button();
            this.portComboBox = new ComboBox();
            this.portLabel = new Label();
            this.settingsGroupBox = new GroupBox();
            this.addressLabel = new Label();
            this.addressTextBox = new TextBox();
            this.statusLabel = new Label();
            this.refreshButton = new Button();
            this.firstModeRadioButton = new RadioButton();
            this.secondModeRadioButton = new RadioButton();
            this.pollTimer = new System.Windows.Forms.Timer(this.components);
            this.valueLabel = new Label();
            this.settingsGroupBox.SuspendLayout();
            this.SuspendLayout();

            this.connectButton.Name = "connectButton";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new EventHandler(this.connectButton_Click);

            this.portComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.portComboBox.FormattingEnabled = true;
            this.portComboBox.Name = "portComboBox";

            this.portLabel.AutoSize = true;
            this.portLabel.Name = "portLabel";

            this.settingsGroupBox.Controls.Add(this.addressLabel);
            this.settingsGroupBox.Controls.Add(this.addressTextBox);
            this.settingsGroupBox.Controls.Add(this.firstModeRadioButton);
            this.settingsGroupBox.Controls.Add(this.secondModeRadioButton);
            this.settingsGroupBox.Controls.Add(this.refreshButton);
            this.settingsGroupBox.Controls.Add(this.valueLabel);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.TabStop = false;

            this.addressLabel.AutoSize = true;
            this.addressLabel.Name = "addressLabel";

            this.addressTextBox.Name = "addressTextBox";

            this.statusLabel.AutoSize = true;
            this.statusLabel.Name = "statusLabel";

            this.refreshButton.Name = "refreshButton";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new EventHandler(this.refreshButton_Click);

            this.firstModeRadioButton.AutoSize = true;
            this.firstModeRadioButton.Checked = true;
            this.firstModeRadioButton.Name = "firstModeRadioButton";
            this.firstModeRadioButton.TabStop = true;
            this.firstModeRadioButton.UseVisualStyleBackColor = true;

            this.secondModeRadioButton.AutoSize = true;
            this.secondModeRadioButton.Name = "secondModeRadioButton";
            this.secondModeRadioButton.UseVisualStyleBackColor = true;

            this.pollTimer.Tick += new EventHandler(this.pollTimer_Tick);

            this.valueLabel.AutoSize = true;
            this.valueLabel.Name = "valueLabel";

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.portComboBox);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.settingsGroupBox);
            this.Name = "DramenoPanelControl";
            this.Load += new EventHandler(this.DramenoPanelControl_Load);
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
