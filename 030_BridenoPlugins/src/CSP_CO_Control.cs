/*
 * Shows a device's status words as rows in a key/value grid, and lets the user switch the selected
 * mode between paired output and non-output variants. OnData receives a ushort array, an offset
 * and a config holding four window points. It decodes fields at fixed positions, replaces the grid
 * rows and re-applies grid styling. The buttons and the ModeChanged handler read and set the mode
 * on the static CSP_CO.DeviceControlForm. lastFirmV and lastCounter carry values from one OnData
 * call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class CSP_CO_Control : UserControl
    {
        /// <summary>
        /// Values from the previous OnData call. Both start at 0, so a first call with a
        /// non-negative counter is never a new cycle.
        /// </summary>
        int lastFirmV = 0;
        int lastCounter = 0;

        private System.ComponentModel.IContainer components = null;
        private Brideno.KeyValueControl keyValueControl;
        private System.Windows.Forms.Button btnOutputOn;
        private System.Windows.Forms.Button btnOutputOff;
        private System.Windows.Forms.Label lblOutputVoltage;
        private System.Windows.Forms.Label lblStatus;

        public CSP_CO_Control()
        {
            InitializeComponent();
            ConfigGrid();

            // If the form is null here, no handler is attached and the buttons keep their designer
            // state: Off disabled and the voltage label hidden.
            if(CSP_CO.DeviceControlForm!=null)
            {
                CSP_CO.DeviceControlForm.ModeChanged += DeviceControlForm_ModeChanged;
            }
        }

        private void DeviceControlForm_ModeChanged(object sender, EventArgs e)
        {
            if (CSP_CO.DeviceControlForm != null)
            {
                // On is enabled only while IzlON is false. Off and the voltage label follow IzlON.
                btnOutputOn.Enabled = !CSP_CO.DeviceControlForm.IzlON;
                lblOutputVoltage.Visible = btnOutputOff.Enabled = CSP_CO.DeviceControlForm.IzlON;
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

        void InitializeComponent()
        {
            this.keyValueControl = new Brideno.KeyValueControl();
            this.btnOutputOn = new System.Windows.Forms.Button();
            this.btnOutputOff = new System.Windows.Forms.Button();
            this.lblOutputVoltage = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // keyValueControl
            // 
            this.keyValueControl.Location = new System.Drawing.Point(-1, 35);
            this.keyValueControl.Name = "keyValueControl";
            this.keyValueControl.Size = new System.Drawing.Size(268, 330);
            this.keyValueControl.SuportsColors = true;
            this.keyValueControl.TabIndex = 0;
            this.keyValueControl.UnitVisivble = false;
            // 
            // btnOutputOn
            // 
            this.btnOutputOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnOutputOn.ForeColor = System.Drawing.Color.Black;
            this.btnOutputOn.Location = new System.Drawing.Point(52, 371);
            this.btnOutputOn.Name = "btnOutputOn";
            this.btnOutputOn.Size = new System.Drawing.Size(130, 43);
            this.btnOutputOn.TabIndex = 1;
            this.btnOutputOn.Text = "Postavke";
            this.btnOutputOn.UseVisualStyleBackColor = true;
            this.btnOutputOn.Click += new System.EventHandler(this.btnOutputOn_Click);
            // 
            // btnOutputOff
            // 
            this.btnOutputOff.Enabled = false;
            this.btnOutputOff.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnOutputOff.ForeColor = System.Drawing.Color.Black;
            this.btnOutputOff.Location = new System.Drawing.Point(52, 420);
            this.btnOutputOff.Name = "btnOutputOff";
            this.btnOutputOff.Size = new System.Drawing.Size(130, 43);
            this.btnOutputOff.TabIndex = 1;
            this.btnOutputOff.Text = "Reset izlaza";
            this.btnOutputOff.UseVisualStyleBackColor = true;
            this.btnOutputOff.Click += new System.EventHandler(this.btnOutputOff_Click);
            // 
            // lblOutputVoltage
            // 
            this.lblOutputVoltage.AutoSize = true;
            this.lblOutputVoltage.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblOutputVoltage.ForeColor = System.Drawing.Color.Red;
            this.lblOutputVoltage.Location = new System.Drawing.Point(43, 466);
            this.lblOutputVoltage.Name = "lblOutputVoltage";
            this.lblOutputVoltage.Size = new System.Drawing.Size(150, 50);
            this.lblOutputVoltage.TabIndex = 2;
            this.lblOutputVoltage.Text = "Izlazni napon";
            this.lblOutputVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOutputVoltage.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblStatus.ForeColor = System.Drawing.Color.Red;
            this.lblStatus.Location = new System.Drawing.Point(3, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 16);
            this.lblStatus.TabIndex = 3;
            // 
            // CSP_CO_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblOutputVoltage);
            this.Controls.Add(this.btnOutputOff);
            this.Controls.Add(this.btnOutputOn);
            this.Controls.Add(this.keyValueControl);
            this.Name = "CSP_CO_Control";
            this.Size = new System.Drawing.Size(266, 575);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Runs at construction and again after every SetVals, so colours and cleared selection are
        /// re-applied to the freshly replaced rows.
        /// </summary>
        void ConfigGrid()
        {
            keyValueControl.SetColW(120, 90);
            keyValueControl.dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            keyValueControl.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;

            keyValueControl.dataGridView.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            keyValueControl.dataGridView.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            keyValueControl.dataGridView.ClearSelection();

        }
        /// <summary>
        /// Modes 1 to 3 give prefix plus word. Any other mode returns an empty string, dropping the
        /// prefix too. With d[28]=1 and d[30]=3 the status is "On /External"; with d[28]=0 it is
        /// "/External".
        /// </summary>
        string GetModeStr(ushort mode, string msg)
        {
            switch (mode)
            {
                case 1:
                    return msg + "On";
                case 2:
                    return msg + "Internal";
                case 3:
                    return msg + "External";
                default:
                    return "";
            }

        }
        /// <summary>
        /// Subtracts 3 and divides by 128, treating values of 32768 or more as two's-complement
        /// negatives. For example, 259 gives 2.0 and 65535 gives -4/128 = -0.03125.
        /// </summary>
        double ToHighVoltage(double hv)
        {
            return (hv >= 32768) ? -(65536 - (hv - 3)) / 128.0 : (hv - 3) / 128.0;
        }
        public void OnData(UInt16[] d, int shift, XCOConfig cfg, int counter)
        {
            // A counter that drops, for example from 10 to 2, marks a new cycle.
            bool newCycle = counter < lastCounter;

            string status = GetModeStr(d[28], "");
            if (status.Length > 0)
                status += " ";
            status += GetModeStr(d[30], "/");
            lblStatus.Text = status;

            bool winsOK = true;
            // Words shift+2 to shift+5 must each carry win.X in the high byte and win.Y in the low
            // byte. For example, 0x0A05 matches Point(10,5). The first mismatch stops the check.
            for (int w = 0; w < 4; w++)
            {
                System.Drawing.Point win = cfg.Wins[w];
                ushort val = d[shift + w + 2];
                if (win.X != ((val >> 8) & 0xff) || win.Y != (val & 0xff))
                {
                    winsOK = false;
                    break;
                }
            }

            List<KeyValueItem> vals = new List<KeyValueItem>();
            int FirmV = d[shift + 7] >> 8;
            // Alarm shows None only when this call's and the previous call's high byte of word
            // shift+7 are both 0.
            bool firmOK = FirmV == lastFirmV && FirmV == 0 && FirmV != 255;

            int lmsLow = d[shift + 8] & 0xff;
            int lmsMid = d[shift + 8] >> 8;
            int lmsHigh = d[shift + 9] & 0xff;
            // Builds a 16-bit count from the high byte of shift+8 and the low byte of shift+9. For
            // example, 0x3412 and 0x0001 give lms 308 and lmsLow 18, shown as "308/18h".
            int lms = lmsMid | lmsHigh << 8;
            int indTempRaw = d[shift + 6] & 0xff;
            // Scales the 0–255 byte by 1000/255 and subtracts 273. For example, raw 70 gives about
            // 1.5.
            double indTemp = 3.9215686274509802 * indTempRaw - 273.0;
            string lmsstr = lms + "/" + lmsLow + "h";
            if (lmsMid == 0xff || lmsHigh == 0xff) lmsstr = "N/A";

            int indLink = d[shift + 10] & 0xff;
            int current = d[shift + 11];
            short hv = (short)d[shift + 12];

            vals.Add(new KeyValueItem("Status uredjaja", "", System.Drawing.Color.Blue));
            vals.Add(new KeyValueItem("Veza sa IND ploèom", indLink.ToString()));
            // Raw 474 gives 1110, and each extra step subtracts 2.59. For example, 484 gives
            // 1084.1.
            double HighVsb = 1110 - 2.59 * ((double)d[shift + 1] - 474);
            vals.Add(new KeyValueItem("Izlazni napon postavljeni", HighVsb.ToString("F1") + "V"));
            // The set value is pushed to the form once per cycle, not on every call.
            if (newCycle && CSP_CO.DeviceControlForm != null)
                CSP_CO.DeviceControlForm.SetHighV(HighVsb);
            vals.Add(new KeyValueItem("Izlazni napon preteèni", ToHighVoltage(hv).ToString("F1") + " V"));
            vals.Add(new KeyValueItem("Izlazna struja prosek", current.ToString() + "mA"));
            vals.Add(new KeyValueItem("Status komunikacije", winsOK ? "OK" : "Not OK", winsOK ? System.Drawing.Color.Black : System.Drawing.Color.Red));

            vals.Add(new KeyValueItem("Temperatura", "", System.Drawing.Color.Blue));
            vals.Add(new KeyValueItem("Temperatura IND", indTempRaw == 0xff ? "N/A" : indTemp.ToString("F1")));
            int indHigh = d[shift + 6] >> 8;
            vals.Add(new KeyValueItem("Veza sa IND ploèom", indHigh == 0xff ? "N/A" : indHigh.ToString()));
            int vacuum = d[shift + 7] & 0xff;
            vals.Add(new KeyValueItem("Temperatura IND vakuum", vacuum == 0xff ? "N/A" : vacuum.ToString()));
            vals.Add(new KeyValueItem("Radni sati CU", lmsstr));
            vals.Add(new KeyValueItem("Alarm", firmOK ? "None" : "Active", firmOK ? System.Drawing.Color.Green : System.Drawing.Color.Black));

            keyValueControl.SetVals(vals.ToArray());
            ConfigGrid();
            // Saved only after the rows are built, so the next call compares against this one.
            lastFirmV = FirmV;
            lastCounter = counter;
        }

        private void btnOutputOn_Click(object sender, EventArgs e)
        {
            if (CSP_CO.DeviceControlForm == null) return;
            var current = CSP_CO.DeviceControlForm.SelectedMode;
            var mode = current;
            // Only No1 and No2 have output variants. Any other mode is left unchanged, which
            // triggers the warning below.
            if (current == CSP_CO_Mode.No1) mode = CSP_CO_Mode.No1_izl;
            if (current == CSP_CO_Mode.No2) mode = CSP_CO_Mode.No2_izl;
            if (current == mode)
            {
                MessageBox.Show("Please set up output voltage", "Reset device", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var res = MessageBox.Show("Click OK to reset the device.", "Reset device", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            // The mode changes only if the user answers Yes.
            if (res != DialogResult.Yes) return;
            CSP_CO.DeviceControlForm.SetSelectedMode(mode);
        }

        private void btnOutputOff_Click(object sender, EventArgs e)
        {
            if (CSP_CO.DeviceControlForm == null) return;
            var current = CSP_CO.DeviceControlForm.SelectedMode;
            var mode = current;
            // The reverse mapping. For any mode without an output suffix, the method returns
            // without changes.
            if (current == CSP_CO_Mode.No1_izl) mode = CSP_CO_Mode.No1;
            if (current == CSP_CO_Mode.No2_izl) mode = CSP_CO_Mode.No2;
            if (current == mode) return;
            CSP_CO.DeviceControlForm.SetSelectedMode(mode);
        }
    }
}
