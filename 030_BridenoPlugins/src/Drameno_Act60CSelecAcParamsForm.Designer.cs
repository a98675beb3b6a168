namespace Brideno.Plugins
{
    partial class Drameno_Act60CSelecAcParamsForm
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

        #region Windows Form designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Drameno_Act60CSelecAcParamsForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.DivisionSetting = new System.Windows.Forms.GroupBox();
            this.rbtnDelta50 = new System.Windows.Forms.RadioButton();
            this.rbtnDelta0 = new System.Windows.Forms.RadioButton();
            this.SampleLengthSetting = new System.Windows.Forms.GroupBox();
            this.rbtnSample40cm = new System.Windows.Forms.RadioButton();
            this.rbtnSample80cm = new System.Windows.Forms.RadioButton();
            this.rbtnSample60cm = new System.Windows.Forms.RadioButton();
            this.rbtnSample20cm = new System.Windows.Forms.RadioButton();
            this.DivisionSetting.SuspendLayout();
            this.SampleLengthSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(55, 225);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // DivisionSetting
            // 
            this.DivisionSetting.Controls.Add(this.rbtnDelta50);
            this.DivisionSetting.Controls.Add(this.rbtnDelta0);
            this.DivisionSetting.Location = new System.Drawing.Point(12, 12);
            this.DivisionSetting.Name = "DivisionSetting";
            this.DivisionSetting.Size = new System.Drawing.Size(163, 72);
            this.DivisionSetting.TabIndex = 1;
            this.DivisionSetting.TabStop = false;
            this.DivisionSetting.Text = "Division";
            // 
            // rbtnDelta50
            // 
            this.rbtnDelta50.AutoSize = true;
            this.rbtnDelta50.Location = new System.Drawing.Point(6, 42);
            this.rbtnDelta50.Name = "rbtnDelta50";
            this.rbtnDelta50.Size = new System.Drawing.Size(54, 17);
            this.rbtnDelta50.TabIndex = 0;
            this.rbtnDelta50.Tag = "0";
            this.rbtnDelta50.Text = "50 dB";
            this.rbtnDelta50.UseVisualStyleBackColor = true;
            // 
            // rbtnDelta0
            // 
            this.rbtnDelta0.AutoSize = true;
            this.rbtnDelta0.Checked = true;
            this.rbtnDelta0.Location = new System.Drawing.Point(6, 19);
            this.rbtnDelta0.Name = "rbtnDelta0";
            this.rbtnDelta0.Size = new System.Drawing.Size(54, 17);
            this.rbtnDelta0.TabIndex = 0;
            this.rbtnDelta0.TabStop = true;
            this.rbtnDelta0.Tag = "3";
            this.rbtnDelta0.Text = "0 dB";
            this.rbtnDelta0.UseVisualStyleBackColor = true;
            // 
            // SampleLengthSetting
            // 
            this.SampleLengthSetting.Controls.Add(this.rbtnSample40cm);
            this.SampleLengthSetting.Controls.Add(this.rbtnSample80cm);
            this.SampleLengthSetting.Controls.Add(this.rbtnSample60cm);
            this.SampleLengthSetting.Controls.Add(this.rbtnSample20cm);
            this.SampleLengthSetting.Location = new System.Drawing.Point(12, 90);
            this.SampleLengthSetting.Name = "SampleLengthSetting";
            this.SampleLengthSetting.Size = new System.Drawing.Size(163, 117);
            this.SampleLengthSetting.TabIndex = 1;
            this.SampleLengthSetting.TabStop = false;
            this.SampleLengthSetting.Text = "Sample Length";
            // 
            // rbtnSample40cm
            // 
            this.rbtnSample40cm.AutoSize = true;
            this.rbtnSample40cm.Location = new System.Drawing.Point(6, 88);
            this.rbtnSample40cm.Name = "rbtnSample40cm";
            this.rbtnSample40cm.Size = new System.Drawing.Size(48, 17);
            this.rbtnSample40cm.TabIndex = 0;
            this.rbtnSample40cm.Tag = "2";
            this.rbtnSample40cm.Text = "40cm";
            this.rbtnSample40cm.UseVisualStyleBackColor = true;
            // 
            // rbtnSample80cm
            // 
            this.rbtnSample80cm.AutoSize = true;
            this.rbtnSample80cm.Location = new System.Drawing.Point(6, 65);
            this.rbtnSample80cm.Name = "rbtnSample80cm";
            this.rbtnSample80cm.Size = new System.Drawing.Size(48, 17);
            this.rbtnSample80cm.TabIndex = 0;
            this.rbtnSample80cm.Tag = "0";
            this.rbtnSample80cm.Text = "80cm";
            this.rbtnSample80cm.UseVisualStyleBackColor = true;
            // 
            // rbtnSample60cm
            // 
            this.rbtnSample60cm.AutoSize = true;
            this.rbtnSample60cm.Checked = true;
            this.rbtnSample60cm.Location = new System.Drawing.Point(6, 42);
            this.rbtnSample60cm.Name = "rbtnSample60cm";
            this.rbtnSample60cm.Size = new System.Drawing.Size(48, 17);
            this.rbtnSample60cm.TabIndex = 0;
            this.rbtnSample60cm.TabStop = true;
            this.rbtnSample60cm.Tag = "3";
            this.rbtnSample60cm.Text = "60cm";
            this.rbtnSample60cm.UseVisualStyleBackColor = true;
            // 
            // rbtnSample20cm
            // 
            this.rbtnSample20cm.AutoSize = true;
            this.rbtnSample20cm.Location = new System.Drawing.Point(6, 19);
            this.rbtnSample20cm.Name = "rbtnSample20cm";
            this.rbtnSample20cm.Size = new System.Drawing.Size(48, 17);
            this.rbtnSample20cm.TabIndex = 0;
            this.rbtnSample20cm.Tag = "1";
            this.rbtnSample20cm.Text = "20cm";
            this.rbtnSample20cm.UseVisualStyleBackColor = true;
            // 
            // Drameno_Act60CSelecAcParamsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(201, 278);
            this.Controls.Add(this.SampleLengthSetting);
            this.Controls.Add(this.DivisionSetting);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Drameno_Act60CSelecAcParamsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "A/C";
            this.DivisionSetting.ResumeLayout(false);
            this.DivisionSetting.PerformLayout();
            this.SampleLengthSetting.ResumeLayout(false);
            this.SampleLengthSetting.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox DivisionSetting;
        private System.Windows.Forms.RadioButton rbtnDelta50;
        private System.Windows.Forms.RadioButton rbtnDelta0;
        private System.Windows.Forms.GroupBox SampleLengthSetting;
        private System.Windows.Forms.RadioButton rbtnSample40cm;
        private System.Windows.Forms.RadioButton rbtnSample80cm;
        private System.Windows.Forms.RadioButton rbtnSample60cm;
        private System.Windows.Forms.RadioButton rbtnSample20cm;
    }
}
