/*
 * Collapsible panel: a button-style checkbox above a group box, with the group box shown only
 * while the checkbox is checked.
 */
namespace Brideno.TEST;

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

[Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
public class ExpanderControl : UserControl
{
    private IContainer components;
    private TableLayoutPanel tableLayoutPanel;
    private CheckBox expandCheckBox;
    private Panel contentPanel;
    private GroupBox groupBox;

    public ExpanderControl()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The checkbox starts checked in InitializeComponent, so the content is visible until the
    /// first click.
    /// </summary>
    private void ExpandCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        this.groupBox.Visible = this.expandCheckBox.Checked;
    }

    /// <summary>
    /// Designer components are disposed only on explicit disposal; the base call releases child
    /// controls.
    /// </summary>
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
        this.tableLayoutPanel = new TableLayoutPanel();
        this.expandCheckBox = new CheckBox();
        this.groupBox = new GroupBox();
        this.contentPanel = new Panel();
        this.tableLayoutPanel.SuspendLayout();
        this.groupBox.SuspendLayout();
        this.SuspendLayout();

        this.tableLayoutPanel.AutoSize = true;
        this.tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.tableLayoutPanel.ColumnCount = 1;
        this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.tableLayoutPanel.Controls.Add(this.expandCheckBox, 0, 0);
        this.tableLayoutPanel.Controls.Add(this.groupBox, 0, 1);
        this.tableLayoutPanel.Dock = DockStyle.Fill;
        this.tableLayoutPanel.Location = new Point(0, 0);
        this.tableLayoutPanel.Name = "tableLayoutPanel";
        this.tableLayoutPanel.RowCount = 2;
        this.tableLayoutPanel.RowStyles.Add(new RowStyle());
        this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.tableLayoutPanel.Size = new Size(300, 200);
        this.tableLayoutPanel.TabIndex = 0;

        this.expandCheckBox.Appearance = Appearance.Button;
        this.expandCheckBox.Checked = true;
        this.expandCheckBox.Dock = DockStyle.Fill;
        this.expandCheckBox.FlatStyle = FlatStyle.Flat;
        this.expandCheckBox.Location = new Point(3, 3);
        this.expandCheckBox.Name = "expandCheckBox";
        this.expandCheckBox.Size = new Size(294, 24);
        this.expandCheckBox.TabIndex = 0;
        this.expandCheckBox.Text = "Expand";
        this.expandCheckBox.UseVisualStyleBackColor = true;
        this.expandCheckBox.CheckedChanged += new EventHandler(this.ExpandCheckBox_CheckedChanged);

        this.groupBox.Controls.Add(this.contentPanel);
        this.groupBox.Dock = DockStyle.Fill;
        this.groupBox.Location = new Point(3, 33);
        this.groupBox.Name = "groupBox";
        this.groupBox.Size = new Size(294, 164);
        this.groupBox.TabIndex = 1;
        this.groupBox.TabStop = false;

        this.contentPanel.BorderStyle = BorderStyle.None;
        this.contentPanel.Dock = DockStyle.Fill;
        this.contentPanel.Location = new Point(3, 16);
        this.contentPanel.Name = "contentPanel";
        this.contentPanel.Size = new Size(288, 145);
        this.contentPanel.TabIndex = 0;

        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.AutoSize = true;
        this.Controls.Add(this.tableLayoutPanel);
        this.Name = "ExpanderControl";
        this.Size = new Size(300, 200);
        this.tableLayoutPanel.ResumeLayout(false);
        this.groupBox.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
