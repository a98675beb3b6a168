/*
 * A WinForms panel that sends setting commands to the device reached through AksAsm.Current. Each
 * command is an Int32 array: a first word that combines a base derived from Adress with a command
 * code (87, 88 or 89), then 0, 1 and one value. One button sends two numeric values with a
 * half-second pause between them. The other packs two mode selections and two checkboxes into one
 * bit field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class AKC_NPF_GGKLP_Control : UserControl
    {
        /// <summary>
        /// Shifted into every command's first word, so it must be set before any button is used.
        /// </summary>
        public Int32 Adress;
        public AKC_NPF_GGKLP_Control()
        {

            InitializeComponent();
            this.cbMode.SelectedIndex = 0;
            this.cbNewMode.SelectedIndex = 1;
        }

        public void SetData(RegistredData data)
        {
            if (AksAsm.Current != null)
            {
                // Only toggles whether the panel can be used; the data argument is not read.
                this.Enabled = AksAsm.LastReceiveOK;     
            }
        }

        private int GetBase()
        {
            // Example: Adress 2 gives 0x0380 | 0x0800 = 0x0B80, and with code 88 (0x58) the first
            // word becomes 0x0BD8.
            return 0x0380 | (this.Adress << 10);
        }

        //Задать
        private void btnSetFour_Click(object sender, EventArgs e)
        {
            if (AksAsm.Current != null)
            {
                ((AksAsm)AksAsm.Current).SendCmd(new Int32[] { GetBase() | 88, 0, 1, (Int32)(this.nFiltr.Value) });
                
                // Processes pending UI messages before the UI thread blocks for the 500 ms gap
                // between the two commands.
                Application.DoEvents();
                System.Threading.Thread.Sleep(500);
                
                ((AksAsm)AksAsm.Current).SendCmd(new Int32[] { GetBase() | 89, 0, 1, (Int32)(this.nFivePatern.Value) });
            }
        }

        private void SetParam(object sender, EventArgs e)
        {
            if (AksAsm.Current != null)
            {
                int BitParam = 0;
                int BitCmpCut = 0;

                if (this.cbCwArcChk.Checked) BitParam = 1;

                if (this.cbCutCrt.Checked) BitCmpCut = 1;

                // Each combo index (0–3) fits two bits, so fields don't overlap; index 3 and index
                // 1 with both boxes checked gives 192+16+2+1 = 211.
                Int32 param = ((Int32)(this.cbMode.SelectedIndex) << 6) | ((Int32)(this.cbNewMode.SelectedIndex) << 4) | (BitParam << 1) | BitCmpCut;
                                                                                             
                ((AksAsm)AksAsm.Current).SendCmd(new Int32[] { GetBase() | 87, 0, 1, param });
            }
        }

        private void GetPassword(string name)
        {

            if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
            {
                // Sent only when a VulcanRegistrator is connected; "801" is prefixed to the name.
                Registrator.SendRegComand(new RegCommand( "801" + name) , this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.lbPassRead = new Label();
            this.btnSetParam = new Button();
            this.lbMode = new Label();
            this.cbNewMode = new ComboBox();
            this.cbMode = new ComboBox();
            this.cbCwArcChk = new CheckBox();
            this.cbCutCrt = new CheckBox();
            this.btnGetSetting = new Button();
            this.nFivePatern = new NumericUpDown();
            this.txFive = new Label();
            this.nFiltr = new NumericUpDown();
            this.lbFiltr = new Label();
            this.gbSettings = new GroupBox();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.nFivePatern)).BeginInit();
            ((ISupportInitialize)(this.nFiltr)).BeginInit();
            this.gbSettings.SuspendLayout();
            this.SuspendLayout();

            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbPassRead);
            this.groupBox1.Controls.Add(this.btnSetParam);
            this.groupBox1.Controls.Add(this.lbMode);
            this.groupBox1.Controls.Add(this.cbNewMode);
            this.groupBox1.Controls.Add(this.cbMode);
            this.groupBox1.Controls.Add(this.cbCwArcChk);
            this.groupBox1.Controls.Add(this.cbCutCrt);
            this.groupBox1.Location = new Point(119, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(120, 161);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Обслуживание";
            // 
            // lbPassRead
            // 
            this.lbPassRead.AutoSize = true;
            this.lbPassRead.Location = new Point(8, 42);
            this.lbPassRead.Name = "lbPassRead";
            this.lbPassRead.Size = new Size(99, 13);
            this.lbPassRead.TabIndex = 2;
            this.lbPassRead.Text = "Режим контроля";
            // 
            // btnSetParam
            //
            this.btnSetParam.Location = new Point(12, 130);
            this.btnSetParam.Name = "btnSetParam";
            this.btnSetParam.Size = new Size(75, 23);
            this.btnSetParam.TabIndex = 2;
            this.btnSetParam.Text = "Задать";
            this.btnSetParam.UseVisualStyleBackColor = true;
            this.btnSetParam.Click += new EventHandler(this.SetParam);
            // 
            // lbMode
            // 
            this.lbMode.AutoSize = true;
            this.lbMode.Location = new Point(8, 87);
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new Size(97, 13);
            this.lbMode.TabIndex = 2;
            this.lbMode.Text = "Режим контроля:";
            //
            // cbNewMode
            // 
            this.cbNewMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbNewMode.FormattingEnabled = true;
            this.cbNewMode.Items.AddRange(new object[] { "ДВ", "3Ф", "4Ф", "5Ф" });
            this.cbNewMode.Location = new Point(11, 58);
            this.cbNewMode.Name = "cbNewMode";
            this.cbNewMode.Size = new Size(94, 21);
            this.cbNewMode.TabIndex = 1;
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMode.FormattingEnabled = true;
            this.cbMode.Items.AddRange(new object[] { "ДВ", "3Ф", "4Ф", "5Ф" });
            this.cbMode.Location = new Point(11, 103);
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new Size(94, 21);
            this.cbMode.TabIndex = 1;
            // 
            // cbCwArcChk
            // 
            this.cbCwArcChk.AutoSize = true;
            this.cbCwArcChk.Checked = true;
            this.cbCwArcChk.CheckState = CheckState.Checked;
            this.cbCwArcChk.Location = new Point(63, 22);
            this.cbCwArcChk.Name = "cbCwArcChk";
            this.cbCwArcChk.Size = new Size(40, 17);
            this.cbCwArcChk.TabIndex = 0;
            this.cbCwArcChk.Text = "КИД";
            this.cbCwArcChk.UseVisualStyleBackColor = true;
            // 
            // cbCutCrt
            // 
            this.cbCutCrt.AutoSize = true;
            this.cbCutCrt.Checked = true;
            this.cbCutCrt.CheckState = CheckState.Checked;
            this.cbCutCrt.Location = new Point(17, 22);
            this.cbCutCrt.Name = "cbCutCrt";
            this.cbCutCrt.Size = new Size(42, 17);
            this.cbCutCrt.TabIndex = 0;
            this.cbCutCrt.Text = "ССК";
            this.cbCutCrt.UseVisualStyleBackColor = true;
            // 
            // btnGetSetting
            // 
            this.btnGetSetting.Location = new Point(22, 130);
            this.btnGetSetting.Name = "btnGetSetting";
            this.btnGetSetting.Size = new Size(75, 23);
            this.btnGetSetting.TabIndex = 2;
            this.btnGetSetting.Text = "Задать";
            this.btnGetSetting.UseVisualStyleBackColor = true;
            this.btnGetSetting.Click += new EventHandler(btnSetFour_Click);
            // 
            // nFivePatern
            // 
            this.nFivePatern.Location = new Point(22, 80);
            this.nFivePatern.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nFivePatern.Name = "nFivePatern";
            this.nFivePatern.Size = new Size(49, 20);
            this.nFivePatern.TabIndex = 1;
            this.nFivePatern.Value = new decimal(new int[] { 75, 0, 0, 0 });
            // 
            // txFive
            // 
            this.txFive.AutoSize = true;
            this.txFive.Location = new Point(19, 64);
            this.txFive.Name = "txFive";
            this.txFive.Size = new Size(74, 13);
            this.txFive.TabIndex = 0;
            this.txFive.Text = "Срез 5-ю нитью";
            // 
            // nFiltr
            // 
            this.nFiltr.Location = new Point(22, 39);
            this.nFiltr.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nFiltr.Name = "nFiltr";
            this.nFiltr.Size = new Size(49, 20);
            this.nFiltr.TabIndex = 1;
            this.nFiltr.Value = new decimal(new int[] { 75, 0, 0, 0 });
            // 
            // lbFiltr
            // 
            this.lbFiltr.AutoSize = true;
            this.lbFiltr.Location = new Point(19, 23);
            this.lbFiltr.Name = "lbFiltr";
            this.lbFiltr.Size = new Size(76, 13);
            this.lbFiltr.TabIndex = 0;
            this.lbFiltr.Text = "Амплитуда АС";
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.btnGetSetting);
            this.gbSettings.Controls.Add(this.lbFiltr);
            this.gbSettings.Controls.Add(this.nFivePatern);
            this.gbSettings.Controls.Add(this.nFiltr);
            this.gbSettings.Controls.Add(this.txFive);
            this.gbSettings.Location = new Point(3, 0);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new Size(110, 161);
            this.gbSettings.TabIndex = 3;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Настройка";
            // 
            // FKS_NPF_Control
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbSettings);
            this.Name = "FKS_NPF_Control";
            this.Size = new Size(246, 163);
            this.Tag = "Автомат контроля головок НПФ";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.nFivePatern)).EndInit();
            ((ISupportInitialize)(this.nFiltr)).EndInit();
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private GroupBox gbSettings;
        private CheckBox cbCutCrt;
        private CheckBox cbCwArcChk;
        private Button btnSetParam;
        private NumericUpDown nFivePatern;
        private Label txFive;
        private NumericUpDown nFiltr;
        private Label lbFiltr;
        private ComboBox cbNewMode;
        private Label lbMode;
        private GroupBox groupBox1;
        private Button btnGetSetting;
        private Label lbPassRead;
        private ComboBox cbMode;
    }
}
