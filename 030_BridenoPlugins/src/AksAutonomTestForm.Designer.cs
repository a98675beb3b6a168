using Brideno.Controls.Registration;
using Brideno.Registration;

namespace Brideno.Plugins
{
    partial class AksAutonomTestForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Brideno.Registration.PlanshColorSettings planshColorSettings1 = new Brideno.Registration.PlanshColorSettings();
            Brideno.Registration.UnitConvert unitConvert1 = new Brideno.Registration.UnitConvert();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AksAutonomTestForm));
            this.TestTimer = new System.Windows.Forms.Timer(this.components);
            this.ShowAlgorithmButton = new System.Windows.Forms.Button();
            this.tablePane = new Brideno.Controls.Registration.TablePaneControl2();
            this.SuspendLayout();
            // 
            // TestTimer
            // 
            this.TestTimer.Enabled = true;
            this.TestTimer.Interval = 500;
            this.TestTimer.Tick += new System.EventHandler(this.TestTimer_Tick);
            // 
            // ShowAlgorithmButton
            // 
            this.ShowAlgorithmButton.Location = new System.Drawing.Point(12, 12);
            this.ShowAlgorithmButton.Name = "ShowAlgorithmButton";
            this.ShowAlgorithmButton.Size = new System.Drawing.Size(153, 23);
            this.ShowAlgorithmButton.TabIndex = 1;
            this.ShowAlgorithmButton.Text = "Экран акустики";
            this.ShowAlgorithmButton.UseVisualStyleBackColor = true;
            this.ShowAlgorithmButton.Click += new System.EventHandler(this.ShowAlgorithmButton_Click);
            // 
            // tablePane
            // 
            this.tablePane.AutoSize = true;
            this.tablePane.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePane.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            planshColorSettings1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            planshColorSettings1.BackColorArgb = -1;
            planshColorSettings1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings1.BorderColorArgb = -16711423;
            planshColorSettings1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(127)))), ((int)(((byte)(129)))));
            planshColorSettings1.GridColorArgb = -8290431;
            planshColorSettings1.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings1.TextColorArgb = -16711423;
            this.tablePane.ColorSettings = planshColorSettings1;
            this.tablePane.Location = new System.Drawing.Point(12, 46);
            this.tablePane.Margin = new System.Windows.Forms.Padding(0);
            this.tablePane.MinimumSize = new System.Drawing.Size(32, 32);
            this.tablePane.Name = "tablePane";
            this.tablePane.Planshet = null;
            this.tablePane.SelectedCurve = null;
            this.tablePane.Size = new System.Drawing.Size(64, 32);
            this.tablePane.TabIndex = 0;
            this.tablePane.TableSize = Brideno.Registration.TableSize.Small;
            unitConvert1.Resolution = 32;
            unitConvert1.Scale = 100;
            this.tablePane.UnitConvert = unitConvert1;
            // 
            // AksAutonomTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(977, 257);
            this.Controls.Add(this.ShowAlgorithmButton);
            this.Controls.Add(this.tablePane);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AksAutonomTestForm";
            this.Text = "Выявляемость";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Фасад для заполнения таблиц
        /// </summary>
        private TablePaneControl2 tablePane;

        private System.Windows.Forms.Timer TestTimer;
        private System.Windows.Forms.Button ShowAlgorithmButton;
    }
}
