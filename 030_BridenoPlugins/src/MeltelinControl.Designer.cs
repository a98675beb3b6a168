namespace Brideno.Plugins
{
    partial class MeltelinControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.btnShowParams = new System.Windows.Forms.Button();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.gbSelectPowerType = new System.Windows.Forms.GroupBox();
            this.lblPowerDesc = new System.Windows.Forms.Label();
            this.lblPowerType = new System.Windows.Forms.Label();
            this.btnSelectPowerMode = new System.Windows.Forms.Button();
            this.gbSTI = new System.Windows.Forms.GroupBox();
            this.lblPortPState = new System.Windows.Forms.Label();
            this.lblGain = new System.Windows.Forms.Label();
            this.lblAcGainTitle = new System.Windows.Forms.Label();
            this.nudPortPState = new System.Windows.Forms.NumericUpDown();
            this.nudGain = new System.Windows.Forms.NumericUpDown();
            this.btnSetMode = new System.Windows.Forms.Button();
            this.gbSetAsmMode = new System.Windows.Forms.GroupBox();
            this.nudAsmMode = new System.Windows.Forms.NumericUpDown();
            this.btnSetAsmMode = new System.Windows.Forms.Button();
            this.flowLayoutPanel5.SuspendLayout();
            this.gbSelectPowerType.SuspendLayout();
            this.gbSTI.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPortPState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).BeginInit();
            this.gbSetAsmMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAsmMode)).BeginInit();
            this.SuspendLayout();
            // 
            // btnShowParams
            // 
            this.btnShowParams.Location = new System.Drawing.Point(3, 3);
            this.btnShowParams.Name = "btnShowParams";
            this.btnShowParams.Size = new System.Drawing.Size(75, 23);
            this.btnShowParams.TabIndex = 0;
            this.btnShowParams.Text = "Params";
            this.btnShowParams.UseVisualStyleBackColor = true;
            this.btnShowParams.Click += new System.EventHandler(this.btnShowParams_Click);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.Controls.Add(this.gbSelectPowerType);
            this.flowLayoutPanel5.Controls.Add(this.gbSTI);
            this.flowLayoutPanel5.Controls.Add(this.gbSetAsmMode);
            this.flowLayoutPanel5.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel5.Location = new System.Drawing.Point(3, 32);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(129, 326);
            this.flowLayoutPanel5.TabIndex = 1;
            // 
            // gbSelectPowerType
            // 
            this.gbSelectPowerType.Controls.Add(this.lblPowerDesc);
            this.gbSelectPowerType.Controls.Add(this.lblPowerType);
            this.gbSelectPowerType.Controls.Add(this.btnSelectPowerMode);
            this.gbSelectPowerType.Location = new System.Drawing.Point(3, 3);
            this.gbSelectPowerType.Name = "gbSelectPowerType";
            this.gbSelectPowerType.Size = new System.Drawing.Size(120, 116);
            this.gbSelectPowerType.TabIndex = 2;
            this.gbSelectPowerType.TabStop = false;
            this.gbSelectPowerType.Text = "Power";
            // 
            // lblPowerDesc
            // 
            this.lblPowerDesc.AutoSize = true;
            this.lblPowerDesc.ForeColor = System.Drawing.Color.Red;
            this.lblPowerDesc.Location = new System.Drawing.Point(7, 42);
            this.lblPowerDesc.Name = "lblPowerDesc";
            this.lblPowerDesc.Size = new System.Drawing.Size(13, 13);
            this.lblPowerDesc.TabIndex = 2;
            this.lblPowerDesc.Text = "-";
            // 
            // lblPowerType
            // 
            this.lblPowerType.AutoSize = true;
            this.lblPowerType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPowerType.Location = new System.Drawing.Point(6, 22);
            this.lblPowerType.Name = "lblPowerType";
            this.lblPowerType.Size = new System.Drawing.Size(21, 20);
            this.lblPowerType.TabIndex = 1;
            this.lblPowerType.Text = "-";
            // 
            // btnSelectPowerMode
            // 
            this.btnSelectPowerMode.Location = new System.Drawing.Point(9, 87);
            this.btnSelectPowerMode.Name = "btnSelectPowerMode";
            this.btnSelectPowerMode.Size = new System.Drawing.Size(75, 23);
            this.btnSelectPowerMode.TabIndex = 0;
            this.btnSelectPowerMode.Text = "Select";
            this.btnSelectPowerMode.UseVisualStyleBackColor = true;
            this.btnSelectPowerMode.Visible = false;
            this.btnSelectPowerMode.Click += new System.EventHandler(this.btnSelectPowerMode_Click);
            // 
            // gbSTI
            // 
            this.gbSTI.Controls.Add(this.lblPortPState);
            this.gbSTI.Controls.Add(this.lblGain);
            this.gbSTI.Controls.Add(this.lblAcGainTitle);
            this.gbSTI.Controls.Add(this.nudPortPState);
            this.gbSTI.Controls.Add(this.nudGain);
            this.gbSTI.Controls.Add(this.btnSetMode);
            this.gbSTI.Location = new System.Drawing.Point(3, 125);
            this.gbSTI.Name = "gbSTI";
            this.gbSTI.Size = new System.Drawing.Size(114, 116);
            this.gbSTI.TabIndex = 2;
            this.gbSTI.TabStop = false;
            this.gbSTI.Text = "AC";
            this.gbSTI.Visible = false;
            // 
            // lblPortPState
            // 
            this.lblPortPState.AutoSize = true;
            this.lblPortPState.Location = new System.Drawing.Point(51, 45);
            this.lblPortPState.Name = "lblPortPState";
            this.lblPortPState.Size = new System.Drawing.Size(21, 13);
            this.lblPortPState.TabIndex = 4;
            this.lblPortPState.Text = "P";
            this.lblPortPState.Visible = false;
            // 
            // lblGain
            // 
            this.lblGain.AutoSize = true;
            this.lblGain.Location = new System.Drawing.Point(7, 45);
            this.lblGain.Name = "lblGain";
            this.lblGain.Size = new System.Drawing.Size(21, 13);
            this.lblGain.TabIndex = 4;
            this.lblGain.Text = "G";
            // 
            // lblAcGainTitle
            // 
            this.lblAcGainTitle.AutoSize = true;
            this.lblAcGainTitle.Location = new System.Drawing.Point(7, 28);
            this.lblAcGainTitle.Name = "lblAcGainTitle";
            this.lblAcGainTitle.Size = new System.Drawing.Size(57, 13);
            this.lblAcGainTitle.TabIndex = 3;
            this.lblAcGainTitle.Text = "Gain";
            this.lblAcGainTitle.Click += new System.EventHandler(this.lblAcGainTitle_Click);
            // 
            // nudPortPState
            // 
            this.nudPortPState.Location = new System.Drawing.Point(54, 61);
            this.nudPortPState.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nudPortPState.Name = "nudPortPState";
            this.nudPortPState.Size = new System.Drawing.Size(38, 20);
            this.nudPortPState.TabIndex = 2;
            this.nudPortPState.Visible = false;
            // 
            // nudGain
            // 
            this.nudGain.Location = new System.Drawing.Point(10, 61);
            this.nudGain.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nudGain.Name = "nudGain";
            this.nudGain.Size = new System.Drawing.Size(38, 20);
            this.nudGain.TabIndex = 2;
            // 
            // btnSetMode
            // 
            this.btnSetMode.Location = new System.Drawing.Point(6, 87);
            this.btnSetMode.Name = "btnSetMode";
            this.btnSetMode.Size = new System.Drawing.Size(82, 23);
            this.btnSetMode.TabIndex = 1;
            this.btnSetMode.Text = "Set";
            this.btnSetMode.UseVisualStyleBackColor = true;
            this.btnSetMode.Click += new System.EventHandler(this.btnSetMode_Click);
            // 
            // gbSetAsmMode
            // 
            this.gbSetAsmMode.Controls.Add(this.nudAsmMode);
            this.gbSetAsmMode.Controls.Add(this.btnSetAsmMode);
            this.gbSetAsmMode.Location = new System.Drawing.Point(3, 247);
            this.gbSetAsmMode.Name = "gbSetAsmMode";
            this.gbSetAsmMode.Size = new System.Drawing.Size(114, 76);
            this.gbSetAsmMode.TabIndex = 2;
            this.gbSetAsmMode.TabStop = false;
            this.gbSetAsmMode.Text = "Mode";
            // 
            // nudAsmMode
            // 
            this.nudAsmMode.Location = new System.Drawing.Point(10, 19);
            this.nudAsmMode.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.nudAsmMode.Name = "nudAsmMode";
            this.nudAsmMode.Size = new System.Drawing.Size(54, 20);
            this.nudAsmMode.TabIndex = 0;
            // 
            // btnSetAsmMode
            // 
            this.btnSetAsmMode.Location = new System.Drawing.Point(6, 45);
            this.btnSetAsmMode.Name = "btnSetAsmMode";
            this.btnSetAsmMode.Size = new System.Drawing.Size(82, 23);
            this.btnSetAsmMode.TabIndex = 1;
            this.btnSetAsmMode.Text = "Set";
            this.btnSetAsmMode.UseVisualStyleBackColor = true;
            this.btnSetAsmMode.Click += new System.EventHandler(this.btnSetAsmMode_Click);
            // 
            // MeltelinControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.flowLayoutPanel5);
            this.Controls.Add(this.btnShowParams);
            this.Name = "MeltelinControl";
            this.Size = new System.Drawing.Size(135, 369);
            this.Tag = "Meltelin";
            this.flowLayoutPanel5.ResumeLayout(false);
            this.gbSelectPowerType.ResumeLayout(false);
            this.gbSelectPowerType.PerformLayout();
            this.gbSTI.ResumeLayout(false);
            this.gbSTI.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPortPState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).EndInit();
            this.gbSetAsmMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudAsmMode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnShowParams;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.GroupBox gbSTI;
        private System.Windows.Forms.Label lblAcGainTitle;
        private System.Windows.Forms.NumericUpDown nudGain;
        private System.Windows.Forms.Button btnSetMode;
        private System.Windows.Forms.GroupBox gbSelectPowerType;
        private System.Windows.Forms.Label lblPowerType;
        private System.Windows.Forms.Button btnSelectPowerMode;
        private System.Windows.Forms.Label lblPowerDesc;
        private System.Windows.Forms.NumericUpDown nudPortPState;
        private System.Windows.Forms.Label lblPortPState;
        private System.Windows.Forms.Label lblGain;
        private System.Windows.Forms.GroupBox gbSetAsmMode;
        private System.Windows.Forms.NumericUpDown nudAsmMode;
        private System.Windows.Forms.Button btnSetAsmMode;
    }
}
