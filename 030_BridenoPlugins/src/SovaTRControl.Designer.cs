using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    partial class SovaTRControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.Mode_groupBox = new System.Windows.Forms.GroupBox();
            this.Record_button = new System.Windows.Forms.Button();
            this.Transmit_button = new System.Windows.Forms.Button();
            this.Online_button = new System.Windows.Forms.Button();
            this.OFF_button = new System.Windows.Forms.Button();
            this.Service_button = new System.Windows.Forms.Button();
            this.Mode_label = new System.Windows.Forms.Label();
            this.Mode_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // Mode_groupBox
            // 
            this.Mode_groupBox.Controls.Add(this.Record_button);
            this.Mode_groupBox.Controls.Add(this.Transmit_button);
            this.Mode_groupBox.Controls.Add(this.Online_button);
            this.Mode_groupBox.Location = new System.Drawing.Point(3, 3);
            this.Mode_groupBox.Name = "Mode_groupBox";
            this.Mode_groupBox.Size = new System.Drawing.Size(80, 108);
            this.Mode_groupBox.TabIndex = 0;
            this.Mode_groupBox.TabStop = false;
            this.Mode_groupBox.Text = "Режим";
            // 
            // Record_button
            // 
            this.Record_button.Location = new System.Drawing.Point(6, 77);
            this.Record_button.Name = "Record_button";
            this.Record_button.Size = new System.Drawing.Size(65, 23);
            this.Record_button.TabIndex = 2;
            this.Record_button.Text = "Запись";
            this.Record_button.UseVisualStyleBackColor = true;
            this.Record_button.Click += new System.EventHandler(this.Record_button_Click);
            // 
            // Transmit_button
            // 
            this.Transmit_button.Location = new System.Drawing.Point(6, 48);
            this.Transmit_button.Name = "Transmit_button";
            this.Transmit_button.Size = new System.Drawing.Size(65, 23);
            this.Transmit_button.TabIndex = 1;
            this.Transmit_button.Text = "Передача";
            this.Transmit_button.UseVisualStyleBackColor = true;
            this.Transmit_button.Click += new System.EventHandler(this.Transmit_button_Click);
            // 
            // Online_button
            // 
            this.Online_button.Location = new System.Drawing.Point(6, 19);
            this.Online_button.Name = "Online_button";
            this.Online_button.Size = new System.Drawing.Size(65, 23);
            this.Online_button.TabIndex = 0;
            this.Online_button.Text = "Онлайн";
            this.Online_button.UseVisualStyleBackColor = true;
            this.Online_button.Click += new System.EventHandler(this.Online_button_Click);
            // 
            // OFF_button
            // 
            this.OFF_button.Location = new System.Drawing.Point(9, 152);
            this.OFF_button.Name = "OFF_button";
            this.OFF_button.Size = new System.Drawing.Size(65, 23);
            this.OFF_button.TabIndex = 1;
            this.OFF_button.Text = "ВЫКЛ";
            this.OFF_button.UseVisualStyleBackColor = true;
            this.OFF_button.Click += new System.EventHandler(this.OFF_button_Click);
            // 
            // Service_button
            // 
            this.Service_button.Enabled = false;
            this.Service_button.Location = new System.Drawing.Point(9, 198);
            this.Service_button.Name = "Service_button";
            this.Service_button.Size = new System.Drawing.Size(65, 23);
            this.Service_button.TabIndex = 2;
            this.Service_button.Text = "Сервис";
            this.Service_button.UseVisualStyleBackColor = true;
            this.Service_button.Click += new System.EventHandler(this.Service_button_Click);
            // 
            // Mode_label
            // 
            this.Mode_label.AutoSize = true;
            this.Mode_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Mode_label.Location = new System.Drawing.Point(11, 114);
            this.Mode_label.Name = "Mode_label";
            this.Mode_label.Size = new System.Drawing.Size(15, 13);
            this.Mode_label.TabIndex = 3;
            this.Mode_label.Text = "--";
            this.Mode_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // SovaTRControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Mode_label);
            this.Controls.Add(this.Service_button);
            this.Controls.Add(this.OFF_button);
            this.Controls.Add(this.Mode_groupBox);
            this.Name = "SovaTRControl";
            this.Size = new System.Drawing.Size(87, 228);
            this.Mode_groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GroupBox Mode_groupBox;
        private Button Online_button;
        private Button Record_button;
        private Button Transmit_button;
        private Button OFF_button;
        private Button Service_button;
        private Label Mode_label;
    }
}
