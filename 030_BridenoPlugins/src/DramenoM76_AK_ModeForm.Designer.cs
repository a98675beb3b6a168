namespace Brideno.Plugins
{
    partial class DramenoM76_AK_ModeForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            flpCommands = new System.Windows.Forms.FlowLayoutPanel();
            SuspendLayout();
            // 
            // flpCommands
            // 
            flpCommands.AutoSize = true;
            flpCommands.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flpCommands.Location = new System.Drawing.Point(12, 12);
            flpCommands.Name = "flpCommands";
            flpCommands.Size = new System.Drawing.Size(108, 100);
            flpCommands.TabIndex = 0;
            flpCommands.WrapContents = false;
            // 
            // DramenoM76_AK_ModeForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new System.Drawing.Size(153, 165);
            Controls.Add(flpCommands);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DramenoM76_AK_ModeForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Тесты";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flpCommands;
    }
}
