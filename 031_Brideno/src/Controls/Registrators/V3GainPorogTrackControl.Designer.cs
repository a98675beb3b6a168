using System;

namespace Brideno.Controls.Registrators
{
  public partial class V3GainPorogTrackControl : System.Windows.Forms.UserControl
  {
    /// <summary> 
    /// Обязательная переменная конструктора.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором компонентов

    /// <summary> 
    /// Требуемый метод для поддержки конструктора — не изменяйте 
    /// содержимое этого метода с помощью редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
      this.trackBar = new System.Windows.Forms.TrackBar();
      this.textBox = new System.Windows.Forms.TextBox();
      this.Name_label = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
      this.SuspendLayout();
      // 
      // trackBar
      // 
      this.trackBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.trackBar.Location = new System.Drawing.Point(3, 19);
      this.trackBar.Maximum = 500;
      this.trackBar.Name = "trackBar";
      this.trackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.trackBar.Size = new System.Drawing.Size(45, 100);
      this.trackBar.TabIndex = 16;
      this.trackBar.TickFrequency = 50;
      this.trackBar.Value = 500;
      this.trackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);
      this.trackBar.ValueChanged += new System.EventHandler(this.trackBar_ValueChanged);
      this.trackBar.VisibleChanged += new System.EventHandler(this.trackBar_VisibleChanged);
      this.trackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseUp);
      // 
      // textBox
      // 
      this.textBox.BackColor = System.Drawing.SystemColors.Window;
      this.textBox.Location = new System.Drawing.Point(3, 125);
      this.textBox.Name = "textBox";
      this.textBox.ReadOnly = true;
      this.textBox.Size = new System.Drawing.Size(32, 20);
      this.textBox.TabIndex = 18;
      this.textBox.TabStop = false;
      // 
      // Name_label
      // 
      this.Name_label.AutoSize = true;
      this.Name_label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.Name_label.Location = new System.Drawing.Point(8, 0);
      this.Name_label.Name = "Name_label";
      this.Name_label.Size = new System.Drawing.Size(19, 13);
      this.Name_label.TabIndex = 17;
      this.Name_label.Text = "1+";
      // 
      // V3GainPorogTrackControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.trackBar);
      this.Controls.Add(this.textBox);
      this.Controls.Add(this.Name_label);
      this.Name = "V3GainPorogTrackControl";
      this.Size = new System.Drawing.Size(40, 150);
      ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TrackBar trackBar;
    private System.Windows.Forms.TextBox textBox;
    private System.Windows.Forms.Label Name_label;
    public V3GainPorogTrackControl()
    {
      InitializeComponent();
      this.SetTrackProps();
    }

    public string TrackName
    {
      get
      {
        return Name_label.Text;
      }
      set
      {
        Name_label.Text = value;

      }
    }
    public double Value
    {
      get
      {
        return trackBar.Value / 100.0;
      }
      set
      {
        var val = (int)Math.Round(value * 100);
        if (val < 0) val = 0;
        if (val > trackBar.Maximum) trackBar.Maximum = val;
        trackBar.Value = val;
      }
    }

    private GainPorogType _Type;
    public GainPorogType Type
    {
      get { return _Type; }
      set
      {
        _Type = value;
        this.SetTrackProps();
      }
    }

    public int GainPorogNumber { get; set; }

    public event EventHandler<EventArgs> ValueChanged;
    public event EventHandler<EventArgs> MouseUpRaised;
    public event EventHandler<EventArgs> ScrollRaised;


    private void trackBar_Scroll(object sender, EventArgs e)
    {
      this.textBox.Text = this.Value.ToString();
      if (this.ScrollRaised != null) this.ScrollRaised(this, EventArgs.Empty);
    }

    private void trackBar_VisibleChanged(object sender, EventArgs e)
    {
    }

    private void trackBar_ValueChanged(object sender, EventArgs e)
    {
      this.textBox.Text = this.Value.ToString();
      if (this.ValueChanged != null) this.ValueChanged(this, EventArgs.Empty);
    }

    private void SetTrackProps()
    {
      switch (Type)
      {
        case GainPorogType.Gain:
          trackBar.Maximum = 1000;
          trackBar.TickFrequency = 100;
          break;
        case GainPorogType.Porog:
          trackBar.Maximum = 500;
          trackBar.TickFrequency = 50;
          break;
      }
    }

    private void trackBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (this.MouseUpRaised != null) this.MouseUpRaised(this, e);
    }
  }
}
