/*
 * A user control with a time spinner, a send button and a progress bar. Pressing the button rounds
 * the spinner value and sends it in a command built from two addresses read from the config, but
 * only when the config's author is an FpgaBasedProtocol. SetCounter starts a countdown that
 * disables the input group. Each OnCounter call then decrements the countdown and re-enables the
 * group once the minimum is reached.
 */
using System;

namespace Brideno.Plugins
{
  public class StdSpecSumControl : System.Windows.Forms.UserControl
  {
    private PriborConfig config = default;
    public PriborConfig CFG
    {
      get => config;
      set => config = value;
    }

    public StdSpecSumControl(PriborConfig cfg)
    {
      InitializeComponent();
      config = cfg;
    }

    /// <summary>
    /// Sets the spinner's range; StdSpecAcumKb uses 15 to 120.
    /// </summary>
    public void SetMinMax(int min, int max)
    {
      numericTime.Minimum = (decimal)min;
      numericTime.Maximum = (decimal)max;
    }

    private void buttonSend_Click(object sender, EventArgs e)
    {
      SendTimeCmd((int)Math.Round(numericTime.Value));
    }

    protected virtual void SendTimeCmd(int timeVal)
    {
      // For any other author type pr is null, so nothing is sent.
      var pr = (CFG.Author is FpgaBasedProtocol) ? (CFG.Author as FpgaBasedProtocol) : null;
      if (pr == null) return;
      decimal v2Cmd = 0xA8, v3Cmd = 0xC8, Fx = 0x0;
      decimal AdrANT = pr.RoundedPhase(Brideno.Common.LongBin(CFG.GetDecimal("Антенна_карта Номер карты", "SPMNA.25.02")));
      decimal gekAdr = pr.RoundedPhase(Brideno.Common.LongBin(CFG.GetDecimal("Гек_карта Номер Адр", "SPMNA.25.02")));
      ControlManager.SendBytes(v3Cmd, gekAdr, 0x80, timeVal, 0x80, v2Cmd, AdrANT, Fx);
    }

    public void SetCounter(int c)
    {
      // Invoke reruns this method on the UI thread, where the else branch executes.
      if (progressBar.InvokeRequired) progressBar.Invoke(new Action<int>(SetCounter), c);
      else
      {
        // c must lie within the bar's range, which the designer leaves at 0 to 100, or the setter
        // throws.
        progressBar.Value = c;
        progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        groupBox.Enabled = false;
      }
    }

    public void OnCounter(object sender, EventArgs e)
    {
      if (progressBar.InvokeRequired) progressBar.Invoke(new Action<object, EventArgs>(OnCounter), sender, e);
      else
      {
        // Math.Max stops the value at Minimum. For example, at 1 with a minimum of 0, one tick
        // gives 0, which enables the group and switches the bar to Blocks.
        progressBar.Value = Math.Max(progressBar.Minimum,progressBar.Value - 1);
        groupBox.Enabled = progressBar.Value <= progressBar.Minimum;
        progressBar.Style = progressBar.Value <= progressBar.Minimum ? System.Windows.Forms.ProgressBarStyle.Blocks : System.Windows.Forms.ProgressBarStyle.Marquee;
      }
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
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.groupBox = new System.Windows.Forms.GroupBox();
      this.buttonSend = new System.Windows.Forms.Button();
      this.numericTime = new System.Windows.Forms.NumericUpDown();
      this.groupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericTime)).BeginInit();
      this.SuspendLayout();
      // 
      // progressBar
      // 
      this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.progressBar.Location = new System.Drawing.Point(0, 60);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(260, 20);
      this.progressBar.TabIndex = 1;
      // 
      // groupBox
      // 
      this.groupBox.Controls.Add(this.buttonSend);
      this.groupBox.Controls.Add(this.numericTime);
      this.groupBox.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBox.Location = new System.Drawing.Point(0, 0);
      this.groupBox.Name = "groupBox";
      this.groupBox.Size = new System.Drawing.Size(260, 55);
      this.groupBox.TabIndex = 0;
      this.groupBox.TabStop = false;
      this.groupBox.Text = "Время накопления";
      // 
      // buttonSend
      // 
      this.buttonSend.Location = new System.Drawing.Point(100, 20);
      this.buttonSend.Name = "buttonSend";
      this.buttonSend.Size = new System.Drawing.Size(80, 23);
      this.buttonSend.TabIndex = 1;
      this.buttonSend.Text = "Установить";
      this.buttonSend.UseVisualStyleBackColor = true;
      this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
      // 
      // numericTime
      // 
      this.numericTime.Location = new System.Drawing.Point(10, 22);
      this.numericTime.Name = "numericTime";
      this.numericTime.Size = new System.Drawing.Size(80, 20);
      this.numericTime.TabIndex = 0;
      // 
      // StdSpecSumControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.groupBox);
      this.Name = "StdSpecSumControl";
      this.Size = new System.Drawing.Size(260, 80);
      this.groupBox.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.numericTime)).EndInit();
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components = default;
    private System.Windows.Forms.ProgressBar progressBar = default;
    private System.Windows.Forms.GroupBox groupBox = default;
    private System.Windows.Forms.Button buttonSend = default;
    private System.Windows.Forms.NumericUpDown numericTime = default;
  }
}
