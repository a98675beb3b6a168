namespace Brideno.Plugins
{
    partial class MeltelinOpenCloseControl
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.gbManual = new System.Windows.Forms.GroupBox();
            this.lblCloseResult = new System.Windows.Forms.Label();
            this.btnCloseControl = new System.Windows.Forms.Button();
            this.btnOpenControl = new System.Windows.Forms.Button();
            this.lblOpenResult = new System.Windows.Forms.Label();
            this.lblClose = new System.Windows.Forms.Label();
            this.lblOpen = new System.Windows.Forms.Label();
            this.gbManual.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbManual
            // 
            this.gbManual.Controls.Add(this.lblCloseResult);
            this.gbManual.Controls.Add(this.btnCloseControl);
            this.gbManual.Controls.Add(this.btnOpenControl);
            this.gbManual.Controls.Add(this.lblOpenResult);
            this.gbManual.Controls.Add(this.lblClose);
            this.gbManual.Controls.Add(this.lblOpen);
            this.gbManual.Location = new System.Drawing.Point(0, 0);
            this.gbManual.Name = "gbManual";
            this.gbManual.Size = new System.Drawing.Size(400, 130);
            this.gbManual.TabIndex = 2;
            this.gbManual.TabStop = false;
            this.gbManual.Text = "Пошаговый тест";
            // 
            // lblCloseResult
            // 
            this.lblCloseResult.BackColor = System.Drawing.SystemColors.Window;
            this.lblCloseResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCloseResult.Location = new System.Drawing.Point(306, 97);
            this.lblCloseResult.Name = "lblCloseResult";
            this.lblCloseResult.Size = new System.Drawing.Size(85, 18);
            this.lblCloseResult.TabIndex = 11;
            // 
            // btnCloseControl
            // 
            this.btnCloseControl.Enabled = false;
            this.btnCloseControl.Location = new System.Drawing.Point(25, 93);
            this.btnCloseControl.Name = "btnCloseControl";
            this.btnCloseControl.Size = new System.Drawing.Size(267, 24);
            this.btnCloseControl.TabIndex = 10;
            this.btnCloseControl.Text = "ЗАМКНУТЬ и проверить цепь";
            this.btnCloseControl.UseVisualStyleBackColor = true;
            this.btnCloseControl.Click += new System.EventHandler(this.btnCloseControl_Click);
            // 
            // btnOpenControl
            // 
            this.btnOpenControl.Enabled = false;
            this.btnOpenControl.Location = new System.Drawing.Point(25, 39);
            this.btnOpenControl.Name = "btnOpenControl";
            this.btnOpenControl.Size = new System.Drawing.Size(267, 24);
            this.btnOpenControl.TabIndex = 6;
            this.btnOpenControl.Text = "РАЗОМКНУТЬ и проверить цепь";
            this.btnOpenControl.UseVisualStyleBackColor = true;
            this.btnOpenControl.Click += new System.EventHandler(this.btnOpenControl_Click);
            // 
            // lblOpenResult
            // 
            this.lblOpenResult.BackColor = System.Drawing.SystemColors.Window;
            this.lblOpenResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOpenResult.Location = new System.Drawing.Point(306, 42);
            this.lblOpenResult.Name = "lblOpenResult";
            this.lblOpenResult.Size = new System.Drawing.Size(85, 18);
            this.lblOpenResult.TabIndex = 5;
            // 
            // lblClose
            // 
            this.lblClose.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblClose.Location = new System.Drawing.Point(22, 70);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(272, 21);
            this.lblClose.TabIndex = 0;
            this.lblClose.Text = "Установите в контакт ДВИЖ:  А = В = С";
            // 
            // lblOpen
            // 
            this.lblOpen.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOpen.Location = new System.Drawing.Point(22, 16);
            this.lblOpen.Name = "lblOpen";
            this.lblOpen.Size = new System.Drawing.Size(272, 21);
            this.lblOpen.TabIndex = 0;
            this.lblOpen.Text = "Снимите контакт А:  ДВИЖ и С";
            // 
            // MeltelinOpenCloseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.Controls.Add(this.gbManual);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MeltelinOpenCloseControl";
            this.Size = new System.Drawing.Size(400, 130);
            this.gbManual.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox gbManual;
        private System.Windows.Forms.Button btnOpenControl;
        private System.Windows.Forms.Label lblOpenResult;
        private System.Windows.Forms.Label lblClose;
        private System.Windows.Forms.Label lblOpen;
        private System.Windows.Forms.Label lblCloseResult;
        private System.Windows.Forms.Button btnCloseControl;
    }
}
