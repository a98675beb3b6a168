namespace Brideno.Plugins
{
    partial class KatkoTomDepthForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KatkoTomDepthForm));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.TOM_label = new System.Windows.Forms.Label();
            this.TOM_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.N_MET_label = new System.Windows.Forms.Label();
            this.N_MET_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CPM_label = new System.Windows.Forms.Label();
            this.CPM_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.cancelButton = new System.Windows.Forms.Button();
            this.AnaButton = new System.Windows.Forms.Button();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TOM_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_MET_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CPM_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.TOM_label);
            this.flowLayoutPanel1.Controls.Add(this.TOM_numericUpDown);
            this.flowLayoutPanel1.Controls.Add(this.N_MET_label);
            this.flowLayoutPanel1.Controls.Add(this.N_MET_numericUpDown);
            this.flowLayoutPanel1.Controls.Add(this.CPM_label);
            this.flowLayoutPanel1.Controls.Add(this.CPM_numericUpDown);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(200, 184);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // TOM_label
            // 
            this.TOM_label.AutoSize = true;
            this.TOM_label.Location = new System.Drawing.Point(3, 0);
            this.TOM_label.Name = "TOM_label";
            this.TOM_label.Size = new System.Drawing.Size(45, 13);
            this.TOM_label.TabIndex = 0;
            this.TOM_label.Text = "TOM (m)";
            // 
            // TOM_numericUpDown
            // 
            this.TOM_numericUpDown.DecimalPlaces = 2;
            this.TOM_numericUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TOM_numericUpDown.Location = new System.Drawing.Point(3, 16);
            this.TOM_numericUpDown.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.TOM_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.TOM_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.TOM_numericUpDown.Name = "TOM_numericUpDown";
            this.TOM_numericUpDown.Size = new System.Drawing.Size(120, 26);
            this.TOM_numericUpDown.TabIndex = 1;
            // 
            // N_MET_label
            // 
            this.N_MET_label.AutoSize = true;
            this.N_MET_label.Location = new System.Drawing.Point(3, 52);
            this.N_MET_label.Name = "N_MET_label";
            this.N_MET_label.Size = new System.Drawing.Size(89, 13);
            this.N_MET_label.TabIndex = 2;
            this.N_MET_label.Text = "N/MET";
            // 
            // N_MET_numericUpDown
            // 
            this.N_MET_numericUpDown.DecimalPlaces = 2;
            this.N_MET_numericUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.N_MET_numericUpDown.Location = new System.Drawing.Point(3, 68);
            this.N_MET_numericUpDown.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.N_MET_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.N_MET_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.N_MET_numericUpDown.Name = "N_MET_numericUpDown";
            this.N_MET_numericUpDown.Size = new System.Drawing.Size(120, 26);
            this.N_MET_numericUpDown.TabIndex = 3;
            // 
            // CPM_label
            // 
            this.CPM_label.AutoSize = true;
            this.CPM_label.Location = new System.Drawing.Point(3, 104);
            this.CPM_label.Name = "CPM_label";
            this.CPM_label.Size = new System.Drawing.Size(32, 13);
            this.CPM_label.TabIndex = 4;
            this.CPM_label.Text = "CPM (5cm - 10cm)";
            // 
            // CPM_numericUpDown
            // 
            this.CPM_numericUpDown.DecimalPlaces = 2;
            this.CPM_numericUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CPM_numericUpDown.Location = new System.Drawing.Point(3, 120);
            this.CPM_numericUpDown.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.CPM_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.CPM_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.CPM_numericUpDown.Name = "CPM_numericUpDown";
            this.CPM_numericUpDown.Size = new System.Drawing.Size(120, 26);
            this.CPM_numericUpDown.TabIndex = 5;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(137, 240);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "İptal";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AnaButton
            // 
            this.AnaButton.Location = new System.Drawing.Point(56, 240);
            this.AnaButton.Name = "AnaButton";
            this.AnaButton.Size = new System.Drawing.Size(75, 23);
            this.AnaButton.TabIndex = 1;
            this.AnaButton.Text = "Tamam";
            this.AnaButton.UseVisualStyleBackColor = true;
            this.AnaButton.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmKatMeas
            // 
            this.AcceptButton = this.AnaButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(226, 275);
            this.Controls.Add(this.AnaButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmKatMeas";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Katkıda Cevher Derinliği";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TOM_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_MET_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CPM_numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label TOM_label;
        private System.Windows.Forms.Label CPM_label;
        private System.Windows.Forms.Label N_MET_label;
        private System.Windows.Forms.Button AnaButton;
        private System.Windows.Forms.Button cancelButton;
        public System.Windows.Forms.NumericUpDown TOM_numericUpDown;
        public System.Windows.Forms.NumericUpDown N_MET_numericUpDown;
        public System.Windows.Forms.NumericUpDown CPM_numericUpDown;
    }
}
