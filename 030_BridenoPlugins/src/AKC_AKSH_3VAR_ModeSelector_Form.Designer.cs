namespace Brideno.Plugins
{
    partial class AKC_AKSH_3VAR_ModeSelector_Form
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.panel = new System.Windows.Forms.FlowLayoutPanel();
            this.fixGroup = new System.Windows.Forms.GroupBox();
            this.modeFix = new Brideno.Plugins.AKC_AKSH_3VAR_VARMODE();
            this.tGroup = new System.Windows.Forms.GroupBox();
            this.modeV = new Brideno.Plugins.AKC_AKSH_3VAR_VARMODE();
            this.stGroup = new System.Windows.Forms.GroupBox();
            this.modeSt = new Brideno.Plugins.AKC_AKSH_3VAR_VARMODE();
            this.ctrlGroup = new System.Windows.Forms.GroupBox();
            this.modeClose = new Brideno.Plugins.AKC_AKSH_3VAR_VARMODE();
            this.panel.SuspendLayout();
            this.fixGroup.SuspendLayout();
            this.tGroup.SuspendLayout();
            this.stGroup.SuspendLayout();
            this.ctrlGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(277, 403);
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 4;
            this.okBtn.Text = "";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            this.okBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.okBtn.Name = "okBtn";
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(358, 403);
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            this.cancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.fixGroup);
            this.panel.Controls.Add(this.tGroup);
            this.panel.Controls.Add(this.stGroup);
            this.panel.Controls.Add(this.ctrlGroup);
            this.panel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panel.Location = new System.Drawing.Point(12, 12);
            this.panel.Size = new System.Drawing.Size(420, 385);
            this.panel.TabIndex = 5;
            this.panel.WrapContents = false;
            this.panel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel.Name = "panel";
            // 
            // fixGroup
            // 
            this.fixGroup.Controls.Add(this.modeFix);
            this.fixGroup.Location = new System.Drawing.Point(3, 3);
            this.fixGroup.Size = new System.Drawing.Size(385, 83);
            this.fixGroup.TabIndex = 0;
            this.fixGroup.TabStop = false;
            this.fixGroup.Text = "Полная выдержка";
            this.fixGroup.AutoSize = true;
            this.fixGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fixGroup.Name = "fixGroup";
            // 
            // modeFix
            // 
            this.modeFix.Location = new System.Drawing.Point(0, 20);
            this.modeFix.Size = new System.Drawing.Size(379, 44);
            this.modeFix.TabIndex = 0;
            this.modeFix.Name = "modeFix";
            // 
            // tGroup
            // 
            this.tGroup.Controls.Add(this.modeV);
            this.tGroup.Location = new System.Drawing.Point(3, 92);
            this.tGroup.Size = new System.Drawing.Size(385, 83);
            this.tGroup.TabIndex = 1;
            this.tGroup.TabStop = false;
            this.tGroup.Text = "Регулируемая выдержка";
            this.tGroup.AutoSize = true;
            this.tGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tGroup.Name = "tGroup";
            // 
            // modeV
            // 
            this.modeV.Location = new System.Drawing.Point(0, 20);
            this.modeV.Size = new System.Drawing.Size(379, 44);
            this.modeV.TabIndex = 0;
            this.modeV.Name = "modeV";
            // 
            // stGroup
            // 
            this.stGroup.Controls.Add(this.modeSt);
            this.stGroup.Location = new System.Drawing.Point(3, 181);
            this.stGroup.Size = new System.Drawing.Size(385, 83);
            this.stGroup.TabIndex = 2;
            this.stGroup.TabStop = false;
            this.stGroup.Text = "Угол открытия шторы";
            this.stGroup.AutoSize = true;
            this.stGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.stGroup.Name = "stGroup";
            // 
            // modeSt
            // 
            this.modeSt.Location = new System.Drawing.Point(0, 20);
            this.modeSt.Size = new System.Drawing.Size(379, 44);
            this.modeSt.TabIndex = 0;
            this.modeSt.Name = "modeSt";
            // 
            // ctrlGroup
            // 
            this.ctrlGroup.Controls.Add(this.modeClose);
            this.ctrlGroup.Location = new System.Drawing.Point(3, 270);
            this.ctrlGroup.Size = new System.Drawing.Size(385, 83);
            this.ctrlGroup.TabIndex = 2;
            this.ctrlGroup.Text = "Прикрывание шторы";
            this.ctrlGroup.TabStop = false;
            this.ctrlGroup.AutoSize = true;
            this.ctrlGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctrlGroup.Name = "ctrlGroup";
            // 
            // modeClose
            // 
            this.modeClose.Location = new System.Drawing.Point(0, 20);
            this.modeClose.Size = new System.Drawing.Size(379, 44);
            this.modeClose.TabIndex = 0;
            this.modeClose.Name = "modeClose";
            // 
            // AKC_AKSH_3VAR_ModeSelector_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 438);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AKC_AKSH_3VAR_ModeSelector_Form";
            this.ShowInTaskbar = false;
            this.Text = "Brideno";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.fixGroup.ResumeLayout(false);
            this.tGroup.ResumeLayout(false);
            this.stGroup.ResumeLayout(false);
            this.ctrlGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.FlowLayoutPanel panel;
        private System.Windows.Forms.GroupBox fixGroup;
        private System.Windows.Forms.GroupBox tGroup;
        private System.Windows.Forms.GroupBox stGroup;
        private AKC_AKSH_3VAR_VARMODE modeFix;
        private AKC_AKSH_3VAR_VARMODE modeV;
        private AKC_AKSH_3VAR_VARMODE modeSt;
        private System.Windows.Forms.GroupBox ctrlGroup;
        private AKC_AKSH_3VAR_VARMODE modeClose;
    }
}
