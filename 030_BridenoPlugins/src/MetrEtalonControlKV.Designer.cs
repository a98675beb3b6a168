using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace Brideno.Plugins
{
    partial class MetrEtalonControlKV
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private IContainer components;

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.kvItemControl1 = new Brideno.Plugins.MetrEtalonKVItemControl();
            this.kvItemControl2 = new Brideno.Plugins.MetrEtalonKVItemControl();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // kVItemControl1
            // 
            this.kvItemControl1.Caption = "";
            this.kvItemControl1.Complited = false;
            this.kvItemControl1.CurveName = null;
            this.kvItemControl1.Etalons = null;
            this.kvItemControl1.Location = new System.Drawing.Point(3, 24);
            this.kvItemControl1.Name = "MetrEtalonKVKV";
            this.kvItemControl1.PltName = null;
            this.kvItemControl1.Size = new System.Drawing.Size(248, 206);
            this.kvItemControl1.TabIndex = 0;
            this.kvItemControl1.Time = new System.DateTime(0L);
            this.kvItemControl1.Values = null;
            this.kvItemControl1.Load += new System.EventHandler(this.KvItemControl1_Load);
            // 
            // kVItemControl2
            // 
            this.kvItemControl2.Caption = "";
            this.kvItemControl2.Complited = false;
            this.kvItemControl2.CurveName = null;
            this.kvItemControl2.Etalons = null;
            this.kvItemControl2.Location = new System.Drawing.Point(0, 229);
            this.kvItemControl2.Name = "MetrEtalonKVKV";
            this.kvItemControl2.PltName = null;
            this.kvItemControl2.Size = new System.Drawing.Size(251, 205);
            this.kvItemControl2.TabIndex = 1;
            this.kvItemControl2.Time = new System.DateTime(0L);
            this.kvItemControl2.Values = null;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(3, 439);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(137, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Сбросить КТ";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.ResetButton_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(3, 466);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Расчитать";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.CalculateButton_Click);
            // 
            // MetrEtalonControlKV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.kvItemControl2);
            this.Controls.Add(this.kvItemControl1);
            this.Name = "KalibrovkaControlPux";
            this.Size = new System.Drawing.Size(254, 492);
            this.ResumeLayout(false);

        }

        #endregion

        private MetrEtalonKVItemControl kvItemControl1;
        private MetrEtalonKVItemControl kvItemControl2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
    }
}
