namespace Brideno.Dialogs.Registrators
{
    partial class TalrezoForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalrezoForm));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.установитьГлубинуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.параметрыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.обновитьПрошивкуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwareDateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.стартЗаписиГлубиныToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Tick_label = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.Depth_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
            this.Speed_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
            this.MM_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
            this.Volt_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
            this.I_bigValueControl = new Brideno.Controls.Registration.BigValueControl();
            this.NoConnection_label = new System.Windows.Forms.Label();
            this.Connect_timer = new System.Windows.Forms.Timer(this.components);
            this.Lebedka_panel = new System.Windows.Forms.Panel();
            this.Lebedka_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.panel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.Lebedka_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.установитьГлубинуToolStripMenuItem,
            this.параметрыToolStripMenuItem,
            this.toolStripSeparator2,
            this.обновитьПрошивкуToolStripMenuItem,
            this.firmwareDateToolStripMenuItem,
            this.toolStripSeparator1,
            this.стартЗаписиГлубиныToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // установитьГлубинуToolStripMenuItem
            // 
            resources.ApplyResources(this.установитьГлубинуToolStripMenuItem, "установитьГлубинуToolStripMenuItem");
            this.установитьГлубинуToolStripMenuItem.Name = "установитьГлубинуToolStripMenuItem";
            this.установитьГлубинуToolStripMenuItem.Click += new System.EventHandler(this.установитьГлубинуToolStripMenuItem_Click);
            // 
            // параметрыToolStripMenuItem
            // 
            resources.ApplyResources(this.параметрыToolStripMenuItem, "параметрыToolStripMenuItem");
            this.параметрыToolStripMenuItem.Name = "параметрыToolStripMenuItem";
            this.параметрыToolStripMenuItem.Click += new System.EventHandler(this.параметрыToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // обновитьПрошивкуToolStripMenuItem
            // 
            resources.ApplyResources(this.обновитьПрошивкуToolStripMenuItem, "обновитьПрошивкуToolStripMenuItem");
            this.обновитьПрошивкуToolStripMenuItem.Name = "обновитьПрошивкуToolStripMenuItem";
            this.обновитьПрошивкуToolStripMenuItem.Click += new System.EventHandler(this.обновитьПрошивкуToolStripMenuItem_Click);
            // 
            // firmwareDateToolStripMenuItem
            // 
            resources.ApplyResources(this.firmwareDateToolStripMenuItem, "firmwareDateToolStripMenuItem");
            this.firmwareDateToolStripMenuItem.Name = "firmwareDateToolStripMenuItem";
            this.firmwareDateToolStripMenuItem.Click += new System.EventHandler(this.firmwareDateToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // стартЗаписиГлубиныToolStripMenuItem
            // 
            resources.ApplyResources(this.стартЗаписиГлубиныToolStripMenuItem, "стартЗаписиГлубиныToolStripMenuItem");
            this.стартЗаписиГлубиныToolStripMenuItem.Name = "стартЗаписиГлубиныToolStripMenuItem";
            this.стартЗаписиГлубиныToolStripMenuItem.Click += new System.EventHandler(this.стартЗаписиГлубиныToolStripMenuItem_Click);
            // 
            // Tick_label
            // 
            resources.ApplyResources(this.Tick_label, "Tick_label");
            this.Tick_label.Name = "Tick_label";
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.flowLayoutPanel1);
            this.panel.Name = "panel";
            this.panel.EnabledChanged += new System.EventHandler(this.panel_EnabledChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.Depth_bigValueControl);
            this.flowLayoutPanel1.Controls.Add(this.Speed_bigValueControl);
            this.flowLayoutPanel1.Controls.Add(this.MM_bigValueControl);
            this.flowLayoutPanel1.Controls.Add(this.Volt_bigValueControl);
            this.flowLayoutPanel1.Controls.Add(this.I_bigValueControl);
            this.flowLayoutPanel1.Controls.Add(this.Tick_label);
            this.flowLayoutPanel1.Controls.Add(this.NoConnection_label);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // Depth_bigValueControl
            // 
            resources.ApplyResources(this.Depth_bigValueControl, "Depth_bigValueControl");
            this.Depth_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Depth_bigValueControl.Color = System.Drawing.Color.DarkGreen;
            this.Depth_bigValueControl.Name = "Depth_bigValueControl";
            this.Depth_bigValueControl.Value = "--";
            this.Depth_bigValueControl.ValueName = "Глубина, м";
            this.Depth_bigValueControl.WingValue = "";
            // 
            // Speed_bigValueControl
            // 
            resources.ApplyResources(this.Speed_bigValueControl, "Speed_bigValueControl");
            this.Speed_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Speed_bigValueControl.Color = System.Drawing.Color.DarkBlue;
            this.Speed_bigValueControl.Name = "Speed_bigValueControl";
            this.Speed_bigValueControl.Value = "--";
            this.Speed_bigValueControl.ValueName = "Скорость, м/ч";
            this.Speed_bigValueControl.WingValue = "";
            // 
            // MM_bigValueControl
            // 
            resources.ApplyResources(this.MM_bigValueControl, "MM_bigValueControl");
            this.MM_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.MM_bigValueControl.Color = System.Drawing.Color.Black;
            this.MM_bigValueControl.Name = "MM_bigValueControl";
            this.MM_bigValueControl.Value = "--";
            this.MM_bigValueControl.ValueName = "MM";
            this.MM_bigValueControl.WingValue = "";
            // 
            // Volt_bigValueControl
            // 
            resources.ApplyResources(this.Volt_bigValueControl, "Volt_bigValueControl");
            this.Volt_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Volt_bigValueControl.Color = System.Drawing.Color.Maroon;
            this.Volt_bigValueControl.Name = "Volt_bigValueControl";
            this.Volt_bigValueControl.Value = "--";
            this.Volt_bigValueControl.ValueName = "Напряжение, В";
            this.Volt_bigValueControl.WingValue = "";
            // 
            // I_bigValueControl
            // 
            resources.ApplyResources(this.I_bigValueControl, "I_bigValueControl");
            this.I_bigValueControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.I_bigValueControl.Color = System.Drawing.Color.OrangeRed;
            this.I_bigValueControl.Name = "I_bigValueControl";
            this.I_bigValueControl.Value = "--";
            this.I_bigValueControl.ValueName = "Ток, мА";
            this.I_bigValueControl.WingValue = "";
            // 
            // NoConnection_label
            // 
            resources.ApplyResources(this.NoConnection_label, "NoConnection_label");
            this.NoConnection_label.Name = "NoConnection_label";
            // 
            // Connect_timer
            // 
            this.Connect_timer.Enabled = true;
            this.Connect_timer.Interval = 3000;
            this.Connect_timer.Tick += new System.EventHandler(this.Connect_timer_Tick);
            // 
            // Lebedka_panel
            // 
            resources.ApplyResources(this.Lebedka_panel, "Lebedka_panel");
            this.Lebedka_panel.Controls.Add(this.Lebedka_button);
            this.Lebedka_panel.Controls.Add(this.label1);
            this.Lebedka_panel.Name = "Lebedka_panel";
            // 
            // Lebedka_button
            // 
            resources.ApplyResources(this.Lebedka_button, "Lebedka_button");
            this.Lebedka_button.Name = "Lebedka_button";
            this.Lebedka_button.UseVisualStyleBackColor = true;
            this.Lebedka_button.Click += new System.EventHandler(this.Lebedka_button_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label1.Name = "label1";
            // 
            // TalrezoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.Lebedka_panel);
            this.Controls.Add(this.panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "TalrezoForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TalrezoForm_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.Lebedka_panel.ResumeLayout(false);
            this.Lebedka_panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Brideno.Controls.Registration.BigValueControl Depth_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl Speed_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl MM_bigValueControl;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem установитьГлубинуToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem параметрыToolStripMenuItem;
        private System.Windows.Forms.Label Tick_label;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Timer Connect_timer;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Brideno.Controls.Registration.BigValueControl Volt_bigValueControl;
        private Brideno.Controls.Registration.BigValueControl I_bigValueControl;
        private System.Windows.Forms.Label NoConnection_label;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem обновитьПрошивкуToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmwareDateToolStripMenuItem;
        private System.Windows.Forms.Panel Lebedka_panel;
        private System.Windows.Forms.Button Lebedka_button;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem стартЗаписиГлубиныToolStripMenuItem;
    }
}
