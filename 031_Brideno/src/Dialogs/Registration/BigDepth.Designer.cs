using System;

namespace Brideno.Dialogs.Registration
{
    partial class BigDepth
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BigDepth));
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.RecInterval_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.LowDepth_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.Speed_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.Time_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.Tense_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.Nabeg_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.MM_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.Depth_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
			this.Curves_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.powerBigValueControl1 = new Brideno.WinForms.Controls.Registration.PowerBigValueControl();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.RecInterval_bigValueControl, 0, 7);
			this.tableLayoutPanel.Controls.Add(this.LowDepth_bigValueControl, 0, 5);
			this.tableLayoutPanel.Controls.Add(this.Speed_bigValueControl, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.Time_bigValueControl, 0, 6);
			this.tableLayoutPanel.Controls.Add(this.Tense_bigValueControl, 0, 4);
			this.tableLayoutPanel.Controls.Add(this.Nabeg_bigValueControl, 0, 3);
			this.tableLayoutPanel.Controls.Add(this.MM_bigValueControl, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.Depth_bigValueControl, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.Curves_tableLayoutPanel, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.powerBigValueControl1, 0, 8);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// RecInterval_bigValueControl
			// 
			this.RecInterval_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.RecInterval_bigValueControl.Color = System.Drawing.Color.Purple;
			resources.ApplyResources(this.RecInterval_bigValueControl, "RecInterval_bigValueControl");
			this.RecInterval_bigValueControl.Name = "RecInterval_bigValueControl";
			this.RecInterval_bigValueControl.Value = "000.0";
			this.RecInterval_bigValueControl.ValueName = "Интервал записи, м";
			this.RecInterval_bigValueControl.WingValue = "";
			// 
			// LowDepth_bigValueControl
			// 
			this.LowDepth_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.LowDepth_bigValueControl.Color = System.Drawing.Color.FromArgb(192, 0, 0);
			resources.ApplyResources(this.LowDepth_bigValueControl, "LowDepth_bigValueControl");
			this.LowDepth_bigValueControl.Name = "LowDepth_bigValueControl";
			this.LowDepth_bigValueControl.Value = "--";
			this.LowDepth_bigValueControl.ValueName = "Глубина нижней точки, м";
			this.LowDepth_bigValueControl.WingValue = "";
			// 
			// Speed_bigValueControl
			// 
			this.Speed_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Speed_bigValueControl.Color = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.Speed_bigValueControl, "Speed_bigValueControl");
			this.Speed_bigValueControl.Name = "Speed_bigValueControl";
			this.Speed_bigValueControl.Value = "--";
			this.Speed_bigValueControl.ValueName = "Скорость, м/ч";
			this.Speed_bigValueControl.WingValue = "";
			// 
			// Time_bigValueControl
			// 
			this.Time_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Time_bigValueControl.Color = System.Drawing.Color.DarkGreen;
			resources.ApplyResources(this.Time_bigValueControl, "Time_bigValueControl");
			this.Time_bigValueControl.Name = "Time_bigValueControl";
			this.Time_bigValueControl.Value = "0:00";
			this.Time_bigValueControl.ValueName = "Текущее время";
			this.Time_bigValueControl.WingValue = "";
			// 
			// Tense_bigValueControl
			// 
			this.Tense_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Tense_bigValueControl.Color = System.Drawing.Color.SaddleBrown;
			resources.ApplyResources(this.Tense_bigValueControl, "Tense_bigValueControl");
			this.Tense_bigValueControl.Name = "Tense_bigValueControl";
			this.Tense_bigValueControl.Value = "--";
			this.Tense_bigValueControl.ValueName = "Натяжение, кг";
			this.Tense_bigValueControl.WingValue = "";
			// 
			// Nabeg_bigValueControl
			// 
			this.Nabeg_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Nabeg_bigValueControl.Color = System.Drawing.Color.ForestGreen;
			resources.ApplyResources(this.Nabeg_bigValueControl, "Nabeg_bigValueControl");
			this.Nabeg_bigValueControl.Name = "Nabeg_bigValueControl";
			this.Nabeg_bigValueControl.Value = "--";
			this.Nabeg_bigValueControl.ValueName = "Набег, см";
			this.Nabeg_bigValueControl.WingValue = "";
			// 
			// MM_bigValueControl
			// 
			this.MM_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.MM_bigValueControl.Color = System.Drawing.Color.Black;
			resources.ApplyResources(this.MM_bigValueControl, "MM_bigValueControl");
			this.MM_bigValueControl.Name = "MM_bigValueControl";
			this.MM_bigValueControl.Value = "--";
			this.MM_bigValueControl.ValueName = "Последняя метка, м";
			this.MM_bigValueControl.WingValue = "";
			// 
			// Depth_bigValueControl
			// 
			this.Depth_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Depth_bigValueControl.Color = System.Drawing.Color.DarkGreen;
			resources.ApplyResources(this.Depth_bigValueControl, "Depth_bigValueControl");
			this.Depth_bigValueControl.Name = "Depth_bigValueControl";
			this.Depth_bigValueControl.Value = "--";
			this.Depth_bigValueControl.ValueName = "Глубина. м";
			this.Depth_bigValueControl.WingValue = "";
			// 
			// Curves_tableLayoutPanel
			// 
			resources.ApplyResources(this.Curves_tableLayoutPanel, "Curves_tableLayoutPanel");
			this.Curves_tableLayoutPanel.Name = "Curves_tableLayoutPanel";
			// 
			// powerBigValueControl1
			// 
            this.powerBigValueControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.powerBigValueControl1, "powerBigValueControl1");
			this.powerBigValueControl1.Name = "powerBigValueControl1";
            this.powerBigValueControl1.ValueName = "Питание прибора";
			// 
			// BigDepth
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.tableLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "BigDepth";
			this.Opacity = 0.8D;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.BigDepth_Load);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private Brideno.Controls.Registration.BigValueControl Depth_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl Speed_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl Tense_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl Nabeg_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl MM_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl LowDepth_bigValueControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private Brideno.Controls.Registration.BigValueControl Time_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl RecInterval_bigValueControl;
        private System.Windows.Forms.TableLayoutPanel Curves_tableLayoutPanel;
        private WinForms.Controls.Registration.PowerBigValueControl powerBigValueControl1;
    }
}
