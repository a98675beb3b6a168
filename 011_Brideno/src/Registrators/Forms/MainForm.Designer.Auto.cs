/*
 * A WinForms user control that shows a voltage setting in two spin boxes and a current reading in
 * a label, with a check box for control. SetControlVoltages clamps the voltage to the first spin
 * box's range and ticks the box for an all-zero pair. It then writes through U, which fills both
 * spin boxes, and I, which keeps the current as label text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Registrators.Forms
{
  /// <summary>
  /// Элемент управления для настройки напряжения и тока
  /// </summary>
  public class VoltageControl : UserControl
  {
    private IContainer components;
    private GroupBox groupBox;
    private Label labelCurrent;
    private Label labelCurrentValue;
    private Label labelVoltage;
    private NumericUpDown numericVoltage;
    private Label labelNominal;
    private NumericUpDown numericAddVoltage;
    private Label labelAddWinding;
    private CheckBox checkBoxControl;

    public VoltageControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Установить значения напряжения и тока
    /// </summary>
    /// <param name="u"></param>
    /// <param name="i"></param>
    public void SetControlVoltages(int u, int i)
    {
      if (u < numericVoltage.Minimum)
        u = (int)numericVoltage.Minimum;
      else if (u > numericVoltage.Maximum)
        u = (int)numericVoltage.Maximum;

      // The test uses the clamped voltage, so u = -5 with i = 0 becomes 0 and ticks the box.
      checkBoxControl.Checked = (u == 0 && i == 0);
      U = u;
      I = i;
    }

    public void SetCurrentVoltages(int u, int i)
    {
      SetControlVoltages(u, i);
    }

    /// <summary>
    /// Значение напряжения выбранное пользователем
    /// </summary>
    public decimal U
    {
      get
      {
        return numericVoltage.Value;
      }
      set
      {
        var half = numericVoltage.Maximum / 2;
        // The spin box set first fixes the value; the other copies its resulting Value, so both
        // always show the same number.
        if (value <= half)
        {
          numericAddVoltage.Value = value;
          numericVoltage.Value = numericAddVoltage.Value;
        }
        else
        {
          numericVoltage.Value = value;
          numericAddVoltage.Value = numericVoltage.Value;
        }
      }
    }

    /// <summary>
    /// Значение тока выбранное пользователем
    /// </summary>
    public decimal I
    {
      get
      {
        decimal current;
        // The return value is ignored, so unparsable label text reads as 0.
        decimal.TryParse(labelCurrentValue.Text, out current);
        return current;
      }
      set
      {
        labelCurrentValue.Text = value.ToString();
      }
    }
    private void OnControlCheckedChanged(object sender, EventArgs e)
    {
    }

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
      groupBox = new GroupBox();
      labelCurrent = new Label();
      labelCurrentValue = new Label();
      labelVoltage = new Label();
      numericVoltage = new NumericUpDown();
      labelNominal = new Label();
      numericAddVoltage = new NumericUpDown();
      labelAddWinding = new Label();
      checkBoxControl = new CheckBox();
      groupBox.SuspendLayout();
      ((ISupportInitialize)(numericVoltage)).BeginInit();
      ((ISupportInitialize)(numericAddVoltage)).BeginInit();
      SuspendLayout();
      groupBox.Controls.Add(labelCurrent);
      groupBox.Controls.Add(labelCurrentValue);
      groupBox.Controls.Add(labelVoltage);
      groupBox.Controls.Add(numericVoltage);
      groupBox.Controls.Add(labelNominal);
      groupBox.Controls.Add(numericAddVoltage);
      groupBox.Controls.Add(labelAddWinding);
      groupBox.Controls.Add(checkBoxControl);
      groupBox.Dock = DockStyle.Fill;
      groupBox.Location = new System.Drawing.Point(0, 0);
      groupBox.Name = "groupBox1";
      groupBox.Size = new System.Drawing.Size(290, 69);
      groupBox.TabIndex = 7;
      groupBox.TabStop = false;
      groupBox.Text = "Контролируемое раб.";
      labelCurrent.AutoSize = true;
      labelCurrent.Enabled = false;
      labelCurrent.Location = new System.Drawing.Point(12, 50);
      labelCurrent.Name = "lbI";
      labelCurrent.Size = new System.Drawing.Size(42, 13);
      labelCurrent.TabIndex = 8;
      labelCurrent.Text = "Ток, А";
      labelCurrentValue.AutoSize = true;
      labelCurrentValue.Enabled = false;
      labelCurrentValue.Location = new System.Drawing.Point(55, 50);
      labelCurrentValue.Name = "lbIValue";
      labelCurrentValue.Size = new System.Drawing.Size(19, 13);
      labelCurrentValue.TabIndex = 7;
      labelCurrentValue.Text = "15";
      labelVoltage.AutoSize = true;
      labelVoltage.Location = new System.Drawing.Point(12, 22);
      labelVoltage.Name = "lbU";
      labelVoltage.Size = new System.Drawing.Size(38, 13);
      labelVoltage.TabIndex = 6;
      labelVoltage.Text = "Напр.";
      numericVoltage.Location = new System.Drawing.Point(245, 19);
      numericVoltage.Maximum = new decimal(new int[4]
      {
        50000,
        0,
        0,
        65536
      });
      numericVoltage.Name = "nudVoltage";
      numericVoltage.Size = new System.Drawing.Size(42, 20);
      numericVoltage.TabIndex = 3;
      labelNominal.AutoSize = true;
      labelNominal.Location = new System.Drawing.Point(211, 22);
      labelNominal.Name = "lbU2";
      labelNominal.Size = new System.Drawing.Size(31, 13);
      labelNominal.TabIndex = 4;
      labelNominal.Text = "Ном.";
      numericAddVoltage.Location = new System.Drawing.Point(53, 19);
      numericAddVoltage.Maximum = new decimal(new int[4]
      {
        50000,
        0,
        0,
        65536
      });
      numericAddVoltage.Name = "nudAddVoltage";
      numericAddVoltage.Size = new System.Drawing.Size(44, 20);
      numericAddVoltage.TabIndex = 0;
      labelAddWinding.AutoSize = true;
      labelAddWinding.Location = new System.Drawing.Point(104, 22);
      labelAddWinding.Name = "lbU1";
      labelAddWinding.Size = new System.Drawing.Size(52, 13);
      labelAddWinding.TabIndex = 5;
      labelAddWinding.Text = "Доп. обм.";
      checkBoxControl.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
      checkBoxControl.AutoSize = true;
      checkBoxControl.BackColor = System.Drawing.Color.FromArgb(0, 255, 0);
      checkBoxControl.Location = new System.Drawing.Point(166, 49);
      checkBoxControl.Name = "cbControl";
      checkBoxControl.Size = new System.Drawing.Size(108, 17);
      checkBoxControl.TabIndex = 5;
      checkBoxControl.Text = "Контролировать";
      checkBoxControl.UseVisualStyleBackColor = false;
      AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = System.Drawing.Color.FromArgb(0, 255, 0);
      Controls.Add(groupBox);
      Name = "VoltageControl";
      Size = new System.Drawing.Size(290, 69);
      groupBox.ResumeLayout(false);
      groupBox.PerformLayout();
      ((ISupportInitialize)(numericVoltage)).EndInit();
      ((ISupportInitialize)(numericAddVoltage)).EndInit();
      ResumeLayout(false);
    }
  }
}
