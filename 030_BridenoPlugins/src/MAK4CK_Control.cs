/*
 * A WinForms panel that shows a device delay value and sends commands through AksAsm.Current.
 * SetState shows the reported delay, and SetEnabledState turns both group boxes on or off. Each
 * button click builds a command from three fixed header words followed by one or more values, and
 * nothing is sent while AksAsm.Current is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public partial class MAK4CK_Control : UserControl
    {
        /// <summary>
        /// Becomes true after the first SetState, so later updates leave the user's pending edit in
        /// the spin box untouched.
        /// </summary>
        bool m_setup = false;

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBoxSetupDelaySendCommand;
        private NumericUpDown udbDelaySendCommand;
        private Label labelDelaySendCommand;
        public Button Set_button;
        private Label labelDelayCaption;
        private Label labelNewDelayCaption;
        private GroupBox groupBoxSendCommand;
        private Button buttonP4K1;
        private Button buttonP4K0;
        private Button buttonSendCommand;

        public MAK4CK_Control()
        {
            InitializeComponent();
        }

        public void SetState(int vch_ku, int int_ku)
        {
            if (!m_setup)
            {
                // The spin box allows 0 to 7, so a value outside that range makes NumericUpDown
                // throw ArgumentOutOfRangeException.
                udbDelaySendCommand.Value = vch_ku;
                m_setup = true;
            }
            labelDelaySendCommand.Text = vch_ku.ToString();
        }

        public void SetEnabledState(bool enabled)
        {
            groupBoxSetupDelaySendCommand.Enabled = groupBoxSendCommand.Enabled = enabled;
            if (!enabled)
                labelDelaySendCommand.Text = "-";
        }

        private void UserControl_Load(object sender, EventArgs e)
        {
        }

        private void button_Click(object sender, EventArgs e)
        {
            List<int> cmd;
            int[] ar;

            // Each space-separated part of Tag becomes one trailing word, so "P4K 1" (Tag "1")
            // sends {0x97A6, 0x0000, 0x000A, 1}. "Send" and "P4K 0" both carry Tag "0" and send
            // identical commands.
            ar = (sender as Button).Tag.ToString().Split(' ').Select(s => int.Parse(s)).ToArray();
            cmd = new List<int>() { 0x97A6, 0x0000, 0x000A };
            cmd.AddRange(ar);
            if (AksAsm.Current != null)
                AksAsm.Current.SendCmd(cmd.ToArray());
        }

        private void Set_button_Click(object sender, EventArgs e)
        {
            // The new delay goes out with the same command header as the command buttons.
            if (AksAsm.Current != null)
                AksAsm.Current.SendCmd(0x97A6, 0x0000, 0x000A, (int)udbDelaySendCommand.Value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBoxSetupDelaySendCommand = new System.Windows.Forms.GroupBox();
            this.labelDelayCaption = new System.Windows.Forms.Label();
            this.labelNewDelayCaption = new System.Windows.Forms.Label();
            this.Set_button = new System.Windows.Forms.Button();
            this.udbDelaySendCommand = new System.Windows.Forms.NumericUpDown();
            this.labelDelaySendCommand = new System.Windows.Forms.Label();
            this.groupBoxSendCommand = new System.Windows.Forms.GroupBox();
            this.buttonP4K1 = new System.Windows.Forms.Button();
            this.buttonP4K0 = new System.Windows.Forms.Button();
            this.buttonSendCommand = new System.Windows.Forms.Button();
            this.groupBoxSetupDelaySendCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udbDelaySendCommand)).BeginInit();
            this.groupBoxSendCommand.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSetupDelaySendCommand
            // 
            this.groupBoxSetupDelaySendCommand.Controls.Add(this.labelDelayCaption);
            this.groupBoxSetupDelaySendCommand.Controls.Add(this.labelNewDelayCaption);
            this.groupBoxSetupDelaySendCommand.Controls.Add(this.Set_button);
            this.groupBoxSetupDelaySendCommand.Controls.Add(this.udbDelaySendCommand);
            this.groupBoxSetupDelaySendCommand.Controls.Add(this.labelDelaySendCommand);
            this.groupBoxSetupDelaySendCommand.Location = new System.Drawing.Point(0, 0);
            this.groupBoxSetupDelaySendCommand.Name = "groupBoxSetupDelaySendCommand";
            this.groupBoxSetupDelaySendCommand.Size = new System.Drawing.Size(92, 131);
            this.groupBoxSetupDelaySendCommand.TabIndex = 0;
            this.groupBoxSetupDelaySendCommand.TabStop = false;
            this.groupBoxSetupDelaySendCommand.Text = "Delay";
            // 
            // labelDelayCaption
            // 
            this.labelDelayCaption.AutoSize = true;
            this.labelDelayCaption.Location = new System.Drawing.Point(3, 23);
            this.labelDelayCaption.Name = "labelDelayCaption";
            this.labelDelayCaption.Size = new System.Drawing.Size(73, 13);
            this.labelDelayCaption.TabIndex = 5;
            this.labelDelayCaption.Text = "Current delay:";
            // 
            // labelNewDelayCaption
            // 
            this.labelNewDelayCaption.AutoSize = true;
            this.labelNewDelayCaption.Location = new System.Drawing.Point(3, 82);
            this.labelNewDelayCaption.Name = "labelNewDelayCaption";
            this.labelNewDelayCaption.Size = new System.Drawing.Size(87, 13);
            this.labelNewDelayCaption.TabIndex = 4;
            this.labelNewDelayCaption.Text = "New delay";
            // 
            // Set_button
            // 
            this.Set_button.Location = new System.Drawing.Point(6, 98);
            this.Set_button.Name = "Set_button";
            this.Set_button.Size = new System.Drawing.Size(75, 23);
            this.Set_button.TabIndex = 3;
            this.Set_button.Text = "Set";
            this.Set_button.UseVisualStyleBackColor = true;
            this.Set_button.Click += new System.EventHandler(this.Set_button_Click);
            // 
            // udbDelaySendCommand
            // 
            this.udbDelaySendCommand.Location = new System.Drawing.Point(5, 40);
            this.udbDelaySendCommand.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            this.udbDelaySendCommand.Name = "udbDelaySendCommand";
            this.udbDelaySendCommand.Size = new System.Drawing.Size(51, 20);
            this.udbDelaySendCommand.TabIndex = 2;
            // 
            // labelDelaySendCommand
            // 
            this.labelDelaySendCommand.AutoSize = true;
            this.labelDelaySendCommand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDelaySendCommand.Location = new System.Drawing.Point(73, 23);
            this.labelDelaySendCommand.Name = "labelDelaySendCommand";
            this.labelDelaySendCommand.Size = new System.Drawing.Size(15, 13);
            this.labelDelaySendCommand.TabIndex = 1;
            this.labelDelaySendCommand.Text = "-";
            // 
            // groupBoxSendCommand
            // 
            this.groupBoxSendCommand.Controls.Add(this.buttonP4K1);
            this.groupBoxSendCommand.Controls.Add(this.buttonP4K0);
            this.groupBoxSendCommand.Controls.Add(this.buttonSendCommand);
            this.groupBoxSendCommand.Location = new System.Drawing.Point(98, 0);
            this.groupBoxSendCommand.Name = "groupBoxSendCommand";
            this.groupBoxSendCommand.Size = new System.Drawing.Size(86, 131);
            this.groupBoxSendCommand.TabIndex = 1;
            this.groupBoxSendCommand.TabStop = false;
            this.groupBoxSendCommand.Text = "Commands";
            // 
            // buttonP4K1
            // 
            this.buttonP4K1.Location = new System.Drawing.Point(6, 98);
            this.buttonP4K1.Name = "buttonP4K1";
            this.buttonP4K1.Size = new System.Drawing.Size(75, 23);
            this.buttonP4K1.TabIndex = 0;
            this.buttonP4K1.Tag = "1";
            this.buttonP4K1.Text = "P4K 1";
            this.buttonP4K1.UseVisualStyleBackColor = true;
            this.buttonP4K1.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonP4K0
            // 
            this.buttonP4K0.Location = new System.Drawing.Point(6, 69);
            this.buttonP4K0.Name = "buttonP4K0";
            this.buttonP4K0.Size = new System.Drawing.Size(75, 23);
            this.buttonP4K0.TabIndex = 0;
            this.buttonP4K0.Tag = "0";
            this.buttonP4K0.Text = "P4K 0";
            this.buttonP4K0.UseVisualStyleBackColor = true;
            this.buttonP4K0.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonSendCommand
            // 
            this.buttonSendCommand.Location = new System.Drawing.Point(6, 40);
            this.buttonSendCommand.Name = "buttonSendCommand";
            this.buttonSendCommand.Size = new System.Drawing.Size(75, 23);
            this.buttonSendCommand.TabIndex = 0;
            this.buttonSendCommand.Tag = "0";
            this.buttonSendCommand.Text = "Send";
            this.buttonSendCommand.UseVisualStyleBackColor = true;
            this.buttonSendCommand.Click += new System.EventHandler(this.button_Click);
            // 
            // MAK4CK_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxSendCommand);
            this.Controls.Add(this.groupBoxSetupDelaySendCommand);
            this.Name = "MAK4CK_Control";
            this.Size = new System.Drawing.Size(188, 137);
            this.Load += new System.EventHandler(this.UserControl_Load);
            this.groupBoxSetupDelaySendCommand.ResumeLayout(false);
            this.groupBoxSetupDelaySendCommand.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udbDelaySendCommand)).EndInit();
            this.groupBoxSendCommand.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
