namespace Registration3
{
    partial class PlanshEditor_Form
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanshEditor_Form));
            this.OK_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.SaveAs_button = new System.Windows.Forms.Button();
            this.Apply_button = new System.Windows.Forms.Button();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.DevicePicture_pictureBox = new System.Windows.Forms.PictureBox();
            this.ConstsManager_button = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.DevicePicture_pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // OK_button
            // 
            resources.ApplyResources(this.OK_button, "OK_button");
            this.OK_button.Name = "OK_button";
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Cancel_button
            // 
            resources.ApplyResources(this.Cancel_button, "Cancel_button");
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // SaveAs_button
            // 
            resources.ApplyResources(this.SaveAs_button, "SaveAs_button");
            this.SaveAs_button.Name = "SaveAs_button";
            this.SaveAs_button.UseVisualStyleBackColor = true;
            this.SaveAs_button.Click += new System.EventHandler(this.SaveAs_button_Click);
            // 
            // Apply_button
            // 
            resources.ApplyResources(this.Apply_button, "Apply_button");
            this.Apply_button.Name = "Apply_button";
            this.Apply_button.UseVisualStyleBackColor = true;
            this.Apply_button.Click += new System.EventHandler(this.Apply_button_Click);
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.CommandsActiveLinkColor = System.Drawing.SystemColors.ActiveCaption;
            this.propertyGrid.CommandsDisabledLinkColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGrid.CommandsLinkColor = System.Drawing.SystemColors.ActiveCaption;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // DevicePicture_pictureBox
            // 
            resources.ApplyResources(this.DevicePicture_pictureBox, "DevicePicture_pictureBox");
            this.DevicePicture_pictureBox.Name = "DevicePicture_pictureBox";
            this.DevicePicture_pictureBox.TabStop = false;
            // 
            // ConstsManager_button
            // 
            resources.ApplyResources(this.ConstsManager_button, "ConstsManager_button");
            this.ConstsManager_button.Name = "ConstsManager_button";
            this.ConstsManager_button.UseVisualStyleBackColor = true;
            this.ConstsManager_button.Click += new System.EventHandler(this.ConstsManager_button_Click);
            // 
            // PlanshEditor_Form
            // 
            this.AcceptButton = this.OK_button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_button;
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.ConstsManager_button);
            this.Controls.Add(this.DevicePicture_pictureBox);
            this.Controls.Add(this.Apply_button);
            this.Controls.Add(this.SaveAs_button);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.MinimizeBox = false;
            this.Name = "PlanshEditor_Form";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlanshEditor_Form_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.DevicePicture_pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Button SaveAs_button;
        private System.Windows.Forms.Button Apply_button;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.PictureBox DevicePicture_pictureBox;
        private System.Windows.Forms.Button ConstsManager_button;
    }
}
