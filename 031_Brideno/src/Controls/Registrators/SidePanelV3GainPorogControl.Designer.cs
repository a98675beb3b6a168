namespace Brideno.Controls.Registrators
{
  partial class SidePanelV3GainPorogControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SidePanelV3GainPorogControl));
      this.TopGainPorog_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.Porogs_groupBox = new System.Windows.Forms.GroupBox();
      this.Porogs_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.v3GainPorogTrackControl1 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.v3GainPorogTrackControl2 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.v3GainPorogTrackControl3 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.v3GainPorogTrackControl4 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.v3GainPorogTrackControl5 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.v3GainPorogTrackControl6 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.Gains_groupBox = new System.Windows.Forms.GroupBox();
      this.Gains_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.v3GainPorogTrackControl7 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.v3GainPorogTrackControl8 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.v3GainPorogTrackControl9 = new Brideno.Controls.Registrators.V3GainPorogTrackControl();
      this.TopGainPorog_tableLayoutPanel.SuspendLayout();
      this.Porogs_groupBox.SuspendLayout();
      this.Porogs_tableLayoutPanel.SuspendLayout();
      this.Gains_groupBox.SuspendLayout();
      this.Gains_tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // TopGainPorog_tableLayoutPanel
      // 
      resources.ApplyResources(this.TopGainPorog_tableLayoutPanel, "TopGainPorog_tableLayoutPanel");
      this.TopGainPorog_tableLayoutPanel.Controls.Add(this.Porogs_groupBox, 0, 0);
      this.TopGainPorog_tableLayoutPanel.Controls.Add(this.Gains_groupBox, 1, 0);
      this.TopGainPorog_tableLayoutPanel.MinimumSize = new System.Drawing.Size(100, 0);
      this.TopGainPorog_tableLayoutPanel.Name = "TopGainPorog_tableLayoutPanel";
      // 
      // Porogs_groupBox
      // 
      resources.ApplyResources(this.Porogs_groupBox, "Porogs_groupBox");
      this.Porogs_groupBox.Controls.Add(this.Porogs_tableLayoutPanel);
      this.Porogs_groupBox.MinimumSize = new System.Drawing.Size(80, 0);
      this.Porogs_groupBox.Name = "Porogs_groupBox";
      this.Porogs_groupBox.TabStop = false;
      // 
      // Porogs_tableLayoutPanel
      // 
      resources.ApplyResources(this.Porogs_tableLayoutPanel, "Porogs_tableLayoutPanel");
      this.Porogs_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl1, 0, 0);
      this.Porogs_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl2, 1, 0);
      this.Porogs_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl3, 2, 0);
      this.Porogs_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl4, 3, 0);
      this.Porogs_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl5, 4, 0);
      this.Porogs_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl6, 5, 0);
      this.Porogs_tableLayoutPanel.Name = "Porogs_tableLayoutPanel";
      // 
      // v3GainPorogTrackControl1
      // 
      this.v3GainPorogTrackControl1.GainPorogNumber = 0;
      resources.ApplyResources(this.v3GainPorogTrackControl1, "v3GainPorogTrackControl1");
      this.v3GainPorogTrackControl1.Name = "v3GainPorogTrackControl1";
      this.v3GainPorogTrackControl1.TrackName = "1+";
      this.v3GainPorogTrackControl1.Type = Brideno.Controls.Registrators.GainPorogType.Porog;
      this.v3GainPorogTrackControl1.Value = 0D;
      this.v3GainPorogTrackControl1.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // v3GainPorogTrackControl2
      // 
      this.v3GainPorogTrackControl2.GainPorogNumber = 1;
      resources.ApplyResources(this.v3GainPorogTrackControl2, "v3GainPorogTrackControl2");
      this.v3GainPorogTrackControl2.Name = "v3GainPorogTrackControl2";
      this.v3GainPorogTrackControl2.TrackName = "1-";
      this.v3GainPorogTrackControl2.Type = Brideno.Controls.Registrators.GainPorogType.Porog;
      this.v3GainPorogTrackControl2.Value = 0D;
      this.v3GainPorogTrackControl2.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // v3GainPorogTrackControl3
      // 
      this.v3GainPorogTrackControl3.GainPorogNumber = 2;
      resources.ApplyResources(this.v3GainPorogTrackControl3, "v3GainPorogTrackControl3");
      this.v3GainPorogTrackControl3.Name = "v3GainPorogTrackControl3";
      this.v3GainPorogTrackControl3.TrackName = "2+";
      this.v3GainPorogTrackControl3.Type = Brideno.Controls.Registrators.GainPorogType.Porog;
      this.v3GainPorogTrackControl3.Value = 0D;
      this.v3GainPorogTrackControl3.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // v3GainPorogTrackControl4
      // 
      this.v3GainPorogTrackControl4.GainPorogNumber = 3;
      resources.ApplyResources(this.v3GainPorogTrackControl4, "v3GainPorogTrackControl4");
      this.v3GainPorogTrackControl4.Name = "v3GainPorogTrackControl4";
      this.v3GainPorogTrackControl4.TrackName = "2-";
      this.v3GainPorogTrackControl4.Type = Brideno.Controls.Registrators.GainPorogType.Porog;
      this.v3GainPorogTrackControl4.Value = 0D;
      this.v3GainPorogTrackControl4.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // v3GainPorogTrackControl5
      // 
      this.v3GainPorogTrackControl5.GainPorogNumber = 4;
      resources.ApplyResources(this.v3GainPorogTrackControl5, "v3GainPorogTrackControl5");
      this.v3GainPorogTrackControl5.Name = "v3GainPorogTrackControl5";
      this.v3GainPorogTrackControl5.TrackName = "3+";
      this.v3GainPorogTrackControl5.Type = Brideno.Controls.Registrators.GainPorogType.Porog;
      this.v3GainPorogTrackControl5.Value = 0D;
      this.v3GainPorogTrackControl5.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // v3GainPorogTrackControl6
      // 
      this.v3GainPorogTrackControl6.GainPorogNumber = 5;
      resources.ApplyResources(this.v3GainPorogTrackControl6, "v3GainPorogTrackControl6");
      this.v3GainPorogTrackControl6.Name = "v3GainPorogTrackControl6";
      this.v3GainPorogTrackControl6.TrackName = "3-";
      this.v3GainPorogTrackControl6.Type = Brideno.Controls.Registrators.GainPorogType.Porog;
      this.v3GainPorogTrackControl6.Value = 0D;
      this.v3GainPorogTrackControl6.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // Gains_groupBox
      // 
      resources.ApplyResources(this.Gains_groupBox, "Gains_groupBox");
      this.Gains_groupBox.Controls.Add(this.Gains_tableLayoutPanel);
      this.Gains_groupBox.MinimumSize = new System.Drawing.Size(80, 0);
      this.Gains_groupBox.Name = "Gains_groupBox";
      this.Gains_groupBox.TabStop = false;
      // 
      // Gains_tableLayoutPanel
      // 
      resources.ApplyResources(this.Gains_tableLayoutPanel, "Gains_tableLayoutPanel");
      this.Gains_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl7, 0, 0);
      this.Gains_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl8, 1, 0);
      this.Gains_tableLayoutPanel.Controls.Add(this.v3GainPorogTrackControl9, 2, 0);
      this.Gains_tableLayoutPanel.Name = "Gains_tableLayoutPanel";
      // 
      // v3GainPorogTrackControl7
      // 
      this.v3GainPorogTrackControl7.GainPorogNumber = 0;
      resources.ApplyResources(this.v3GainPorogTrackControl7, "v3GainPorogTrackControl7");
      this.v3GainPorogTrackControl7.Name = "v3GainPorogTrackControl7";
      this.v3GainPorogTrackControl7.TrackName = "1";
      this.v3GainPorogTrackControl7.Type = Brideno.Controls.Registrators.GainPorogType.Gain;
      this.v3GainPorogTrackControl7.Value = 0D;
      this.v3GainPorogTrackControl7.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // v3GainPorogTrackControl8
      // 
      this.v3GainPorogTrackControl8.GainPorogNumber = 1;
      resources.ApplyResources(this.v3GainPorogTrackControl8, "v3GainPorogTrackControl8");
      this.v3GainPorogTrackControl8.Name = "v3GainPorogTrackControl8";
      this.v3GainPorogTrackControl8.TrackName = "2";
      this.v3GainPorogTrackControl8.Type = Brideno.Controls.Registrators.GainPorogType.Gain;
      this.v3GainPorogTrackControl8.Value = 0D;
      this.v3GainPorogTrackControl8.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // v3GainPorogTrackControl9
      // 
      this.v3GainPorogTrackControl9.GainPorogNumber = 2;
      resources.ApplyResources(this.v3GainPorogTrackControl9, "v3GainPorogTrackControl9");
      this.v3GainPorogTrackControl9.Name = "v3GainPorogTrackControl9";
      this.v3GainPorogTrackControl9.TrackName = "3";
      this.v3GainPorogTrackControl9.Type = Brideno.Controls.Registrators.GainPorogType.Gain;
      this.v3GainPorogTrackControl9.Value = 0D;
      this.v3GainPorogTrackControl9.ValueChanged += new System.EventHandler<System.EventArgs>(this.v3GainPorogTrackControl1_ValueChanged);
      // 
      // SidePanelV3GainPorogControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.TopGainPorog_tableLayoutPanel);
      this.Name = "SidePanelV3GainPorogControl";
      this.TopGainPorog_tableLayoutPanel.ResumeLayout(false);
      this.TopGainPorog_tableLayoutPanel.PerformLayout();
      this.Porogs_groupBox.ResumeLayout(false);
      this.Porogs_groupBox.PerformLayout();
      this.Porogs_tableLayoutPanel.ResumeLayout(false);
      this.Gains_groupBox.ResumeLayout(false);
      this.Gains_groupBox.PerformLayout();
      this.Gains_tableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel TopGainPorog_tableLayoutPanel;
    private System.Windows.Forms.GroupBox Porogs_groupBox;
    private System.Windows.Forms.GroupBox Gains_groupBox;
    private System.Windows.Forms.TableLayoutPanel Porogs_tableLayoutPanel;
    private V3GainPorogTrackControl v3GainPorogTrackControl1;
    private V3GainPorogTrackControl v3GainPorogTrackControl2;
    private V3GainPorogTrackControl v3GainPorogTrackControl3;
    private V3GainPorogTrackControl v3GainPorogTrackControl4;
    private V3GainPorogTrackControl v3GainPorogTrackControl5;
    private V3GainPorogTrackControl v3GainPorogTrackControl6;
    private System.Windows.Forms.TableLayoutPanel Gains_tableLayoutPanel;
    private V3GainPorogTrackControl v3GainPorogTrackControl7;
    private V3GainPorogTrackControl v3GainPorogTrackControl8;
    private V3GainPorogTrackControl v3GainPorogTrackControl9;
  }
}
