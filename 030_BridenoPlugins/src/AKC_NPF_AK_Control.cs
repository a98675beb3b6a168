/*
 * Builds a four-integer command from two numeric selectors and a checkbox, then passes it to
 * AksAsm.Current.SendCmd when the button is clicked. The checkbox shows the second selector and
 * decides whether its value fills the command's high byte. Adress starts at 7 and supplies the
 * command's top bits.
 */
using System;
using System.Drawing;
using Brideno;
using Brideno.WinForms;
using System.Windows.Forms;

namespace Brideno.Plugins
{    
    public class AKC_NPF_AK_Control : UserControl
    {
        private int _adr;

        public int Adress
        {
            get
            {
                return _adr;
            }
            set
            {
                _adr = value;
            }
        }
      

		public AKC_NPF_AK_Control()
        {
            InitializeComponent();
            _adr = 7;
        }
        void Send(int ak, int tg)
        {
            // With the checkbox cleared, the first value is used for both parts, so the command
            // carries the same number twice.
            if (!chkNC.Checked)
                tg = ak;
            // With no current instance, the click sends nothing.
            if (AksAsm.Current == null)
                return;
            int m = ((ak & 0x03) | (tg << 8));
            // Example: address 7 gives (7 << 10) | 0x3D7 = 0x1FD7; with values 2 and 1 and the box
            // checked, m is 0x102.
            int p = (_adr << 10) | 0x3D7;
            AksAsm.Current.SendCmd(new int[] { p, 0, 1, m});
        }
        void btnOk_Click(object sender, EventArgs e)
        {
            Send((int)numOff.Value, (int)numOn.Value);
        }
        private void chkNC_CheckedChanged(object sender, EventArgs e)
        {
            // The second selector is shown only while Send uses its value.
            numOn.Visible = chkNC.Checked;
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
            this.numOn = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new System.Windows.Forms.Button();
            this.numOff = new System.Windows.Forms.NumericUpDown();
            this.lblAdr = new System.Windows.Forms.Label();
            this.chkNC = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOff)).BeginInit();
            this.SuspendLayout();
            // 
            // numOn
            // 
            this.numOn.Location = new System.Drawing.Point(125, 8);
            this.numOn.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numOn.Name = "numOn";
            this.numOn.Size = new System.Drawing.Size(33, 20);
            this.numOn.TabIndex = 0;
            this.numOn.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(166, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "ETT";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // numOff
            // 
            this.numOff.Location = new System.Drawing.Point(35, 8);
            this.numOff.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numOff.Name = "numOff";
            this.numOff.Size = new System.Drawing.Size(33, 20);
            this.numOff.TabIndex = 0;
            // 
            // lblAdr
            // 
            this.lblAdr.AutoSize = true;
            this.lblAdr.Location = new System.Drawing.Point(3, 12);
            this.lblAdr.Name = "lblAdr";
            this.lblAdr.Size = new System.Drawing.Size(28, 13);
            this.lblAdr.TabIndex = 1;
            this.lblAdr.Text = "AK4:";
            // 
            // chkNC
            // 
            this.chkNC.AutoSize = true;
            this.chkNC.Location = new System.Drawing.Point(78, 10);
            this.chkNC.Name = "chkNC";
            this.chkNC.Size = new System.Drawing.Size(47, 17);
            this.chkNC.TabIndex = 3;
            this.chkNC.Text = "NC2";
            this.chkNC.UseVisualStyleBackColor = true;
            this.chkNC.CheckedChanged += new System.EventHandler(this.chkNC_CheckedChanged);
            // 
            // AKC_NPF_AK_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkNC);
            this.Controls.Add(this.numOff);
            this.Controls.Add(this.lblAdr);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.numOn);
            this.Name = "AKC_NPF_AK_Control";
            this.Size = new System.Drawing.Size(247, 31);
            this.Tag = "3D7";
            ((System.ComponentModel.ISupportInitialize)(this.numOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOff)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblAdr;
        private System.Windows.Forms.NumericUpDown numOn;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.NumericUpDown numOff;
        private System.Windows.Forms.CheckBox chkNC;
    }   
}
