using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using Brideno;
using IGN43Lib;

namespace Brideno.Plugins;

partial class AKC_MAK_MP_MODE_Form : Form
{
    private IContainer components;
    private FlowLayoutPanel flowLayoutPanel;
    private AKC_MAK_MP_MODE_Control modeControl1;
    private AKC_MAK_MP_MODE_Control modeControl2;
    private AKC_MAK_MP_MODE_Control modeControl3;
    private AKC_MAK_MP_MODE_Control modeControl4;
    private Button okButton;
    private Button cancelButton;

    public AKC_MAK_MP_MODE_Form()
    {
        this.InitializeComponent();
    }

    public void SetModes(AKC_MAK_MP_WorkMode[] modes)
    {
        this.modeControl1.SetMode(modes[0], monCH: false);
        this.modeControl2.SetMode(modes[1], monCH: false);
        this.modeControl3.SetMode(modes[2], monCH: true);
        this.modeControl4.SetMode(modes[3], monCH: true);
    }

    public AKC_MAK_MP_WorkMode[] GetModes()
    {
        return new AKC_MAK_MP_WorkMode[4]
        {
            this.modeControl1.GetMode(),
            this.modeControl2.GetMode(),
            this.modeControl3.GetMode(),
            this.modeControl4.GetMode()
        };
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.flowLayoutPanel = new FlowLayoutPanel();
        this.modeControl1 = new AKC_MAK_MP_MODE_Control();
        this.modeControl2 = new AKC_MAK_MP_MODE_Control();
        this.modeControl3 = new AKC_MAK_MP_MODE_Control();
        this.modeControl4 = new AKC_MAK_MP_MODE_Control();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.flowLayoutPanel.SuspendLayout();
        base.SuspendLayout();
        this.flowLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.flowLayoutPanel.Controls.Add(this.modeControl1);
        this.flowLayoutPanel.Controls.Add(this.modeControl2);
        this.flowLayoutPanel.Controls.Add(this.modeControl3);
        this.flowLayoutPanel.Controls.Add(this.modeControl4);
        this.flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
        this.flowLayoutPanel.Location = new Point(12, 12);
        this.flowLayoutPanel.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1512);
        this.flowLayoutPanel.Size = new Size(295, 378);
        this.flowLayoutPanel.TabIndex = 0;
        this.flowLayoutPanel.WrapContents = false;
        this.modeControl1.IzlName = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18794);
        this.modeControl1.IzlNum = 1;
        this.modeControl1.Location = new Point(3, 10);
        this.modeControl1.Margin = new Padding(3, 10, 3, 3);
        this.modeControl1.MonNCH = false;
        this.modeControl1.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18814);
        this.modeControl1.Size = new Size(278, 78);
        this.modeControl1.TabIndex = 0;
        this.modeControl2.IzlName = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18844);
        this.modeControl2.IzlNum = 2;
        this.modeControl2.Location = new Point(3, 101);
        this.modeControl2.Margin = new Padding(3, 10, 3, 3);
        this.modeControl2.MonNCH = false;
        this.modeControl2.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18864);
        this.modeControl2.Size = new Size(278, 78);
        this.modeControl2.TabIndex = 1;
        this.modeControl3.IzlName = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18894);
        this.modeControl3.IzlNum = 4;
        this.modeControl3.Location = new Point(3, 192);
        this.modeControl3.Margin = new Padding(3, 10, 3, 3);
        this.modeControl3.MonNCH = true;
        this.modeControl3.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18920);
        this.modeControl3.Size = new Size(278, 78);
        this.modeControl3.TabIndex = 2;
        this.modeControl4.IzlName = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18950);
        this.modeControl4.IzlNum = 8;
        this.modeControl4.Location = new Point(3, 283);
        this.modeControl4.Margin = new Padding(3, 10, 3, 3);
        this.modeControl4.MonNCH = true;
        this.modeControl4.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(18976);
        this.modeControl4.Size = new Size(278, 78);
        this.modeControl4.TabIndex = 3;
        this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.okButton.Location = new Point(151, 410);
        this.okButton.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(2184);
        this.okButton.Size = new Size(75, 23);
        this.okButton.TabIndex = 4;
        this.okButton.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(2206);
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new EventHandler(okButton_Click);
        this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cancelButton.Location = new Point(232, 410);
        this.cancelButton.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(3306);
        this.cancelButton.Size = new Size(75, 23);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(3336);
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new EventHandler(cancelButton_Click);
        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(319, 445);
        base.Controls.Add(this.okButton);
        base.Controls.Add(this.cancelButton);
        base.Controls.Add(this.flowLayoutPanel);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(19006);
        this.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(19050);
        this.flowLayoutPanel.ResumeLayout(false);
        base.ResumeLayout(false);
    }
}
