/*
 * A WinForms panel that shows the state of a device link: frame counters and CRC state in the log
 * label, an error label, a loading-mode label, and one module control per tool address inside
 * flowLayoutPanel1. Module controls carry their integer address in Tag, and FindToolModule uses
 * that to route SetCommandvalue and SetFps values to the right one. The two button handlers go
 * through the static DramenoMPlugin.Active and do nothing while it is null. SmToolType should be
 * set before SetTools, because SetTools compares against it to choose which tool shows the
 * installation group and supplies oldZu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno.Plugins;
using DramenoM;

namespace DramenoM
{
    public class DramenoMControl : UserControl
    {
        private bool isLoading;
        private bool loadingModeApplied;
        /// <summary>
        /// Count passed to the previous SetInfo call, kept so a change can be shown in red.
        /// </summary>
        private int crcErrorCount;
        /// <summary>
        /// Address of the last tool in SetTools whose DeviceType equals SmToolType; the
        /// address-change command sends it as the current address.
        /// </summary>
        private int oldZu;
        private int smToolType = 1;
        private IContainer components = null;
        private Label label_log;
        private GroupBox groupBox_log;
        private GroupBox groupBox_detectors;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel panel_empty;
        private Label label1;
        private Button buttonShowShmMode;
        private Panel panel1;
        private GroupBox groupBox_installation;
        private Button setZuButton;
        private NumericUpDown numericUpDown_newZU;
        private Label label3;
        private CheckBox checkBox_DoDecodeRS;
        private Label loadingModeLabel;
        public Label StationStatus_label;
        private GroupBox groupBox_metodics;
        private Panel panel2;

        public DramenoMControl()
        {
            this.InitializeComponent();
        }

        public void SetError(string err)
        {
            if (err != null)
            {
                this.label1.Visible = true;
                this.label1.Text = err;
                return;
            }
            this.label1.Visible = false;
        }

        public void SetLoadingMode(bool isLoading)
        {
            // Visibility is applied on the first call and then only on a change, so repeated calls
            // with the same value leave any other changes to these controls in place.
            if (!this.loadingModeApplied || isLoading != this.isLoading)
            {
                this.loadingModeApplied = true;
                this.groupBox_detectors.Visible = !isLoading;
                this.loadingModeLabel.Visible = isLoading;
            }
            this.isLoading = isLoading;
        }

        public void StartRegistring()
        {
            this.buttonShowShmMode.Enabled = false;
        }

        public void StopRegistring()
        {
            this.buttonShowShmMode.Enabled = true;
        }

        public void SetInfo(DramenoInfoFrame f, string errStat, int crcErrCount)
        {
            string str = string.Format("t:{0}; добавлен:{1}; всего:{2};", f.Time, f.Counter, f.CmdCount);
            if (!f.CrcOK)
            {
                str = "CRC error!!!";
            }
            this.label_log.Text = str + " " + errStat;
            // Red when the frame fails CRC, or when the count differs from the previous call. For
            // example, a previous count of 3 and now 4 gives red, and a following call that still
            // passes 4 gives black.
            this.label_log.ForeColor = f.CrcOK ? (crcErrCount != this.crcErrorCount ? Color.Red : Color.Black) : Color.Red;
            this.crcErrorCount = crcErrCount;
        }

        public int SmToolType
        {
            get => this.smToolType;
            set
            {
                this.smToolType = value;
            }
        }

        public void SetTools(HardFlash[] tools)
        {
            // Every tool is checked against SmToolType, including tools whose address already has
            // a control. Only addresses without an existing control get a new one, so repeated
            // calls add no duplicates.
            for (int index = 0; index < tools.Length; ++index)
            {
                HardFlash hardFlash = tools[index];
                if (this.SmToolType == hardFlash.DeviceType)
                {
                    this.groupBox_installation.Visible = true;
                    this.oldZu = hardFlash.Adress;
                }
                if (this.FindToolModule(hardFlash.Adress) == null)
                {
                    // Tag holds the address, which is the key FindToolModule matches on.
                    this.flowLayoutPanel1.Controls.Add(new DramenoModuleControl(hardFlash)
                    {
                        Tag = hardFlash.Adress
                    });
                }
            }
        }

        public void SetCommandvalue(int adr, string cmdName, Decimal value)
        {
            DramenoModuleControl toolModule = this.FindToolModule(adr);
            if (toolModule == null)
                return;
            toolModule.SetCommandValue(cmdName, value);
        }

        /// <summary>
        /// Only DramenoModuleControl children with an int Tag are considered, so
        /// groupBox_installation, which also sits in this panel, is skipped. The first match wins,
        /// and the result is null when none matches.
        /// </summary>
        private DramenoModuleControl FindToolModule(int adr) => this.flowLayoutPanel1.Controls.Cast<Control>().Where<Control>((Func<Control, bool>)(c => c is DramenoModuleControl && c.Tag is int)).FirstOrDefault<Control>((Func<Control, bool>)(c => (int)c.Tag == adr)) as DramenoModuleControl;

        public void SetFps(int adr, double fps)
        {
            DramenoModuleControl toolModule = this.FindToolModule(adr);
            if (toolModule == null)
                return;
            toolModule.SetFps(fps);
        }

        private void buttonShowShmMode_Click(object sender, EventArgs e)
        {
            // Disabled for the duration of the call; the finally block re-enables it on an early
            // return or an exception.
            this.buttonShowShmMode.Enabled = false;
            try
            {
                if (DramenoMPlugin.Active == null)
                    return;
                DramenoMPlugin.Active.ShowShmModeSelector(true);
            }
            finally
            {
                this.buttonShowShmMode.Enabled = true;
            }
        }

        private void SetZuButton_Click(object sender, EventArgs e)
        {
            this.setZuButton.Enabled = false;
            try
            {
                if (DramenoMPlugin.Active == null)
                    return;
                // One command is sent, carrying oldZu and the selected new value. The numeric
                // control limits that value to the range 0 to 7.
                DramenoMPlugin.Active.SendDramenoCommands(new DramenoCmd[]
                {
                    new DramenoCmd(36, 1, this.oldZu, (int)this.numericUpDown_newZU.Value)
                });
            }
            finally
            {
                this.setZuButton.Enabled = true;
            }
        }

        public void SetStationStatus(string stat) => this.StationStatus_label.Text = stat;

        /// <summary>
        /// Writes a static flag on Drameno255Frame, so it affects every frame rather than just this
        /// control.
        /// </summary>
        private void checkBoxRsDecode_CheckedChanged(object sender, EventArgs e) => Drameno255Frame.DoDecodeRS = this.checkBox_DoDecodeRS.Checked;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_log = new Label();
            this.groupBox_log = new GroupBox();
            this.panel1 = new Panel();
            this.checkBox_DoDecodeRS = new CheckBox();
            this.groupBox_detectors = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.groupBox_installation = new GroupBox();
            this.setZuButton = new Button();
            this.numericUpDown_newZU = new NumericUpDown();
            this.label3 = new Label();
            this.buttonShowShmMode = new Button();
            this.panel_empty = new FlowLayoutPanel();
            this.groupBox_metodics = new GroupBox();
            this.panel2 = new Panel();
            this.StationStatus_label = new Label();
            this.loadingModeLabel = new Label();
            this.label1 = new Label();
            this.groupBox_log.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox_detectors.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox_installation.SuspendLayout();
            ((ISupportInitialize)this.numericUpDown_newZU).BeginInit();
            this.panel_empty.SuspendLayout();
            this.groupBox_metodics.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.label_log.AutoSize = true;
            this.label_log.Location = new Point(3, 29);
            this.label_log.Name = "label_log";
            this.label_log.Size = new Size(13, 13);
            this.label_log.TabIndex = 0;
            this.label_log.Text = "...";
            this.groupBox_log.AutoSize = true;
            this.groupBox_log.Controls.Add((Control)this.panel1);
            this.groupBox_log.Location = new Point(3, 3);
            this.groupBox_log.MinimumSize = new Size(0, 150);
            this.groupBox_log.Name = "groupBox_log";
            this.groupBox_log.Size = new Size(182, 150);
            this.groupBox_log.TabIndex = 1;
            this.groupBox_log.TabStop = false;
            this.groupBox_log.Text = "Основные параметры";
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add((Control)this.checkBox_DoDecodeRS);
            this.panel1.Controls.Add((Control)this.label_log);
            this.panel1.Location = new Point(6, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(170, 48);
            this.panel1.TabIndex = 1;
            this.checkBox_DoDecodeRS.AutoSize = true;
            this.checkBox_DoDecodeRS.Checked = true;
            this.checkBox_DoDecodeRS.CheckState = CheckState.Checked;
            this.checkBox_DoDecodeRS.Location = new Point(6, 3);
            this.checkBox_DoDecodeRS.Name = "checkBox_DoDecodeRS";
            this.checkBox_DoDecodeRS.Size = new Size(118, 17);
            this.checkBox_DoDecodeRS.TabIndex = 1;
            this.checkBox_DoDecodeRS.Text = "Декодировать RS";
            this.checkBox_DoDecodeRS.UseVisualStyleBackColor = true;
            this.checkBox_DoDecodeRS.CheckedChanged += new System.EventHandler(this.checkBoxRsDecode_CheckedChanged);
            this.groupBox_detectors.AutoSize = true;
            this.groupBox_detectors.Controls.Add((Control)this.flowLayoutPanel1);
            this.groupBox_detectors.Location = new Point(3, 222);
            this.groupBox_detectors.Name = "groupBox_detectors";
            this.groupBox_detectors.Size = new Size(182, 144);
            this.groupBox_detectors.TabIndex = 2;
            this.groupBox_detectors.TabStop = false;
            this.groupBox_detectors.Text = "Детекторы";
            this.groupBox_detectors.Visible = false;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add((Control)this.groupBox_installation);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(6, 19);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(170, 106);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            this.groupBox_installation.Controls.Add((Control)this.setZuButton);
            this.groupBox_installation.Controls.Add((Control)this.numericUpDown_newZU);
            this.groupBox_installation.Controls.Add((Control)this.label3);
            this.groupBox_installation.Controls.Add((Control)this.buttonShowShmMode);
            this.groupBox_installation.Location = new Point(3, 3);
            this.groupBox_installation.Name = "groupBox_installation";
            this.groupBox_installation.Size = new Size(158, 100);
            this.groupBox_installation.TabIndex = 5;
            this.groupBox_installation.TabStop = false;
            this.groupBox_installation.Text = "Установка";
            this.groupBox_installation.Visible = false;
            this.setZuButton.Location = new Point(68, 67);
            this.setZuButton.Name = "setZuButton";
            this.setZuButton.Size = new Size(75, 23);
            this.setZuButton.TabIndex = 4;
            this.setZuButton.Text = "Set";
            this.setZuButton.UseVisualStyleBackColor = true;
            this.setZuButton.Click += new EventHandler(this.SetZuButton_Click);
            this.numericUpDown_newZU.Location = new Point(8, 70);
            this.numericUpDown_newZU.Maximum = new Decimal(new int[4]
            {
        7,
        0,
        0,
        0
            });
            this.numericUpDown_newZU.Name = "numericUpDown_newZU";
            this.numericUpDown_newZU.Size = new Size(54, 20);
            this.numericUpDown_newZU.TabIndex = 3;
            this.numericUpDown_newZU.Value = new Decimal(new int[4]
            {
        1,
        0,
        0,
        0
            });
            this.label3.AutoSize = true;
            this.label3.Location = new Point(5, 54);
            this.label3.Name = "label3";
            this.label3.Size = new Size(57, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Новый ЗУ";
            this.buttonShowShmMode.Location = new Point(9, 24);
            this.buttonShowShmMode.Name = "buttonShowShmMode";
            this.buttonShowShmMode.Size = new Size(132, 23);
            this.buttonShowShmMode.TabIndex = 1;
            this.buttonShowShmMode.Text = "Режимы регистрации";
            this.buttonShowShmMode.UseVisualStyleBackColor = true;
            this.buttonShowShmMode.Click += new EventHandler(this.buttonShowShmMode_Click);
            this.panel_empty.AutoSize = true;
            this.panel_empty.Controls.Add((Control)this.groupBox_log);
            this.panel_empty.Controls.Add((Control)this.groupBox_metodics);
            this.panel_empty.Controls.Add((Control)this.groupBox_detectors);
            this.panel_empty.Controls.Add((Control)this.loadingModeLabel);
            this.panel_empty.Controls.Add((Control)this.label1);
            this.panel_empty.FlowDirection = FlowDirection.TopDown;
            this.panel_empty.Location = new Point(3, 3);
            this.panel_empty.Name = "panel_empty";
            this.panel_empty.Size = new Size(235, 417);
            this.panel_empty.TabIndex = 3;
            this.panel_empty.WrapContents = false;
            this.groupBox_metodics.AutoSize = true;
            this.groupBox_metodics.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.groupBox_metodics.Controls.Add((Control)this.panel2);
            this.groupBox_metodics.Location = new Point(3, 159);
            this.groupBox_metodics.Name = "groupBox_metodics";
            this.groupBox_metodics.Size = new Size(182, 57);
            this.groupBox_metodics.TabIndex = 8;
            this.groupBox_metodics.TabStop = false;
            this.groupBox_metodics.Text = "Работа с методиками";
            this.panel2.AutoSize = true;
            this.panel2.Controls.Add((Control)this.StationStatus_label);
            this.panel2.Location = new Point(12, 19);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(164, 19);
            this.panel2.TabIndex = 8;
            this.StationStatus_label.AutoSize = true;
            this.StationStatus_label.Location = new Point(6, 3);
            this.StationStatus_label.Margin = new Padding(3);
            this.StationStatus_label.Name = "stationStatus_label";
            this.StationStatus_label.Size = new Size(13, 13);
            this.StationStatus_label.TabIndex = 7;
            this.StationStatus_label.Text = "...";
            this.loadingModeLabel.AutoSize = true;
            this.loadingModeLabel.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            this.loadingModeLabel.Location = new Point(3, 369);
            this.loadingModeLabel.Margin = new Padding(3, 0, 3, 3);
            this.loadingModeLabel.Name = "loadingModeLabel";
            this.loadingModeLabel.Size = new Size(228, 32);
            this.loadingModeLabel.TabIndex = 6;
            this.loadingModeLabel.Text = "Загрузочный режим";
            this.loadingModeLabel.Visible = false;
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(3, 404);
            this.label1.Name = "label1";
            this.label1.Size = new Size(13, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "...";
            this.label1.Visible = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add((Control)this.panel_empty);
            this.Name = "DramenoM1UserControl";
            this.Size = new Size(241, 427);
            this.Tag = "DramenoM";
            this.groupBox_log.ResumeLayout(false);
            this.groupBox_log.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox_detectors.ResumeLayout(false);
            this.groupBox_detectors.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBox_installation.ResumeLayout(false);
            this.groupBox_installation.PerformLayout();
            ((ISupportInitialize)this.numericUpDown_newZU).EndInit();
            this.panel_empty.ResumeLayout(false);
            this.panel_empty.PerformLayout();
            this.groupBox_metodics.ResumeLayout(false);
            this.groupBox_metodics.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
