/*
 * A WinForms panel that lets the user pick one or two AC gain values (0–7 each) and send them to
 * the MeltelinAsm instance assigned to it. The second label and spinner start hidden. Apply packs
 * the chosen gains into one integer for SetAcGain and then reports both spinner values to the side
 * panel. MeltelinAKP100SKParams is an XML-serialized settings object holding a start time, a
 * threshold and two sets of curve names.
 */
using Brideno;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class MeltelinAcGainControl : UserControl
  {
    #region Конструктор и деструктор
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MeltelinAcGainControl()
    {
      InitializeComponent();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
      // Only disposes the designer container when called from Dispose() and the container exists;
      // base.Dispose still releases the child controls.
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }
    #endregion

    #region Отрисовка
    #region Component Designer generated code

    private IContainer components = null;

    private GroupBox groupBoxAcGain =
                              new GroupBox();
    private Label labelSecondGain =
                              new Label();
    private Label labelFirstGain =
                              new Label();
    private Label labelInfo =
                              new Label();
    /// <summary>
    /// Maximum 7 with the default minimum of 0 keeps each gain within three bits, so the second
    /// gain shifted by 3 never overlaps the first.
    /// </summary>
    private NumericUpDown numericSecondGain =
                              new NumericUpDown();
    private NumericUpDown numericFirstGain =
                              new NumericUpDown();
    private Button buttonApply = new Button();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeComponent()
    {
      groupBoxAcGain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(numericSecondGain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(numericFirstGain)).BeginInit();
      SuspendLayout();
      //
      // groupBoxAcGain
      //
      groupBoxAcGain.Controls.Add(labelSecondGain);
      groupBoxAcGain.Controls.Add(labelFirstGain);
      groupBoxAcGain.Controls.Add(labelInfo);
      groupBoxAcGain.Controls.Add(numericSecondGain);
      groupBoxAcGain.Controls.Add(numericFirstGain);
      groupBoxAcGain.Controls.Add(buttonApply);
      groupBoxAcGain.Location = new System.Drawing.Point(3, 3);
      groupBoxAcGain.Name = "groupBox3";
      groupBoxAcGain.Size = new System.Drawing.Size(251, 49);
      groupBoxAcGain.TabIndex = 3;
      groupBoxAcGain.TabStop = false;
      groupBoxAcGain.Text = "AcGain";
      //
      // labelSecondGain
      //
      labelSecondGain.AutoSize = true;
      labelSecondGain.Location = new System.Drawing.Point(78, 19);
      labelSecondGain.Name = "label38";
      labelSecondGain.Size = new System.Drawing.Size(21, 13);
      labelSecondGain.TabIndex = 4;
      labelSecondGain.Text = "ss2";
      labelSecondGain.Visible = false;
      //
      // labelFirstGain
      //
      labelFirstGain.AutoSize = true;
      labelFirstGain.Location = new System.Drawing.Point(7, 19);
      labelFirstGain.Name = "label40";
      labelFirstGain.Size = new System.Drawing.Size(21, 13);
      labelFirstGain.TabIndex = 4;
      labelFirstGain.Text = "ss1";
      //
      // labelInfo
      //
      labelInfo.AutoSize = true;
      labelInfo.Location = new System.Drawing.Point(7, 28);
      labelInfo.Name = "label41";
      labelInfo.Size = new System.Drawing.Size(0, 13);
      labelInfo.TabIndex = 3;
      //
      // numericSecondGain
      //
      numericSecondGain.Location = new System.Drawing.Point(105, 17);
      numericSecondGain.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
      numericSecondGain.Name = "numericUpDown4";
      numericSecondGain.Size = new System.Drawing.Size(38, 20);
      numericSecondGain.TabIndex = 2;
      numericSecondGain.Visible = false;
      //
      // numericFirstGain
      //
      numericFirstGain.Location = new System.Drawing.Point(34, 17);
      numericFirstGain.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
      numericFirstGain.Name = "numericUpDown3";
      numericFirstGain.Size = new System.Drawing.Size(38, 20);
      numericFirstGain.TabIndex = 2;
      //
      // buttonApply
      //
      buttonApply.Location = new System.Drawing.Point(163, 14);
      buttonApply.Name = "button4";
      buttonApply.Size = new System.Drawing.Size(82, 23);
      buttonApply.TabIndex = 1;
      buttonApply.Text = "Применить";
      buttonApply.UseVisualStyleBackColor = true;
      buttonApply.Click += new System.EventHandler(buttonApply_Click);
      //
      // MeltelinAcGainControl
      //
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(groupBoxAcGain);
      Name = "MeltelinAcGainControl";
      Size = new System.Drawing.Size(270, 52);
      groupBoxAcGain.ResumeLayout(false);
      groupBoxAcGain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(numericSecondGain)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(numericFirstGain)).EndInit();
      ResumeLayout(false);

    }

    #endregion
    #endregion

    #region Экземпляры других объектов
    public MeltelinAsm MeltelinAsm;
    #endregion

    #region Обмен

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetAcGainState(int g1, int g2)
    {
      // Shows gain values received from elsewhere in the two spinners; nothing is sent to
      // MeltelinAsm here.
      Brideno.UIUtils.SetValue(numericFirstGain, g1);
      Brideno.UIUtils.SetValue(numericSecondGain, g2);
    }
    #endregion

    #region Частные методы и обработчики событий
    /// <summary>
    /// When true, Apply adds the second gain to the value it sends, in bits 3–5.
    /// </summary>
    private bool secondGainEnabled;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void buttonApply_Click(object sender, EventArgs e)
    {
      int gain = (int)numericFirstGain.Value;
      // First 5 and second 3: 5 | (3 << 3) = 5 | 24 = 29 when enabled, otherwise just 5.
      if (secondGainEnabled)
        gain |= ((int)numericSecondGain.Value) << 3;
      // Throws if MeltelinAsm has not been assigned before the button is clicked.
      MeltelinAsm.SetAcGain(gain);
      // The side panel gets both raw spinner values, even when the second was left out of the
      // packed gain.
      MeltelinAsm.SetSidePanelAcGainState((int)numericFirstGain.Value, (int)numericSecondGain.Value);
    }
    #endregion
  }

  public class MeltelinAKP100SKParams : XmlSerrializedObject
  {
    private int startTimeMks;
    private int porog;

    public int StartTimeMks
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return startTimeMks; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { startTimeMks = value; }
    }
    public int Porog
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return porog; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { porog = value; }
    }

    /// <summary>
    /// The channels of each of the two tools (the names of the panel's curves: near K7, far
    /// ACCurve and their attenuation GenCurve), kept in the tool's cfg with the rest.
    /// </summary>
    public MeltelinAKP100SKChannels Meltelin1 { get; set; } = new MeltelinAKP100SKChannels { K7 = "WHN", ACCurve = "WHF", GenCurve = "WH_KZ" };
    public MeltelinAKP100SKChannels Meltelin2 { get; set; } = new MeltelinAKP100SKChannels { K7 = "WLN", ACCurve = "WLF", GenCurve = "WL_KZ" };

    /// <summary>
    /// Gives the serializer a fresh instance carrying the constructor defaults.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override XmlSerrializedObject CreateNew()
    {
      return new MeltelinAKP100SKParams();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MeltelinAKP100SKParams()
    {
      // Defaults for a new object: start time 20 and Porog 300.
      startTimeMks = 20;
      porog = 300;
    }
  }

  public class MeltelinAKP100SKChannels
  {
    public string K7 { get; set; }
    public string ACCurve { get; set; }
    public string GenCurve { get; set; }
  }
}
