namespace Brideno.Plugins
{
    partial class SafPresControl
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
            this.components = new System.ComponentModel.Container();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.lblSelectedFile = new System.Windows.Forms.Label();
            this.lblSafData = new System.Windows.Forms.Label();
            this.flpContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.lblGroupCaption = new System.Windows.Forms.Label();
            this.lblContextMenuStrip = new System.Windows.Forms.Label();
            this.mnuContextAddToList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddToList = new System.Windows.Forms.ToolStripMenuItem();
            this.flpContainer.SuspendLayout();
            this.mnuContextAddToList.SuspendLayout();
            this.SuspendLayout();

            // btnSelectFile
            this.btnSelectFile.Location = new System.Drawing.Point(3, 3);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(107, 48);
            this.btnSelectFile.TabIndex = 0;
            this.btnSelectFile.Text = "בחר קובץ";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);

            // lblSelectedFile
            this.lblSelectedFile.AutoSize = true;
            this.lblSelectedFile.Location = new System.Drawing.Point(3, 13);
            this.lblSelectedFile.Name = "lblSelectedFile";
            this.lblSelectedFile.MaximumSize = new System.Drawing.Size(150, 0);
            this.lblSelectedFile.Size = new System.Drawing.Size(13, 13);
            this.lblSelectedFile.TabIndex = 1;
            this.lblSelectedFile.Text = "";

            // lblSafData
            this.lblSafData.AutoSize = true;
            this.lblSafData.Location = new System.Drawing.Point(3, 55);
            this.lblSafData.Name = "lblSafData";
            this.lblSafData.Size = new System.Drawing.Size(13, 13);
            this.lblSafData.TabIndex = 2;
            this.lblSafData.Text = "";
            this.lblSafData.ContextMenuStrip = this.mnuContextAddToList;

            // flpContainer
            this.flpContainer.AutoSize = true;
            this.flpContainer.Controls.Add(this.lblGroupCaption);
            this.flpContainer.Controls.Add(this.lblSelectedFile);
            this.flpContainer.Controls.Add(this.lblContextMenuStrip);
            this.flpContainer.Controls.Add(this.lblSafData);
            this.flpContainer.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpContainer.Location = new System.Drawing.Point(3, 57);
            this.flpContainer.Name = "flpContainer";
            this.flpContainer.Size = new System.Drawing.Size(159, 228);
            this.flpContainer.TabIndex = 3;
            this.flpContainer.WrapContents = false;

            // lblGroupCaption
            this.lblGroupCaption.AutoSize = true;
            this.lblGroupCaption.Location = new System.Drawing.Point(3, 0);
            this.lblGroupCaption.Name = "lblGroupCaption";
            this.lblGroupCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblGroupCaption.Size = new System.Drawing.Size(139, 13);
            this.lblGroupCaption.TabIndex = 0;
            this.lblGroupCaption.Text = "SAF file";

            // lblContextMenuStrip
            this.lblContextMenuStrip.AutoSize = true;
            this.lblContextMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblContextMenuStrip.Location = new System.Drawing.Point(3, 42);
            this.lblContextMenuStrip.Margin = new System.Windows.Forms.Padding(3, 16, 3, 0);
            this.lblContextMenuStrip.Name = "lblContextMenuStrip";
            this.lblContextMenuStrip.Size = new System.Drawing.Size(58, 13);
            this.lblContextMenuStrip.TabIndex = 2;
            this.lblContextMenuStrip.Text = "לא זמין";

            // mnuContextAddToList
            this.mnuContextAddToList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuAddToList });
            this.mnuContextAddToList.Name = "mnuContextAddToList";
            this.mnuContextAddToList.Size = new System.Drawing.Size(239, 48);

            // mnuAddToList
            this.mnuAddToList.Name = "mnuAddToList";
            this.mnuAddToList.Size = new System.Drawing.Size(238, 22);
            this.mnuAddToList.Text = "הוסף קשתות אוסף לחשבון";
            this.mnuAddToList.Click += new System.EventHandler(this.mnuAddToList_Click);

            // SafPresControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.flpContainer);
            this.Controls.Add(this.btnSelectFile);
            this.Name = "SafPresControl";
            this.Size = new System.Drawing.Size(165, 288);
            this.Tag = "SafPresControl";

            this.flpContainer.ResumeLayout(false);
            this.flpContainer.PerformLayout();
            this.mnuContextAddToList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.Label lblSelectedFile;
        private System.Windows.Forms.Label lblSafData;
        private System.Windows.Forms.FlowLayoutPanel flpContainer;
        private System.Windows.Forms.Label lblGroupCaption;
        private System.Windows.Forms.Label lblContextMenuStrip;
        private System.Windows.Forms.ContextMenuStrip mnuContextAddToList;
        private System.Windows.Forms.ToolStripMenuItem mnuAddToList;
    }
}
