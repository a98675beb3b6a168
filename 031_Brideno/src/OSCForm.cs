/*
 * Shows sampled data from one channel as an oscilloscope trace in a ZedGraph pane, with two
 * vertical measurement cursors and one horizontal threshold line. OnDataReceived passes each frame
 * to SetData, which converts raw samples to volts, rebuilds the blue curve, prints min, max and
 * average, and refreshes the cursor readouts. Ctrl-click places cursor 1 and Alt-click places
 * cursor 2. After that, the arrow keys nudge the cursor placed last. Threshold and gain changes
 * from GainPorogControl are sent to Registrator as commands and may switch the displayed channel
 * through SetOSCChannel, which highlights that channel's button until timer1 resets the fonts.
 * When the current registrator is a VulcanRegistrator, its settings supply the ADC scale, the
 * track bars and the minimum time step, and commands from other senders resync the track bars.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZedGraph;
using Label = System.Windows.Forms.Label;
using Brideno.Standard.Properties;

namespace Brideno
{
  public class OSCForm : Form
  {
    /// <summary>
    /// Base font size of the channel buttons. SetOSCChannel draws the selected button 5 points
    /// larger, and timer1_Tick returns every button to this size.
    /// </summary>
    float DefaultChBntFontSize = 10.0f;
    private LineObj Cursor1;
    private LineObj Cursor2;
    /// <summary>
    /// Holds the cursor placed by the last click and is the target of the arrow keys. It is null
    /// until the first Ctrl- or Alt-click, so before that the arrow keys move nothing.
    /// </summary>
    private LineObj CursorToMove;
    private LineItem lineItem;
    /// <summary>
    /// Rebuilt on every SetData with one point per sample. GetCursorVal indexes it by sample
    /// number.
    /// </summary>
    private PointPairList PointList;
    private LineItem PoroglineItem;
    /// <summary>
    /// Holds two points spanning the whole x range at one threshold value, so only one threshold is
    /// drawn at a time.
    /// </summary>
    private PointPairList PorogPointList;
    /// <summary>
    /// Becomes true at the end of OSCForm_Load. Until then, threshold and gain events are ignored.
    /// </summary>
    private bool Loaded = false;
    /// <summary>
    /// X margin on both sides of the data. The axis runs from -50 to step × (DataSize + 50), so
    /// step 1 with 1024 samples gives -50..1074.
    /// </summary>
    private int DataPointOffset = 50;
    /// <summary>
    /// Overwritten with data.Length on each SetData. The value 1024 only sizes the axis before the
    /// first frame arrives.
    /// </summary>
    private int DataSize = 1024;
    /// <summary>
    /// Set only after SetOscMode succeeds. Zero means no channel has been confirmed yet.
    /// </summary>
    private int SelectedChannel = 0;
    /// <summary>
    /// Last channel requested, even if the request failed. A step change re-sends this channel.
    /// </summary>
    private int CurrentChNum = 1;

    #region Windows Form Designer generated code
    private System.ComponentModel.IContainer components;
    private Brideno.Controls.ExchangeIndicator exchangeIndicator;
    private System.Windows.Forms.Label Avg_label;
    private System.Windows.Forms.Label Max_label;
    private System.Windows.Forms.Label Min_label;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    protected ZedGraphCursorControl GraphControl;
    protected GroupBox MinMax_groupBox;
    protected NumericUpDown McsPePoint_numericUpDown;
    protected Label label1;
    protected CheckBox Suspend_checkBox;
    public GainPorogSetControl GainPorogControl;
    private Button ScaleMinus_button;
    private Button ScalePlus_button;
    protected GroupBox SelectChannel_groupBox;
    private Button Ch3_button;
    private Button Ch2_button;
    private Button Ch1_button;
    private Timer timer1;
    private Label Delta_label;
    private Label Cur2_label;
    private Label Cur1_label;
    private Label MinMax_label;
    private Label label8;
    private Label label7;
    private Label label6;
    private Label label5;
    private Label label9;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSCForm));
      this.MinMax_groupBox = new System.Windows.Forms.GroupBox();
      this.Delta_label = new System.Windows.Forms.Label();
      this.Avg_label = new System.Windows.Forms.Label();
      this.Cur2_label = new System.Windows.Forms.Label();
      this.Max_label = new System.Windows.Forms.Label();
      this.Cur1_label = new System.Windows.Forms.Label();
      this.Min_label = new System.Windows.Forms.Label();
      this.MinMax_label = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.McsPePoint_numericUpDown = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.Suspend_checkBox = new System.Windows.Forms.CheckBox();
      this.ScaleMinus_button = new System.Windows.Forms.Button();
      this.ScalePlus_button = new System.Windows.Forms.Button();
      this.SelectChannel_groupBox = new System.Windows.Forms.GroupBox();
      this.Ch3_button = new System.Windows.Forms.Button();
      this.Ch2_button = new System.Windows.Forms.Button();
      this.Ch1_button = new System.Windows.Forms.Button();
      this.exchangeIndicator = new Brideno.Controls.ExchangeIndicator();
      this.GainPorogControl = new Brideno.GainPorogSetControl();
      this.GraphControl = new ZedGraph.ZedGraphCursorControl();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.label9 = new System.Windows.Forms.Label();
      this.MinMax_groupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.McsPePoint_numericUpDown)).BeginInit();
      this.SelectChannel_groupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // MinMax_groupBox
      // 
      resources.ApplyResources(this.MinMax_groupBox, "MinMax_groupBox");
      this.MinMax_groupBox.Controls.Add(this.Delta_label);
      this.MinMax_groupBox.Controls.Add(this.Avg_label);
      this.MinMax_groupBox.Controls.Add(this.Cur2_label);
      this.MinMax_groupBox.Controls.Add(this.Max_label);
      this.MinMax_groupBox.Controls.Add(this.Cur1_label);
      this.MinMax_groupBox.Controls.Add(this.Min_label);
      this.MinMax_groupBox.Controls.Add(this.MinMax_label);
      this.MinMax_groupBox.Controls.Add(this.label4);
      this.MinMax_groupBox.Controls.Add(this.label8);
      this.MinMax_groupBox.Controls.Add(this.label3);
      this.MinMax_groupBox.Controls.Add(this.label7);
      this.MinMax_groupBox.Controls.Add(this.label2);
      this.MinMax_groupBox.Controls.Add(this.label6);
      this.MinMax_groupBox.Controls.Add(this.label5);
      this.MinMax_groupBox.Name = "MinMax_groupBox";
      this.MinMax_groupBox.TabStop = false;
      // 
      // Delta_label
      // 
      resources.ApplyResources(this.Delta_label, "Delta_label");
      this.Delta_label.Name = "Delta_label";
      // 
      // Avg_label
      // 
      resources.ApplyResources(this.Avg_label, "Avg_label");
      this.Avg_label.ForeColor = System.Drawing.Color.Black;
      this.Avg_label.Name = "Avg_label";
      // 
      // Cur2_label
      // 
      resources.ApplyResources(this.Cur2_label, "Cur2_label");
      this.Cur2_label.ForeColor = System.Drawing.Color.Red;
      this.Cur2_label.Name = "Cur2_label";
      // 
      // Max_label
      // 
      resources.ApplyResources(this.Max_label, "Max_label");
      this.Max_label.ForeColor = System.Drawing.Color.Black;
      this.Max_label.Name = "Max_label";
      // 
      // Cur1_label
      // 
      resources.ApplyResources(this.Cur1_label, "Cur1_label");
      this.Cur1_label.ForeColor = System.Drawing.Color.Green;
      this.Cur1_label.Name = "Cur1_label";
      // 
      // Min_label
      // 
      resources.ApplyResources(this.Min_label, "Min_label");
      this.Min_label.ForeColor = System.Drawing.Color.Black;
      this.Min_label.Name = "Min_label";
      // 
      // MinMax_label
      // 
      resources.ApplyResources(this.MinMax_label, "MinMax_label");
      this.MinMax_label.Name = "MinMax_label";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.ForeColor = System.Drawing.Color.Red;
      this.label7.Name = "label7";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.ForeColor = System.Drawing.Color.Green;
      this.label6.Name = "label6";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // McsPePoint_numericUpDown
      // 
      resources.ApplyResources(this.McsPePoint_numericUpDown, "McsPePoint_numericUpDown");
      this.McsPePoint_numericUpDown.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.McsPePoint_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.McsPePoint_numericUpDown.Name = "McsPePoint_numericUpDown";
      this.McsPePoint_numericUpDown.TabStop = false;
      this.McsPePoint_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.McsPePoint_numericUpDown.ValueChanged += new System.EventHandler(this.McsPePoint_numericUpDown_ValueChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // Suspend_checkBox
      // 
      resources.ApplyResources(this.Suspend_checkBox, "Suspend_checkBox");
      this.Suspend_checkBox.Name = "Suspend_checkBox";
      this.Suspend_checkBox.TabStop = false;
      this.Suspend_checkBox.UseVisualStyleBackColor = true;
      this.Suspend_checkBox.CheckedChanged += new System.EventHandler(this.Suspend_checkBox_CheckedChanged);
      // 
      // ScaleMinus_button
      // 
      resources.ApplyResources(this.ScaleMinus_button, "ScaleMinus_button");
      this.ScaleMinus_button.Name = "ScaleMinus_button";
      this.ScaleMinus_button.UseVisualStyleBackColor = true;
      this.ScaleMinus_button.Click += new System.EventHandler(this.ScaleMinus_button_Click);
      // 
      // ScalePlus_button
      // 
      resources.ApplyResources(this.ScalePlus_button, "ScalePlus_button");
      this.ScalePlus_button.Name = "ScalePlus_button";
      this.ScalePlus_button.UseVisualStyleBackColor = true;
      this.ScalePlus_button.Click += new System.EventHandler(this.ScalePlus_button_Click);
      // 
      // SelectChannel_groupBox
      // 
      resources.ApplyResources(this.SelectChannel_groupBox, "SelectChannel_groupBox");
      this.SelectChannel_groupBox.Controls.Add(this.Ch3_button);
      this.SelectChannel_groupBox.Controls.Add(this.Ch2_button);
      this.SelectChannel_groupBox.Controls.Add(this.Ch1_button);
      this.SelectChannel_groupBox.Name = "SelectChannel_groupBox";
      this.SelectChannel_groupBox.TabStop = false;
      // 
      // Ch3_button
      // 
      resources.ApplyResources(this.Ch3_button, "Ch3_button");
      this.Ch3_button.Name = "Ch3_button";
      this.Ch3_button.UseVisualStyleBackColor = true;
      this.Ch3_button.Click += new System.EventHandler(this.Ch1_button_Click);
      // 
      // Ch2_button
      // 
      resources.ApplyResources(this.Ch2_button, "Ch2_button");
      this.Ch2_button.Name = "Ch2_button";
      this.Ch2_button.UseVisualStyleBackColor = true;
      this.Ch2_button.Click += new System.EventHandler(this.Ch1_button_Click);
      // 
      // Ch1_button
      // 
      resources.ApplyResources(this.Ch1_button, "Ch1_button");
      this.Ch1_button.Name = "Ch1_button";
      this.Ch1_button.UseVisualStyleBackColor = true;
      this.Ch1_button.Click += new System.EventHandler(this.Ch1_button_Click);
      // 
      // exchangeIndicator
      // 
      resources.ApplyResources(this.exchangeIndicator, "exchangeIndicator");
      this.exchangeIndicator.Color1 = System.Drawing.Color.Green;
      this.exchangeIndicator.Color2 = System.Drawing.Color.YellowGreen;
      this.exchangeIndicator.Name = "exchangeIndicator";
      // 
      // GainPorogControl
      // 
      resources.ApplyResources(this.GainPorogControl, "GainPorogControl");
      this.GainPorogControl.Name = "GainPorogControl";
      this.GainPorogControl.PorogGainChanged += new System.EventHandler<Brideno.PorogGainChangedEventArgs>(this.GainPorogSetControl_PorogGainChanged);
      // 
      // GraphControl
      // 
      resources.ApplyResources(this.GraphControl, "GraphControl");
      this.GraphControl.CurrentCursor = null;
      this.GraphControl.CursorEnabled = false;
      this.GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
      this.GraphControl.CursorRemoveOnDBClick = true;
      this.GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
      this.GraphControl.IsEnableHWhellZoom = false;
      this.GraphControl.IsEnableVWhellZoom = true;
      this.GraphControl.Name = "GraphControl";
      this.GraphControl.NextSelectionEveryTime = false;
      this.GraphControl.ScrollMaxX = 0D;
      this.GraphControl.ScrollMaxY = 0D;
      this.GraphControl.ScrollMaxY2 = 0D;
      this.GraphControl.ScrollMinX = 0D;
      this.GraphControl.ScrollMinY = 0D;
      this.GraphControl.ScrollMinY2 = 0D;
      this.GraphControl.SelectionIndex = -1;
      this.GraphControl.TabStop = false;
      // 
      // timer1
      // 
      this.timer1.Interval = 500;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // OSCForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label9);
      this.Controls.Add(this.SelectChannel_groupBox);
      this.Controls.Add(this.ScaleMinus_button);
      this.Controls.Add(this.ScalePlus_button);
      this.Controls.Add(this.Suspend_checkBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.McsPePoint_numericUpDown);
      this.Controls.Add(this.MinMax_groupBox);
      this.Controls.Add(this.exchangeIndicator);
      this.Controls.Add(this.GainPorogControl);
      this.Controls.Add(this.GraphControl);
      this.MinimizeBox = false;
      this.Name = "OSCForm";
      this.Load += new System.EventHandler(this.OSCForm_Load);
      this.MinMax_groupBox.ResumeLayout(false);
      this.MinMax_groupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.McsPePoint_numericUpDown)).EndInit();
      this.SelectChannel_groupBox.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Auto scaling is turned off on both axes so the view stays fixed from frame to frame. Y
    /// starts at ±5 V and the x range follows the step value. Both cursors are created hidden.
    /// </summary>
    public OSCForm()
    {
      InitializeComponent();
      GraphPane.Title.IsVisible = false;
      // Создаем список точек
      PointList = new PointPairList();

      lineItem = GraphPane.AddCurve(ComLoc.Voltage,
          PointList, Color.Blue, SymbolType.None);

      // Создаем список точек
      PorogPointList = new PointPairList();

      PoroglineItem = GraphPane.AddCurve(ComLoc.Threshold,
        PorogPointList, Color.Red, SymbolType.None);

      GraphControl.MouseDownEvent += new ZedGraphControl.ZedMouseEventHandler(this.GraphControl_MouseDownEvent);

      GraphPane.XAxis.Scale.MaxAuto = false;
      GraphPane.XAxis.Scale.MinAuto = false;
      GraphPane.YAxis.Scale.MaxAuto = false;
      GraphPane.YAxis.Scale.MinAuto = false;
      GraphPane.YAxis.Scale.Max = 5;
      GraphPane.YAxis.Scale.Min = -5;
      GraphPane.XAxis.Scale.Max = (double)McsPePoint_numericUpDown.Value * (this.DataSize + DataPointOffset);
      GraphPane.XAxis.Scale.Min = -DataPointOffset;
      GraphPane.IsFontsScaled = false;
      GraphPane.XAxis.MinorGrid.IsVisible = true;
      GraphPane.XAxis.MinorGrid.DashOn = 2000;
      GraphPane.XAxis.MinorGrid.Color = Color.FromArgb(128,180, 180, 180);
      GraphPane.XAxis.MajorGrid.IsVisible = true;
      GraphPane.XAxis.MajorGrid.DashOn = 2000;
      GraphPane.XAxis.MajorGrid.Color = Color.FromArgb(128,130, 130, 140);
      GraphPane.YAxis.MajorGrid.IsVisible = true;
      GraphPane.YAxis.MajorGrid.DashOn = 2000;
      GraphPane.YAxis.MajorGrid.Color = Color.FromArgb(128,130, 130, 150);
      GraphPane.YAxis.MinorGrid.IsVisible = true;
      GraphPane.YAxis.MinorGrid.DashOn = 2000;
      GraphPane.YAxis.MinorGrid.Color = Color.FromArgb(128,210, 210, 230);
      GraphControl.ZoomEvent += (s, oldState, newState) => GraphPane_AxisChanged(s, EventArgs.Empty);
      // создаем курсоры
      Cursor1 = new LineObj(Color.Green, 0, -100, 0, 100);
      Cursor1.Line.Width = 2;
      Cursor1.IsVisible = false;
      Cursor1.IsClippedToChartRect = true;
      Cursor2 = new LineObj(Color.Red, 0, -100, 0, 100);
      Cursor2.Line.Width = 2;
      Cursor2.IsVisible = false;
      Cursor2.IsClippedToChartRect = true;

      GraphPane.GraphObjList.Add(Cursor1);
      GraphPane.GraphObjList.Add(Cursor2);

      VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;

      if (reg != null)
      {
        // The raw value that SetData maps to 5 V.
        AcpConst = reg.MaxAcValue;
        this.GainPorogControl.SetTracksVisibility(reg.CurrentConfig);
        this.McsPePoint_numericUpDown.Minimum = (decimal)reg.OSCMInMks;
      }

      SelectChannel_groupBox.Visible = Registrator.Current is VulcanRegistrator ? true : false;
      // The handler returns early once the form is disposed.
      Registrator.GlobalRegComand += OnGlobalRegCmd;
    }

    private void OnGlobalRegCmd(object sender, RegCmdEventArgs e)
    {
      if (this.IsDisposed)
        return;
      VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
      // Commands this form sent itself are skipped, so its own change does not reset its own track
      // bars.
      if (sender != this && reg != null)
      {
        RegCommandType regCmdType = e.Command.CommandType;

        if (regCmdType == RegCommandType.SetVulcanConfig 
          || regCmdType == RegCommandType.GainPorogChanging
          || regCmdType == RegCommandType.PorogChanging)
        {
          this.GainPorogControl.SetTrackBars(reg.CurrentGain, reg.CurrentPorog);
        }
      }
    }

    private void GraphPane_AxisChanged(object sender, EventArgs e)
    {
    }

    private void UpdateCursor(int cursorNumber, double x)
    {
      LineObj cur = cursorNumber == 1 ? Cursor1 : Cursor2;
      // The clicked cursor becomes the one the arrow keys move.
      CursorToMove = cur;
      cur.Location.X = x;
      cur.IsVisible = true;
      GraphControl.UpdateCurves();
    }


    private bool GraphControl_MouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
    {
      // Получим координаты клика в системе координат графика
      PointD mousePt = this.GraphControl.CalcCursorPoint(e.Location);

      Keys modifierKeys = ModifierKeys;
      // Only Ctrl alone or Alt alone counts. Ctrl selects cursor 1 and Alt selects cursor 2, and
      // Ctrl+Alt does nothing.
      if (modifierKeys == Keys.Alt || modifierKeys == Keys.Control)
      {
        int cursorNumber = modifierKeys == Keys.Control ? 1 : 2;
        UpdateCursor(cursorNumber, mousePt.X);
        UpdateCursors();
      }
      // Returning false lets ZedGraph carry on with its own mouse handling.
      return false;
    }

    private void OSCForm_Load(object sender, EventArgs e)
    {
      VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
      if (reg != null)
      {
        // Channel i's threshold pair sits at CurrentPorog[2i-2] and [2i-1]: indices 0,1 for
        // channel 1, 2,3 for channel 2 and 4,5 for channel 3. The first channel with a value other
        // than 0 or 5 in its pair is selected. If all three pairs hold only 0 or 5, no channel is
        // set.
        for (int i = 1; i <= 3; i++)
        {
          int pot = 0;
          switch (i)
          {
            case 1: pot = 1; break;
            case 2: pot = 3; break;
            case 3: pot = 5; break;
          }
          decimal porog_minus = (decimal)reg.CurrentPorog[pot - 1];
          decimal porog_plus = (decimal)reg.CurrentPorog[pot];

          if (!((porog_minus == 0 || porog_minus == 5) && (porog_plus == 0 || porog_plus == 5)))
          {
            SetOSCChannel(i);
            break;
          }
        }
      }
      Loaded = true;
    }

    GraphPane GraphPane
    {
      get { return GraphControl.GraphPane; }
    }

    protected virtual double AcpConst { get; set; }

    public void SetData(ushort[] data)
    {
      if (this.IsDisposed)
        return;
      // While suspended, frames are dropped before the exchange indicator ticks.
      if (Suspend_checkBox.Checked)
        return;
      exchangeIndicator.Tick();

      GraphPane.XAxis.Title.Text = ComLoc.Time + ", " + ComLoc.Mks;
      GraphPane.YAxis.Title.Text = ComLoc.Voltage;
      DataSize = data.Length;
      if (data.Length < DataSize)
        throw new ArgumentException("Недостаточная длина данных в модуле B для отображения осциллографа");

      double pp = (double)McsPePoint_numericUpDown.Value;
      double min = double.MaxValue;
      double max = double.MinValue;
      double avg = 0;
      PointList.Clear();
      for (int i = 0; i < DataSize; i++)
      {
        double x = i * pp;
        // Each ushort is reinterpreted as a signed short and scaled so that AcpConst maps to 5 V.
        // Raw 0xFFFF becomes -1, which with AcpConst 2048 gives about -0.0024 V. The x value is i
        // × step, so with step 2, sample 10 sits at x 20.
        double y = ((short)(data[i])) / AcpConst * 5;
        PointList.Add(x, y);
        if (y > max)
          max = y;
        if (y < min)
          min = y;
        avg += y;
      }
      avg /= DataSize;
      Min_label.Text = min.ToString("0.00");
      Max_label.Text = max.ToString("0.00");
      Avg_label.Text = avg.ToString("0.00");
      // This is the sum of absolute values: max 3 and min -2 give 5.00. It equals the peak-to-peak
      // swing only when max ≥ 0 ≥ min.
      double minmax = Math.Abs(max) + Math.Abs(min);
      MinMax_label.Text = minmax.ToString("0.00");
      UpdateCursors();
      // Moves the threshold line's right end to match the axis end for the new DataSize.
      if (PorogPointList.Count >1)
        PorogPointList[1].X = (double)McsPePoint_numericUpDown.Value * (this.DataSize + DataPointOffset);

      GraphControl.AxisChange();
      GraphControl.Invalidate();
    }

    public void OnDataReceived(object sender, DataReceiveEventArgs e)
    {
      SetData(e.Data.DataB);
    }

    private void UpdateCursors()
    {
      double v1 = GetCursorVal(Cursor1);
      double v2 = GetCursorVal(Cursor2);
      int mks1 = GetCursorMks(Cursor1);
      int mks2 = GetCursorMks(Cursor2);

      // The time shown is the cursor's x rounded to the nearest whole number. The voltage comes
      // from the nearest sample and is NaN when the cursor lies outside the data.
      string s1 = "[" + mks1.ToString() + " мкс] " + v1.ToString("0.00") + " В";
      string s2 = "[" + mks2.ToString() + " мкс] " + v2.ToString("0.00") + " В";
      Cur1_label.Text = Cursor1.IsVisible ? s1 : "--";
      Cur2_label.Text = Cursor2.IsVisible ? s2 : "--";
      if (Cursor1.IsVisible && Cursor2.IsVisible)
      {
        // Absolute difference of the two rounded x positions.
        int delta = Math.Max(mks1, mks2) - Math.Min(mks1, mks2);
        Delta_label.Text = delta.ToString() + " мкс";
      }
      else
        Delta_label.Text = "--";
    }
    
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      int dx = 0;
      if (keyData == Keys.Left)
        dx = -1;
      if (keyData == Keys.Right)
        dx = 1;

      if (dx != 0 && CursorToMove != null)
      {
        // Moves one x unit, not one sample. With step 4 it takes four presses to reach the next
        // sample, because GetCursorVal rounds to the nearest one.
        CursorToMove.Location.X += dx;
        UpdateCursors();
        GraphControl.AxisChange();
        GraphControl.Invalidate();
      }

      if (keyData == Keys.Escape)
        Close();

      // The base handler is still called after a cursor move or Escape.
      return  base.ProcessCmdKey(ref msg, keyData);
    }
    
    private int GetCursorMks(LineObj cur)
    {
      return (int)Math.Round(cur.Location.X);
    }
    
    private double GetCursorVal(LineObj cur)
    {
      double pp = (double)McsPePoint_numericUpDown.Value;
      // With x 13 and step 4, 13 / 4 = 3.25, which rounds to index 3.
      int index = (int)Math.Round(cur.Location.X / pp);
      if (index >= 0 && index < PointList.Count)
        return PointList[index].Y;
      else return double.NaN;
    }

    private void UpdatePorogTrackbar(int trackbarNumber, double val)
    {
          // Odd track bars are "+" thresholds and even ones are "-" and drawn negated. Track bar 3
          // gives "Порог 2+" at val, and track bar 4 gives "Порог 2-" at -val.
          int porognum = (trackbarNumber + 1) / 2;
          string s = "Порог ";
          s += porognum.ToString();
          if (trackbarNumber % 2 == 0)
          { val = -val; s += "-"; }
          else
            s += "+";

          PorogPointList.Clear();
          PorogPointList.Add(-DataPointOffset, val);
          PorogPointList.Add((int)McsPePoint_numericUpDown.Value * (DataSize + DataPointOffset), val);

          PoroglineItem.Label.Text = s;

          GraphControl.AxisChange();
          GraphControl.Invalidate();
    }

    private void GainPorogSetControl_PorogGainChanged(object sender, PorogGainChangedEventArgs e)
    {
      if (!Loaded)
        return;

      int channel = 0;
      if (e.Type == PorogGainChangedType.Porog)
      {
        // For a threshold, channel is the one owning it. For a gain, e.Num is already the channel.
        // A non-zero channel different from the selected channel switches the oscilloscope to it.
        channel = (e.Num + 1) / 2;
        UpdatePorogTrackbar(e.Num, e.Value);
      }

      if (e.Type == PorogGainChangedType.Gain)
        channel = e.Num;

      // The payload is [Num, Value] in both cases. Passing this as sender lets OnGlobalRegCmd
      // ignore the echo.
      RegCommand cmd;
      if (e.Type == PorogGainChangedType.Gain)
        cmd = new RegCommand(RegCommandType.GainPorogChanging, new decimal[] { e.Num, (decimal)e.Value });
      else
        cmd = new RegCommand(RegCommandType.PorogChanging, new decimal[] { e.Num, (decimal)e.Value });
      Registrator.SendRegComand(cmd, this);

      if (channel != 0 && channel != SelectedChannel)
        SetOSCChannel(channel);
    }

    public event EventHandler<RegCmdEventArgs> RegCommandSent;

    private void Suspend_checkBox_CheckedChanged(object sender, EventArgs e)
    {

    }

    private void McsPePoint_numericUpDown_ValueChanged(object sender, EventArgs e)
    {
      VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
      // Re-sends the mode for CurrentChNum, the last requested channel, with the new step.
      if (reg != null)
        reg.SetOscMode(CurrentChNum, (int)McsPePoint_numericUpDown.Value);

      GraphPane.XAxis.Scale.Max = (double)McsPePoint_numericUpDown.Value * (this.DataSize + DataPointOffset);
      GraphPane.XAxis.Scale.Min = -DataPointOffset;
    }

    private void ChangeScale(double koef)
    {
      // Scales both limits around zero. ScalePlus uses 0.8, so ±5 becomes ±4, and ScaleMinus uses
      // 1.2, so ±5 becomes ±6.
      GraphControl.GraphPane.YAxis.Scale.Max *= koef;
      GraphControl.GraphPane.YAxis.Scale.Min *= koef;
    }

    private void ScalePlus_button_Click(object sender, EventArgs e)
    {
      ChangeScale(0.8);
    }

    private void ScaleMinus_button_Click(object sender, EventArgs e)
    {
      ChangeScale(1.2);
    }

    public void SetOSCChannel(int channel)
    {
      VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
      bool success = false;
      if (reg != null)
      {
        success = reg.SetOscMode(channel, (int)McsPePoint_numericUpDown.Value);
      }
      // CurrentChNum changes even when the request fails. SelectedChannel and the button highlight
      // change only on success.
      CurrentChNum = channel;
      if (success)
      {
        SelectedChannel = channel;
        foreach (object ctrlObj in SelectChannel_groupBox.Controls)
        {
          Button btn = ctrlObj as Button;
          if (btn != null)
          {
            btn.Font = new Font(btn.Font, FontStyle.Regular);
            // A button is matched to the channel by its text.
            if (btn.Text == channel.ToString())
            {
              btn.Font = new Font(btn.Font.FontFamily, DefaultChBntFontSize + 5, FontStyle.Bold);
            }
          }
        }
        // After 500 ms, timer1_Tick shrinks the buttons back to the base size.
        timer1.Start();
      }
    }

    /// <summary>
    /// Shared by all three channel buttons. The channel number is parsed from the button text, and
    /// non-numeric text is ignored.
    /// </summary>
    private void Ch1_button_Click(object sender, EventArgs e)
    {
      Button btn = sender as Button;
      if (btn != null)
      {
        int channel = 0;
        if (int.TryParse(btn.Text, out channel))
        {
          SetOSCChannel(channel);
        }
      }
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      foreach (object ctrlObj in SelectChannel_groupBox.Controls)
      {
        Button btn = ctrlObj as Button;
        if (btn != null)
        {
          // Only the size is reset and the style is kept, so the selected button stays bold.
          btn.Font = new Font(btn.Font.FontFamily, DefaultChBntFontSize, btn.Font.Style);
        }
      }
      timer1.Stop();
    }
  }
}
