using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AKSH_NW_Mode_selector_Form
    {
        private IContainer components = null;
        private Button buttonCancel;
        private Button buttonOk;
        private ComboBox comboBoxMode;
        private Label labelMode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AKSH_NW_Mode_selector_Form));
            buttonCancel = new Button();
            buttonOk = new Button();
            comboBoxMode = new ComboBox();
            labelMode = new Label();
            SuspendLayout();
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(94, 79);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 7;
            buttonCancel.Text = "취소";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(13, 79);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 6;
            buttonOk.Text = "확인";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler(buttonOk_Click);
            comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMode.FormattingEnabled = true;
            comboBoxMode.Items.AddRange(new object[] {
                "Normal",
                "Touch Back",
                "Airing"});
            comboBoxMode.Location = new Point(12, 28);
            comboBoxMode.Name = "selector";
            comboBoxMode.Size = new Size(121, 21);
            comboBoxMode.TabIndex = 5;
            labelMode.AutoSize = true;
            labelMode.Location = new Point(9, 12);
            labelMode.Name = "label";
            labelMode.Size = new Size(42, 13);
            labelMode.TabIndex = 4;
            labelMode.Text = "모드 선택";
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(181, 114);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(comboBoxMode);
            Controls.Add(labelMode);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AKSH_NW_Mode_selector_Form";
            Text = "노이즈 워시 모드 설정";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
