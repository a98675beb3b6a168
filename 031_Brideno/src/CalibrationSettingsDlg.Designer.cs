namespace Brideno
{
    partial class CalibrationSettingsDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationSettingsDlg));
            this.CurvesFromPlansh_button = new System.Windows.Forms.Button();
            this.StepCount_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.StartClb_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Save_button = new System.Windows.Forms.Button();
            this.ViewGraphs_button = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.EnterValues_button = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.DeviceNumber_comboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SaveToExcel_button = new System.Windows.Forms.Button();
            this.SaveToTExt_button = new System.Windows.Forms.Button();
            this.ResultType_comboBox = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.AdditionalParams_button = new System.Windows.Forms.Button();
            this.SaveProfile_button = new System.Windows.Forms.Button();
            this.Warning_label = new System.Windows.Forms.Label();
            this.Ist_groupBox = new System.Windows.Forms.GroupBox();
            this.IStAct_textBox = new System.Windows.Forms.TextBox();
            this.IstNum_comboBox = new System.Windows.Forms.ComboBox();
            this.IstType_comboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Selected_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StepCount_numericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.Ist_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            this.propertyGrid.Click += new System.EventHandler(this.propertyGrid_Click);
            // 
            // Cancel_button
            // 
            resources.ApplyResources(this.Cancel_button, "Cancel_button");
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // Ok_button
            // 
            resources.ApplyResources(this.Ok_button, "Ok_button");
            // 
            // ItemsList
            // 
            resources.ApplyResources(this.ItemsList, "ItemsList");
            this.ItemsList.Cleared += new System.EventHandler<System.EventArgs>(this.ItemsList_Cleared);
            this.ItemsList.Added += new System.EventHandler<Brideno.Controls.AddItemEventArgs>(this.ItemsList_Added);
            this.ItemsList.Deleted += new System.EventHandler<System.EventArgs>(this.ItemsList_Deleted);
            // 
            // Selected_groupBox
            // 
            resources.ApplyResources(this.Selected_groupBox, "Selected_groupBox");
            // 
            // Options_button
            // 
            resources.ApplyResources(this.Options_button, "Options_button");
            // 
            // CurvesFromPlansh_button
            // 
            resources.ApplyResources(this.CurvesFromPlansh_button, "CurvesFromPlansh_button");
            this.CurvesFromPlansh_button.Name = "CurvesFromPlansh_button";
            this.CurvesFromPlansh_button.UseVisualStyleBackColor = true;
            this.CurvesFromPlansh_button.Click += new System.EventHandler(this.CurvesFromPlansh_button_Click);
            // 
            // StepCount_numericUpDown
            // 
            resources.ApplyResources(this.StepCount_numericUpDown, "StepCount_numericUpDown");
            this.StepCount_numericUpDown.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.StepCount_numericUpDown.Name = "StepCount_numericUpDown";
            this.StepCount_numericUpDown.Value = new decimal(new int[] { 4, 0, 0, 0 });
            this.StepCount_numericUpDown.ValueChanged += new System.EventHandler(this.StepCount_numericUpDown_ValueChanged);
            // 
            // StartClb_button
            // 
            resources.ApplyResources(this.StartClb_button, "StartClb_button");
            this.StartClb_button.Name = "StartClb_button";
            this.StartClb_button.UseVisualStyleBackColor = true;
            this.StartClb_button.Click += new System.EventHandler(this.StartClb_button_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Save_button
            // 
            resources.ApplyResources(this.Save_button, "Save_button");
            this.Save_button.Name = "Save_button";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            // 
            // ViewGraphs_button
            // 
            resources.ApplyResources(this.ViewGraphs_button, "ViewGraphs_button");
            this.ViewGraphs_button.Name = "ViewGraphs_button";
            this.ViewGraphs_button.UseVisualStyleBackColor = true;
            this.ViewGraphs_button.Click += new System.EventHandler(this.ViewGraphs_button_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // EnterValues_button
            // 
            resources.ApplyResources(this.EnterValues_button, "EnterValues_button");
            this.EnterValues_button.Name = "EnterValues_button";
            this.EnterValues_button.UseVisualStyleBackColor = true;
            this.EnterValues_button.Click += new System.EventHandler(this.EnterValues_button_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.DeviceNumber_comboBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.SaveToExcel_button);
            this.groupBox1.Controls.Add(this.SaveToTExt_button);
            this.groupBox1.Controls.Add(this.ResultType_comboBox);
            this.groupBox1.Controls.Add(this.Save_button);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // DeviceNumber_comboBox
            // 
            resources.ApplyResources(this.DeviceNumber_comboBox, "DeviceNumber_comboBox");
            this.DeviceNumber_comboBox.FormattingEnabled = true;
            this.DeviceNumber_comboBox.Name = "DeviceNumber_comboBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // SaveToExcel_button
            // 
            resources.ApplyResources(this.SaveToExcel_button, "SaveToExcel_button");
            this.SaveToExcel_button.Name = "SaveToExcel_button";
            this.SaveToExcel_button.UseVisualStyleBackColor = true;
            this.SaveToExcel_button.Click += new System.EventHandler(this.SaveToExcel_button_Click);
            // 
            // SaveToTExt_button
            // 
            resources.ApplyResources(this.SaveToTExt_button, "SaveToTExt_button");
            this.SaveToTExt_button.Name = "SaveToTExt_button";
            this.SaveToTExt_button.UseVisualStyleBackColor = true;
            this.SaveToTExt_button.Click += new System.EventHandler(this.SaveToTExt_button_Click);
            // 
            // ResultType_comboBox
            // 
            resources.ApplyResources(this.ResultType_comboBox, "ResultType_comboBox");
            this.ResultType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ResultType_comboBox.FormattingEnabled = true;
            this.ResultType_comboBox.Name = "ResultType_comboBox";
            this.ResultType_comboBox.SelectedIndexChanged += new System.EventHandler(this.ResultType_comboBox_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.AdditionalParams_button);
            this.groupBox2.Controls.Add(this.SaveProfile_button);
            this.groupBox2.Controls.Add(this.EnterValues_button);
            this.groupBox2.Controls.Add(this.CurvesFromPlansh_button);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.StepCount_numericUpDown);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // AdditionalParams_button
            // 
            resources.ApplyResources(this.AdditionalParams_button, "AdditionalParams_button");
            this.AdditionalParams_button.Name = "AdditionalParams_button";
            this.AdditionalParams_button.UseVisualStyleBackColor = true;
            this.AdditionalParams_button.Click += new System.EventHandler(this.AdditionalParams_button_Click);
            // 
            // SaveProfile_button
            // 
            resources.ApplyResources(this.SaveProfile_button, "SaveProfile_button");
            this.SaveProfile_button.Name = "SaveProfile_button";
            this.SaveProfile_button.UseVisualStyleBackColor = true;
            this.SaveProfile_button.Click += new System.EventHandler(this.SaveProfile_button_Click);
            // 
            // Warning_label
            // 
            resources.ApplyResources(this.Warning_label, "Warning_label");
            this.Warning_label.Name = "Warning_label";
            // 
            // Ist_groupBox
            // 
            resources.ApplyResources(this.Ist_groupBox, "Ist_groupBox");
            this.Ist_groupBox.Controls.Add(this.IStAct_textBox);
            this.Ist_groupBox.Controls.Add(this.IstNum_comboBox);
            this.Ist_groupBox.Controls.Add(this.IstType_comboBox);
            this.Ist_groupBox.Controls.Add(this.label6);
            this.Ist_groupBox.Controls.Add(this.label5);
            this.Ist_groupBox.Controls.Add(this.label4);
            this.Ist_groupBox.Name = "Ist_groupBox";
            this.Ist_groupBox.TabStop = false;
            this.Ist_groupBox.Enter += new System.EventHandler(this.Ist_groupBox_Enter);
            // 
            // IStAct_textBox
            // 
            resources.ApplyResources(this.IStAct_textBox, "IStAct_textBox");
            this.IStAct_textBox.Name = "IStAct_textBox";
            this.IStAct_textBox.TextChanged += new System.EventHandler(this.IStAct_textBox_TextChanged);
            // 
            // IstNum_comboBox
            // 
            resources.ApplyResources(this.IstNum_comboBox, "IstNum_comboBox");
            this.IstNum_comboBox.FormattingEnabled = true;
            this.IstNum_comboBox.Name = "IstNum_comboBox";
            this.IstNum_comboBox.SelectedIndexChanged += new System.EventHandler(this.IstNum_comboBox_SelectedIndexChanged);
            this.IstNum_comboBox.TextUpdate += new System.EventHandler(this.IstNum_comboBox_SelectedIndexChanged);
            // 
            // IstType_comboBox
            // 
            resources.ApplyResources(this.IstType_comboBox, "IstType_comboBox");
            this.IstType_comboBox.FormattingEnabled = true;
            this.IstType_comboBox.Name = "IstType_comboBox";
            this.IstType_comboBox.SelectedIndexChanged += new System.EventHandler(this.IstType_comboBox_SelectedIndexChanged);
            this.IstType_comboBox.TextUpdate += new System.EventHandler(this.IstType_comboBox_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // CalibrationSettingsDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Ist_groupBox);
            this.Controls.Add(this.Warning_label);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.StartClb_button);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ViewGraphs_button);
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "CalibrationSettingsDlg";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CalibrationSettingsDlg_FormClosing);
            this.Load += new System.EventHandler(this.CalibrationSettingsDlg_Load);
            this.Controls.SetChildIndex(this.Options_button, 0);
            this.Controls.SetChildIndex(this.Cancel_button, 0);
            this.Controls.SetChildIndex(this.Ok_button, 0);
            this.Controls.SetChildIndex(this.ViewGraphs_button, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.Selected_groupBox, 0);
            this.Controls.SetChildIndex(this.ItemsList, 0);
            this.Controls.SetChildIndex(this.StartClb_button, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.Warning_label, 0);
            this.Controls.SetChildIndex(this.Ist_groupBox, 0);
            this.Selected_groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StepCount_numericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.Ist_groupBox.ResumeLayout(false);
            this.Ist_groupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button CurvesFromPlansh_button;
        private System.Windows.Forms.NumericUpDown StepCount_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button StartClb_button;
        private System.Windows.Forms.Button Save_button;
        private System.Windows.Forms.Button ViewGraphs_button;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button EnterValues_button;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox ResultType_comboBox;
        private System.Windows.Forms.Button SaveToTExt_button;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Warning_label;
        private System.Windows.Forms.ComboBox DeviceNumber_comboBox;
        private System.Windows.Forms.Button SaveProfile_button;
        private System.Windows.Forms.Button AdditionalParams_button;
        private System.Windows.Forms.Button SaveToExcel_button;
        private System.Windows.Forms.GroupBox Ist_groupBox;
        private System.Windows.Forms.ComboBox IstNum_comboBox;
        private System.Windows.Forms.ComboBox IstType_comboBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox IStAct_textBox;
    }
}
