namespace Brideno.Dialogs
{
    partial class InklTestingForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InklTestingForm));
            this.Status_label = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.Start_button = new System.Windows.Forms.Button();
            this.Stop_timer = new System.Windows.Forms.Timer(this.components);
            this.Result_label = new System.Windows.Forms.Label();
            this.Clear_button = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.Info_label = new System.Windows.Forms.Label();
            this.Params_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Status_label
            // 
            this.Status_label.AutoSize = true;
            this.Status_label.Location = new System.Drawing.Point(10, 139);
            this.Status_label.Name = "Status_label";
            this.Status_label.Size = new System.Drawing.Size(13, 13);
            this.Status_label.TabIndex = 13;
            this.Status_label.Text = "--";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(218, 27);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(420, 535);
            this.textBox1.TabIndex = 12;
            // 
            // Start_button
            // 
            this.Start_button.Location = new System.Drawing.Point(12, 65);
            this.Start_button.Name = "Start_button";
            this.Start_button.Size = new System.Drawing.Size(89, 23);
            this.Start_button.TabIndex = 11;
            this.Start_button.Text = "Старт";
            this.Start_button.UseVisualStyleBackColor = true;
            this.Start_button.Click += new System.EventHandler(this.Start_button_Click);
            // 
            // Stop_timer
            // 
            this.Stop_timer.Tick += new System.EventHandler(this.Stop_timer_Tick);
            // 
            // Result_label
            // 
            this.Result_label.AutoSize = true;
            this.Result_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Result_label.Location = new System.Drawing.Point(10, 193);
            this.Result_label.Name = "Result_label";
            this.Result_label.Size = new System.Drawing.Size(28, 25);
            this.Result_label.TabIndex = 19;
            this.Result_label.Text = "--";
            // 
            // Clear_button
            // 
            this.Clear_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Clear_button.Location = new System.Drawing.Point(12, 541);
            this.Clear_button.Name = "Clear_button";
            this.Clear_button.Size = new System.Drawing.Size(75, 23);
            this.Clear_button.TabIndex = 18;
            this.Clear_button.Text = "Сброс";
            this.Clear_button.UseVisualStyleBackColor = true;
            this.Clear_button.Click += new System.EventHandler(this.Clear_button_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(215, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Результаты";
            // 
            // Info_label
            // 
            this.Info_label.AutoSize = true;
            this.Info_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Info_label.Location = new System.Drawing.Point(12, 22);
            this.Info_label.Name = "Info_label";
            this.Info_label.Size = new System.Drawing.Size(21, 20);
            this.Info_label.TabIndex = 16;
            this.Info_label.Text = "--";
            // 
            // Params_button
            // 
            this.Params_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Params_button.Location = new System.Drawing.Point(93, 541);
            this.Params_button.Name = "Params_button";
            this.Params_button.Size = new System.Drawing.Size(75, 23);
            this.Params_button.TabIndex = 20;
            this.Params_button.Text = "Параметры";
            this.Params_button.UseVisualStyleBackColor = true;
            this.Params_button.Click += new System.EventHandler(this.Params_button_Click);
            // 
            // InklTestingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 575);
            this.Controls.Add(this.Params_button);
            this.Controls.Add(this.Status_label);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.Start_button);
            this.Controls.Add(this.Result_label);
            this.Controls.Add(this.Clear_button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Info_label);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InklTestingForm";
            this.Text = "Тестирование инклинометра";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label Status_label;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button Start_button;
        private System.Windows.Forms.Timer Stop_timer;
        private System.Windows.Forms.Label Result_label;
        private System.Windows.Forms.Button Clear_button;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Info_label;
        private System.Windows.Forms.Button Params_button;
    }
}
