/*
 * Packs a device address and four user selections into integer words and passes them to the
 * current AksAsm instance when the send button is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_AKSH_Control : UserControl
    {
        int address;
        private IContainer components;
        private GroupBox groupBox1;
        private NumericUpDown numericUpDown1;
        private Label label1;
        private GroupBox groupBox2;
        private Label label4;
        private Label label3;
        private ComboBox comboBox2;
        private ComboBox comboBox1;
        private NumericUpDown numericUpDown2;
        private Label label2;
        private Button sendButton;

        public AKC_AKSH_Control()
        {
            address = 31;
            InitializeComponent();
            // DropDownList style plus index 0 keeps SelectedIndex off -1, which would cast to byte
            // 255.
            comboBox1.SelectedIndex = 0;
            comboBox2.SelectedIndex = 0;
        }

        public int Adress { get => address; set { address = value; } }

        void SendButton_Click(object sender, EventArgs e)
        {
            // Address fills the bits above the low ten; the default 31 gives 31744 | 983 = 32727.
            int header = Adress << 10 | 983;
            List<int> words = new List<int>();
            // Both spinners cap at 3, so these byte casts cannot overflow.
            byte first = (byte)numericUpDown1.Value;
            byte second = (byte)numericUpDown2.Value;
            byte firstMode = (byte)comboBox1.SelectedIndex;
            byte secondMode = (byte)comboBox2.SelectedIndex;
            words.Add(header);
            words.Add(0);
            // Equals the number of words that follow: four BuildWords calls of three each.
            words.Add(12);
            words.AddRange(BuildWords(1, 0, first, 0, 0));
            words.AddRange(BuildWords(1, 1, first, 0, 0));
            words.AddRange(BuildWords(0, 0, second, firstMode, secondMode));
            words.AddRange(BuildWords(0, 1, second, firstMode, secondMode));
            // Without a current instance the built words are dropped.
            if (AksAsm.Current != null)
            {
                ((AksAsm)AksAsm.Current).SendCmd(words.ToArray());
            }
        }

        /// <summary>
        /// Packs the arguments as high and low bytes; (1, 1, 2, 0, 0) gives 257, 512, 0.
        /// </summary>
        int[] BuildWords(byte high1, byte low1, byte high2, byte low2, byte high3) => new[] { high1 << 8 | low1, high2 << 8 | low2, high3 << 8 };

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
            groupBox1 = new GroupBox();
            numericUpDown1 = new NumericUpDown();
            label1 = new Label();
            groupBox2 = new GroupBox();
            label2 = new Label();
            numericUpDown2 = new NumericUpDown();
            comboBox1 = new ComboBox();
            label3 = new Label();
            comboBox2 = new ComboBox();
            label4 = new Label();
            sendButton = new Button();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)numericUpDown1).BeginInit();
            groupBox2.SuspendLayout();
            ((ISupportInitialize)numericUpDown2).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(numericUpDown1);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(3, 3);
            groupBox1.Name = GetString(2046);
            groupBox1.Size = new Size(71, 59);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = GetString(16864);
            // 
            // numericUpDown1
            // 
            numericUpDown1.Location = new Point(6, 33);
            numericUpDown1.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            numericUpDown1.Name = GetString(16292);
            numericUpDown1.Size = new Size(37, 20);
            numericUpDown1.TabIndex = 2;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(5, 17);
            label1.Name = GetString(16872);
            label1.Size = new Size(22, 13);
            label1.TabIndex = 3;
            label1.Text = GetString(16900);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(comboBox2);
            groupBox2.Controls.Add(comboBox1);
            groupBox2.Controls.Add(numericUpDown2);
            groupBox2.Controls.Add(label2);
            groupBox2.Location = new Point(80, 3);
            groupBox2.Name = GetString(14114);
            groupBox2.Size = new Size(200, 59);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = GetString(16908);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(6, 16);
            label2.Name = GetString(1418);
            label2.Size = new Size(22, 13);
            label2.TabIndex = 3;
            label2.Text = GetString(16900);
            // 
            // numericUpDown2
            // 
            numericUpDown2.Location = new Point(9, 32);
            numericUpDown2.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            numericUpDown2.Name = GetString(16482);
            numericUpDown2.Size = new Size(48, 20);
            numericUpDown2.TabIndex = 2;
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { GetString(3016), GetString(15012), GetString(2954), GetString(15022), GetString(13988) });
            comboBox1.Location = new Point(63, 31);
            comboBox1.Name = GetString(16258);
            comboBox1.Size = new Size(41, 21);
            comboBox1.TabIndex = 4;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(60, 15);
            label3.Name = GetString(2336);
            label3.Size = new Size(36, 13);
            label3.TabIndex = 5;
            label3.Text = GetString(16468);
            // 
            // comboBox2
            // 
            comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox2.FormattingEnabled = true;
            comboBox2.Items.AddRange(new object[] { GetString(15032), GetString(15052), GetString(15072), GetString(15092), GetString(15112), GetString(15132), GetString(15152), GetString(15172) });
            comboBox2.Location = new Point(116, 32);
            comboBox2.Name = GetString(16234);
            comboBox2.Size = new Size(75, 21);
            comboBox2.TabIndex = 4;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(113, 16);
            label4.Name = GetString(2826);
            label4.Size = new Size(73, 13);
            label4.TabIndex = 5;
            label4.Text = GetString(16348);
            // 
            // sendButton
            // 
            sendButton.Location = new Point(3, 68);
            sendButton.Name = GetString(492);
            sendButton.Size = new Size(75, 23);
            sendButton.TabIndex = 3;
            sendButton.Text = GetString(516);
            sendButton.UseVisualStyleBackColor = true;
            sendButton.Click += new EventHandler(SendButton_Click);
            // 
            // AKC_AKSH_Control
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(sendButton);
            this.Controls.Add(groupBox2);
            this.Controls.Add(groupBox1);
            this.Name = GetString(16916);
            this.Size = new Size(286, 94);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)numericUpDown1).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((ISupportInitialize)numericUpDown2).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Every control name and caption comes from this id lookup.
        /// </summary>
        private static string GetString(int id)
        {
            return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
        }
    }
}
