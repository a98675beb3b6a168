namespace Brideno.Dialogs
{
	partial class PerfCalcZENRARADlg {
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.NumericUpDown totalXLengthNUD;
        private System.Windows.Forms.Label totalXLengthLbl;
        private System.Windows.Forms.NumericUpDown hexWidthNUD;
        private System.Windows.Forms.Label hexWidthLbl;
        private System.Windows.Forms.NumericUpDown hexXStepNUD;
        private System.Windows.Forms.Label hexXStepLbl;
        private System.Windows.Forms.NumericUpDown hexHeightNUD;
        private System.Windows.Forms.Label hexHeightLbl;

        private System.Windows.Forms.GroupBox timertLayoutGB;
        private System.Windows.Forms.GroupBox pvrModuleLayoutGB;
        private System.Windows.Forms.FlowLayoutPanel pvrLayoutFP;
        private System.Windows.Forms.Button dropPVRBtn;
        private System.Windows.Forms.GroupBox reportGB;
        private System.Windows.Forms.TextBox reportTbx;
        private System.Windows.Forms.Button useHexForRecognizeBtn;
        private System.Windows.Forms.Button drawSimpleMapBtn;
        private System.Windows.Forms.Button testAddDumpBtn;
        private System.Windows.Forms.CheckBox extoutCheckCBX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button findC88BTN;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.totalXLengthNUD = new System.Windows.Forms.NumericUpDown();
            this.totalXLengthLbl = new System.Windows.Forms.Label();
            this.hexWidthNUD = new System.Windows.Forms.NumericUpDown();
            this.hexWidthLbl = new System.Windows.Forms.Label();
            this.hexXStepNUD = new System.Windows.Forms.NumericUpDown();
            this.hexXStepLbl = new System.Windows.Forms.Label();
            this.hexHeightNUD = new System.Windows.Forms.NumericUpDown();
            this.hexHeightLbl = new System.Windows.Forms.Label();
            this.timertLayoutGB = new System.Windows.Forms.GroupBox();
            this.pvrModuleLayoutGB = new System.Windows.Forms.GroupBox();
            this.pvrLayoutFP = new System.Windows.Forms.FlowLayoutPanel();
            this.dropPVRBtn = new System.Windows.Forms.Button();
            this.reportGB = new System.Windows.Forms.GroupBox();
            this.reportTbx = new System.Windows.Forms.TextBox();
            this.useHexForRecognizeBtn = new System.Windows.Forms.Button();
            this.extoutCheckCBX = new System.Windows.Forms.CheckBox();
            this.testAddDumpBtn = new System.Windows.Forms.Button();
            this.drawSimpleMapBtn = new System.Windows.Forms.Button();
            this.findC88BTN = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();

            ((System.ComponentModel.ISupportInitialize)(this.totalXLengthNUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hexWidthNUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hexXStepNUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hexHeightNUD)).BeginInit();
            this.timertLayoutGB.SuspendLayout();
            this.pvrModuleLayoutGB.SuspendLayout();
            this.reportGB.SuspendLayout();
            this.SuspendLayout();

            // 
            // totalXLengthNUD
            // 
            this.totalXLengthNUD.DecimalPlaces = 2;
            this.totalXLengthNUD.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.totalXLengthNUD.Location = new System.Drawing.Point(6, 32);
            this.totalXLengthNUD.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.totalXLengthNUD.Name = "totalXLengthNUD";
            this.totalXLengthNUD.Size = new System.Drawing.Size(120, 20);
            this.totalXLengthNUD.TabIndex = 0;
            this.totalXLengthNUD.Value = new decimal(new int[] { 11080, 0, 0, 0 });
            // 
            // totalXLengthLbl
            // 
            this.totalXLengthLbl.AutoSize = true;
            this.totalXLengthLbl.Location = new System.Drawing.Point(3, 16);
            this.totalXLengthLbl.Name = "totalXLengthLbl";
            this.totalXLengthLbl.Size = new System.Drawing.Size(83, 13);
            this.totalXLengthLbl.TabIndex = 1;
            this.totalXLengthLbl.Text = "TotalX bit length";
            // 
            // hexWidthNUD
            // 
            this.hexWidthNUD.DecimalPlaces = 2;
            this.hexWidthNUD.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.hexWidthNUD.Location = new System.Drawing.Point(6, 72);
            this.hexWidthNUD.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.hexWidthNUD.Name = "hexWidthNUD";
            this.hexWidthNUD.Size = new System.Drawing.Size(120, 20);
            this.hexWidthNUD.TabIndex = 0;
            this.hexWidthNUD.Value = new decimal(new int[] { 1327, 0, 0, 65536 });
            // 
            // hexWidthLbl
            // 
            this.hexWidthLbl.AutoSize = true;
            this.hexWidthLbl.Location = new System.Drawing.Point(3, 56);
            this.hexWidthLbl.Name = "hexWidthLbl";
            this.hexWidthLbl.Size = new System.Drawing.Size(57, 13);
            this.hexWidthLbl.TabIndex = 1;
            this.hexWidthLbl.Text = "Hex width:";
            // 
            // hexXStepNUD
            // 
            this.hexXStepNUD.DecimalPlaces = 2;
            this.hexXStepNUD.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.hexXStepNUD.Location = new System.Drawing.Point(6, 112);
            this.hexXStepNUD.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.hexXStepNUD.Name = "hexXStepNUD";
            this.hexXStepNUD.Size = new System.Drawing.Size(120, 20);
            this.hexXStepNUD.TabIndex = 0;
            this.hexXStepNUD.Value = new decimal(new int[] { 1, 0, 0, 65536 });
            // 
            // hexXStepLbl
            // 
            this.hexXStepLbl.AutoSize = true;
            this.hexXStepLbl.Location = new System.Drawing.Point(3, 96);
            this.hexXStepLbl.Name = "hexXStepLbl";
            this.hexXStepLbl.Size = new System.Drawing.Size(83, 13);
            this.hexXStepLbl.TabIndex = 1;
            this.hexXStepLbl.Text = "Hex X step (term):";
            // 
            // hexHeightNUD
            // 
            this.hexHeightNUD.DecimalPlaces = 2;
            this.hexHeightNUD.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.hexHeightNUD.Location = new System.Drawing.Point(6, 152);
            this.hexHeightNUD.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.hexHeightNUD.Name = "hexHeightNUD";
            this.hexHeightNUD.Size = new System.Drawing.Size(120, 20);
            this.hexHeightNUD.TabIndex = 0;
            this.hexHeightNUD.Value = new decimal(new int[] { 1145, 0, 0, 65536 });
            // 
            // hexHeightLbl
            // 
            this.hexHeightLbl.AutoSize = true;
            this.hexHeightLbl.Location = new System.Drawing.Point(3, 136);
            this.hexHeightLbl.Name = "hexHeightLbl";
            this.hexHeightLbl.Size = new System.Drawing.Size(61, 13);
            this.hexHeightLbl.TabIndex = 1;
            this.hexHeightLbl.Text = "Hex height:";
            // 
            // timertLayoutGB
            // 
            this.timertLayoutGB.Controls.Add(this.totalXLengthLbl);
            this.timertLayoutGB.Controls.Add(this.totalXLengthNUD);
            this.timertLayoutGB.Controls.Add(this.hexWidthLbl);
            this.timertLayoutGB.Controls.Add(this.hexWidthNUD);
            this.timertLayoutGB.Controls.Add(this.hexXStepLbl);
            this.timertLayoutGB.Controls.Add(this.hexXStepNUD);
            this.timertLayoutGB.Controls.Add(this.hexHeightLbl);
            this.timertLayoutGB.Controls.Add(this.hexHeightNUD);
            this.timertLayoutGB.Location = new System.Drawing.Point(1, 3);
            this.timertLayoutGB.Name = "timertLayoutGB";
            this.timertLayoutGB.Size = new System.Drawing.Size(141, 184);
            this.timertLayoutGB.TabIndex = 2;
            this.timertLayoutGB.TabStop = false;
            this.timertLayoutGB.Text = "Timert layout";
            // 
            // pvrModuleLayoutGB
            // 
            this.pvrModuleLayoutGB.Controls.Add(this.pvrLayoutFP);
            this.pvrModuleLayoutGB.Controls.Add(this.dropPVRBtn);
            this.pvrModuleLayoutGB.Controls.Add(this.useHexForRecognizeBtn);
            this.pvrModuleLayoutGB.Controls.Add(this.extoutCheckCBX);
            this.pvrModuleLayoutGB.Controls.Add(this.testAddDumpBtn);
            this.pvrModuleLayoutGB.Controls.Add(this.drawSimpleMapBtn);
            this.pvrModuleLayoutGB.Controls.Add(this.findC88BTN);
            this.pvrModuleLayoutGB.Location = new System.Drawing.Point(151, 3);
            this.pvrModuleLayoutGB.Name = "pvrModuleLayoutGB";
            this.pvrModuleLayoutGB.Size = new System.Drawing.Size(151, 224);
            this.pvrModuleLayoutGB.TabIndex = 3;
            this.pvrModuleLayoutGB.TabStop = false;
            this.pvrModuleLayoutGB.Text = "Pvr modules layout";
            // 
            // pvrLayoutFP
            // 
            this.pvrLayoutFP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pvrLayoutFP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pvrLayoutFP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pvrLayoutFP.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pvrLayoutFP.Location = new System.Drawing.Point(0, 16);
            this.pvrLayoutFP.Name = "pvrLayoutFP";
            this.pvrLayoutFP.Size = new System.Drawing.Size(145, 130);
            this.pvrLayoutFP.TabIndex = 4;
            // 
            // dropPVRBtn
            // 
            this.dropPVRBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dropPVRBtn.Location = new System.Drawing.Point(0, 155);
            this.dropPVRBtn.Name = "dropPVRBtn";
            this.dropPVRBtn.Size = new System.Drawing.Size(115, 20);
            this.dropPVRBtn.TabIndex = 3;
            this.dropPVRBtn.Text = "Drop pvr";
            this.dropPVRBtn.UseVisualStyleBackColor = true;
            // 
            // reportGB
            // 
            this.reportGB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reportGB.Controls.Add(this.reportTbx);
            this.reportGB.Location = new System.Drawing.Point(308, 3);
            this.reportGB.Name = "reportGB";
            this.reportGB.Padding = new System.Windows.Forms.Padding(2);
            this.reportGB.Size = new System.Drawing.Size(396, 224);
            this.reportGB.TabIndex = 4;
            this.reportGB.TabStop = false;
            this.reportGB.Text = "Calc report";
            // 
            // reportTbx
            // 
            this.reportTbx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportTbx.Location = new System.Drawing.Point(2, 15);
            this.reportTbx.Multiline = true;
            this.reportTbx.Name = "reportTbx";
            this.reportTbx.ReadOnly = true;
            this.reportTbx.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.reportTbx.Size = new System.Drawing.Size(392, 207);
            this.reportTbx.TabIndex = 0;
            // 
            // useHexForRecognizeBtn
            // 
            this.useHexForRecognizeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.useHexForRecognizeBtn.Location = new System.Drawing.Point(0, 180);
            this.useHexForRecognizeBtn.Name = "useHexForRecognizeBtn";
            this.useHexForRecognizeBtn.Size = new System.Drawing.Size(115, 20);
            this.useHexForRecognizeBtn.TabIndex = 0;
            this.useHexForRecognizeBtn.Text = "Use hex dot";
            this.useHexForRecognizeBtn.UseVisualStyleBackColor = true;

            // 
            // extoutCheckCBX
            // 
            this.extoutCheckCBX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.extoutCheckCBX.Location = new System.Drawing.Point(1, 205);
            this.extoutCheckCBX.Name = "extoutCheckCBX";
            this.extoutCheckCBX.Size = new System.Drawing.Size(64, 17);
            this.extoutCheckCBX.TabIndex = 4;
            this.extoutCheckCBX.Text = "Extout";
            this.extoutCheckCBX.UseVisualStyleBackColor = true;

            // 
            // testAddDumpBtn
            // 
            this.testAddDumpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.testAddDumpBtn.Location = new System.Drawing.Point(65, 204);
            this.testAddDumpBtn.Name = "testAddDumpBtn";
            this.testAddDumpBtn.Size = new System.Drawing.Size(64, 20);
            this.testAddDumpBtn.TabIndex = 3;
            this.testAddDumpBtn.Text = "+Dump";
            this.testAddDumpBtn.UseVisualStyleBackColor = true;

            // 
            // drawSimpleMapBtn
            // 
            this.drawSimpleMapBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.drawSimpleMapBtn.Location = new System.Drawing.Point(116, 180);
            this.drawSimpleMapBtn.Name = "drawSimpleMapBtn";
            this.drawSimpleMapBtn.Size = new System.Drawing.Size(33, 20);
            this.drawSimpleMapBtn.TabIndex = 0;
            this.drawSimpleMapBtn.Text = "Map";
            this.drawSimpleMapBtn.UseVisualStyleBackColor = true;
            // 
            // findC88BTN
            // 
            this.findC88BTN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.findC88BTN.Location = new System.Drawing.Point(116, 155);
            this.findC88BTN.Name = "findC88BTN";
            this.findC88BTN.Size = new System.Drawing.Size(33, 20);
            this.findC88BTN.TabIndex = 0;
            this.findC88BTN.Text = "C88";
            this.findC88BTN.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Name = "label2";
            // 
            // PerfCalcZENRARADlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(703, 230);
            this.Controls.Add(this.reportGB);
            this.Controls.Add(this.pvrModuleLayoutGB);
            this.Controls.Add(this.timertLayoutGB);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "PerfCalcZENRARADlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Perfect calculation parameters";
            ((System.ComponentModel.ISupportInitialize)(this.totalXLengthNUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hexWidthNUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hexXStepNUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hexHeightNUD)).EndInit();
            this.timertLayoutGB.ResumeLayout(false);
            this.timertLayoutGB.PerformLayout();
            this.pvrModuleLayoutGB.ResumeLayout(false);
            this.reportGB.ResumeLayout(false);
            this.reportGB.PerformLayout();
            this.ResumeLayout(false);
        }

		#endregion
	}
}
