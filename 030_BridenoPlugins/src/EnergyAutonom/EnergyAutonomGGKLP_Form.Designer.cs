using System;

namespace Brideno.Plugins.EnergyAutonom
{
    partial class EnergyAutonomGGKLP_Form
    {
        private System.ComponentModel.IContainer components;
        private EnergyAutonom_GGKLP_PluginControl pluginControl;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Timer registrationTimer;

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
            components = new System.ComponentModel.Container();
            pluginControl = new EnergyAutonom_GGKLP_PluginControl();
            startButton = new System.Windows.Forms.Button();
            buttonsPanel = new System.Windows.Forms.Panel();
            stopButton = new System.Windows.Forms.Button();
            registrationTimer = new System.Windows.Forms.Timer(components);
            buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            pluginControl.CurrentAccelData = null;
            pluginControl.CurrentRegData = null;
            pluginControl.CurrentTechDataFrame = null;
            pluginControl.Location = new System.Drawing.Point(12, 48);
            pluginControl.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(163548);
            pluginControl.Size = new System.Drawing.Size(692, 533);
            pluginControl.TabIndex = 0;
            pluginControl.ConnectedChanged += new System.EventHandler<System.EventArgs>(OnPluginControlConnectedChanged);
            startButton.Location = new System.Drawing.Point(3, 2);
            startButton.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(36462);
            startButton.Size = new System.Drawing.Size(157, 23);
            startButton.TabIndex = 1;
            startButton.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(163620);
            startButton.UseVisualStyleBackColor = true;
            startButton.Click += new System.EventHandler(OnStartButtonClick);
            buttonsPanel.Controls.Add(stopButton);
            buttonsPanel.Controls.Add(startButton);
            buttonsPanel.Enabled = false;
            buttonsPanel.Location = new System.Drawing.Point(12, 12);
            buttonsPanel.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(163668);
            buttonsPanel.Size = new System.Drawing.Size(326, 31);
            buttonsPanel.TabIndex = 2;
            stopButton.Location = new System.Drawing.Point(166, 2);
            stopButton.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(36544);
            stopButton.Size = new System.Drawing.Size(157, 23);
            stopButton.TabIndex = 1;
            stopButton.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(163702);
            stopButton.UseVisualStyleBackColor = true;
            stopButton.Click += new System.EventHandler(OnStopButtonClick);
            registrationTimer.Interval = 1000;
            registrationTimer.Tick += new System.EventHandler(OnRegistrationTimerTick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(717, 619);
            this.Controls.Add(buttonsPanel);
            this.Controls.Add(pluginControl);
            this.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(163754);
            this.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(163804);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(OnFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(OnFormClosed);
            buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
