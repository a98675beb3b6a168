namespace Brideno.Plugins
{
    partial class AKC_GKS_Control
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
            this.chkSelect = new System.Windows.Forms.CheckBox();
            this.numAdress = new System.Windows.Forms.NumericUpDown();
            this.btnTest = new System.Windows.Forms.Button();
            this.labName = new System.Windows.Forms.Label();
            this.labCurrVal = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numAdress)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSelect
            // 
            this.chkSelect.AutoSize = true;
            this.chkSelect.Checked = true;
            this.chkSelect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSelect.Location = new System.Drawing.Point(3, 7);
            this.chkSelect.Name = "chkSelect";
            this.chkSelect.Size = new System.Drawing.Size(50, 17);
            this.chkSelect.TabIndex = 1;
            this.chkSelect.Text = "Adr: ";
            this.chkSelect.UseVisualStyleBackColor = true;
            this.chkSelect.CheckedChanged += new System.EventHandler(this.chkSelect_CheckedChanged);
            // 
            // numAdress
            // 
            this.numAdress.Location = new System.Drawing.Point(59, 7);
            this.numAdress.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.numAdress.Name = "numAdress";
            this.numAdress.Size = new System.Drawing.Size(58, 20);
            this.numAdress.TabIndex = 2;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(123, 4);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(81, 23);
            this.btnTest.TabIndex = 3;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.Location = new System.Drawing.Point(1, 34);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(55, 13);
            this.labName.TabIndex = 4;
            this.labName.Text = "Platforma";
            // 
            // labCurrVal
            // 
            this.labCurrVal.AutoSize = true;
            this.labCurrVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labCurrVal.Location = new System.Drawing.Point(58, 34);
            this.labCurrVal.Name = "labCurrVal";
            this.labCurrVal.Size = new System.Drawing.Size(15, 13);
            this.labCurrVal.TabIndex = 5;
            this.labCurrVal.Text = "@@";
            this.labCurrVal.Click += new System.EventHandler(this.labCurrVal_Click);
            // 
            // AKC_GKS_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labCurrVal);
            this.Controls.Add(this.labName);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.numAdress);
            this.Controls.Add(this.chkSelect);
            this.Name = "AKC_GKS_Control";
            this.Size = new System.Drawing.Size(207, 51);
            this.Tag = "ControlAKSControl";
            ((System.ComponentModel.ISupportInitialize)(this.numAdress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.CheckBox chkSelect;
        private System.Windows.Forms.NumericUpDown numAdress;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label labName;
        private System.Windows.Forms.Label labCurrVal;
    }
}
