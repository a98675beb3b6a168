/*
 * Builds a WinForms panel of five numeric inputs, each limited to 0 through 65535 and tagged with
 * a short string, plus captions and an apply button. Clicking the button hands off to the
 * inherited SendCmd, and the two overridden properties return fixed constants.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class GKS_COMB_Control : NpfCombiParamsControl
    {
        public GKS_COMB_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the base member with a constant; changing it affects whatever the base class
        /// sizes from it.
        /// </summary>
        public override int ReqSizeBytes
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return 34; }
        }

        public override byte Adress
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return 19; }
        }

        #region Поля

        private IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown Pow1_numericUpDown;
        private System.Windows.Forms.NumericUpDown Tipp_numericUpDown;
        private System.Windows.Forms.Label textBox7;
        private System.Windows.Forms.NumericUpDown Ip17_numericUpDown;
        private System.Windows.Forms.Label textBox3;
        private System.Windows.Forms.NumericUpDown Ip18_numericUpDown;
        private System.Windows.Forms.Label textBox5;
        private System.Windows.Forms.NumericUpDown Ip22_numericUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button SetToScene_button;

        #endregion
        #region Методы


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setToScene_button_Click(object sender, EventArgs e)
        {
            // Sends using whatever the inputs hold at click time; only the inputs' own 0–65535
            // limits constrain the values.
            SendCmd();
        }

        /// <summary> Clean up any resources being used. </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit/EndInit and SuspendLayout/ResumeLayout pairs defer updates until every
        /// property is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            Pow1_numericUpDown = new System.Windows.Forms.NumericUpDown();
            Tipp_numericUpDown = new System.Windows.Forms.NumericUpDown();
            textBox7 = new System.Windows.Forms.Label();
            Ip17_numericUpDown = new System.Windows.Forms.NumericUpDown();
            textBox3 = new System.Windows.Forms.Label();
            Ip18_numericUpDown = new System.Windows.Forms.NumericUpDown();
            textBox5 = new System.Windows.Forms.Label();
            Ip22_numericUpDown = new System.Windows.Forms.NumericUpDown();
            label2 = new System.Windows.Forms.Label();
            SetToScene_button = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)Pow1_numericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Tipp_numericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Ip17_numericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Ip18_numericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Ip22_numericUpDown).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(60, 13);
            label1.TabIndex = 0;
            label1.Text = "Ip20_Cmp0";
            // 
            // Pow1_numericUpDown
            // 
            Pow1_numericUpDown.Location = new System.Drawing.Point(6, 16);
            Pow1_numericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            Pow1_numericUpDown.Name = "Id18_numericUpDown";
            Pow1_numericUpDown.Size = new System.Drawing.Size(78, 20);
            Pow1_numericUpDown.TabIndex = 1;
            Pow1_numericUpDown.Tag = "Pow1";
            // 
            // Tipp_numericUpDown
            // 
            Tipp_numericUpDown.Location = new System.Drawing.Point(6, 61);
            Tipp_numericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            Tipp_numericUpDown.Name = "Id19_numericUpDown";
            Tipp_numericUpDown.Size = new System.Drawing.Size(78, 20);
            Tipp_numericUpDown.TabIndex = 3;
            Tipp_numericUpDown.Tag = "Tipp";
            // 
            // label3
            // 
            textBox7.AutoSize = true;
            textBox7.Location = new System.Drawing.Point(3, 45);
            textBox7.Name = "label3";
            textBox7.Size = new System.Drawing.Size(59, 13);
            textBox7.TabIndex = 2;
            textBox7.Text = "Ip19_Cmp2";
            // 
            // Ip17_numericUpDown
            // 
            Ip17_numericUpDown.Location = new System.Drawing.Point(6, 154);
            Ip17_numericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            Ip17_numericUpDown.Name = "Id21_numericUpDown";
            Ip17_numericUpDown.Size = new System.Drawing.Size(78, 20);
            Ip17_numericUpDown.TabIndex = 7;
            Ip17_numericUpDown.Tag = "Ip17";
            // 
            // label5
            // 
            textBox3.AutoSize = true;
            textBox3.Location = new System.Drawing.Point(3, 183);
            textBox3.Name = "label5";
            textBox3.Size = new System.Drawing.Size(86, 13);
            textBox3.TabIndex = 8;
            textBox3.Text = "Ip22_Cmp1_Dop";
            // 
            // Ip18_numericUpDown
            // 
            Ip18_numericUpDown.Location = new System.Drawing.Point(6, 109);
            Ip18_numericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            Ip18_numericUpDown.Name = "Id20_numericUpDown";
            Ip18_numericUpDown.Size = new System.Drawing.Size(78, 20);
            Ip18_numericUpDown.TabIndex = 5;
            Ip18_numericUpDown.Tag = "Ip18";
            // 
            // label7
            // 
            textBox5.AutoSize = true;
            textBox5.Location = new System.Drawing.Point(3, 138);
            textBox5.Name = "label7";
            textBox5.Size = new System.Drawing.Size(102, 13);
            textBox5.TabIndex = 6;
            textBox5.Text = "Ip17_Cmp1_Dop_Vg";
            // 
            // Ip22_numericUpDown
            // 
            Ip22_numericUpDown.Location = new System.Drawing.Point(6, 199);
            Ip22_numericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            Ip22_numericUpDown.Name = "Id22_numericUpDown";
            Ip22_numericUpDown.Size = new System.Drawing.Size(78, 20);
            Ip22_numericUpDown.TabIndex = 9;
            Ip22_numericUpDown.Tag = "Ip22";
            // 
            // label9
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 93);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(81, 13);
            label2.TabIndex = 4;
            label2.Text = "Ip18_Cmp2_Tf";
            // 
            // SetToScene_button
            // 
            SetToScene_button.Location = new System.Drawing.Point(6, 251);
            SetToScene_button.Name = "SetToScene_button";
            SetToScene_button.Size = new System.Drawing.Size(75, 23);
            SetToScene_button.TabIndex = 10;
            SetToScene_button.Text = "Применить";
            SetToScene_button.UseVisualStyleBackColor = true;
            this.SetToScene_button.Click += new System.EventHandler(this.setToScene_button_Click);
            // 
            // GKS_COMB_Control
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(SetToScene_button);
            Controls.Add(Ip22_numericUpDown);
            Controls.Add(textBox3);
            Controls.Add(Ip17_numericUpDown);
            Controls.Add(textBox5);
            Controls.Add(Ip18_numericUpDown);
            Controls.Add(label2);
            Controls.Add(Tipp_numericUpDown);
            Controls.Add(textBox7);
            Controls.Add(Pow1_numericUpDown);
            Controls.Add(label1);
            Name = "GKS_COMB_Control";
            Size = new System.Drawing.Size(119, 289);
            ((System.ComponentModel.ISupportInitialize)Pow1_numericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)Tipp_numericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)Ip17_numericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)Ip18_numericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)Ip22_numericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
