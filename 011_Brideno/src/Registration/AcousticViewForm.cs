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
        public void SetBase(decimal b) => Model.Base = b;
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
            var recs = s.Recs; // taken once: the list is built from the session's index
            if (recs == null) return;
            if (recs.Count == 0) return;

            var left = 0;
            for (int i = 0; i < recs.Count; i++)
            {
                if (recs[i].DestIndex >= depth)
                {
                    left = i;
                    break;
                }
            }
            // Steps back 40 records before the first record at or below the requested depth,
            // clamped to 0. If no record reaches the depth, left stays 0.
            left -= 40;
            if (left < 0)
                left = 0;
            DrawWaves(recs[left]);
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

        private void scope1_CursorValueChanged(object sender, ZedGraphCursorSetEventArgs e)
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

#if ORIGINAL_PROTOCOL // not wired by the designer; needs what the repo has nowhere: QuestionForm, a power-on command
        // (RegCommand.PoweROn: no registrator handles one), RegCmdEventArgs(handler)/.Planshet/.PlanshetInfo, Planshet.PlanshetPathDB
        private void buttonPowerOn_Click(object sender, EventArgs e)
        {
            QuestionForm questionForm = new QuestionForm();
            questionForm.Value = "Очистить индикацию, сигнализацию неисправности датчика и вернуть шпортику электрическое питание?";
            questionForm.Text = "Внимание!";
            questionForm.StartPosition = FormStartPosition.Manual;
            System.Drawing.Rectangle workingArea = Screen.GetWorkingArea(this);
            // Places the dialog in the bottom-right corner of the working area of the screen
            // holding this form.
            questionForm.Location = new Point(workingArea.Right - questionForm.Size.Width,
                                               workingArea.Bottom - questionForm.Size.Height);
            if (questionForm.ShowDialog() == DialogResult.Yes)
            {

                RegCmdEventArgs reg = new RegCmdEventArgs(RegCommandSent);
                reg.Command = RegCommand.PoweROn;
                // Planshet must be set, or this line throws before the command is raised.
                reg.Planshet = Planshet.PlanshetPathDB;
                reg.PlanshetInfo = Planshet;
                // The event starts with an empty delegate, so raising it with no subscribers does
                // nothing.
                RegCommandSent(this, reg);
            }
        }
#endif

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Command keys go through the default processing, so shortcut and dialog keys reach
            // the child controls.
            return base.ProcessCmdKey(ref msg, keyData);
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

