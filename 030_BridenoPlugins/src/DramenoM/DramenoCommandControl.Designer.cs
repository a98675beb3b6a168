namespace DramenoM
{
    partial class DramenoCommandControl
    {
        /// <summary> 
        /// Требуется переменная конструктора.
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.SendButton = new System.Windows.Forms.Button();
            this.MinMaxGroupBox = new System.Windows.Forms.GroupBox();
            this.CmdValuesFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.MinValueText = new System.Windows.Forms.NumericUpDown();
            this.OutFP = new System.Windows.Forms.Panel();
            this.CmdNamesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.MinMaxGroupBox.SuspendLayout();
            this.CmdValuesFlow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinValueText)).BeginInit();
            this.OutFP.SuspendLayout();
            this.SuspendLayout();
            // 
            // SendButton
            // 
            this.SendButton.Location = new System.Drawing.Point(74, 0);
            this.SendButton.Name = "SendButton";
            this.SendButton.Size = new System.Drawing.Size(85, 23);
            this.SendButton.TabIndex = 0;
            this.SendButton.Text = "Отправить";
            this.SendButton.UseVisualStyleBackColor = true;
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // MinMaxGroupBox
            // 
            this.MinMaxGroupBox.AutoSize = true;
            this.MinMaxGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.MinMaxGroupBox.Controls.Add(this.CmdValuesFlow);
            this.MinMaxGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MinMaxGroupBox.Location = new System.Drawing.Point(0, 0);
            this.MinMaxGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.MinMaxGroupBox.Name = "MinMaxGroupBox";
            this.MinMaxGroupBox.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.MinMaxGroupBox.Size = new System.Drawing.Size(181, 64);
            this.MinMaxGroupBox.TabIndex = 1;
            this.MinMaxGroupBox.TabStop = false;
            this.MinMaxGroupBox.Text = "Min Max";
            this.MinMaxGroupBox.Enter += new System.EventHandler(this.MinMaxGroupBox_Enter);
            // 
            // CmdValuesFlow
            // 
            this.CmdValuesFlow.AutoSize = true;
            this.CmdValuesFlow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CmdValuesFlow.Controls.Add(this.OutFP);
            this.CmdValuesFlow.Controls.Add(this.CmdNamesPanel);
            this.CmdValuesFlow.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.CmdValuesFlow.Location = new System.Drawing.Point(6, 19);
            this.CmdValuesFlow.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.CmdValuesFlow.Name = "CmdValuesFlow";
            this.CmdValuesFlow.Size = new System.Drawing.Size(169, 32);
            this.CmdValuesFlow.TabIndex = 1;
            this.CmdValuesFlow.WrapContents = false;
            // 
            // MinValueText
            // 
            this.MinValueText.Location = new System.Drawing.Point(3, 3);
            this.MinValueText.Name = "MinValueText";
            this.MinValueText.Size = new System.Drawing.Size(65, 20);
            this.MinValueText.TabIndex = 1;
            // 
            // OutFP
            // 
            this.OutFP.Controls.Add(this.MinValueText);
            this.OutFP.Controls.Add(this.SendButton);
            this.OutFP.Location = new System.Drawing.Point(3, 3);
            this.OutFP.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.OutFP.Name = "OutFP";
            this.OutFP.Size = new System.Drawing.Size(163, 29);
            this.OutFP.TabIndex = 2;
            // 
            // CmdNamesPanel
            // 
            this.CmdNamesPanel.AutoSize = true;
            this.CmdNamesPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CmdNamesPanel.Location = new System.Drawing.Point(3, 32);
            this.CmdNamesPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.CmdNamesPanel.Name = "CmdNamesPanel";
            this.CmdNamesPanel.Size = new System.Drawing.Size(0, 0);
            this.CmdNamesPanel.TabIndex = 3;
            // 
            // DramenoCommandControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.MinMaxGroupBox);
            this.Name = "DramenoCommandControl";
            this.Size = new System.Drawing.Size(181, 64);
            this.MinMaxGroupBox.ResumeLayout(false);
            this.MinMaxGroupBox.PerformLayout();
            this.CmdValuesFlow.ResumeLayout(false);
            this.CmdValuesFlow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinValueText)).EndInit();
            this.OutFP.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button SendButton;
        private System.Windows.Forms.GroupBox MinMaxGroupBox;
        private System.Windows.Forms.FlowLayoutPanel CmdValuesFlow;
        private System.Windows.Forms.NumericUpDown MinValueText;
        private System.Windows.Forms.Panel OutFP;
        private System.Windows.Forms.FlowLayoutPanel CmdNamesPanel;
    }
}
