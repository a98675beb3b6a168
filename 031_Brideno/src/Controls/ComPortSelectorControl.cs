/*
 * Fills a list box with serial port names, either every port the system reports or only the ports
 * registered for Bluetooth modems, and exposes the chosen name through SelectedPort. Each name
 * passes through FixComPortNames, which trims trailing non-digits so that entries read as "COM"
 * plus a number. A double-click closes the property-grid drop-down when the host has stored an
 * editor service in Tag, so the control can serve as a drop-down editor.
 */
using Brideno;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Controls
{
    /// <summary>
    /// Represents a control used to select a COM or Bluetooth port.
    /// </summary>
    public class ComPortSelectorControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox;

        /// <summary>
        /// Initializes a new instance of the ComPortSelectorControl class.
        /// </summary>
        public ComPortSelectorControl(bool bt)
        {
            InitializeComponent();
            if (bt)
            {
                // These names are already trimmed by GetBluetoothPortNames. Trimming them again
                // leaves them unchanged, because a name ending in digits passes the first parse.
                var bluetoothPortNames = GetBluetoothPortNames();
                listBox.Items.AddRange(FixComPortNames(bluetoothPortNames));
            }
            else
                listBox.Items.AddRange(FixComPortNames(System.IO.Ports.SerialPort.GetPortNames()));
        }

        private static string[] GetBluetoothPortNames()
        {
            // Under HKLM\HARDWARE\DEVICEMAP\SERIALCOMM, each value name is a device path and its
            // data is the port name. Only values whose name starts with \Device\BthModem are kept,
            // and their data strings become the result.
            var ports = Registry.LocalMachine.OpenSubKey("HARDWARE").OpenSubKey("DEVICEMAP").OpenSubKey("SERIALCOMM");
            if (ports != null)
            {
                return FixComPortNames((from n in ports.GetValueNames()
                                        where n.StartsWith("\\Device\\BthModem")
                                        select ports.GetValue(n).ToString()).ToArray());
            }
            return new string[] { };
        }

        /// <summary>
        /// Initializes a new instance of the ComPortSelectorControl class.
        /// </summary>
        public ComPortSelectorControl()
        {
            InitializeComponent();
            listBox.Items.AddRange(FixComPortNames(System.IO.Ports.SerialPort.GetPortNames()));
            
        }
        /// <summary>
        /// Remove trailing non-numeric characters from COM port names. Example: convert "COM3c" to "COM3", but leave "COM10" unchanged.
        /// </summary>
        private static string[] FixComPortNames(string[] names)
        {
            List<string> fixedNames = new List<string>();
            foreach (string name in names)
            {
                uint portNumber;
                // Takes everything after the first three characters as the port number. Every name
                // therefore needs at least three characters, and the prefix itself is never
                // checked.
                string portText = name.Substring(3);
                if (uint.TryParse(portText, out portNumber))
                {
                    fixedNames.Add(name);
                    continue;
                }
                // Drops one trailing character per pass until the rest parses: "COM3c" gives "3c",
                // then "3", so "COM3" is added. A name whose suffix never parses is left out of
                // the result.
                while (portText.Length > 1)
                {
                    portText = portText.Substring(0, portText.Length - 1);
                    if (uint.TryParse(portText, out portNumber))
                    {
                        fixedNames.Add("COM" + portNumber.ToString());
                        break;
                    }
                }
            }
            return fixedNames.ToArray();
        }

        /// <summary>
        /// Gets selected COM port name.
        /// </summary>
        public string SelectedPort
        {
            get
            {
                return this.listBox.Text;
            }
        }

        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            if (this.Tag is System.Windows.Forms.Design.IWindowsFormsEditorService)
            {
                (this.Tag as System.Windows.Forms.Design.IWindowsFormsEditorService).CloseDropDown();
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(0, 0);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(196, 122);
            this.listBox.TabIndex = 0;
            this.listBox.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // ComPortSelectorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox);
            this.Name = "ComPortSelectorControl";
            this.Size = new System.Drawing.Size(196, 122);
            this.ResumeLayout(false);

        }

        #endregion

        
    }
}
