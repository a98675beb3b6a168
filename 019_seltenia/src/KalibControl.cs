/*
 * A calibration panel: OK range-checks the typed values, sends them as one "wcal" command over
 * horizcom for module numModul, then reads the module's values back through GetAllSN into prop_bat
 * and shows them in both the labels and the text boxes. NumModul and horDlllink must be set before
 * OK is clicked. Set_vis_control shows or hides the Al and CH fields and also switches whether
 * they are validated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using seltenia.Classes;

namespace seltenia
{
    public class KalibControl : UserControl
    {
        private ushort numModul;
        /// <summary>
        /// Filled by GetAllSN through ref, so that call may replace the instance; OK reads the keys
        /// auBat, ausurf, aI and RegSN from it.
        /// </summary>
        private Dictionary<string, int> prop_bat;
        private Horiz_link_dll horizcom;

        public ushort NumModul
        {
            get { return numModul; }
            set { numModul = value; }
        }
        public Dictionary<string, int> Prop_bat
        {
            get { return prop_bat; }
            set { prop_bat = value; }
        }
        public Horiz_link_dll horDlllink
        {
            get { return horizcom; }
            set { horizcom = value; }
        }

        private System.ComponentModel.IContainer components = null;

        private Label AUbat_label_;
        private Label AUsurf_lable_;
        private Label aubat_label;
        private Label ausurf_label;

        /// <summary>
        /// Mirrors the last Set_vis_control argument; when true the Al and CH boxes are validated
        /// as well.
        /// </summary>
        private bool Artur = false;

        private TextBox AUbat_textBox;
        private TextBox AUsurf_textBox;
        private TextBox al_textBox;
        private TextBox ch_textBox;

        private Button OK;
        private Button Cancel;
        private Button Aplle;
        private Label Al_label_;
        private Label Al_label;
        private Label CH_label_;
        private Label ch_label;

        public KalibControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Метод делает графы Al, ch видимыми
        /// </summary>
        public void Set_vis_control(bool visible)
        {
            al_textBox.Visible = visible;
            ch_textBox.Visible = visible;
            Al_label_.Visible = visible;
            Al_label.Visible = visible;
            CH_label_.Visible = visible;
            ch_label.Visible = visible;
            Artur = visible;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов


        private void InitializeComponent()
        {
            this.AUbat_label_ = new System.Windows.Forms.Label();
            this.AUsurf_lable_ = new System.Windows.Forms.Label();
            this.aubat_label = new System.Windows.Forms.Label();
            this.ausurf_label = new System.Windows.Forms.Label();
            this.AUbat_textBox = new System.Windows.Forms.TextBox();
            this.AUsurf_textBox = new System.Windows.Forms.TextBox();
            this.al_textBox = new System.Windows.Forms.TextBox();
            this.ch_textBox = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.Aplle = new System.Windows.Forms.Button();
            this.Al_label_ = new System.Windows.Forms.Label();
            this.Al_label = new System.Windows.Forms.Label();
            this.CH_label_ = new System.Windows.Forms.Label();
            this.ch_label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // AUbat_label_
            // 
            this.AUbat_label_.AutoSize = true;
            this.AUbat_label_.Location = new System.Drawing.Point(37, 20);
            this.AUbat_label_.Name = "AUbat_label_";
            this.AUbat_label_.Size = new System.Drawing.Size(37, 13);
            this.AUbat_label_.TabIndex = 0;
            this.AUbat_label_.Text = "AUbat";
            // 
            // AUsurf_lable_
            // 
            this.AUsurf_lable_.AutoSize = true;
            this.AUsurf_lable_.Location = new System.Drawing.Point(158, 20);
            this.AUsurf_lable_.Name = "AUsurf_lable_";
            this.AUsurf_lable_.Size = new System.Drawing.Size(39, 13);
            this.AUsurf_lable_.TabIndex = 1;
            this.AUsurf_lable_.Text = "AUsurf";
            // 
            // aubat_label
            // 
            this.aubat_label.AutoSize = true;
            this.aubat_label.Location = new System.Drawing.Point(37, 43);
            this.aubat_label.Name = "aubat_label";
            this.aubat_label.Size = new System.Drawing.Size(31, 13);
            this.aubat_label.TabIndex = 2;
            this.aubat_label.Text = "0000";
            this.aubat_label.Click += new System.EventHandler(this.label1_Click);
            // 
            // ausurf_label
            // 
            this.ausurf_label.AutoSize = true;
            this.ausurf_label.Location = new System.Drawing.Point(159, 43);
            this.ausurf_label.Name = "ausurf_label";
            this.ausurf_label.Size = new System.Drawing.Size(31, 13);
            this.ausurf_label.TabIndex = 3;
            this.ausurf_label.Text = "0000";
            // 
            // AUbat_textBox
            // 
            this.AUbat_textBox.Location = new System.Drawing.Point(16, 59);
            this.AUbat_textBox.Name = "AUbat_textBox";
            this.AUbat_textBox.Size = new System.Drawing.Size(100, 20);
            this.AUbat_textBox.TabIndex = 4;
            // 
            // AUsurf_textBox
            // 
            this.AUsurf_textBox.Location = new System.Drawing.Point(122, 59);
            this.AUsurf_textBox.Name = "AUsurf_textBox";
            this.AUsurf_textBox.Size = new System.Drawing.Size(100, 20);
            this.AUsurf_textBox.TabIndex = 5;
            // 
            // al_textBox
            // 
            this.al_textBox.Location = new System.Drawing.Point(16, 138);
            this.al_textBox.Name = "al_textBox";
            this.al_textBox.Size = new System.Drawing.Size(100, 20);
            this.al_textBox.TabIndex = 6;
            // 
            // ch_textBox
            // 
            this.ch_textBox.Location = new System.Drawing.Point(122, 138);
            this.ch_textBox.Name = "ch_textBox";
            this.ch_textBox.Size = new System.Drawing.Size(100, 20);
            this.ch_textBox.TabIndex = 7;
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(0, 215);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 22);
            this.OK.TabIndex = 8;
            this.OK.Text = "ОК";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(90, 215);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(77, 22);
            this.Cancel.TabIndex = 9;
            this.Cancel.Text = "Отмена";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // Aplle
            // 
            this.Aplle.Location = new System.Drawing.Point(178, 215);
            this.Aplle.Name = "Aplle";
            this.Aplle.Size = new System.Drawing.Size(75, 22);
            this.Aplle.TabIndex = 10;
            this.Aplle.Text = "Применить";
            this.Aplle.UseVisualStyleBackColor = true;
            // 
            // Al_label_
            // 
            this.Al_label_.AutoSize = true;
            this.Al_label_.Location = new System.Drawing.Point(40, 91);
            this.Al_label_.Name = "Al_label_";
            this.Al_label_.Size = new System.Drawing.Size(16, 13);
            this.Al_label_.TabIndex = 11;
            this.Al_label_.Text = "Al";
            // 
            // Al_label
            // 
            this.Al_label.AutoSize = true;
            this.Al_label.Location = new System.Drawing.Point(40, 113);
            this.Al_label.Name = "Al_label";
            this.Al_label.Size = new System.Drawing.Size(31, 13);
            this.Al_label.TabIndex = 12;
            this.Al_label.Text = "0000";
            // 
            // CH_label_
            // 
            this.CH_label_.AutoSize = true;
            this.CH_label_.Location = new System.Drawing.Point(155, 91);
            this.CH_label_.Name = "CH_label_";
            this.CH_label_.Size = new System.Drawing.Size(22, 13);
            this.CH_label_.TabIndex = 13;
            this.CH_label_.Text = "CH";
            // 
            // ch_label
            // 
            this.ch_label.AutoSize = true;
            this.ch_label.Location = new System.Drawing.Point(155, 113);
            this.ch_label.Name = "ch_label";
            this.ch_label.Size = new System.Drawing.Size(31, 13);
            this.ch_label.TabIndex = 14;
            this.ch_label.Text = "0000";
            // 
            // KalibControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ch_label);
            this.Controls.Add(this.CH_label_);
            this.Controls.Add(this.Al_label);
            this.Controls.Add(this.Al_label_);
            this.Controls.Add(this.Aplle);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.ch_textBox);
            this.Controls.Add(this.al_textBox);
            this.Controls.Add(this.AUsurf_textBox);
            this.Controls.Add(this.AUbat_textBox);
            this.Controls.Add(this.ausurf_label);
            this.Controls.Add(this.aubat_label);
            this.Controls.Add(this.AUsurf_lable_);
            this.Controls.Add(this.AUbat_label_);
            this.Name = "KalibControl";
            this.Size = new System.Drawing.Size(253, 255);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void OK_Click(object sender, EventArgs e)
        {
            bool correct_inp = false;
            try
            {
                // Convert.ToInt16 throws on empty, non-numeric or out-of-range text, and the empty
                // catch leaves correct_inp false; each value must be 0–999, so "1000" parses but
                // is rejected.
                correct_inp = Convert.ToInt16(AUbat_textBox.Text) >= 0 &&
                    Convert.ToInt16(AUbat_textBox.Text) < 1000 &&
                    Convert.ToInt16(AUsurf_textBox.Text) >= 0 &&
                    Convert.ToInt16(AUsurf_textBox.Text) < 1000;
                // When the Al and CH fields are hidden their text is not checked, but it is still
                // appended to the command below.
                if (Artur)
                    correct_inp = correct_inp &&
                    Convert.ToInt16(al_textBox.Text) >= 0 &&
                    Convert.ToInt16(al_textBox.Text) < 1000 &&
                    Convert.ToInt16(ch_textBox.Text) >= 0 &&
                    Convert.ToInt16(ch_textBox.Text) < 1000;
            }
            catch (Exception)
            {
            }
            if (!(correct_inp))
            {
                MessageBox.Show("Некоректные входные данные");
                return;
            }

            string error = "";
            // Sends the raw text joined by single spaces, e.g. "wcal 12 34 5 6".
            horizcom.SG_reg("wcal " + AUbat_textBox.Text + " " + AUsurf_textBox.Text + " " + al_textBox.Text+ " " + ch_textBox.Text, 0, ref error, numModul);
            
            // Reading back after the write makes the display reflect what the module reports.
            horizcom.GetAllSN(ref prop_bat, numModul);

            aubat_label.Text = Convert.ToString(prop_bat["auBat"]);
            ausurf_label.Text =Convert.ToString( prop_bat["ausurf"]);
            // A missing key throws KeyNotFoundException, which is not caught here; the CH label
            // shows the RegSN value.
            Al_label.Text =Convert.ToString(prop_bat["aI"]);
            ch_label.Text = Convert.ToString(prop_bat["RegSN"]);

            // Copying back leaves the boxes holding the module's values, so another OK resends
            // them unchanged.
            AUbat_textBox.Text = aubat_label.Text;
            AUsurf_textBox.Text = ausurf_label.Text;
            al_textBox.Text = Al_label.Text;
            ch_textBox.Text = ch_label.Text;
        }
    }
}
