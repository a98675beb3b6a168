namespace Brideno.Registrators.Horiz
{
    partial class HrzDataViewerDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Brideno.Registration.PlanshColorSettings planshColorSettings1 = new Brideno.Registration.PlanshColorSettings();
            Brideno.Registration.UnitConvert unitConvert1 = new Brideno.Registration.UnitConvert();
            Brideno.Registration.PlanshColorSettings planshColorSettings2 = new Brideno.Registration.PlanshColorSettings();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HrzDataViewerDlg));
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.tablePaneControl = new Brideno.Controls.Registration.TablePaneControl2();
            this.Percent_label = new System.Windows.Forms.Label();
            this.Time_label = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mainGraphicsControl = new Brideno.Registration.MainGraphicsControl();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.panel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // trackBar1
            // 
            this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBar1.Location = new System.Drawing.Point(12, 21);
            this.trackBar1.Maximum = 1000;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(843, 45);
            this.trackBar1.TabIndex = 0;
            this.trackBar1.TickFrequency = 10;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            this.trackBar1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar1_KeyUp);
            this.trackBar1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar1_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Навигация по файлу";
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.AutoScroll = true;
            this.panel.AutoSize = true;
            this.panel.Controls.Add(this.tablePaneControl);
            this.panel.Location = new System.Drawing.Point(3, 3);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(818, 35);
            this.panel.TabIndex = 3;
            // 
            // tablePaneControl
            // 
            this.tablePaneControl.AutoSize = true;
            this.tablePaneControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePaneControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            planshColorSettings1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            planshColorSettings1.BackColorArgb = -1;
            planshColorSettings1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings1.BorderColorArgb = -16711423;
            planshColorSettings1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(127)))), ((int)(((byte)(129)))));
            planshColorSettings1.GridColorArgb = -8290431;
            planshColorSettings1.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings1.TextColorArgb = -16711423;
            this.tablePaneControl.ColorSettings = planshColorSettings1;
            this.tablePaneControl.Location = new System.Drawing.Point(3, 0);
            this.tablePaneControl.MinimumSize = new System.Drawing.Size(32, 32);
            this.tablePaneControl.Name = "tablePaneControl";
            this.tablePaneControl.Planshet = null;
            this.tablePaneControl.SelectedCurve = null;
            this.tablePaneControl.Size = new System.Drawing.Size(64, 32);
            this.tablePaneControl.TabIndex = 1;
            this.tablePaneControl.TableSize = Brideno.Registration.TableSize.Fixed;
            unitConvert1.Resolution = 32;
            unitConvert1.Scale = 100;
            this.tablePaneControl.UnitConvert = unitConvert1;
            // 
            // Percent_label
            // 
            this.Percent_label.AutoSize = true;
            this.Percent_label.Location = new System.Drawing.Point(17, 53);
            this.Percent_label.Name = "Percent_label";
            this.Percent_label.Size = new System.Drawing.Size(24, 13);
            this.Percent_label.TabIndex = 4;
            this.Percent_label.Text = "0 %";
            // 
            // Time_label
            // 
            this.Time_label.AutoSize = true;
            this.Time_label.Location = new System.Drawing.Point(74, 53);
            this.Time_label.Name = "Time_label";
            this.Time_label.Size = new System.Drawing.Size(40, 13);
            this.Time_label.TabIndex = 5;
            this.Time_label.Text = "Время";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.panel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mainGraphicsControl, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(824, 396);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // mainGraphicsControl
            // 
            planshColorSettings2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            planshColorSettings2.BackColorArgb = -1;
            planshColorSettings2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings2.BorderColorArgb = -16711423;
            planshColorSettings2.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(127)))), ((int)(((byte)(129)))));
            planshColorSettings2.GridColorArgb = -8290431;
            planshColorSettings2.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings2.TextColorArgb = -16711423;
            this.mainGraphicsControl.ColorSettings = planshColorSettings2;
            this.mainGraphicsControl.CursorPosition = null;
            this.mainGraphicsControl.CurveCaptureEnabled = true;
            this.mainGraphicsControl.DepthControl = null;
            this.mainGraphicsControl.DepthPosition = ((int)(0));
            this.mainGraphicsControl.Graphics = null;
            this.mainGraphicsControl.HQ = true;
            this.mainGraphicsControl.Image = null;
            this.mainGraphicsControl.Location = new System.Drawing.Point(3, 44);
            this.mainGraphicsControl.Name = "mainGraphicsControl";
            this.mainGraphicsControl.Planshet = null;
            this.mainGraphicsControl.RecSession = null;
            this.mainGraphicsControl.Registring = false;
            this.mainGraphicsControl.Size = new System.Drawing.Size(727, 270);
            this.mainGraphicsControl.TabIndex = 4;
            this.mainGraphicsControl.UnitConvert = null;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Location = new System.Drawing.Point(20, 81);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(835, 402);
            this.panel1.TabIndex = 7;
            // 
            // HrzDataViewerDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(867, 495);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Time_label);
            this.Controls.Add(this.Percent_label);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HrzDataViewerDlg";
            this.Text = "Быстрый просмотр HRZ";
            this.Load += new System.EventHandler(this.HrzDataViewerDlg_Load);
            this.Shown += new System.EventHandler(this.HrzDataViewerDlg_Shown);
            this.SizeChanged += new System.EventHandler(this.HrzDataViewerDlg_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TrackBar trackBar1;
        private Brideno.Controls.Registration.TablePaneControl2 tablePaneControl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label Percent_label;
        private System.Windows.Forms.Label Time_label;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private Brideno.Registration.MainGraphicsControl mainGraphicsControl;

    }
}