#if REPEATS // CalcAcParamsData: an older repeat; built from 002_Brideno/src/CalcAcParamsData.cs (the one AcousticWindowModel, SaveAcColonParam and AK_Correct use)
        public class CalcAcParamsData
        {
            private Acoustic Acoustic { get; set; }
            public int Start { get; set; }
            public int End { get; set; }
            public float[] Data { get; set; }
            public float[] DataInterpol { get; set; }
            public int MaxAcp { get; set; }
            private int porog;

            public CalcAcParamsData(Acoustic ac, float[] data, int start, int end, int maxAcp, int porog)
            {
                Acoustic = ac;
                Start = start;
                End = end;
                // DataInterpol is four times longer than Data, yet CalcParams indexes DataInterpol
                // with Start/End bounds taken against Data.Length, so both arrays must be read
                // with the same sample indices.
                DataInterpol = Interpol(data, 4);
                Data = data;
                MaxAcp = maxAcp;
                this.porog = porog;
            }

            public bool CalcOK
            {
                get
                {
                    // For side channels a zero TA means no threshold crossing was found. Other
                    // channels always report success.
                    if (Acoustic == Acoustic.Left || Acoustic == Acoustic.Right)
                    {
                        return TA != 0;
                    }
                    return true;
                }
            }

            public double AP { get; set; }
            public double AK { get; set; }
            public double TA { get; set; }
            public double TAMS
            {
                // Converts sample ticks to milliseconds at 65.62 ticks per ms. For example, TA
                // 656.2 gives 10000.
                get { return TA * (1000 / 65.62); }
            }
            public double T { get; set; }
            public double TL { get; set; }
            public double TMS
            {
                get { return T * (1000 / 65.62); }
            }
            public double TLMS
            {
                get { return TL * (1000 / 65.62); }
            }

            /// <summary>
            /// Returns the index of the maximum as a double, not the value. If start &gt;= end the
            /// result is 0.
            /// </summary>
            public double CalcMax(int start, int end)
            {
                double dmax = double.MinValue;
                int indx = 0;
                for (int i = start; i < end; i++)
                {
                    if (DataInterpol[i] > dmax)
                    {
                        dmax = DataInterpol[i];
                        indx = i;
                    }

                }
                return indx;


            }

            public void CalcParams()
            {
                if (Acoustic == Acoustic.Left || Acoustic == Acoustic.Right)
                {
                    CalcParamsPorog(porog);
                    return;
                }
                #region AK TA T TL AP
                int i1, i2, i3;
                i1 = Start;
                // i3 is bounded by Data.Length - 1 rather than DataInterpol.Length, so the scan
                // stays in the first quarter of the interpolated buffer.
                i3 = Math.Min(End, Data.Length - 1);
                i2 = (int)CalcMax(i1, i3);
                double d1 = DataInterpol[i1];
                double d2 = DataInterpol[i2];
                double d3 = DataInterpol[i3];

                // i1 walks forward from Start to the first local peak above MaxAcp/10. It reads i1
                // - 1, so Start must be at least 1, and it reads i1 + 1, so End must stay inside
                // the array.
                for (; i1 < End; i1++)
                {
                    // MaxAcp / 10 is integer division. For example, MaxAcp 4095 gives a threshold
                    // of 409.
                    if (DataInterpol[i1] > DataInterpol[i1 - 1] && DataInterpol[i1] > DataInterpol[i1 + 1] && DataInterpol[i1] > MaxAcp / 10)
                    {
                        d1 = DataInterpol[i1];
                        break;
                    }
                }
                // Scans back from the right bound toward the main peak i2 for the last local peak
                // above the same threshold.
                for (; i3 > i2; i3--)
                {
                    if (DataInterpol[i3] > DataInterpol[i3 - 1] && DataInterpol[i3] > DataInterpol[i3 + 1] && DataInterpol[i3] > MaxAcp / 10)
                    {
                        d3 = DataInterpol[i3];
                        break;
                    }
                }
                for (i1 = Start; i1 < End; i1++)
                {
                    if ((d1 / 2) < DataInterpol[i1])
                    {
                        break;
                    }
                }
                // This loop compares against d1/2, not d3/2, so i3 ends at the first point left of
                // i2 that lies above half of the first peak.
                for (i3 = i2; i3 > Start; i3--)
                {
                    if ((d1 / 2) < DataInterpol[i3])
                    {
                        break;
                    }
                }

                double Ad1 = d1;
                double Ad2 = d2;
                double Ad3 = d3;

                // Example with Start=100, i2=160, End=300: (160 + 230)/2 = 195, then 195 + 60 =
                // 255, then 255/2 = 127.5.
                TA = (((Start + (i2 - Start)) + (i2 + End) / 2.0) / 2.0 + (i2 - Start)) / 2.0;

                // Converts ADC counts to millivolts at the probe. The scale is a 1.65 V reference
                // over a 12-bit range of 4096, times a gain of 62, so 4096 counts give 102.3.
                Ad1 *= 1.65 / 4096.0 * 62.0;
                Ad2 *= 1.65 / 4096.0 * 62.0;
                Ad3 *= 1.65 / 4096.0 * 62.0;
                // Ad1 becomes the mean of the first and last peaks.
                Ad1 += Ad3; Ad1 /= 2;
                // T and TL are only clamped here and are never computed in this path, so they hold
                // whatever earlier calls left.
                if (TL > 5.3)
                {
                    TL = 5.3;
                }
                if (T > 7.63)
                {
                    T = 7.63;
                }


                double AltGas = 48.247;
                // Math.Log10 gives these figures in decibels. The first AP value is used only as
                // the divisor on the next line.
                AP = Math.Round(20 * Math.Log10(Ad1 / 1000.0 / 1.03 / (0.1 / (0.09 + TLMS * 2.38))) + AltGas + 6 - 12, 1);
                AP = Math.Round(20 * Math.Log10(Ad2 / 1000.0 / AP) + AltGas + 3 - 4, 1);
                AK = Math.Round(20 * Math.Log10((Ad3 / 1000.0) / 1.03 / (0.4 / (0.52 + 1.38 * (TLMS + TAMS)))) + AltGas + 6.5 - 2.4, 1);
                #endregion
            }

            public void CalcParamsPorog(int porog)
            {
                // Everything is zeroed first, so a side channel with no samples above porog keeps
                // T, TA and TL at 0 and CalcOK reports false.
                T = 0; TA = 0; TL = 0; AP = 0; AK = 0;
                if (Acoustic == Acoustic.Left || Acoustic == Acoustic.Right)
                {
                    double pta = 0, ta = 0;
                    {
                        double pt = 0, t = 0;
                        for (int i = Start; i < End; i++)
                        {
                            if (Data[i] > porog)
                            {
                                t += i;
                                pt += Data[i] - porog;
                            }
                        }
                        // T is the sum of indices above the threshold divided by the window
                        // length, not their mean index. A sample at index 150 alone in a 100-wide
                        // window gives T = 1.5.
                        T = t / (End - Start);
                    }
                    {
                        double pt = 0, t = 0;
                        for (int i = Start; i < End; i++)
                        {
                            if (Data[i] > porog)
                            {
                                t += i;
                                pt += (Data[i] - porog);
                                pta += (Data[i] - porog) * i;
                                // ta is the amplitude-weighted centroid of the excess over porog,
                                // but only TA, the index sum over the window, is stored.
                                ta = pta / pt;
                            }
                        }
                        TA = t / (End - Start);
                    }
                    {
                        int t2 = porog;
                        bool find1 = false, find2 = false;
                        int n = 0;
                        // The threshold rises by one each pass. The loop is capped at 10000 passes
                        // per sample of window width.
                        while (n < (End - Start)* 10000)
                        {
                            double pt = 0, t = 0;
                            for (int i = Start; i < End; i++)
                            {
                                if (Data[i] > t2)
                                {
                                    t += i;
                                    pt += Data[i] - t2;
                                }
                            }

                            // t is a sum of non-negative indices, so these negative comparisons
                            // are never true when Start is non-negative.
                            if (((t / (End - Start)) == -1 || (t / (End - Start)) == -2 || (t / (End - Start)) == -3) && !find1)
                            {
                                double kk = 0, mm = 0;
                                for (int i = (int)T; i < End; i++)
                                {
                                    if (Data[i] <= t2)
                                    {
                                        kk = i;
                                        break;
                                    }
                                }
                                for (int i = (int)T; i > Start; i--)
                                {
                                    if (Data[i] <= t2)
                                    {
                                        mm = i;
                                        break;
                                    }
                                }
                                double w = 12000, rr;
                                for (int i = (int)mm; i < kk; i++)
                                {
                                    rr = Math.Abs(i - T);
                                    if (rr <= w)
                                    {
                                        w = rr;
                                        TA = i;
                                    }
                                }
                                find1 = true;
                            }
                            if (find1 && ((t / (End - Start)) == -1 || (t / (End - Start)) == -2 || (t / (End - Start)) == -3))
                            {
                                TL = t2;
                                find2 = true; ;
                            }
                            // Exits only if all five parameters equal 1 at once.
                            if (1 == AP && 1 == AK && 1 == TL && 1 == TA && 1 == T)
                                return;
                            t2++;
                            n++;
                        }
                    }
                    return;
                }

                #region AP
                {
                    int indx = 0;

                    for (int i = Start; i < End; i++)
                    {

                        // indx begins at 0, so Data[0] is the starting reference and index 0 is
                        // reported when nothing in the window beats it.
                        if (Data[i] >= porog && Data[i] > Data[indx])
                        {
                            indx = i;
                        }
                    }
                    AP = indx;
                }
                #endregion
                #region AK
                {
                    // Searches backward from End + (End - Start), a window-width beyond End, so
                    // Data must hold at least 2*End - Start + 1 samples.
                    int indx = End + (End - Start);
                    for (int i = indx; i > End; --i)
                    {
                        if (Data[i] >= porog)
                        {
                            indx = i;
                            break;
                        }
                    }
                    AK = indx;
                }
                #endregion
                #region TA
                {
                    int indx = -1;
                    for (int i = Start; i < End; ++i)
                    {
                        if (Data[i] > porog)
                        {
                            indx = i;
                            break;
                        }
                    }

                    // Stays -1 when no sample exceeds porog.
                    TA = indx;
                }
                #endregion
                #region T
                {
                    int indx = End + (End - Start);
                    for (int i = indx; i > End; --i)
                    {
                        if (Data[i] > porog)
                        {
                            indx = i;
                            break;
                        }
                    }

                    T = indx;
                }
                #endregion
                #region TL
                {
                    double[] ff = new double[End - Start];
                    {
                        int n = 0;
                        for (int i = Start; i < End; i++)
                        {
                            ff[n++] = Data[i];
                        }
                    }
                    List<int> l = new List<int>();
                    int ind = 0;
                    {
                        // Collects positions where the signal falls on the next sample. The first
                        // and last entries of l are skipped below.
                        for (int i = 1; i < ff.Length - 1; ++i)
                        {
                            if (ff[i] > ff[i + 1])
                            {
                                l.Add(i + this.Start);
                            }
                        }
                        for (int n = 1; n < l.Count - 1; ++n)
                        {
                            // Accepts a falling point whose value lies within 50% of porog. For
                            // example, porog 200 accepts values from 100 to 300. A porog of 0
                            // divides by zero and gives NaN or infinity, so nothing matches.
                            if (1.0 - ((float)Math.Abs(Data[l[n]] - porog) / porog) > 0.5)
                            {
                                ind = l[n];
                                break;
                            }
                        }
                    }
                    TL = ind;
                }
                #endregion
                if (1 == AP && 1 == AK && 1 == TL && 1 == TA && 1 == T)
                {
                    return;
                }
                // Repeats with porog lowered by one until every parameter is non-zero. TA reaching
                // -1 counts as non-zero, and a window that never yields a TL keeps lowering porog
                // without a floor.
                while (AP == 0 || AK == 0 || TL == 0 || TA == 0 || T == 0)
                {
                    #region AP
                    {
                        int indx = 0;

                        for (int i = Start; i < End; i++)
                        {

                            if (Data[i] >= porog && (indx == 0 || Data[i] > Data[indx]))
                            {
                                indx = i;
                            }
                        }
                        AP = indx;
                    }
                    #endregion
                    #region AK
                    {
                        int indx = End + (End - Start);
                        for (int i = indx; i > End; --i)
                        {
                            if (Data[i] >= porog)
                            {
                                indx = i;
                                break;
                            }
                        }
                        AK = indx;
                    }
                    #endregion
                    #region TA
                    {
                        int indx = -1;
                        for (int i = Start; i < End; ++i)
                        {
                            if (Data[i] > porog)
                            {
                                indx = i;
                                break;
                            }
                        }

                        TA = indx;
                    }
                    #endregion
                    #region T
                    {
                        int indx = End + (End - Start);
                        for (int i = indx; i > End; --i)
                        {
                            if (Data[i] > porog)
                            {
                                indx = i;
                                break;
                            }
                        }

                        T = indx;
                    }
                    #endregion
                    #region TL                    
                    {
                        #region переделанный
                        {
                            double[] ff = new double[End - Start];
                            {
                                int n = 0;
                                for (int i = Start; i < End; i++)
                                {
                                    ff[n++] = Data[i];
                                }
                            }
                            List<int> l = new List<int>();
                            int ind = 0;
                            {
                                for (int i = 1; i < ff.Length - 1; ++i)
                                {
                                    if (ff[i] > ff[i + 1])
                                    {
                                        l.Add(i + this.Start);
                                    }
                                }
                                for (int n = 1; n < l.Count - 1; ++n)
                                {
                                    if (1.0 - ((float)Math.Abs(Data[l[n]] - porog) / porog) >= 0.5)
                                    {
                                        // The repeat pass shifts TL five samples earlier and uses
                                        // >= where the first pass uses >.
                                        ind = l[n] - 5;
                                        break;
                                    }
                                }
                            }
                            TL = ind;
                        }
                        #endregion

                    }
                    #endregion

                    porog -= 1;
                }
            }


            /// <summary>
            /// Linear upsampling by koef: each source step i fills res[i*koef .. i*koef+koef-1]
            /// with values blended from d[i] to d[i+1]. Example with koef 4, d[i]=100 and
            /// d[i+1]=200: the slots get 100, 125, 150, 175. The last koef slots stay 0 because
            /// there is no d[i+1] for the final sample.
            /// </summary>
            public static float[] Interpol(float[] d, int koef)
            {
                float[] res = new float[d.Length * koef];

                for (int k = 0; k < res.Length; k++)
                    res[k] = 0;

                for (int i = 0; i + 1 < d.Length; i++)
                {
                    float dist = 1.0F / koef;
                    float start = d[i];
                    float end = d[i + 1];

                    // A float step of 1/koef can accumulate error for koef values that are not
                    // powers of two, but the (int)(j*koef) cast keeps the index inside the block
                    // of koef slots for sample i.
                    for (float j = 0; j < 1; j += dist)
                    {
                        // Each blended value is rounded through Convert.ToUInt16, so fractions are
                        // lost and a negative or above-65535 blend throws OverflowException.
                        res[i * koef + (int)(j * koef)] = Convert.ToUInt16(start * (1 - j) + end * j);
                    }
                }
                return res;
            }
        }
#endif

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
