using Brideno;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno
{
    partial class IntervalSelector
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private bool MouseChangingMode = false;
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
            this.Main_groupBox = new System.Windows.Forms.GroupBox();
            this.IntervalsGroup = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Int2End = new System.Windows.Forms.NumericUpDown();
            this.Int1End = new System.Windows.Forms.NumericUpDown();
            this.Int2Start = new System.Windows.Forms.NumericUpDown();
            this.Int1Start = new System.Windows.Forms.NumericUpDown();
            this.CurrentTimeLabel = new System.Windows.Forms.Label();
            this.IntSel = new Brideno.IntervalSelectorPicture();
            this.Main_groupBox.SuspendLayout();
            this.IntervalsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Int2End)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Int1End)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Int2Start)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Int1Start)).BeginInit();
            this.SuspendLayout();
            // 
            // Main_groupBox
            // 
            this.Main_groupBox.Controls.Add(this.IntervalsGroup);
            this.Main_groupBox.Controls.Add(this.CurrentTimeLabel);
            this.Main_groupBox.Controls.Add(this.IntSel);
            this.Main_groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Main_groupBox.Location = new System.Drawing.Point(0, 0);
            this.Main_groupBox.Name = "Main_groupBox";
            this.Main_groupBox.Size = new System.Drawing.Size(722, 250);
            this.Main_groupBox.TabIndex = 0;
            this.Main_groupBox.TabStop = false;
            // 
            // IntervalsGroup
            // 
            this.IntervalsGroup.Controls.Add(this.label2);
            this.IntervalsGroup.Controls.Add(this.label1);
            this.IntervalsGroup.Controls.Add(this.Int2End);
            this.IntervalsGroup.Controls.Add(this.Int1End);
            this.IntervalsGroup.Controls.Add(this.Int2Start);
            this.IntervalsGroup.Controls.Add(this.Int1Start);
            this.IntervalsGroup.Location = new System.Drawing.Point(15, 129);
            this.IntervalsGroup.Name = "IntervalsGroup";
            this.IntervalsGroup.Size = new System.Drawing.Size(163, 100);
            this.IntervalsGroup.TabIndex = 2;
            this.IntervalsGroup.TabStop = false;
            this.IntervalsGroup.Text = "Интервалы, мкс";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "2";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "1";
            // 
            // Int2End
            // 
            this.Int2End.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.Int2End.Location = new System.Drawing.Point(86, 61);
            this.Int2End.Maximum = new decimal(new int[] {
            8100,
            0,
            0,
            0});
            this.Int2End.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.Int2End.Name = "Int2End";
            this.Int2End.Size = new System.Drawing.Size(58, 20);
            this.Int2End.TabIndex = 0;
            this.Int2End.Value = new decimal(new int[] {
            2100,
            0,
            0,
            0});
            this.Int2End.ValueChanged += new System.EventHandler(this.Numerics_ValueChanged);
            // 
            // Int1End
            // 
            this.Int1End.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.Int1End.Location = new System.Drawing.Point(86, 19);
            this.Int1End.Maximum = new decimal(new int[] {
            8100,
            0,
            0,
            0});
            this.Int1End.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.Int1End.Name = "Int1End";
            this.Int1End.Size = new System.Drawing.Size(58, 20);
            this.Int1End.TabIndex = 0;
            this.Int1End.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.Int1End.ValueChanged += new System.EventHandler(this.Numerics_ValueChanged);
            // 
            // Int2Start
            // 
            this.Int2Start.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.Int2Start.Location = new System.Drawing.Point(22, 61);
            this.Int2Start.Maximum = new decimal(new int[] {
            8100,
            0,
            0,
            0});
            this.Int2Start.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.Int2Start.Name = "Int2Start";
            this.Int2Start.Size = new System.Drawing.Size(58, 20);
            this.Int2Start.TabIndex = 0;
            this.Int2Start.Value = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.Int2Start.ValueChanged += new System.EventHandler(this.Numerics_ValueChanged);
            // 
            // Int1Start
            // 
            this.Int1Start.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.Int1Start.Location = new System.Drawing.Point(22, 19);
            this.Int1Start.Maximum = new decimal(new int[] {
            8100,
            0,
            0,
            0});
            this.Int1Start.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.Int1Start.Name = "Int1Start";
            this.Int1Start.Size = new System.Drawing.Size(58, 20);
            this.Int1Start.TabIndex = 0;
            this.Int1Start.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.Int1Start.ValueChanged += new System.EventHandler(this.Numerics_ValueChanged);
            // 
            // CurrentTimeLabel
            // 
            this.CurrentTimeLabel.AutoSize = true;
            this.CurrentTimeLabel.Location = new System.Drawing.Point(18, 107);
            this.CurrentTimeLabel.Name = "CurrentTimeLabel";
            this.CurrentTimeLabel.Size = new System.Drawing.Size(40, 13);
            this.CurrentTimeLabel.TabIndex = 1;
            this.CurrentTimeLabel.Text = "Время";
            // 
            // IntSel
            // 
            this.IntSel.Location = new System.Drawing.Point(15, 19);
            this.IntSel.Name = "IntSel";
            this.IntSel.Size = new System.Drawing.Size(660, 80);
            this.IntSel.TabIndex = 0;
            // 
            // IntervalSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Main_groupBox);
            this.Name = "IntervalSelector";
            this.Size = new System.Drawing.Size(722, 250);
            this.Main_groupBox.ResumeLayout(false);
            this.Main_groupBox.PerformLayout();
            this.IntervalsGroup.ResumeLayout(false);
            this.IntervalsGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Int2End)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Int1End)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Int2Start)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Int1Start)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox Main_groupBox;
        public IntervalSelectorPicture IntSel;
        private GroupBox IntervalsGroup;
        private Label label2;
        private Label label1;
        private NumericUpDown Int2End;
        private NumericUpDown Int1End;
        private NumericUpDown Int2Start;
        private NumericUpDown Int1Start;
        private Label CurrentTimeLabel;
    }
}
