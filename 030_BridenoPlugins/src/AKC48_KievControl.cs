/*
 * Runs a WinForms panel that sends short text commands of the form "0 n" to a device over a serial
 * port and shows how each exchange went. The constructor lists the machine's ports, preselects
 * one, opens it and reads the current relay output into four radio buttons. Every command goes
 * through TrySendCommandAndGetResponse. That method reopens the port if needed, writes the
 * command, waits, reads one reply and reports the result in a status label. All handlers share the
 * single SerialPort field, which each Connect call replaces.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class AKC48_KievControl : UserControl
    {
        public AKC48_KievControl()
        {
            InitializeComponent();

            string[] ports = SerialPort.GetPortNames();
            if (ports.Length > 0)
            {
                portComboBox.Items.AddRange(ports);
            }

            // The result is cast to string. If it is not among the listed ports, SelectedItem
            // stays null and Connect reports the port as not open.
            string lastPort = (string)Brideno.A485PortReader.GetPortNumber(false);

            if (lastPort != null)
                portComboBox.SelectedItem = lastPort;

            // Assigning a listed port above already raises SelectedIndexChanged and connects. This
            // call closes and reopens that port, and it also covers the case where nothing was
            // selected.
            Connect();
            if (IsConnected())
            {
                ReadRom();
            }
        }

        public void ReadRom()
        {
            if (!IsConnected())
                return;

            string response = TrySendCommandAndGetResponse("0 0");
            if (response == null)
                return;

            string[] parts = response.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A reply with fewer than three tokens, such as a bare "0 0", carries no output number
            // and is ignored.
            if (parts.Length <= 2)
                return;

            string portNumberStr = parts[2];
            int portNumber = 0;
            // The device reports the active output as parts[2], from 0 to 3, matching the radio
            // button Tags "0" to "3". A reply like "0 0 2" selects D3. Any value out of range
            // leaves the selection unchanged.
            if (int.TryParse(portNumberStr, out portNumber) && portNumber >= 0 && portNumber <= 3)
            {
                foreach (var control in relayPortsGroupBox.Controls)
                {
                    if (control is RadioButton radioButton)
                    {
                        // Because every button is cleared first, the matching one goes from
                        // unchecked to checked. That fires its CheckedChanged, so
                        // radioButton_CheckedChanged sends "0 2 n" back to the device.
                        radioButton.Checked = false;
                        radioButton.Checked = (radioButton.Tag.ToString() == portNumber.ToString());
                    }
                }
            }
        }

        public void ClosePort()
        {
            // The field keeps the closed port, so IsConnected turns false and the next command
            // reopens it through Connect.
            if (serialPort != null)
            {
                serialPort.Close();
            }
        }

        public void Connect()
        {
            LogStatus("", false);
            // Commands stay disabled unless the open below succeeds. A failed open leaves
            // serialPort holding a closed port, and the label shows the exception message.
            commandsPanel.Enabled = false;
            try
            {
                if (serialPort != null)
                {
                    serialPort.Close();
                }
                if (portComboBox.SelectedItem == null)
                {
                    LogStatus("Порт не открыт", true);
                    return;
                }
                serialPort = new SerialPort(portComboBox.SelectedItem.ToString(), 115200,
                                                    Parity.None, 8, StopBits.One);
                serialPort.Open();
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                // With a 1000 ms timeout, a silent device makes Read throw TimeoutException, which
                // TrySendCommandAndGetResponse catches.
                serialPort.ReadTimeout = 1000;
                commandsPanel.Enabled = true;
                LogStatus("Открыт", false);
            }
            catch (Exception ex)
            {
                serialStatusLabel.Text = ex.Message;
            }
        }

        private void portComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Connect();
        }

        private void updateDataButton_Click(object sender, EventArgs e)
        {
            // The reply is only reflected in the status label and is not parsed.
            TrySendCommandAndGetResponse("0 1");
        }

        private void LogStatus(string message, bool isError)
        {
            serialStatusLabel.Text = message;
            serialStatusLabel.ForeColor = isError ? System.Drawing.Color.Red : System.Drawing.Color.Green;
        }

        private bool IsConnected()
        {
            return serialPort != null && serialPort.IsOpen;
        }

        private string GetSerialResponse()
        {
            byte[] buffer = new byte[1024];
            // One Read returns whatever has arrived, at least one byte and at most 1024, so a
            // longer or slower reply is cut at that point. The bytes are decoded as Windows code
            // page 1251.
            int bytesRead = serialPort.Read(buffer, 0, buffer.Length);
            if (bytesRead > 0)
            {
                return System.Text.Encoding.GetEncoding(1251).GetString(buffer, 0, bytesRead);
            }
            return null;
        }

        private string TrySendCommandAndGetResponse(string command)
        {
            string response = null;
            LogStatus("", false);
            try
            {
                if (!IsConnected())
                {
                    Connect();
                }
                if (!IsConnected())
                {
                    return null;
                }
                // The command text goes out as is, followed by a carriage return.
                serialPort.Write(command + "\r");
                // The 100 ms pause lets more of the reply arrive before the single Read.
                System.Threading.Thread.Sleep(100);

                response = GetSerialResponse();
                if (response == null)
                {
                    LogStatus("Ответ не был получен", true);
                }
                // A reply counts as confirmed when it echoes the command, ignoring case. Sending
                // "0 2 1" and getting "0 2 1 OK" shows green; anything else shows red with the
                // reply text.
                if (response.ToLower().StartsWith(command.ToLower()))
                {
                    LogStatus("Ответ получен", false);
                }
                else
                {
                    LogStatus("Ответ получен: " + response, true);
                }
                return response;
            }
            catch (TimeoutException)
            {
                // Only timeouts are caught here; other port exceptions reach the caller.
                LogStatus("Ответ не был получен и произошло исключение: ", true);
            }
            return null;
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender is RadioButton))
                return;

            RadioButton radioButton = sender as RadioButton;

            // A change of selection raises CheckedChanged on both buttons, but only the newly
            // checked one sends a command. For example, Tag "2" (D3) gives "0 2 2".
            if (radioButton.Checked)
            {
                if (radioButton.Tag is string)
                {
                    int portNumber = 0;
                    if (int.TryParse(radioButton.Tag.ToString(), out portNumber))
                    {
                        var command = $"0 2 {portNumber}";
                        TrySendCommandAndGetResponse(command);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        SerialPort serialPort;
        System.ComponentModel.IContainer components = null;
        System.Windows.Forms.Button updateDataButton;
        System.Windows.Forms.GroupBox relayPortsGroupBox;
        System.Windows.Forms.RadioButton radioButton4;
        System.Windows.Forms.RadioButton radioButton3;
        System.Windows.Forms.RadioButton radioButton2;
        System.Windows.Forms.RadioButton radioButton1;
        System.Windows.Forms.ComboBox portComboBox;
        System.Windows.Forms.Label portLabel;
        System.Windows.Forms.Label serialStatusLabel;
        System.Windows.Forms.Panel commandsPanel;
        System.Windows.Forms.Button downloadAndEraseButton;
        System.Windows.Forms.HelpProvider helpProvider;
        System.Windows.Forms.GroupBox mainGroupBox;

        /// <summary>
        /// radioButton1 is checked before its CheckedChanged handler is attached, so building the
        /// form sends no command. commandsPanel starts disabled until Connect opens a port.
        /// </summary>
        private void InitializeComponent()
        {
            updateDataButton = new Button();
            relayPortsGroupBox = new GroupBox();
            radioButton4 = new RadioButton();
            radioButton3 = new RadioButton();
            radioButton2 = new RadioButton();
            radioButton1 = new RadioButton();
            portComboBox = new ComboBox();
            portLabel = new Label();
            serialStatusLabel = new Label();
            commandsPanel = new Panel();
            downloadAndEraseButton = new Button();
            helpProvider = new HelpProvider();
            mainGroupBox = new GroupBox();
            relayPortsGroupBox.SuspendLayout();
            commandsPanel.SuspendLayout();
            mainGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // button2
            // 
            updateDataButton.Location = new System.Drawing.Point(245, 6);
            updateDataButton.Name = "updateDataButton";
            updateDataButton.Size = new System.Drawing.Size(100, 49);
            updateDataButton.TabIndex = 0;
            updateDataButton.Text = "Обновить данные";
            updateDataButton.UseVisualStyleBackColor = true;
            updateDataButton.Click += new EventHandler(updateDataButton_Click);
            // 
            // groupBox1
            // 
            relayPortsGroupBox.Controls.Add(downloadAndEraseButton);
            relayPortsGroupBox.Controls.Add(radioButton4);
            relayPortsGroupBox.Controls.Add(radioButton3);
            relayPortsGroupBox.Controls.Add(radioButton2);
            relayPortsGroupBox.Controls.Add(radioButton1);
            relayPortsGroupBox.Location = new System.Drawing.Point(3, 3);
            relayPortsGroupBox.Name = "groupBox1";
            relayPortsGroupBox.Size = new System.Drawing.Size(225, 112);
            relayPortsGroupBox.TabIndex = 1;
            relayPortsGroupBox.TabStop = false;
            relayPortsGroupBox.Text = "Relay ports";
            // 
            // radioButton4
            // 
            radioButton4.AutoSize = true;
            radioButton4.Location = new System.Drawing.Point(6, 88);
            radioButton4.Name = "radioButton4";
            radioButton4.Size = new System.Drawing.Size(31, 17);
            radioButton4.TabIndex = 3;
            radioButton4.Tag = "3";
            radioButton4.Text = "D4";
            radioButton4.UseVisualStyleBackColor = true;
            radioButton4.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // radioButton3
            // 
            radioButton3.AutoSize = true;
            radioButton3.Location = new System.Drawing.Point(6, 65);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new System.Drawing.Size(37, 17);
            radioButton3.TabIndex = 2;
            radioButton3.Tag = "2";
            radioButton3.Text = "D3";
            radioButton3.UseVisualStyleBackColor = true;
            radioButton3.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // radioButton2
            // 
            radioButton2.AutoSize = true;
            radioButton2.Location = new System.Drawing.Point(6, 42);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new System.Drawing.Size(37, 17);
            radioButton2.TabIndex = 1;
            radioButton2.Tag = "1";
            radioButton2.Text = "D2";
            radioButton2.UseVisualStyleBackColor = true;
            radioButton2.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // radioButton1
            // 
            radioButton1.AutoSize = true;
            radioButton1.Checked = true;
            radioButton1.Location = new System.Drawing.Point(6, 19);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new System.Drawing.Size(37, 17);
            radioButton1.TabIndex = 0;
            radioButton1.TabStop = true;
            radioButton1.Tag = "0";
            radioButton1.Text = "D1";
            radioButton1.UseVisualStyleBackColor = true;
            radioButton1.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // comboBox1
            // 
            portComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            portComboBox.FormattingEnabled = true;
            portComboBox.Location = new System.Drawing.Point(18, 42);
            portComboBox.Name = "comboBox1";
            portComboBox.Size = new System.Drawing.Size(85, 21);
            portComboBox.TabIndex = 2;
            portComboBox.SelectedIndexChanged += new EventHandler(portComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            portLabel.AutoSize = true;
            portLabel.Location = new System.Drawing.Point(15, 26);
            portLabel.Name = "label1";
            portLabel.Size = new System.Drawing.Size(32, 13);
            portLabel.TabIndex = 3;
            portLabel.Text = "Port:";
            // 
            // label4
            // 
            serialStatusLabel.AutoSize = true;
            serialStatusLabel.Location = new System.Drawing.Point(15, 73);
            serialStatusLabel.Name = "serialStatusLabel";
            serialStatusLabel.Size = new System.Drawing.Size(13, 13);
            serialStatusLabel.TabIndex = 4;
            serialStatusLabel.Text = "  ";
            // 
            // panel
            // 
            commandsPanel.Controls.Add(relayPortsGroupBox);
            commandsPanel.Controls.Add(updateDataButton);
            commandsPanel.Enabled = false;
            commandsPanel.Location = new System.Drawing.Point(119, 26);
            commandsPanel.Name = "serialPortCommandsGroupBox";
            commandsPanel.Size = new System.Drawing.Size(362, 120);
            commandsPanel.TabIndex = 5;
            // 
            // button
            // 
            downloadAndEraseButton.Location = new System.Drawing.Point(119, 82);
            downloadAndEraseButton.Name = "downloadAndEraseButton";
            downloadAndEraseButton.Size = new System.Drawing.Size(100, 23);
            downloadAndEraseButton.TabIndex = 2;
            downloadAndEraseButton.Text = "Скачать и удалить";
            downloadAndEraseButton.UseVisualStyleBackColor = true;
            downloadAndEraseButton.Click += new EventHandler(downloadAndEraseButton_Click);
            // 
            // groupBox
            // 
            mainGroupBox.Controls.Add(portLabel);
            mainGroupBox.Controls.Add(commandsPanel);
            mainGroupBox.Controls.Add(portComboBox);
            mainGroupBox.Controls.Add(serialStatusLabel);
            mainGroupBox.Location = new System.Drawing.Point(3, 12);
            mainGroupBox.Name = "groupBox";
            mainGroupBox.Size = new System.Drawing.Size(487, 151);
            mainGroupBox.TabIndex = 6;
            mainGroupBox.TabStop = false;
            mainGroupBox.Text = "A485";
            // 
            // AKC48_KievControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(mainGroupBox);
            this.Name = "A485ControlElement";
            this.Size = new System.Drawing.Size(498, 167);
            relayPortsGroupBox.ResumeLayout(false);
            relayPortsGroupBox.PerformLayout();
            commandsPanel.ResumeLayout(false);
            mainGroupBox.ResumeLayout(false);
            mainGroupBox.PerformLayout();
            ResumeLayout(false);
        }


        private void downloadAndEraseButton_Click(object sender, EventArgs e)
        {
            // As with "0 1", the reply only updates the status label.
            TrySendCommandAndGetResponse("0 4");
        }

    }
}
