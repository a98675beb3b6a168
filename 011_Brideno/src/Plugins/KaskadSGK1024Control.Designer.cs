#pragma warning disable 1591

namespace Brideno.Plugins
{
    public partial class KaskadSGK1024Control
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() 
        { 
            this.components = new global::System.ComponentModel.Container(); 
            this.autoGroupBox = new global::System.Windows.Forms.GroupBox(); 
            this.manualGroupBox = new global::System.Windows.Forms.GroupBox(); 
            this.Usil_numericUpDown = new global::System.Windows.Forms.NumericUpDown(); 
            this.increaseButton = new global::System.Windows.Forms.Button(); 
            this.decreaseButton = new global::System.Windows.Forms.Button(); 
            this.autoCheckBox = new global::System.Windows.Forms.CheckBox(); 
            this.usilLabel = new global::System.Windows.Forms.Label(); 
            this.cmdLabel = new global::System.Windows.Forms.Label(); 
            this.autoGroupBox.SuspendLayout(); 
            this.manualGroupBox.SuspendLayout(); 
            ((global::System.ComponentModel.ISupportInitialize)(this.Usil_numericUpDown)).BeginInit(); 
            this.SuspendLayout(); 
            // autoGroupBox 
            this.autoGroupBox.Controls.Add(this.autoCheckBox); 
            this.autoGroupBox.Controls.Add(this.manualGroupBox); 
            this.autoGroupBox.Location = new global::System.Drawing.Point(3, 3); 
            this.autoGroupBox.Name = "autoGroupBox"; 
            this.autoGroupBox.Size = new global::System.Drawing.Size(217, 80); 
            this.autoGroupBox.TabIndex = 0; 
            this.autoGroupBox.TabStop = false; 
            this.autoGroupBox.Text = ""; 
            // manualGroupBox 
            this.manualGroupBox.Controls.Add(this.increaseButton); 
            this.manualGroupBox.Controls.Add(this.decreaseButton); 
            this.manualGroupBox.Controls.Add(this.Usil_numericUpDown); 
            this.manualGroupBox.Controls.Add(this.usilLabel); 
            this.manualGroupBox.Controls.Add(this.cmdLabel); 
            this.manualGroupBox.Location = new global::System.Drawing.Point(3, 19); 
            this.manualGroupBox.Name = "manualGroupBox"; 
            this.manualGroupBox.Size = new global::System.Drawing.Size(211, 56); 
            this.manualGroupBox.TabIndex = 1; 
            this.manualGroupBox.TabStop = false; 
            this.manualGroupBox.Text = ""; 
            // Usil_numericUpDown 
            this.Usil_numericUpDown.Location = new global::System.Drawing.Point(92, 19); 
            this.Usil_numericUpDown.Maximum = new decimal(new int[] { 253, 0, 0, 0 }); 
            this.Usil_numericUpDown.Name = "Usil_numericUpDown"; 
            this.Usil_numericUpDown.Size = new global::System.Drawing.Size(113, 20); 
            this.Usil_numericUpDown.TabIndex = 2; 
            // increaseButton 
            this.increaseButton.Location = new global::System.Drawing.Point(6, 46); 
            this.increaseButton.Name = "increaseButton"; 
            this.increaseButton.Size = new global::System.Drawing.Size(199, 24); 
            this.increaseButton.TabIndex = 3; 
            this.increaseButton.Text = ""; 
            this.increaseButton.Click += new global::System.EventHandler(this.increaseButton_Click); 
            // decreaseButton 
            this.decreaseButton.Location = new global::System.Drawing.Point(6, 19); 
            this.decreaseButton.Name = "decreaseButton"; 
            this.decreaseButton.Size = new global::System.Drawing.Size(85, 23); 
            this.decreaseButton.TabIndex = 1; 
            this.decreaseButton.Text = ""; 
            this.decreaseButton.Click += new global::System.EventHandler(this.decreaseButton_Click); 
            // autoCheckBox 
            this.autoCheckBox.Location = new global::System.Drawing.Point(36, 1); 
            this.autoCheckBox.Name = "autoCheckBox"; 
            this.autoCheckBox.Size = new global::System.Drawing.Size(100, 17); 
            this.autoCheckBox.TabIndex = 0; 
            this.autoCheckBox.Text = ""; 
            this.autoCheckBox.CheckedChanged += new global::System.EventHandler(this.autoCheckBox_CheckedChanged); 
            // usilLabel 
            this.usilLabel.Location = new global::System.Drawing.Point(6, 23); 
            this.usilLabel.Name = "usilLabel"; 
            this.usilLabel.Size = new global::System.Drawing.Size(84, 13); 
            this.usilLabel.TabIndex = 4; 
            this.usilLabel.Text = "EBC"; 
            // cmdLabel 
            this.cmdLabel.Location = new global::System.Drawing.Point(52, 13); 
            this.cmdLabel.Name = "cmdLabel"; 
            this.cmdLabel.Size = new global::System.Drawing.Size(100, 13); 
            this.cmdLabel.TabIndex = 5; 
            this.cmdLabel.Text = "УСИЛЬ"; 
            // KaskadSGK1024Control 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(5F, 13F); 
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font; 
            this.Controls.Add(this.autoGroupBox); 
            this.Name = "KaskadSGK1024Control"; 
            this.Size = new global::System.Drawing.Size(222, 88); 
            this.autoGroupBox.ResumeLayout(false); 
            this.manualGroupBox.ResumeLayout(false); 
            ((global::System.ComponentModel.ISupportInitialize)(this.Usil_numericUpDown)).EndInit(); 
            this.ResumeLayout(false); 
            this.PerformLayout(); 
        } 

        private global::System.Windows.Forms.GroupBox autoGroupBox;
        private global::System.Windows.Forms.CheckBox autoCheckBox;
        private global::System.Windows.Forms.GroupBox manualGroupBox;
        private global::System.Windows.Forms.Label usilLabel;
        public global::System.Windows.Forms.NumericUpDown Usil_numericUpDown;
        private global::System.Windows.Forms.Button decreaseButton;
        private global::System.Windows.Forms.Button increaseButton;
        private global::System.Windows.Forms.Label cmdLabel;
        private global::System.ComponentModel.IContainer components;
    }
}

#pragma warning restore 1591
