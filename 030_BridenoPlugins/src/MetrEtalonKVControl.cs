/*
 * A WinForms row for one reference measurement. Pressing start clears the samples and raises
 * StartClicked. The host then feeds values through AddData and sets Complited to true, which shows
 * their mean and its percent deviation from the reference. Labels refresh only when Complited is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace Brideno.Plugins
{
    public class MetrEtalonKVControl : UserControl
    {
        int num;
        
        /// <summary>
        /// Возникает при щелчке на кнопке запуска
        /// </summary>
        public event EventHandler<EventArgs> StartClicked;

        public List<double> Data = new List<double>();
        bool complited = false;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private NumericUpDown numEtalon;
        private Label labelResult;
        private Button btnStart;
        private Label labelDiff;

        public int Num
        {
            get { return num; }
            set { num = value; }
        }
        public MetrEtalonKVControl(int num, decimal size)
        {
            InitializeComponent();
            this.Num = num;
            // NumericUpDown throws if size lies outside 1..10000.
            numEtalon.Value = size;
            label1.Text = num.ToString();
        }
        public void AddData(double val)
        {
            Data.Add(val);
        }
        void btnStart_Click(object s, EventArgs e)
        {
            // Resetting Complited first makes Result NaN, so both labels show "-" until the next
            // completion.
            Complited = false;
            Data.Clear();
            StartClicked?.Invoke(this, EventArgs.Empty);
        }
        public bool Complited
        {
            get { return complited; }
            set
            {
                complited = value;
                labelResult.Text = double.IsNaN(Result) ? "-" : Result.ToString("F3");
                labelDiff.Text = double.IsNaN(Diff) ? "-" : Diff.ToString("F3") + " %";
            }
        }
        /// <summary>
        /// NaN unless completed with at least one sample; samples 9.9 and 10.1 give 10.0.
        /// </summary>
        public double Result { get { if (Data != null && Data.Count > 0 && Complited) { return Data.Average(); } return double.NaN; } }
        public double Etalon { get { return (double)numEtalon.Value; } }
        /// <summary>
        /// Etalon 10 and Result 10.2 give 2 (%); the minimum of 1 prevents division by zero, and a
        /// NaN Result yields NaN.
        /// </summary>
        public double Diff { get { return Math.Abs(Result - Etalon) / Etalon * 100.0; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.numEtalon = new NumericUpDown();
            this.labelResult = new Label();
            this.btnStart = new Button();
            this.labelDiff = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.numEtalon)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new Size(14, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "1";
            // 
            // numEtalon
            // 
            this.numEtalon.Location = new Point(87, 6);
            this.numEtalon.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numEtalon.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numEtalon.Name = "numEtalon";
            this.numEtalon.Size = new Size(62, 20);
            this.numEtalon.TabIndex = 1;
            this.numEtalon.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelResult
            // 
            this.labelResult.AutoSize = true;
            this.labelResult.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelResult.Location = new Point(200, 8);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new Size(15, 13);
            this.labelResult.TabIndex = 2;
            this.labelResult.Text = "-";
            // 
            // btnStart
            // 
            this.btnStart.Location = new Point(352, 3);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(75, 23);
            this.btnStart.TabIndex = 3;
            this.btnStart.Text = "Пуск";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // labelDiff
            // 
            this.labelDiff.AutoSize = true;
            this.labelDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelDiff.Location = new Point(272, 8);
            this.labelDiff.Name = "labelDiff";
            this.labelDiff.Size = new Size(15, 13);
            this.labelDiff.TabIndex = 2;
            this.labelDiff.Text = "-";
            // 
            // MetrEtalonKVControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.labelDiff);
            this.Controls.Add(this.labelResult);
            this.Controls.Add(this.numEtalon);
            this.Controls.Add(this.label1);
            this.Name = "MetrEtalonKVControl";
            this.Size = new Size(449, 30);
            ((System.ComponentModel.ISupportInitialize)(this.numEtalon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
