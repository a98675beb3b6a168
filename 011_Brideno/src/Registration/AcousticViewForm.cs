using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using ZedGraph;
using System.Linq;
using System.Drawing.Printing;

#pragma warning disable CA1416 // Validate platform compatibility

namespace Brideno.Registration
{
    public class AcousticViewForm : Form, IAcousticViewWindow
    {
        public event EventHandler<RegCmdEventArgs> RegCommandSent = delegate { };
        public event EventHandler<EventArgs> NeedSavePlanshet = delegate { };
        public Planshet Planshet { get; set; }

        private int lastId = 0;
        private RawDataReceivedEventArgs rawdataev = null;
        private Dictionary<Acoustic, float[]> dct = null;
        private int flowersCount = 0;
        private Dictionary<string, double> voltages = null;
        /// <summary>
        /// Static, so the latest results are shared across all instances of this form.
        /// </summary>
        public static List<CalcAcParamsData> CurrentCalcAcParamsData = null;

        /// <summary>
        /// Расчёт параметров акустики (общий с окном WPF); члены IAcousticViewWindow передаются ему.
        /// </summary>
        readonly AcousticWindowModel Model = new AcousticWindowModel();
        List<CalcAcParamsData> IAcousticViewWindow.CurrentCalcAcParamsData => Model.CurrentCalcAcParamsData;
        public double CurrentAlpha => Model.CurrentAlpha;
        public void EnablePorogControl(bool enabled) => Model.PorogControlEnabled = enabled;
        public bool IsExeedMaxAcp(float[] wave) => Model.IsExeedMaxAcp(wave);
        public void ReCalcData(OneStepRecord r) => Model.ReCalcData(r);
        public void SetPorog(int p) => Model.Porog = p;
        private bool scopesUpdating;
        private bool recordingActive;
        private bool registringActive;
        private IRegPlugin[] plugins;
        private List<WaveData> waveDatas;
        private string lastPlanshetDataPath = String.Empty;

        public void SetRecordingStatus(bool recording)
        {
            // Receiving is checked off while recording is on, and the form then runs RealClose.
            checkBoxReceive.Checked = !recording;
            RealClose();
        }

        public void SetRegistringStatus(bool registring)
        {
            switch (registring)
            {
                case true:
                    panelExposure.Enabled = false;
                    break;
                case false:
                    panelExposure.Enabled = true;
                    break;
            }

        }

