/*
 * A WinForms user control that edits an AKC_AKSH_Mode. The constructor fills three drop-down lists
 * from the mode's string helpers. SetMode copies a mode's fields into the combo boxes and up-down
 * fields, and GetMode builds a new mode from the current selections. Each combo box position
 * stands for the matching integer code, so item order must follow the code values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using LorneLioDlt;
using BeldeDor;
using ValsaRel;
using Brideno.Standard;
using Brideno.WinForms;
using IGN43Lib;
using IK5Wrapper;

namespace Brideno.Plugins
{
    public class AKC_AKSH_3VAR_VARMODE : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AKC_AKSH_3VAR_VARMODE()
        {
            InitializeComponent();
            // Items are added in code order, so for example code 1 lands at index 1 and
            // SelectedIndex maps straight back to Izl.
            for (int izl = 0; izl <= 1; izl++)
            {
                Izl_comboBox.Items.Add(AKC_AKSH_Mode.IzlToString(izl));
            }
            for (int per = 0; per <= 4; per++)
            {
                Period_comboBox.Items.Add(AKC_AKSH_Mode.PerToString(per));
            }
            for (int fr = 0; fr <= 15; fr++)
            {
                F_comboBox.Items.Add(AKC_AKSH_Mode.FrToString(fr));
            }
            Ku1_numericUpDown.Maximum = 3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMode(AKC_AKSH_Mode mode)
        {
            // The lists must already be filled. Izl must be 0–1, Per 0–4 and Fr 0–15, or -1 to
            // clear the selection. Ku1 and Ku2 must be 0–3, or the setters throw.
            Izl_comboBox.SelectedIndex = mode.Izl;
            Ku1_numericUpDown.Value = (decimal)mode.Ku1;
            Ku2_numericUpDown.Value = (decimal)mode.Ku2;
            Period_comboBox.SelectedIndex = mode.Per;
            F_comboBox.SelectedIndex = mode.Fr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AKC_AKSH_Mode GetMode()
        {
            AKC_AKSH_Mode mode = new AKC_AKSH_Mode();
            mode.Izl = Izl_comboBox.SelectedIndex;
            mode.Ku1 = (int)Ku1_numericUpDown.Value;
            mode.Ku2 = (int)Ku2_numericUpDown.Value;
            mode.Per = Period_comboBox.SelectedIndex;
            // With nothing chosen, SelectedIndex is -1 and is passed into the mode as -1.
            mode.Fr = F_comboBox.SelectedIndex;
            return mode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so the null check stops Dispose from
            // throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.Izl_label = new System.Windows.Forms.Label();
            this.Ku1_label = new System.Windows.Forms.Label();
            this.Ku1_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Ku2_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.F_label = new System.Windows.Forms.Label();
            this.Per_label = new System.Windows.Forms.Label();
            this.Ku2_label = new System.Windows.Forms.Label();
            this.Izl_comboBox = new System.Windows.Forms.ComboBox();
            this.Period_comboBox = new System.Windows.Forms.ComboBox();
            this.F_comboBox = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.Ku1_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ku2_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Izl_label
            // 
            this.Izl_label.AutoSize = true;
            this.Izl_label.Location = new System.Drawing.Point(3, 0);
            this.Izl_label.Name = "EZIrv1lK7H";
            this.Izl_label.Size = new System.Drawing.Size(86, 13);
            this.Izl_label.TabIndex = 9;
            this.Izl_label.Text = "Режим";
            // 
            // Ku1_label
            // 
            this.Ku1_label.AutoSize = true;
            this.Ku1_label.Location = new System.Drawing.Point(130, 0);
            this.Ku1_label.Name = "label";
            this.Ku1_label.Size = new System.Drawing.Size(28, 13);
            this.Ku1_label.TabIndex = 8;
            this.Ku1_label.Text = "Время, сек.";
            // 
            // Ku1_numericUpDown
            // 
            this.Ku1_numericUpDown.Location = new System.Drawing.Point(133, 16);
            this.Ku1_numericUpDown.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.Ku1_numericUpDown.Name = "numericUpDown2";
            this.Ku1_numericUpDown.Size = new System.Drawing.Size(48, 20);
            this.Ku1_numericUpDown.TabIndex = 5;
            // 
            // Ku2_numericUpDown
            // 
            this.Ku2_numericUpDown.Location = new System.Drawing.Point(187, 17);
            this.Ku2_numericUpDown.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.Ku2_numericUpDown.Name = "numericUpDown1";
            this.Ku2_numericUpDown.Size = new System.Drawing.Size(48, 20);
            this.Ku2_numericUpDown.TabIndex = 5;
            // 
            // F_label
            // 
            this.F_label.AutoSize = true;
            this.F_label.Location = new System.Drawing.Point(293, -1);
            this.F_label.Name = "F_label";
            this.F_label.Size = new System.Drawing.Size(73, 13);
            this.F_label.TabIndex = 10;
            this.F_label.Text = "Импульсы";
            // 
            // Per_label
            // 
            this.Per_label.AutoSize = true;
            this.Per_label.Location = new System.Drawing.Point(240, -2);
            this.Per_label.Name = "Per_label";
            this.Per_label.Size = new System.Drawing.Size(36, 13);
            this.Per_label.TabIndex = 12;
            this.Per_label.Text = "Период";
            // 
            // Ku2_label
            // 
            this.Ku2_label.AutoSize = true;
            this.Ku2_label.Location = new System.Drawing.Point(184, 1);
            this.Ku2_label.Name = "LHorSdffkG";
            this.Ku2_label.Size = new System.Drawing.Size(28, 13);
            this.Ku2_label.TabIndex = 8;
            this.Ku2_label.Text = "КУ-2";
            // 
            // Izl_comboBox
            // 
            this.Izl_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Izl_comboBox.FormattingEnabled = true;
            this.Izl_comboBox.Location = new System.Drawing.Point(6, 16);
            this.Izl_comboBox.Name = "Izl_comboBox";
            this.Izl_comboBox.Size = new System.Drawing.Size(121, 21);
            this.Izl_comboBox.TabIndex = 11;
            // 
            // Period_comboBox
            // 
            this.Period_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Period_comboBox.FormattingEnabled = true;
            this.Period_comboBox.Location = new System.Drawing.Point(243, 14);
            this.Period_comboBox.Name = "Period_comboBox";
            this.Period_comboBox.Size = new System.Drawing.Size(41, 21);
            this.Period_comboBox.TabIndex = 6;
            // 
            // F_comboBox
            // 
            this.F_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.F_comboBox.FormattingEnabled = true;
            this.F_comboBox.Location = new System.Drawing.Point(296, 15);
            this.F_comboBox.Name = "F_comboBox";
            this.F_comboBox.Size = new System.Drawing.Size(75, 21);
            this.F_comboBox.TabIndex = 7;
            // 
            // AKC_AKSH_3VAR_VARMODE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Per_label);
            this.Controls.Add(this.Izl_comboBox);
            this.Controls.Add(this.F_label);
            this.Controls.Add(this.Izl_label);
            this.Controls.Add(this.Ku2_label);
            this.Controls.Add(this.Ku1_label);
            this.Controls.Add(this.F_comboBox);
            this.Controls.Add(this.Period_comboBox);
            this.Controls.Add(this.Ku2_numericUpDown);
            this.Controls.Add(this.Ku1_numericUpDown);
            this.Name = "AKC_AKSH_3VAR_VARMODE";
            this.Size = new System.Drawing.Size(379, 44);
            ((System.ComponentModel.ISupportInitialize)(this.Ku1_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ku2_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        IContainer components;
        NumericUpDown Ku1_numericUpDown;
        Label Izl_label;
        Label Ku1_label;
        NumericUpDown Ku2_numericUpDown;
        Label Ku2_label;

        public ComboBox F_comboBox;

        public ComboBox Period_comboBox;

        public ComboBox Izl_comboBox;

        public Label F_label;

        public Label Per_label;
    }
}
