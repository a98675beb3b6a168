namespace Registration3
{
    public partial class AboutDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDlg));
            this.DescriptionFilLabel1 = new System.Windows.Forms.Label();
            this.DllVersionLabel = new System.Windows.Forms.Label();
            this.QueryDllVersionLabel = new System.Windows.Forms.Label();
            this.DllVersionClaculateLabel = new System.Windows.Forms.Label();
            this.DriverVersionLabel = new System.Windows.Forms.Label();
            this.DriverVersionClaculateLabel = new System.Windows.Forms.Label();
            this.KadrVersionLinkLabel = new System.Windows.Forms.LinkLabel();
            this.QueryKadrVersionLabel = new System.Windows.Forms.Label();
            this.QueryKadrVersionClaculateLabel = new System.Windows.Forms.Label();
            this.CalculatePowerBoardLabel = new System.Windows.Forms.Label();
            this.PowerBoardLabel = new System.Windows.Forms.Label();
            this.licenceLabel = new System.Windows.Forms.Label();
            this.btnActivate = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgramName_label
            // 
            resources.ApplyResources(this.ProgramName_label, "ProgramName_label");
            // 
            // Virsion_label
            // 
            resources.ApplyResources(this.Virsion_label, "Virsion_label");
            // 
            // Description_textBox
            // 
            resources.ApplyResources(this.Description_textBox, "Description_textBox");
            // 
            // CopyRigth_label
            // 
            resources.ApplyResources(this.CopyRigth_label, "CopyRigth_label");
            // 
            // OK_button
            // 
            resources.ApplyResources(this.OK_button, "OK_button");
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // DescriptionFilLabel1
            // 
            resources.ApplyResources(this.DescriptionFilLabel1, "DescriptionFilLabel1");
            this.DescriptionFilLabel1.Name = "DescriptionFilLabel1";
            // 
            // DllVersionLabel
            // 
            resources.ApplyResources(this.DllVersionLabel, "DllVersionLabel");
            this.DllVersionLabel.Name = "DllVersionLabel";
            // 
            // QueryDllVersionLabel
            // 
            resources.ApplyResources(this.QueryDllVersionLabel, "QueryDllVersionLabel");
            this.QueryDllVersionLabel.ForeColor = System.Drawing.Color.Blue;
            this.QueryDllVersionLabel.Name = "QueryDllVersionLabel";
            // 
            // DllVersionClaculateLabel
            // 
            resources.ApplyResources(this.DllVersionClaculateLabel, "DllVersionClaculateLabel");
            this.DllVersionClaculateLabel.ForeColor = System.Drawing.Color.Blue;
            this.DllVersionClaculateLabel.Name = "DllVersionClaculateLabel";
            // 
            // DriverVersionLabel
            // 
            resources.ApplyResources(this.DriverVersionLabel, "DriverVersionLabel");
            this.DriverVersionLabel.Name = "DriverVersionLabel";
            this.DriverVersionLabel.Click += new System.EventHandler(this.DriverVersionLabel_Click);
            // 
            // DriverVersionClaculateLabel
            // 
            resources.ApplyResources(this.DriverVersionClaculateLabel, "DriverVersionClaculateLabel");
            this.DriverVersionClaculateLabel.ForeColor = System.Drawing.Color.Blue;
            this.DriverVersionClaculateLabel.Name = "DriverVersionClaculateLabel";
            this.DriverVersionClaculateLabel.Click += new System.EventHandler(this.DriverVersionClaculateLabel_Click);
            // 
            // KadrVersionLinkLabel
            // 
            resources.ApplyResources(this.KadrVersionLinkLabel, "KadrVersionLinkLabel");
            this.KadrVersionLinkLabel.Name = "KadrVersionLinkLabel";
            this.KadrVersionLinkLabel.TabStop = true;
            this.KadrVersionLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.KadrVersionLinkLabel_LinkClicked);
            // 
            // QueryKadrVersionLabel
            // 
            resources.ApplyResources(this.QueryKadrVersionLabel, "QueryKadrVersionLabel");
            this.QueryKadrVersionLabel.Name = "QueryKadrVersionLabel";
            this.QueryKadrVersionLabel.Click += new System.EventHandler(this.QueryKadrVersionLabel_Click);
            // 
            // QueryKadrVersionClaculateLabel
            // 
            resources.ApplyResources(this.QueryKadrVersionClaculateLabel, "QueryKadrVersionClaculateLabel");
            this.QueryKadrVersionClaculateLabel.ForeColor = System.Drawing.Color.Blue;
            this.QueryKadrVersionClaculateLabel.Name = "QueryKadrVersionClaculateLabel";
            this.QueryKadrVersionClaculateLabel.Click += new System.EventHandler(this.QueryKadrVersionClaculateLabel_Click);
            // 
            // CalculatePowerBoardLabel
            // 
            resources.ApplyResources(this.CalculatePowerBoardLabel, "CalculatePowerBoardLabel");
            this.CalculatePowerBoardLabel.ForeColor = System.Drawing.Color.Blue;
            this.CalculatePowerBoardLabel.Name = "CalculatePowerBoardLabel";
            // 
            // PowerBoardLabel
            // 
            resources.ApplyResources(this.PowerBoardLabel, "PowerBoardLabel");
            this.PowerBoardLabel.Name = "PowerBoardLabel";
            // 
            // licenceLabel
            // 
            resources.ApplyResources(this.licenceLabel, "licenceLabel");
            this.licenceLabel.ForeColor = System.Drawing.Color.Blue;
            this.licenceLabel.Name = "licenceLabel";
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // AboutDlg
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.licenceLabel);
            this.Controls.Add(this.CalculatePowerBoardLabel);
            this.Controls.Add(this.PowerBoardLabel);
            this.Controls.Add(this.QueryKadrVersionClaculateLabel);
            this.Controls.Add(this.QueryKadrVersionLabel);
            this.Controls.Add(this.KadrVersionLinkLabel);
            this.Controls.Add(this.DriverVersionClaculateLabel);
            this.Controls.Add(this.DriverVersionLabel);
            this.Controls.Add(this.DllVersionLabel);
            this.Controls.Add(this.QueryDllVersionLabel);
            this.Controls.Add(this.DescriptionFilLabel1);
            this.Controls.Add(this.DllVersionClaculateLabel);
            this.Name = "AboutDlg";
            this.Controls.SetChildIndex(this.DllVersionClaculateLabel, 0);
            this.Controls.SetChildIndex(this.DescriptionFilLabel1, 0);
            this.Controls.SetChildIndex(this.OK_button, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.ProgramName_label, 0);
            this.Controls.SetChildIndex(this.Virsion_label, 0);
            this.Controls.SetChildIndex(this.Description_textBox, 0);
            this.Controls.SetChildIndex(this.CopyRigth_label, 0);
            this.Controls.SetChildIndex(this.QueryDllVersionLabel, 0);
            this.Controls.SetChildIndex(this.DllVersionLabel, 0);
            this.Controls.SetChildIndex(this.DriverVersionLabel, 0);
            this.Controls.SetChildIndex(this.DriverVersionClaculateLabel, 0);
            this.Controls.SetChildIndex(this.KadrVersionLinkLabel, 0);
            this.Controls.SetChildIndex(this.QueryKadrVersionLabel, 0);
            this.Controls.SetChildIndex(this.QueryKadrVersionClaculateLabel, 0);
            this.Controls.SetChildIndex(this.PowerBoardLabel, 0);
            this.Controls.SetChildIndex(this.CalculatePowerBoardLabel, 0);
            this.Controls.SetChildIndex(this.licenceLabel, 0);
            this.Controls.SetChildIndex(this.btnActivate, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
