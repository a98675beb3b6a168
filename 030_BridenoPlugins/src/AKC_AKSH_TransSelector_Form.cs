/*
 * Shows a fixed-size dialog with four drop-down lists. The apply button sends each list's selected
 * index, in order, to AKC_AKSH_3VAR.Current through SetTransModes and then closes the dialog,
 * while cancel only closes it. BuildTransList makes sixteen labels whose position encodes road,
 * tunnel and track.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    public class AKC_AKSH_TransSelector_Form : Form
    {
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // An entry is -1 when its list has no selection, so the receiver always gets four
            // values.
            int[] trans = GetComboBoxes().Select(comboBox => comboBox.SelectedIndex).ToArray();

            // With no current instance the choice is dropped, and the dialog still closes.
            if (AKC_AKSH_3VAR.Current != null)
            {
                AKC_AKSH_3VAR.Current.SetTransModes(trans);
            }

            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        
        private System.ComponentModel.IContainer components = null;

        
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox comboBox4;        

        private ComboBox[] GetComboBoxes()
        {
            // This order sets each list's position in the array given to SetTransModes, and it
            // matches the top-to-bottom order in the flow panel.
            return new ComboBox[] 
            {
                comboBox1,
                comboBox2,
                comboBox3,
                comboBox4
            };
        }


        private List<string> BuildTransList()
        {
            List<string> targets = new List<string>();
            // The loop nesting gives index (road-1)*4 + (tunnel-1)*2 + (track-1); road 2, tunnel
            // 1, track 2 is index 5, labelled "1치+2 (2번)".
            for (int road = 1; road <= 4; road++)
            {
                for (int tunnel = 1; tunnel <= 2; tunnel++)
                {
                    for (int track = 1; track <= 2; track++)
                    {
                        // The format string shows road, track and tunnel, so every entry differs.
                        string item = string.Format("{2}치+{0} ({1}번)", road, track, tunnel);
                        targets.Add(item);
                    }
                }
            }
            return targets;
        }


        /// <summary>
        /// Layout is suspended while controls are set up and resumed at the end, so they are laid
        /// out once.
        /// </summary>
        private void InitializeComponent()
        {
            button1 = new Button();
            button2 = new Button();
            flowLayoutPanel1 = new FlowLayoutPanel();
            groupBox1 = new GroupBox();
            comboBox1 = new ComboBox();
            groupBox2 = new GroupBox();
            comboBox2 = new ComboBox();
            groupBox3 = new GroupBox();
            comboBox3 = new ComboBox();
            groupBox4 = new GroupBox();
            comboBox4 = new ComboBox();
            flowLayoutPanel1.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            SuspendLayout();

            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1.Location = new System.Drawing.Point(146, 297);
            button1.Name = "취소";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 6;
            button1.Text = "선택";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(ApplyButton_Click);

            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button2.Location = new System.Drawing.Point(227, 297);
            button2.Name = "button1";
            button2.Size = new System.Drawing.Size(75, 23);
            button2.TabIndex = 5;
            button2.Text = "취소";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(CancelButton_Click);

            flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flowLayoutPanel1.Controls.Add(groupBox1);
            flowLayoutPanel1.Controls.Add(groupBox2);
            flowLayoutPanel1.Controls.Add(groupBox3);
            flowLayoutPanel1.Controls.Add(groupBox4);
            flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(290, 279);
            flowLayoutPanel1.TabIndex = 7;
            flowLayoutPanel1.WrapContents = false;

            groupBox1.Controls.Add(comboBox1);
            groupBox1.Location = new System.Drawing.Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(275, 55);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "그룹 #2";

            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new System.Drawing.Point(6, 19);
            comboBox1.Name = "comboBox2";
            comboBox1.Size = new System.Drawing.Size(256, 21);
            comboBox1.TabIndex = 0;

            groupBox2.Controls.Add(comboBox2);
            groupBox2.Location = new System.Drawing.Point(3, 64);
            groupBox2.Name = "groupBox3";
            groupBox2.Size = new System.Drawing.Size(275, 55);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "그룹 #3";

            comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox2.FormattingEnabled = true;
            comboBox2.Location = new System.Drawing.Point(6, 19);
            comboBox2.Name = "comboBox2";
            comboBox2.Size = new System.Drawing.Size(256, 21);
            comboBox2.TabIndex = 0;

            groupBox3.Controls.Add(comboBox3);
            groupBox3.Location = new System.Drawing.Point(3, 125);
            groupBox3.Name = "groupBox1";
            groupBox3.Size = new System.Drawing.Size(275, 55);
            groupBox3.TabIndex = 0;
            groupBox3.TabStop = false;
            groupBox3.Text = "운행(Trans) 선택";

            comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox3.FormattingEnabled = true;
            comboBox3.Location = new System.Drawing.Point(6, 19);
            comboBox3.Name = "comboBox1";
            comboBox3.Size = new System.Drawing.Size(256, 21);
            comboBox3.TabIndex = 0;

            groupBox4.Controls.Add(comboBox4);
            groupBox4.Location = new System.Drawing.Point(3, 186);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(275, 55);
            groupBox4.TabIndex = 0;
            groupBox4.TabStop = false;
            groupBox4.Text = "그룹 #4";

            comboBox4.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox4.FormattingEnabled = true;
            comboBox4.Location = new System.Drawing.Point(6, 19);
            comboBox4.Name = "comboBox4";
            comboBox4.Size = new System.Drawing.Size(256, 21);
            comboBox4.TabIndex = 0;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(314, 332);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(button1);
            Controls.Add(button2);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AKC_AKSH_Selector_Form";
            Text = "통과열차 방향 설정";
            flowLayoutPanel1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
