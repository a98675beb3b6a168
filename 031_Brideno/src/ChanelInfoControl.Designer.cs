using System;

namespace Brideno
{
    partial class ChanelInfoControl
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SourceChanel_textBox = new System.Windows.Forms.TextBox();
            this.ProcessingType_comboBox = new System.Windows.Forms.ComboBox();
            this.DestChanel_textBox = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Delete_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Delete_button = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // SourceChanel_textBox
            // 
            this.SourceChanel_textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SourceChanel_textBox.Location = new System.Drawing.Point(1, 2);
            this.SourceChanel_textBox.Name = "SourceChanel_textBox";
            this.SourceChanel_textBox.Size = new System.Drawing.Size(53, 20);
            this.SourceChanel_textBox.TabIndex = 0;
            this.SourceChanel_textBox.Text = "kb1";
            // 
            // ProcessingType_comboBox
            // 
            this.ProcessingType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ProcessingType_comboBox.FormattingEnabled = true;
            this.ProcessingType_comboBox.Location = new System.Drawing.Point(60, 1);
            this.ProcessingType_comboBox.Name = "ProcessingType_comboBox";
            this.ProcessingType_comboBox.Size = new System.Drawing.Size(96, 21);
            this.ProcessingType_comboBox.TabIndex = 1;
            // 
            // DestChanel_textBox
            // 
            this.DestChanel_textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DestChanel_textBox.Location = new System.Drawing.Point(162, 1);
            this.DestChanel_textBox.Name = "DestChanel_textBox";
            this.DestChanel_textBox.Size = new System.Drawing.Size(57, 20);
            this.DestChanel_textBox.TabIndex = 2;
            this.DestChanel_textBox.Text = "k1";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Delete_toolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(138, 26);
            // 
            // Delete_toolStripMenuItem
            // 
            this.Delete_toolStripMenuItem.Name = "Delete_toolStripMenuItem";
            this.Delete_toolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.Delete_toolStripMenuItem.Text = "Удалить";
            this.Delete_toolStripMenuItem.Click += new System.EventHandler(this.Delete_toolStripMenuItem_Click);
            // 
            // Delete_button
            // 
            this.Delete_button.Location = new System.Drawing.Point(224, -1);
            this.Delete_button.Name = "Delete_button";
            this.Delete_button.Size = new System.Drawing.Size(22, 22);
            this.Delete_button.TabIndex = 4;
            this.Delete_button.Text = "x";
            this.Delete_button.UseVisualStyleBackColor = true;
            this.Delete_button.Click += new System.EventHandler(this.Delete_button_Click);
            // 
            // ChanelInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.DestChanel_textBox);
            this.Controls.Add(this.ProcessingType_comboBox);
            this.Controls.Add(this.Delete_button);
            this.Controls.Add(this.SourceChanel_textBox);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "ChanelInfoControl";
            this.Size = new System.Drawing.Size(249, 22);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox SourceChanel_textBox;
        private System.Windows.Forms.ComboBox ProcessingType_comboBox;
        private System.Windows.Forms.TextBox DestChanel_textBox;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem Delete_toolStripMenuItem;
        private System.Windows.Forms.Button Delete_button;
    }
}
