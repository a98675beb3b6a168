/*
 * A control that shows a depth and sixteen values from a data array, with a button that sends a
 * fixed 64-word command through CO73.SendCmdToV3. CO73 calls SetData when new data arrives.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CO73Lib
{
    public class CO73_Control : UserControl
    {
        public CO73_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// data needs at least 48 elements. Elements 32 to 47 appear as k1 to k16, so k1 shows
        /// data[32].
        /// </summary>
        public void SetData(int depthCM, ushort[] data)
        {
            StringBuilder sb = new StringBuilder("Depth = " + depthCM + "\r\n");
            for (int i = 0; i < 16; i++)
                sb.AppendLine("k" + (i + 1) + " = " + data[i + 32]);
            Data_label.Text = sb.ToString();
        }

        private void CMD_button_Click(object sender, EventArgs e)
        {

            // Fills the command words with 0 to 63. The text sent is "cmd_prm 11 0 1 2 … 63 ",
            // with a trailing space.
            ushort[] cmd = new ushort[64];
            for (int i = 0; i < cmd.Length; i++)
                cmd[i] = (ushort)i;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cmd.Length; i++)
                sb.Append(cmd[i] + " ");

            // Nothing is sent unless a VulcanRegistrator is currently connected.
            CO73.SendCmdToV3("cmd_prm 11 " + sb.ToString());

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer creates it, so the null check avoids
            // disposing nothing.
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
            this.Data_label = new System.Windows.Forms.Label();
            this.CMD_button = new System.Windows.Forms.Button();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // Data_label
            // 
            this.Data_label.AutoSize = true;
            this.Data_label.Location = new System.Drawing.Point(9, 69);
            this.Data_label.Name = "Data_label";
            this.Data_label.Size = new System.Drawing.Size(13, 13);
            this.Data_label.TabIndex = 0;
            this.Data_label.Text = "--";
            // 
            // CMD_button
            // 
            this.CMD_button.Location = new System.Drawing.Point(6, 19);
            this.CMD_button.Name = "CMD_button";
            this.CMD_button.Size = new System.Drawing.Size(75, 23);
            this.CMD_button.TabIndex = 1;
            this.CMD_button.Text = "Команда";
            this.CMD_button.UseVisualStyleBackColor = true;
            this.CMD_button.Click += new System.EventHandler(this.CMD_button_Click);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.CMD_button);
            this.groupBox.Controls.Add(this.Data_label);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(225, 299);
            this.groupBox.TabIndex = 2;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "CO73";
            // 
            // CO73_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "CO73_Control";
            this.Size = new System.Drawing.Size(225, 299);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.ResumeLayout(false);

    }
        #endregion

        private Label Data_label;
        private Button CMD_button;
        private GroupBox groupBox;
        private IContainer components = null;
    }
}
