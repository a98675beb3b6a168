namespace Brideno.Controls.Registrators
{
  partial class V3ACPowerBluetoothControl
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
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(V3ACPowerBluetoothControl));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.NoConnection_label = new System.Windows.Forms.Label();
      this.U_comboBox = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.Protect_label = new System.Windows.Forms.Label();
      this.I_numericUpDown = new System.Windows.Forms.NumericUpDown();
      this.Power_Off_button = new System.Windows.Forms.Button();
      this.label10 = new System.Windows.Forms.Label();
      this.Set_UI_button = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.CurrentU_label = new System.Windows.Forms.Label();
      this.CurrentI_label = new System.Windows.Forms.Label();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.I_numericUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.NoConnection_label);
      this.groupBox1.Controls.Add(this.U_comboBox);
      this.groupBox1.Controls.Add(this.label9);
      this.groupBox1.Controls.Add(this.Protect_label);
      this.groupBox1.Controls.Add(this.I_numericUpDown);
      this.groupBox1.Controls.Add(this.Power_Off_button);
      this.groupBox1.Controls.Add(this.label10);
      this.groupBox1.Controls.Add(this.Set_UI_button);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.CurrentU_label);
      this.groupBox1.Controls.Add(this.CurrentI_label);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // NoConnection_label
      // 
      resources.ApplyResources(this.NoConnection_label, "NoConnection_label");
      this.NoConnection_label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.NoConnection_label.Name = "NoConnection_label";
      // 
      // U_comboBox
      // 
      this.U_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.U_comboBox, "U_comboBox");
      this.U_comboBox.FormattingEnabled = true;
      this.U_comboBox.Name = "U_comboBox";
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // Protect_label
      // 
      resources.ApplyResources(this.Protect_label, "Protect_label");
      this.Protect_label.ForeColor = System.Drawing.Color.Red;
      this.Protect_label.Name = "Protect_label";
      // 
      // I_numericUpDown
      // 
      resources.ApplyResources(this.I_numericUpDown, "I_numericUpDown");
      this.I_numericUpDown.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
      this.I_numericUpDown.Name = "I_numericUpDown";
      this.I_numericUpDown.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      // 
      // Power_Off_button
      // 
      resources.ApplyResources(this.Power_Off_button, "Power_Off_button");
      this.Power_Off_button.Name = "Power_Off_button";
      this.Power_Off_button.UseVisualStyleBackColor = true;
      this.Power_Off_button.Click += new System.EventHandler(this.Power_Off_button_Click);
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // Set_UI_button
      // 
      resources.ApplyResources(this.Set_UI_button, "Set_UI_button");
      this.Set_UI_button.Name = "Set_UI_button";
      this.Set_UI_button.UseVisualStyleBackColor = true;
      this.Set_UI_button.Click += new System.EventHandler(this.Set_UI_button_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // CurrentU_label
      // 
      resources.ApplyResources(this.CurrentU_label, "CurrentU_label");
      this.CurrentU_label.Name = "CurrentU_label";
      // 
      // CurrentI_label
      // 
      resources.ApplyResources(this.CurrentI_label, "CurrentI_label");
      this.CurrentI_label.Name = "CurrentI_label";
      // 
      // timer
      // 
      this.timer.Interval = 1000;
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      // 
      // V3ACPowerBluetoothControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Name = "V3ACPowerBluetoothControl";
      this.EnabledChanged += new System.EventHandler(this.V3ACPowerControl_EnabledChanged);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.I_numericUpDown)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label NoConnection_label;
    private System.Windows.Forms.ComboBox U_comboBox;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label Protect_label;
    private System.Windows.Forms.NumericUpDown I_numericUpDown;
    private System.Windows.Forms.Button Power_Off_button;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Button Set_UI_button;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label CurrentU_label;
    private System.Windows.Forms.Label CurrentI_label;
    private System.Windows.Forms.Timer timer;
  }
}
