/*
 * A WinForms control that puts two buttons and a checkbox in one group box. Each button click
 * sends its own fixed command code through GGK_LP_Ldtk.SendCmd, and checking the box disables both
 * buttons until it is cleared.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace Brideno.Plugins.KaskadAsmUviversal
{
    public class Kaskad_GGK_LP_Control : UserControl
    {
        private IContainer components;

        private Button SetExitButton;

        private Button ExitButton;

        private GroupBox Configuration_Group;

        public CheckBox Auto_checkBox;

        public Kaskad_GGK_LP_Control()
        {
            InitializeComponent();
        }
        /// <summary>
        /// This is wired to SetExitButton's Click in InitializeComponent, despite its name.
        /// </summary>
        private void FFanother_01_Click(object sender, EventArgs e)
        {
            GGK_LP_Ldtk.SendCmd((ushort)10273);
        }
        /// <summary>
        /// This is wired to ExitButton's Click, and ExitButton's Name property is "button_ON".
        /// </summary>
        private void button_ON_Click(object sender, EventArgs e)
        {
            GGK_LP_Ldtk.SendCmd((ushort)10257);
        }
        /// <summary>
        /// The box starts unchecked, so both buttons start enabled.
        /// </summary>
        private void Auto_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            ExitButton.Enabled = !Auto_checkBox.Checked;
            SetExitButton.Enabled = !Auto_checkBox.Checked;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Configuration_Group = new System.Windows.Forms.GroupBox();
            ExitButton = new System.Windows.Forms.Button();
            SetExitButton = new System.Windows.Forms.Button();
            Auto_checkBox = new System.Windows.Forms.CheckBox();
            Configuration_Group.SuspendLayout();
            SuspendLayout();
            // 
            // Configuration_Group
            // 
            Configuration_Group.Controls.Add(Auto_checkBox);
            Configuration_Group.Controls.Add(ExitButton);
            Configuration_Group.Controls.Add(SetExitButton);
            Configuration_Group.Location = new System.Drawing.Point(3, 3);
            Configuration_Group.Name = "Configuration_Group";
            Configuration_Group.Size = new System.Drawing.Size(116, 117);
            Configuration_Group.TabIndex = 1;
            Configuration_Group.TabStop = false;
            Configuration_Group.Text = "Конфигурация";
            // 
            // ExitButton
            // 
            ExitButton.Location = new System.Drawing.Point(6, 47);
            ExitButton.Name = "button_ON";
            ExitButton.Size = new System.Drawing.Size(102, 23);
            ExitButton.TabIndex = 0;
            ExitButton.Text = "Поднять";
            ExitButton.UseVisualStyleBackColor = true;
            ExitButton.Click += new System.EventHandler(button_ON_Click);
            // 
            // button_OFF
            // 
            SetExitButton.Location = new System.Drawing.Point(6, 18);
            SetExitButton.Name = "button_OFF";
            SetExitButton.Size = new System.Drawing.Size(102, 23);
            SetExitButton.TabIndex = 0;
            SetExitButton.Text = "Опустить";
            SetExitButton.UseVisualStyleBackColor = true;
            SetExitButton.Click += new System.EventHandler(FFanother_01_Click);
            // 
            // Auto_checkBox
            // 
            Auto_checkBox.AutoSize = true;
            Auto_checkBox.Location = new System.Drawing.Point(6, 85);
            Auto_checkBox.Name = "Auto_checkBox";
            Auto_checkBox.Size = new System.Drawing.Size(109, 17);
            Auto_checkBox.TabIndex = 1;
            Auto_checkBox.Text = "Ручное управление";
            Auto_checkBox.UseVisualStyleBackColor = true;
            Auto_checkBox.CheckedChanged += new System.EventHandler(Auto_checkBox_CheckedChanged);
            // 
            // Kaskad_GGK_LP_Control
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(Configuration_Group);
            Name = "Kaskad_GGK_LP_Control";
            Size = new System.Drawing.Size(122, 123);
            Tag = "Конфигурация";
            Configuration_Group.ResumeLayout(false);
            Configuration_Group.PerformLayout();
            ResumeLayout(false);

        }
    }
}
