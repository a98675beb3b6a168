/*
 * A small fixed-size dialog with four buttons that start opening or closing through the
 * Lannolix2StatusForm passed to the constructor. Each click handler first checks the status form's
 * OPENING and CLOSING flags. If neither is set, it ticks a checkbox on the status form, closes
 * this dialog, and then calls OPEN or CLOSE with a pair of boolean flags. If either flag is set,
 * it only shows a message asking the user to stop the current operation. The status form reference
 * is the dialog's only shared state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins.Lannolix2
{
  public class ManualControlForm : Form
  {
    /// <summary>
    /// Target of every button: its OPENING/CLOSING flags gate each click and its OPEN/CLOSE methods
    /// do the work; assigned once in the constructor.
    /// </summary>
    private Lannolix2StatusForm Lannolix2StatusForm = null;
    private IContainer components;
    private Button OpenGGK_button;
    private Button CloseGGK_button;
    private Button OpenKis_button;
    private Button CloseKis_button;



    public ManualControlForm(Lannolix2StatusForm lannolix2StatusForm)
    {
      InitializeComponent();
      Lannolix2StatusForm = lannolix2StatusForm;
    }

    /// <summary>
    /// Shown instead of acting whenever the status form reports an opening or closing already in
    /// progress; the text asks the user to stop it first.
    /// </summary>
    private void StopMsg()
    {
      MessageBox.Show("Остановите раскрытие или закрытие", "Lannolix-2");
    }
    
    /// <summary>
    /// The order is checkbox first, then Close(), then OPEN. The dialog is gone before the
    /// operation starts, and the handler keeps running after Close() returns.
    /// </summary>
    private void OpenGGK_button_Click(object sender, EventArgs e)
    {
      if (!Lannolix2StatusForm.OPENING && !Lannolix2StatusForm.CLOSING)
      {
        Lannolix2StatusForm.GGKOpen_checkBox.CheckState = CheckState.Checked;
        Close();
        Lannolix2StatusForm.OPEN(true, false);
      }
      else
        StopMsg();
    }

    private void CloseGGK_button_Click(object sender, EventArgs e)
    {
      if (!Lannolix2StatusForm.OPENING && !Lannolix2StatusForm.CLOSING)
      {
        Lannolix2StatusForm.GGKClose_checkBox.CheckState = CheckState.Checked;
        Close();
        Lannolix2StatusForm.CLOSE(true, false);
      }
      else
        StopMsg();
    }

    /// <summary>
    /// Same guard and order as the first open handler, but passes (false, true) to OPEN; it ticks
    /// the same GGKOpen checkbox on the status form.
    /// </summary>
    private void OpenKis_button_Click(object sender, EventArgs e)
    {
      if (!Lannolix2StatusForm.OPENING && !Lannolix2StatusForm.CLOSING)
      {
        Lannolix2StatusForm.GGKOpen_checkBox.CheckState = CheckState.Checked;
        Close();
        Lannolix2StatusForm.OPEN(false, true);
      }
      else
        StopMsg();
    }

    /// <summary>
    /// Mirrors the second close handler's guard and checkbox, but calls CLOSE with (false, true).
    /// </summary>
    private void CloseKis_button_Click(object sender, EventArgs e)
    {
      if (!Lannolix2StatusForm.OPENING && !Lannolix2StatusForm.CLOSING)
      {
        Lannolix2StatusForm.GGKClose_checkBox.CheckState = CheckState.Checked;
        Close();
        Lannolix2StatusForm.CLOSE(false, true);
      }
      else
        StopMsg();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором форм Windows

    /// <summary>
    /// Требуемый метод для поддержки конструктора — не изменяйте 
    /// содержимое этого метода с помощью редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
      this.OpenGGK_button = new System.Windows.Forms.Button();
      this.CloseGGK_button = new System.Windows.Forms.Button();
      this.OpenKis_button = new System.Windows.Forms.Button();
      this.CloseKis_button = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // OpenGGK_button
      // 
      this.OpenGGK_button.Location = new System.Drawing.Point(30, 19);
      this.OpenGGK_button.Name = "OpenGGK_button";
      this.OpenGGK_button.Size = new System.Drawing.Size(118, 23);
      this.OpenGGK_button.TabIndex = 0;
      this.OpenGGK_button.Text = "Открыть ГГК";
      this.OpenGGK_button.UseVisualStyleBackColor = true;
      this.OpenGGK_button.Click += new System.EventHandler(this.OpenGGK_button_Click);
      // 
      // CloseGGK_button
      // 
      this.CloseGGK_button.Location = new System.Drawing.Point(30, 48);
      this.CloseGGK_button.Name = "CloseGGK_button";
      this.CloseGGK_button.Size = new System.Drawing.Size(118, 23);
      this.CloseGGK_button.TabIndex = 1;
      this.CloseGGK_button.Text = "Закрыть ГГК";
      this.CloseGGK_button.UseVisualStyleBackColor = true;
      this.CloseGGK_button.Click += new System.EventHandler(this.CloseGGK_button_Click);
      // 
      // OpenKis_button
      // 
      this.OpenKis_button.Location = new System.Drawing.Point(30, 95);
      this.OpenKis_button.Name = "OpenKis_button";
      this.OpenKis_button.Size = new System.Drawing.Size(118, 23);
      this.OpenKis_button.TabIndex = 2;
      this.OpenKis_button.Text = "Открыть Сборку-1";
      this.OpenKis_button.UseVisualStyleBackColor = true;
      this.OpenKis_button.Click += new System.EventHandler(this.OpenKis_button_Click);
      // 
      // CloseKis_button
      // 
      this.CloseKis_button.Location = new System.Drawing.Point(30, 124);
      this.CloseKis_button.Name = "CloseKis_button";
      this.CloseKis_button.Size = new System.Drawing.Size(118, 23);
      this.CloseKis_button.TabIndex = 4;
      this.CloseKis_button.Text = "Закрыть Сборку-1";
      this.CloseKis_button.UseVisualStyleBackColor = true;
      this.CloseKis_button.Click += new System.EventHandler(this.CloseKis_button_Click);
      // 
      // ManualControlForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(173, 166);
      this.Controls.Add(this.CloseKis_button);
      this.Controls.Add(this.OpenKis_button);
      this.Controls.Add(this.CloseGGK_button);
      this.Controls.Add(this.OpenGGK_button);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ManualControlForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Ручное управление";
      this.ResumeLayout(false);

    }
    
    #endregion
  }
}
