/*
 * Displays a device state as a panel of labels. SetStatus turns a numeric bitmask into a
 * semicolon-separated list of messages and writes a formatted value. InitializeComponent builds
 * two fixed captions and the two value labels that SetStatus rewrites.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins.MGDI1
{
    public class MGDI1State_Control : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label A203;
        private System.Windows.Forms.Label B123;
        private System.Windows.Forms.Label B104;
        private System.Windows.Forms.Label B220;

        public void SetStatus(Dictionary<string, double> data, bool ok, double u)
        {
            string keyb123 = "State";
            // Disabling the control on invalid data greys out the labels but leaves their last
            // text in place.
            this.Enabled = ok;
            if (ok)
            {
                if (data.ContainsKey(keyb123))
                {
                    // The double is truncated, so 5.9 becomes 5. Only bits 0, 1, 2 and 5 produce
                    // text: 5 gives the bit 0 and bit 2 messages.
                    int value = (int)data[keyb123];
                    List<string> stateStrings = new List<string>();
                    if ((value & 1) == 1)
                    {
                        stateStrings.Add("Measurement NOT Gathering >15s TH / (ติดTH)");
                    }
                    if ((value >> 1 & 1) == 1)
                    {
                        stateStrings.Add("Measurement Gathering >15s TH success");
                    }
                    if ((value >> 2 & 1) == 1)
                    {
                        stateStrings.Add("Measurement Time status satisfies CA >10s & >100cm");
                    }
                    if ((value >> 5 & 1) == 1) {
                        stateStrings.Add("Measurement is taking into account");
                    }
                    string state = "";
                    foreach (var item in stateStrings)
                    {
                        state = state + item + "; ";
                    }
                    // Each message ends with "; ", and zero gives an empty string. A missing key
                    // leaves the previous state text.
                    this.B104.Text = state;
                }

                // F2 rounds to two decimals, so 3.14159 shows "3.14 C.U.".
                this.B220.Text = u.ToString("F2") + " C.U.";

            }
            else
            {
                this.B220.Text = "NO DATA";
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.A203 = new System.Windows.Forms.Label();
            this.B220 = new System.Windows.Forms.Label();
            this.B104 = new System.Windows.Forms.Label();
            this.B123 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // A203
            // 
            this.A203.AutoSize = true;
            this.A203.Location = new System.Drawing.Point(3, 13);
            this.A203.Name = "A203";
            this.A203.Size = new System.Drawing.Size(74, 13);
            this.A203.TabIndex = 2;
            this.A203.Text = "Final Mag Value:";
            // 
            // B220
            // 
            this.B220.AutoSize = true;
            this.B220.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.B220.Location = new System.Drawing.Point(3, 26);
            this.B220.Name = "B220";
            this.B220.Size = new System.Drawing.Size(15, 13);
            this.B220.TabIndex = 3;
            this.B220.Text = "NO DATA";
            // 
            // B104
            // 
            this.B104.AutoSize = true;
            this.B104.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.B104.Location = new System.Drawing.Point(3, 75);
            this.B104.Name = "B104";
            this.B104.Size = new System.Drawing.Size(15, 13);
            this.B104.TabIndex = 1;
            this.B104.Text = "NO DATA";
            // 
            // B123
            // 
            this.B123.AutoSize = true;
            this.B123.Location = new System.Drawing.Point(3, 62);
            this.B123.Name = "B123";
            this.B123.Size = new System.Drawing.Size(85, 13);
            this.B123.TabIndex = 0;
            this.B123.Text = "C states:";
            // 
            // MGDI1State_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.B220);
            this.Controls.Add(this.A203);
            this.Controls.Add(this.B104);
            this.Controls.Add(this.B123);
            this.Name = "MGDI1State_Control";
            this.Size = new System.Drawing.Size(199, 166);
            this.Tag = "MGDI1State";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
