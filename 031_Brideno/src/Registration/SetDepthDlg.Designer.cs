namespace Brideno.Registration
{
    partial class SetDepthDlg
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetDepthDlg));
			this.OK_button = new System.Windows.Forms.Button();
			this.MM_checkBox = new System.Windows.Forms.CheckBox();
			this.GoToDepth_checkBox = new System.Windows.Forms.CheckBox();
			this.Depth_label = new System.Windows.Forms.Label();
			this.Exit_button = new System.Windows.Forms.Button();
			this.Depth_textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// OK_button
			// 
			resources.ApplyResources(this.OK_button, "OK_button");
			this.OK_button.Name = "OK_button";
			this.OK_button.UseVisualStyleBackColor = true;
			this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
			// 
			// MM_checkBox
			// 
			resources.ApplyResources(this.MM_checkBox, "MM_checkBox");
			this.MM_checkBox.Name = "MM_checkBox";
			this.MM_checkBox.UseVisualStyleBackColor = true;
			// 
			// GoToDepth_checkBox
			// 
			resources.ApplyResources(this.GoToDepth_checkBox, "GoToDepth_checkBox");
			this.GoToDepth_checkBox.Checked = true;
			this.GoToDepth_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.GoToDepth_checkBox.Name = "GoToDepth_checkBox";
			this.GoToDepth_checkBox.UseVisualStyleBackColor = true;
			// 
			// Depth_label
			// 
			resources.ApplyResources(this.Depth_label, "Depth_label");
			this.Depth_label.Name = "Depth_label";
			// 
			// Exit_button
			// 
			resources.ApplyResources(this.Exit_button, "Exit_button");
			this.Exit_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Exit_button.Name = "Exit_button";
			this.Exit_button.UseVisualStyleBackColor = true;
			this.Exit_button.Click += new System.EventHandler(this.Exit_button_Click_1);
			// 
			// Depth_textBox
			// 
			resources.ApplyResources(this.Depth_textBox, "Depth_textBox");
			this.Depth_textBox.Name = "Depth_textBox";
			// 
			// SetDepthDlg
			// 
			this.AcceptButton = this.OK_button;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.Exit_button;
			this.Controls.Add(this.Depth_textBox);
			this.Controls.Add(this.Exit_button);
			this.Controls.Add(this.Depth_label);
			this.Controls.Add(this.GoToDepth_checkBox);
			this.Controls.Add(this.MM_checkBox);
			this.Controls.Add(this.OK_button);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetDepthDlg";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SetDepthDlg_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SetDepthDlg_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OK_button;
        public System.Windows.Forms.CheckBox MM_checkBox;
        public System.Windows.Forms.CheckBox GoToDepth_checkBox;
        private System.Windows.Forms.Label Depth_label;
        private System.Windows.Forms.Button Exit_button;
        private System.Windows.Forms.TextBox Depth_textBox;
    }
}