        public void OnRawDataReceived(object sender, RawDataReceivedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<RawDataReceivedEventArgs>(OnRawDataReceived), sender, e);
                return;
            }
        }

        private void AsyncUpdateChart(Dictionary<Acoustic, float[]> a, Dictionary<string, double> b)
        {
            if (this.InvokeRequired)
            {
                // The lambda ignores x and y and captures a and b, so the arguments passed to
                // Invoke are unused.
                this.Invoke((Action<Dictionary<Acoustic, float[]>, Dictionary<string, double>>)
                    ((x, y) => AsyncUpdateChart(a, b)), a, b);
                return;
            }
        }

        private void OnChartRefresh(object sender, EventArgs e)
        {
        }

        public void SaveSelections()
        {
        }

        private void SetScaleMinMax(ZedGraphControl zgc, double val)
        {
        }

        private void AsyncUpdatePanel(Dictionary<Acoustic, float[]> a, Dictionary<string, double> b)
        {
        }

        private double Eval(double x, double koef)
        {
            return 0;
        }

        public void RealClose()
        {
        }

        public void DrawWaves(long depth, RecSession s)
        {
            if (s == null) return;
            if (s.Count == 0) return;

            // Steps back 40 records before the requested depth, clamped to the first record.
            DrawWaves(s.GetData(Math.Max(s.MinIndex, depth - 40L * s.Step)));
        }

        public void DrawWaves(OneStepRecord r)
        {
        }

        public string XScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
        {
            if (val > 0)
                return "+" + val.ToString("F0");
            else
                return val.ToString("F0");
        }

        private void scope_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs the single-argument constructor first, so Init has already run before the plugins
        /// are stored.
        /// </summary>
        public AcousticViewForm(Planshet plt, IRegPlugin[] plugins) : this(plt)
        {
            this.plugins = plugins;
        }

        public AcousticViewForm(Planshet plt)
        {
            InitializeComponent();
            numericWindowWidth.ForeColor = Color.White;
            numericWindowWidth.Size = new Size(58, 26);
            numericLevel.ForeColor = Color.Black;
            labelLevel.ForeColor = Color.White;
            labelWindowWidth.ForeColor = Color.White;
            labelAngle.ForeColor = Color.White;
            Planshet = plt;
            Model.Planshet = plt;
            Model.Init();
            Init();
        }

        private void SetupScope(ZedGraphControl zgc)
        {
        }

        private void scope1_CursorValueChanged(object sender, EventArgs e)
        {

        }

        public void Init()
        {
            SwitchVolt(true);
        }

        private void SwitchVolt(bool xOn)
        {
        }

        public void SetWaveOnOff(int num, bool on)
        {
            switch (num)
            {
                case 0:
                    checkBoxReceive.Checked = on;
                    break;
                case 1:
                    checkBoxLevelIndex.Checked = on;
                    break;
                default:
                    break;

            }
        }

        private void checkBoxReceive_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void checkBoxLevelIndex_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void ArrangeScopes()
        {
        }

        private void ResetScopes()
        {
        }

        private void LockControls(bool value)
        {
        }

        private void buttonShow_Click(object sender, EventArgs e)
        {
        }

        private void buttonWave_Click(object sender, EventArgs e)
        {
        }

        private void toolStripMenuItemOpenAll_Click(object sender, EventArgs e)
        {
        }

        private void toolStripMenuItemHideAll_Click(object sender, EventArgs e)
        {
        }

        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {
            int widthSec = 0;
            foreach (Control item in flowLayoutPanel1.Controls)
            {
                if (item.Visible) widthSec += item.Visible ? item.Size.Width + 12 : 0;
            }
            if (flowLayoutPanel1.Size.Width < widthSec)
            {
                // Shrinks every control, including hidden ones, by the ratio of the panel width to
                // the summed visible widths, where each visible width counts a 12-pixel gap.
                var ba = (double)flowLayoutPanel1.Size.Width / widthSec;
                foreach (Control item in flowLayoutPanel1.Controls)
                {
                    item.Size = new Size(Convert.ToInt32(item.Width * ba), item.Height);
                }
            }
            else
            {
                foreach (Control item in flowLayoutPanel1.Controls)
                {
                    // With no visible control widthSec is 0 and the division yields infinity or
                    // NaN, which Convert.ToInt32 rejects with an exception.
                    item.Size = new Size(Convert.ToInt32((double)item.Width * flowLayoutPanel1.Size.Width / widthSec), item.Height);
                }
            }
        }

        private void comboBoxMode_Resize(object sender, EventArgs e)
        {
        }

        private void panelTop_Resize(object sender, EventArgs e)
        {
        }

        private void UpdateComboWidth()
        {
        }

        private void UpdateLayout()
        {
        }

        public void DisableControl()
        {
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
        }

        private void AcousticViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void menuItemReset_Click(object sender, EventArgs e)
        {
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks every command key as handled, so no shortcut or dialog key
            // reaches the child controls.
            return true;
        }

        private void OpenHelp(bool value)
        {

        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The close handler is called directly with cancel set to true, which does not go
            // through Form.Close.
            AcousticViewForm_FormClosing(sender, new FormClosingEventArgs(CloseReason.None, true));
        }

        private void buttonShowParams_Click(object sender, EventArgs e)
        {
        }

        private void buttonThreshold_Click(object sender, EventArgs e)
        {

        }

        private void buttonIndication_Click(object sender, EventArgs e)
        {
            AcousticViewForm_FormClosing(sender, new FormClosingEventArgs(CloseReason.None, false));
        }

        private void buttonCalc_Click(object sender, EventArgs e)
        {
            AsyncUpdatePanel(dct, voltages);
        }

        private void buttonAlarm_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcousticViewForm));
            this.panelTop = new Brideno.Registration.PanelWithoutScroll();
            this.checkBoxReceive = new System.Windows.Forms.CheckBox();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.panelParams = new System.Windows.Forms.Panel();
            this.groupBoxKoef = new System.Windows.Forms.GroupBox();
            this.labelAngle = new System.Windows.Forms.Label();
            this.labelWindowWidth = new System.Windows.Forms.Label();
            this.numericWindowWidth = new System.Windows.Forms.NumericUpDown();
            this.labelInfo = new System.Windows.Forms.Label();
            this.checkBoxLevelIndex = new System.Windows.Forms.CheckBox();
            this.panelExposure = new System.Windows.Forms.Panel();
            this.groupBoxExposure = new System.Windows.Forms.GroupBox();
            this.labelExposure = new System.Windows.Forms.Label();
            this.numericExposure = new System.Windows.Forms.NumericUpDown();
            this.buttonAlarm = new System.Windows.Forms.Button();
            this.panelWave = new System.Windows.Forms.Panel();
            this.buttonWave = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
            this.toolStripMenuItemOpenAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHideAll = new System.Windows.Forms.ToolStripMenuItem();
            this.numericLevel = new System.Windows.Forms.NumericUpDown();
            this.labelLevel = new System.Windows.Forms.Label();
            this.buttonPump = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.comboBoxMode = new System.Windows.Forms.ComboBox();
            this.buttonIndication = new System.Windows.Forms.Button();
            this.panelTop.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.panelParams.SuspendLayout();
            this.groupBoxKoef.SuspendLayout();
            this.groupBoxExposure.SuspendLayout();
            this.panelExposure.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.SystemColors.Control;
            this.panelTop.Controls.Add(this.checkBoxLevelIndex);
            this.panelTop.Controls.Add(this.groupBoxKoef);
            this.panelTop.Controls.Add(this.panelParams);
            this.panelTop.Controls.Add(this.groupBoxExposure);
            this.panelTop.Controls.Add(this.checkBoxReceive);
            this.panelTop.Controls.Add(this.buttonAlarm);
            this.panelTop.Controls.Add(this.buttonPump);
            this.panelTop.Controls.Add(this.panelStatus);
            this.panelTop.Controls.Add(this.buttonIndication);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(6, 9, 6, 9);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1332, 365);
            this.panelTop.TabIndex = 27;
            this.panelTop.Resize += new System.EventHandler(this.panelTop_Resize);

            // 
            // checkBoxReceive
            // 
            this.checkBoxReceive.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxReceive.AutoEllipsis = true;
            this.checkBoxReceive.BackColor = System.Drawing.Color.Yellow;
            this.checkBoxReceive.FlatAppearance.CheckedBackColor = System.Drawing.Color.Red;
            this.checkBoxReceive.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.checkBoxReceive.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.checkBoxReceive.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBoxReceive.Font = new System.Drawing.Font("Tahoma", 8F);
            this.checkBoxReceive.Location = new System.Drawing.Point(925, 5);
            this.checkBoxReceive.Name = "checkBoxReceive";
            this.checkBoxReceive.Size = new System.Drawing.Size(250, 28);
            this.checkBoxReceive.TabIndex = 0;
            this.checkBoxReceive.Text = "Прием прибывающего";
            this.checkBoxReceive.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxReceive.UseVisualStyleBackColor = false;
            this.checkBoxReceive.CheckedChanged += new System.EventHandler(this.checkBoxReceive_CheckedChanged);
            // 
            // panelStatus
            // 
            this.panelStatus.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelStatus.Controls.Add(this.labelStatus);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStatus.Location = new System.Drawing.Point(0, 336);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(1332, 29);
            this.panelStatus.TabIndex = 4;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelStatus.Location = new System.Drawing.Point(1266, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Padding = new System.Windows.Forms.Padding(1);
            this.labelStatus.Size = new System.Drawing.Size(45, 14);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "label3";
            // 
            // panelParams
            // 
            this.panelParams.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelParams.Controls.Add(this.labelInfo);
            this.panelParams.Controls.Add(this.labelWindowWidth);
            this.panelParams.Controls.Add(this.labelAngle);
            this.panelParams.Controls.Add(this.numericWindowWidth);
            this.panelParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelParams.Location = new System.Drawing.Point(300, 0);
            this.panelParams.Name = "panelParams";
            this.panelParams.Size = new System.Drawing.Size(622, 108);
            this.panelParams.TabIndex = 4;
            // 
            // groupBoxKoef
            // 
            this.groupBoxKoef.BackColor = System.Drawing.SystemColors.ControlLight;
            this.groupBoxKoef.Controls.Add(this.numericLevel);
            this.groupBoxKoef.Controls.Add(this.labelLevel);
            this.groupBoxKoef.Location = new System.Drawing.Point(1,255);
            this.groupBoxKoef.Name = "groupBoxKoef";
            this.groupBoxKoef.Padding = new System.Windows.Forms.Padding(35, 1, 1, 1);
            this.groupBoxKoef.Size = new System.Drawing.Size(960, 80);
            this.groupBoxKoef.TabIndex = 119;
            this.groupBoxKoef.TabStop = false;
            this.groupBoxKoef.Text = "Коэфф.";
            // 
            // labelAngle
            // 
            this.labelAngle.AutoSize = true;
            this.labelAngle.Location = new System.Drawing.Point(303, 35);
            this.labelAngle.Name = "labelAngle";
            this.labelAngle.Size = new System.Drawing.Size(107, 13);
            this.labelAngle.TabIndex = 15;
            this.labelAngle.Text = "Угол обработки, град";
            // 
            // labelWindowWidth
            // 
            this.labelWindowWidth.AutoSize = true;
            this.labelWindowWidth.Location = new System.Drawing.Point(118, 35);
            this.labelWindowWidth.Name = "labelWindowWidth";
            this.labelWindowWidth.Size = new System.Drawing.Size(161, 13);
            this.labelWindowWidth.TabIndex = 118;
            this.labelWindowWidth.Text = "Ширина скользящего окна,нод";
            // 
            // numericWindowWidth
            // 
            this.numericWindowWidth.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericWindowWidth.Location = new System.Drawing.Point(81, 32);
            this.numericWindowWidth.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.numericWindowWidth.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericWindowWidth.Name = "numericWindowWidth";
            this.numericWindowWidth.Size = new System.Drawing.Size(50, 20);
            this.numericWindowWidth.TabIndex = 117;
            this.numericWindowWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericWindowWidth.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.AutoSize = false;
            this.labelInfo.BackColor = System.Drawing.Color.Black;
            this.labelInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelInfo.Cursor = System.Windows.Forms.Cursors.NoMove2D;
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 25.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelInfo.ForeColor = System.Drawing.Color.Gold;
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Padding = new System.Windows.Forms.Padding(5);
            this.labelInfo.Size = new System.Drawing.Size(622, 100);
            this.labelInfo.TabIndex = 63;
            this.labelInfo.Text = "TA: 00, AS = 00,0 дБ DU = 1 s = 1 cfg.";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checkBoxLevelIndex
            // 
            this.checkBoxLevelIndex.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxLevelIndex.AutoEllipsis = true;
            this.checkBoxLevelIndex.BackColor = System.Drawing.Color.Yellow;
            this.checkBoxLevelIndex.FlatAppearance.CheckedBackColor = System.Drawing.Color.Red;
            this.checkBoxLevelIndex.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.checkBoxLevelIndex.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.checkBoxLevelIndex.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBoxLevelIndex.Font = new System.Drawing.Font("Tahoma", 8F);
            this.checkBoxLevelIndex.Location = new System.Drawing.Point(925, 38);
            this.checkBoxLevelIndex.Name = "checkBoxLevelIndex";
            this.checkBoxLevelIndex.Size = new System.Drawing.Size(248, 25);
            this.checkBoxLevelIndex.TabIndex = 1;
            this.checkBoxLevelIndex.Text = "Индекс сравнения уровней";
            this.checkBoxLevelIndex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxLevelIndex.UseVisualStyleBackColor = false;
            this.checkBoxLevelIndex.CheckedChanged += new System.EventHandler(this.checkBoxLevelIndex_CheckedChanged);
            //
            // panelExposure
            // 
            this.panelExposure.Controls.Add(this.groupBoxExposure);
            this.panelExposure.Controls.Add(this.panelWave);
            this.panelExposure.Controls.Add(this.numericLevel);
            this.panelExposure.Enabled = false;
            this.panelExposure.Location = new System.Drawing.Point(969, 251);
            this.panelExposure.Name = "panelExposure";
            this.panelExposure.Size = new System.Drawing.Size(310, 53);
            this.panelExposure.TabIndex = 120;
            // 
            // groupBoxExposure
            // 
            this.groupBoxExposure.BackColor = System.Drawing.SystemColors.ControlLight;
            this.groupBoxExposure.Controls.Add(this.numericExposure);
            this.groupBoxExposure.Controls.Add(this.labelExposure);
            this.groupBoxExposure.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxExposure.Location = new System.Drawing.Point(0, 0);
            this.groupBoxExposure.Name = "groupBoxExposure";
            this.groupBoxExposure.Size = new System.Drawing.Size(311, 23);
            this.groupBoxExposure.TabIndex = 119;
            this.groupBoxExposure.TabStop = false;
            this.groupBoxExposure.Text = "Экспонируемое время, мс";
            // 
            // buttonAlarm
            // 
            this.buttonAlarm.AutoEllipsis = true;
            this.buttonAlarm.BackColor = System.Drawing.Color.LightGray;
            this.buttonAlarm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.buttonAlarm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.buttonAlarm.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonAlarm.Font = new System.Drawing.Font("Tahoma", 8F);
            this.buttonAlarm.Location = new System.Drawing.Point(715, 5);
            this.buttonAlarm.Name = "buttonAlarm";
            this.buttonAlarm.Size = new System.Drawing.Size(179, 58);
            this.buttonAlarm.TabIndex = 2;
            this.buttonAlarm.Text = "Сигнализация";
            this.buttonAlarm.UseVisualStyleBackColor = false;
            this.buttonAlarm.Click += new System.EventHandler(this.buttonAlarm_Click);
            // 
            // panelWave
            // 
            this.panelWave.Controls.Add(this.buttonWave);
            this.panelWave.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelWave.Location = new System.Drawing.Point(0, 0);
            this.panelWave.Name = "panelWave";
            this.panelWave.Size = new System.Drawing.Size(0, 53);
            this.panelWave.TabIndex = 120;
            // 
            // buttonWave
            // 
            this.buttonWave.FlatAppearance.BorderSize = 0;
            this.buttonWave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.buttonWave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.buttonWave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonWave.Image = ((System.Drawing.Image)(resources.GetObject("Sto6wVV8YonaMCIGB8kl.Image")));
            this.buttonWave.Location = new System.Drawing.Point(0, 0);
            this.buttonWave.Name = "buttonWave";
            this.buttonWave.Size = new System.Drawing.Size(0, 53);
            this.buttonWave.TabIndex = 0;
            this.buttonWave.Text = "осциллограмма";
            this.buttonWave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonWave.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonWave.UseVisualStyleBackColor = false;
            this.buttonWave.Visible = false;
            this.buttonWave.Click += new System.EventHandler(this.buttonWave_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenAll,
            this.toolStripMenuItemHideAll});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(154, 48);
            // 
            // toolStripMenuItemOpenAll
            // 
            this.toolStripMenuItemOpenAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem1.Image")));
            this.toolStripMenuItemOpenAll.Name = "toolStripMenuItemOpenAll";
            this.toolStripMenuItemOpenAll.Size = new System.Drawing.Size(153, 22);
            this.toolStripMenuItemOpenAll.Text = "Откр. все";
            this.toolStripMenuItemOpenAll.Click += new System.EventHandler(this.toolStripMenuItemOpenAll_Click);
            // 
            // toolStripMenuItemHideAll
            // 
            this.toolStripMenuItemHideAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem2.Image")));
            this.toolStripMenuItemHideAll.Name = "toolStripMenuItemHideAll";
            this.toolStripMenuItemHideAll.Size = new System.Drawing.Size(153, 22);
            this.toolStripMenuItemHideAll.Text = "Скрыть все";
            this.toolStripMenuItemHideAll.Click += new System.EventHandler(this.toolStripMenuItemHideAll_Click);

            // 
            // numericLevel
            // 
            this.numericLevel.DecimalPlaces = 1;
            this.numericLevel.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericLevel.Location = new System.Drawing.Point(193, 32);
            this.numericLevel.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericLevel.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericLevel.Name = "numericLevel";
            this.numericLevel.Size = new System.Drawing.Size(75, 26);
            this.numericLevel.TabIndex = 119;
            this.numericLevel.Value = new decimal(new int[] {
            50,
            0,
            0,
            65536});
            // 
            // labelLevel
            // 
            this.labelLevel.AutoSize = true;
            this.labelLevel.Location = new System.Drawing.Point(25, 37);
            this.labelLevel.Name = "labelLevel";
            this.labelLevel.Size = new System.Drawing.Size(81, 13);
            this.labelLevel.TabIndex = 118;
            this.labelLevel.Text = "Средний уровень,";
            // 
            // buttonPump
            // 
            this.buttonPump.AutoEllipsis = true;
            this.buttonPump.BackColor = System.Drawing.Color.LightGray;
            this.buttonPump.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.buttonPump.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.buttonPump.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonPump.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonPump.Location = new System.Drawing.Point(925, 251);
            this.buttonPump.Name = "buttonPump";
            this.buttonPump.Size = new System.Drawing.Size(400, 53);
            this.buttonPump.TabIndex = 3;
            this.buttonPump.Text = "Подкачка КПС";
            this.buttonPump.UseVisualStyleBackColor = false;
            this.buttonPump.Click += new System.EventHandler(this.buttonWave_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(622, 78);
            this.flowLayoutPanel1.TabIndex = 7;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.Dock = System.Windows.Forms.DockStyle.Right;
            this.comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.comboBoxMode.FormattingEnabled = true;
            this.comboBoxMode.Location = new System.Drawing.Point(0, 0);
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(700, 48);
            this.comboBoxMode.TabIndex = 8;
            this.comboBoxMode.Resize += new System.EventHandler(this.comboBoxMode_Resize);
            // 
            // buttonIndication
            // 
            this.buttonIndication.AutoEllipsis = true;
            this.buttonIndication.BackColor = System.Drawing.Color.LightGray;
            this.buttonIndication.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.buttonIndication.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.buttonIndication.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.buttonIndication.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonIndication.Font = new System.Drawing.Font("Tahoma", 8F);
            this.buttonIndication.Location = new System.Drawing.Point(1181, 5);
            this.buttonIndication.Name = "buttonIndication";
            this.buttonIndication.Size = new System.Drawing.Size(129, 134);
            this.buttonIndication.TabIndex = 5;
            this.buttonIndication.Text = "Индикация";
            this.buttonIndication.UseCompatibleTextRendering = true;
            this.buttonIndication.UseVisualStyleBackColor = false;
            this.buttonIndication.Click += new System.EventHandler(this.buttonIndication_Click);
            // 
            // buttonThreshold
            // 
            this.buttonThreshold = new System.Windows.Forms.Button();
            this.buttonThreshold.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonThreshold.AutoEllipsis = true;
            this.buttonThreshold.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.buttonThreshold.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.buttonThreshold.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.buttonThreshold.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonThreshold.Font = new System.Drawing.Font("Tahoma", 8F);
            this.buttonThreshold.Location = new System.Drawing.Point(623, 20);
            this.buttonThreshold.Name = "buttonThreshold";
            this.buttonThreshold.Size = new System.Drawing.Size(70, 58);
            this.buttonThreshold.TabIndex = 118;
            this.buttonThreshold.Text = "Порог";
            this.buttonThreshold.Click += new System.EventHandler(this.buttonThreshold_Click);
            // 
            // AcousticViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2602, 912);
            this.Controls.Add(this.panelTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "AcousticViewForm";
            this.Text = "Просмотр акустического";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AcousticViewForm_FormClosing);
            this.panelTop.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.panelParams.ResumeLayout(false);
            this.panelParams.PerformLayout();
            this.groupBoxKoef.ResumeLayout(false);
            this.groupBoxKoef.PerformLayout();
            this.groupBoxExposure.ResumeLayout(false);
            this.panelExposure.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private PanelWithoutScroll panelTop;
        private System.Windows.Forms.CheckBox checkBoxReceive;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Panel panelParams;
        private System.Windows.Forms.GroupBox groupBoxKoef;
        private System.Windows.Forms.Label labelAngle;
        private System.Windows.Forms.Label labelWindowWidth;
        private System.Windows.Forms.NumericUpDown numericWindowWidth;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.CheckBox checkBoxLevelIndex;
        private System.Windows.Forms.Panel panelExposure;
        private System.Windows.Forms.GroupBox groupBoxExposure;
        private System.Windows.Forms.Label labelExposure;
        private System.Windows.Forms.NumericUpDown numericExposure;
        private System.Windows.Forms.Button buttonThreshold;
        private System.Windows.Forms.Button buttonAlarm;
        private System.Windows.Forms.Panel panelWave;
        private System.Windows.Forms.Button buttonWave;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHideAll;
        private System.Windows.Forms.NumericUpDown numericLevel;
        private System.Windows.Forms.Label labelLevel;
        private System.Windows.Forms.Button buttonPump;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ComboBox comboBoxMode;
        private System.Windows.Forms.Button buttonIndication;

        public class AcGraphInfo
        {
            public double AP_Time { get; set; }
            public double AP_Val { get; set; }
        }

        private class WaveData
        {
            public object Name;
            public object Data;
            public long Depth;

            public WaveData(string name, long depth, float[] data)
            {
                Name = name;
                Depth = depth;
                Data = data;
            }
        }
    }
}
