/*
 * Windows Forms panel for editing and sending device settings (a delay, two DAC values and four
 * X/Y window pairs) and for firing named registrator commands. Each settings button copies its
 * numeric values into m_Device.Config, calls Save, then calls the matching Send method, so the
 * stored config is written before the device is updated. Command buttons go through RunCommand,
 * which does nothing unless the current registrator is connected and is a VulcanRegistrator. The
 * settings handlers and link handlers read m_Device, which only the device-taking constructor
 * sets.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class XCODeviceControlForm : Form
    {
        /// <summary>
        /// Plugin whose Config the handlers write and save, and whose send and warning methods they
        /// call.
        /// </summary>
        XcoPlugin m_Device;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox settingsGroupBox;
        private System.Windows.Forms.Label delayLabel;
        private System.Windows.Forms.Label dac1Label;
        private System.Windows.Forms.FlowLayoutPanel windowsFlowPanel;
        private System.Windows.Forms.Panel window1Panel;
        private System.Windows.Forms.NumericUpDown window1XNumeric;
        private System.Windows.Forms.Label window1Label;
        private System.Windows.Forms.NumericUpDown window1YNumeric;
        private System.Windows.Forms.Panel window2Panel;
        private System.Windows.Forms.NumericUpDown window2XNumeric;
        private System.Windows.Forms.Label window2Label;
        private System.Windows.Forms.NumericUpDown window2YNumeric;
        private System.Windows.Forms.Panel window3Panel;
        private System.Windows.Forms.NumericUpDown window3XNumeric;
        private System.Windows.Forms.Label window3Label;
        private System.Windows.Forms.NumericUpDown window3YNumeric;
        private System.Windows.Forms.Panel window4Panel;
        private System.Windows.Forms.NumericUpDown window4XNumeric;
        private System.Windows.Forms.Label window4Label;
        private System.Windows.Forms.NumericUpDown window4YNumeric;
        private System.Windows.Forms.Button saveWindowsButton;
        private System.Windows.Forms.NumericUpDown dac1Numeric;
        private System.Windows.Forms.Button setDelayButton;
        private System.Windows.Forms.NumericUpDown delayNumeric;
        private System.Windows.Forms.Button setDacButton;
        private System.Windows.Forms.Label dac2Label;
        private System.Windows.Forms.NumericUpDown dac2Numeric;
        private System.Windows.Forms.Button deleteLinkButton;
        private System.Windows.Forms.Button linkButton;
        private System.Windows.Forms.Button supervisorCommandButton;
        private System.Windows.Forms.Button supervisorCheckButton;
        private System.Windows.Forms.GroupBox supervisorLinkGroupBox;
        private System.Windows.Forms.GroupBox boardsGroupBox;
        private System.Windows.Forms.Button calibrateClockButton;
        private System.Windows.Forms.Label clockLabel;
        private System.Windows.Forms.NumericUpDown clockNumeric;
        private System.Windows.Forms.Button channelCheckButton;
        private System.Windows.Forms.Button materialCheckButton;
        private System.Windows.Forms.GroupBox supervisorGroupBox;

        /// <summary>
        /// Chains to the parameterless constructor so every control exists before the device is
        /// stored.
        /// </summary>
        public XCODeviceControlForm(XcoPlugin device) : this()
        {
            m_Device = device;
        }

        public XCODeviceControlForm()
        {
            InitializeComponent();

            // Built after InitializeComponent so that the controls it is given already exist.
            Brideno.Controls.FormItemsMover mover = new Controls.FormItemsMover(this);
        }

        /// <summary>
        /// Wired to setDelayButton's Click. delayNumeric's Maximum is 255, so Delay is stored in
        /// the range 0 to 255.
        /// </summary>
        private void OnNumericValueChanged(object sender, EventArgs e)
		{ 
			m_Device.Config.Delay = (int)delayNumeric.Value;
            m_Device.Config.Save();
            m_Device.SendDelayCmd();
		}

		/// <summary>
		/// Wired to setDacButton's Click. Both DAC inputs have a Maximum of 4095, so each value
		/// fits in 12 bits. dac1Numeric starts at 4095 and dac2Numeric starts at 0.
		/// </summary>
		private void OnTestButtonClick(object sender, EventArgs e)
		{
			m_Device.Config.DAC1 = (int)dac1Numeric.Value;
            m_Device.Config.DAC2 = (int)dac2Numeric.Value;
            m_Device.Config.Save();
            m_Device.SendDACCmd();
		}

		/// <summary>
		/// Needs Config.Wins to hold at least four entries, with indexes 0 to 3 matching windows 1
		/// to 4. These inputs keep the NumericUpDown defaults, so each X and Y is an integer from 0
		/// to 100.
		/// </summary>
		private void OnSaveWindowsBtnClick(object sender, EventArgs e)
		{
			XCOConfig config = m_Device.Config;
			config.Wins[0].X = (int)window1XNumeric.Value ;
			config.Wins[0].Y = (int)window1YNumeric.Value;
            config.Wins[1].X = (int)window2XNumeric.Value;
            config.Wins[1].Y = (int)window2YNumeric.Value;
            config.Wins[2].X = (int)window3XNumeric.Value;
            config.Wins[2].Y  = (int)window3YNumeric.Value;
            config.Wins[3].X = (int)window4XNumeric.Value;
            config.Wins[3].Y = (int)window4YNumeric.Value;
            config.Save();
            m_Device.SendWinsCmd();
		}

        private void OnRescanClick(object sender, EventArgs e)
        {

        }

        private void OnSupervisorLinkedClick(object sender, EventArgs e)
        {
            // Only an explicit Yes continues. Closing the box or choosing No returns before any
            // command is sent.
            if (MessageBox.Show("Подтвердить линковку?", "Подтверждение линковки", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                return;

            RunCommand("SupervisorLink");
            // Runs even when RunCommand skipped the command, so the warning can show with no link
            // sent.
            m_Device.ShowWarning();
        }

        private void OnSupervisorClearLink(object sender, EventArgs e)
        {
            RunCommand("SupervisorDeleteLink");
            // Hides the warning whether or not the delete command was actually sent.
            m_Device.HideWarning();
        }

        private void OnCheckClick(object sender, EventArgs e)
        {
            RunCommand("SupervisorCheck");
        }

        /// <summary>
        /// Sends the command only while Registrator.Current is connected and is a
        /// VulcanRegistrator. Any other state drops the command without a message.
        /// </summary>
        void RunCommand(string command)
        {
            if (Brideno.Registrator.CurrentConnected)
            {
                if (Brideno.Registrator.Current is Brideno.VulcanRegistrator)
                {
                    Brideno.VulcanRegistrator registrator = Brideno.Registrator.Current as Brideno.VulcanRegistrator;
                    registrator.PerformComand(new Brideno.RegCommand(command), null);
                }
            }
        }

        private void OnSupervisorCommandClick(object sender, EventArgs e)
        {
            RunCommand("SupervisorCommand");
        }

        private void PerformChannelCheckClick(object sender, EventArgs e)
        {
            RunCommand("CheckChannelNumberBoard");
        }

        private void PerformMaterialCheckClick(object sender, EventArgs e)
        {
            RunCommand("CheckMaterialBoard");
        }

        private void PerformClockCalibrate(object sender, EventArgs e)
        {
            // clockNumeric ranges from 0 to 255 and starts at 128. The value is appended with no
            // separator, so 128 gives "CalibrateClock128".
            int value = (int)clockNumeric.Value;
            RunCommand("CalibrateClock"+value.ToString());
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, before the base form
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, nests them, sets their ranges and wires the Click handlers.
        /// Layout and numeric initialization are suspended until all properties are set, then
        /// resumed in nesting order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XCODeviceControlForm));
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.supervisorGroupBox = new System.Windows.Forms.GroupBox();
            this.supervisorCommandButton = new System.Windows.Forms.Button();
            this.supervisorCheckButton = new System.Windows.Forms.Button();
            this.supervisorLinkGroupBox = new System.Windows.Forms.GroupBox();
            this.deleteLinkButton = new System.Windows.Forms.Button();
            this.linkButton = new System.Windows.Forms.Button();
            this.delayLabel = new System.Windows.Forms.Label();
            this.dac1Label = new System.Windows.Forms.Label();
            this.windowsFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.window1Panel = new System.Windows.Forms.Panel();
            this.window1XNumeric = new System.Windows.Forms.NumericUpDown();
            this.window1Label = new System.Windows.Forms.Label();
            this.window1YNumeric = new System.Windows.Forms.NumericUpDown();
            this.window2Panel = new System.Windows.Forms.Panel();
            this.window2XNumeric = new System.Windows.Forms.NumericUpDown();
            this.window2Label = new System.Windows.Forms.Label();
            this.window2YNumeric = new System.Windows.Forms.NumericUpDown();
            this.window3Panel = new System.Windows.Forms.Panel();
            this.window3XNumeric = new System.Windows.Forms.NumericUpDown();
            this.window3Label = new System.Windows.Forms.Label();
            this.window3YNumeric = new System.Windows.Forms.NumericUpDown();
            this.window4Panel = new System.Windows.Forms.Panel();
            this.window4XNumeric = new System.Windows.Forms.NumericUpDown();
            this.window4Label = new System.Windows.Forms.Label();
            this.window4YNumeric = new System.Windows.Forms.NumericUpDown();
            this.saveWindowsButton = new System.Windows.Forms.Button();
            this.dac1Numeric = new System.Windows.Forms.NumericUpDown();
            this.setDelayButton = new System.Windows.Forms.Button();
            this.delayNumeric = new System.Windows.Forms.NumericUpDown();
            this.setDacButton = new System.Windows.Forms.Button();
            this.dac2Label = new System.Windows.Forms.Label();
            this.dac2Numeric = new System.Windows.Forms.NumericUpDown();
            this.boardsGroupBox = new System.Windows.Forms.GroupBox();
            this.calibrateClockButton = new System.Windows.Forms.Button();
            this.clockLabel = new System.Windows.Forms.Label();
            this.clockNumeric = new System.Windows.Forms.NumericUpDown();
            this.channelCheckButton = new System.Windows.Forms.Button();
            this.materialCheckButton = new System.Windows.Forms.Button();
            this.settingsGroupBox.SuspendLayout();
            this.supervisorGroupBox.SuspendLayout();
            this.supervisorLinkGroupBox.SuspendLayout();
            this.windowsFlowPanel.SuspendLayout();
            this.window1Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window1XNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.window1YNumeric)).BeginInit();
            this.window2Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window2XNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.window2YNumeric)).BeginInit();
            this.window3Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window3XNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.window3YNumeric)).BeginInit();
            this.window4Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window4XNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.window4YNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dac1Numeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.delayNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dac2Numeric)).BeginInit();
            this.boardsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clockNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // settingsGroupBox
            // 
            this.settingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.settingsGroupBox.Controls.Add(this.supervisorGroupBox);
            this.settingsGroupBox.Controls.Add(this.supervisorLinkGroupBox);
            this.settingsGroupBox.Controls.Add(this.delayLabel);
            this.settingsGroupBox.Controls.Add(this.dac1Label);
            this.settingsGroupBox.Controls.Add(this.windowsFlowPanel);
            this.settingsGroupBox.Controls.Add(this.dac1Numeric);
            this.settingsGroupBox.Controls.Add(this.setDelayButton);
            this.settingsGroupBox.Controls.Add(this.delayNumeric);
            this.settingsGroupBox.Controls.Add(this.setDacButton);
            this.settingsGroupBox.Controls.Add(this.dac2Label);
            this.settingsGroupBox.Controls.Add(this.dac2Numeric);
            this.settingsGroupBox.Location = new System.Drawing.Point(12, 12);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.Size = new System.Drawing.Size(355, 325);
            this.settingsGroupBox.TabIndex = 8;
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.Text = "";
            // 
            // supervisorGroupBox
            // 
            this.supervisorGroupBox.Controls.Add(this.supervisorCommandButton);
            this.supervisorGroupBox.Controls.Add(this.supervisorCheckButton);
            this.supervisorGroupBox.Location = new System.Drawing.Point(146, 89);
            this.supervisorGroupBox.Name = "supervisorGroupBox";
            this.supervisorGroupBox.Size = new System.Drawing.Size(140, 82);
            this.supervisorGroupBox.TabIndex = 12;
            this.supervisorGroupBox.TabStop = false;
            this.supervisorGroupBox.Text = "";
            // 
            // supervisorCommandButton
            // 
            this.supervisorCommandButton.Location = new System.Drawing.Point(17, 49);
            this.supervisorCommandButton.Name = "supervisorCommandButton";
            this.supervisorCommandButton.Size = new System.Drawing.Size(105, 23);
            this.supervisorCommandButton.TabIndex = 1;
            this.supervisorCommandButton.Text = "";
            this.supervisorCommandButton.UseVisualStyleBackColor = true;
            this.supervisorCommandButton.Click += new System.EventHandler(this.OnSupervisorCommandClick);
            // 
            // supervisorCheckButton
            // 
            this.supervisorCheckButton.Location = new System.Drawing.Point(17, 20);
            this.supervisorCheckButton.Name = "supervisorCheckButton";
            this.supervisorCheckButton.Size = new System.Drawing.Size(105, 23);
            this.supervisorCheckButton.TabIndex = 0;
            this.supervisorCheckButton.Text = "";
            this.supervisorCheckButton.UseVisualStyleBackColor = true;
            this.supervisorCheckButton.Click += new System.EventHandler(this.OnCheckClick);
            // 
            // supervisorLinkGroupBox
            // 
            this.supervisorLinkGroupBox.Controls.Add(this.deleteLinkButton);
            this.supervisorLinkGroupBox.Controls.Add(this.linkButton);
            this.supervisorLinkGroupBox.Location = new System.Drawing.Point(146, 190);
            this.supervisorLinkGroupBox.Name = "supervisorLinkGroupBox";
            this.supervisorLinkGroupBox.Size = new System.Drawing.Size(140, 96);
            this.supervisorLinkGroupBox.TabIndex = 11;
            this.supervisorLinkGroupBox.TabStop = false;
            this.supervisorLinkGroupBox.Text = "";
            // 
            // deleteLinkButton
            // 
            this.deleteLinkButton.Location = new System.Drawing.Point(17, 53);
            this.deleteLinkButton.Name = "deleteLinkButton";
            this.deleteLinkButton.Size = new System.Drawing.Size(105, 23);
            this.deleteLinkButton.TabIndex = 3;
            this.deleteLinkButton.Text = "";
            this.deleteLinkButton.UseVisualStyleBackColor = true;
            this.deleteLinkButton.Click += new System.EventHandler(this.OnSupervisorClearLink);
            // 
            // linkButton
            // 
            this.linkButton.Location = new System.Drawing.Point(17, 24);
            this.linkButton.Name = "linkButton";
            this.linkButton.Size = new System.Drawing.Size(105, 23);
            this.linkButton.TabIndex = 2;
            this.linkButton.Text = "";
            this.linkButton.UseVisualStyleBackColor = true;
            this.linkButton.Click += new System.EventHandler(this.OnSupervisorLinkedClick);
            // 
            // delayLabel
            // 
            this.delayLabel.AutoSize = true;
            this.delayLabel.Location = new System.Drawing.Point(23, 16);
            this.delayLabel.Name = "delayLabel";
            this.delayLabel.Size = new System.Drawing.Size(84, 13);
            this.delayLabel.TabIndex = 0;
            this.delayLabel.Text = "";
            // 
            // dac1Label
            // 
            this.dac1Label.AutoSize = true;
            this.dac1Label.Location = new System.Drawing.Point(148, 16);
            this.dac1Label.Name = "dac1Label";
            this.dac1Label.Size = new System.Drawing.Size(36, 13);
            this.dac1Label.TabIndex = 0;
            this.dac1Label.Text = "";
            // 
            // windowsFlowPanel
            // 
            this.windowsFlowPanel.Controls.Add(this.window1Panel);
            this.windowsFlowPanel.Controls.Add(this.window2Panel);
            this.windowsFlowPanel.Controls.Add(this.window3Panel);
            this.windowsFlowPanel.Controls.Add(this.window4Panel);
            this.windowsFlowPanel.Controls.Add(this.saveWindowsButton);
            this.windowsFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.windowsFlowPanel.Location = new System.Drawing.Point(9, 89);
            this.windowsFlowPanel.Name = "windowsFlowPanel";
            this.windowsFlowPanel.Size = new System.Drawing.Size(116, 197);
            this.windowsFlowPanel.TabIndex = 5;
            // 
            // window1Panel
            // 
            this.window1Panel.Controls.Add(this.window1XNumeric);
            this.window1Panel.Controls.Add(this.window1Label);
            this.window1Panel.Controls.Add(this.window1YNumeric);
            this.window1Panel.Location = new System.Drawing.Point(0, 0);
            this.window1Panel.Margin = new System.Windows.Forms.Padding(0);
            this.window1Panel.Name = "window1Panel";
            this.window1Panel.Size = new System.Drawing.Size(112, 42);
            this.window1Panel.TabIndex = 6;
            // 
            // window1XNumeric
            // 
            this.window1XNumeric.Location = new System.Drawing.Point(3, 17);
            this.window1XNumeric.Name = "window1XNumeric";
            this.window1XNumeric.Size = new System.Drawing.Size(50, 20);
            this.window1XNumeric.TabIndex = 4;
            // 
            // window1Label
            // 
            this.window1Label.AutoSize = true;
            this.window1Label.Location = new System.Drawing.Point(3, 0);
            this.window1Label.Name = "window1Label";
            this.window1Label.Size = new System.Drawing.Size(42, 13);
            this.window1Label.TabIndex = 3;
            this.window1Label.Text = "";
            // 
            // window1YNumeric
            // 
            this.window1YNumeric.Location = new System.Drawing.Point(59, 17);
            this.window1YNumeric.Name = "window1YNumeric";
            this.window1YNumeric.Size = new System.Drawing.Size(50, 20);
            this.window1YNumeric.TabIndex = 4;
            // 
            // window2Panel
            // 
            this.window2Panel.Controls.Add(this.window2XNumeric);
            this.window2Panel.Controls.Add(this.window2Label);
            this.window2Panel.Controls.Add(this.window2YNumeric);
            this.window2Panel.Location = new System.Drawing.Point(0, 42);
            this.window2Panel.Margin = new System.Windows.Forms.Padding(0);
            this.window2Panel.Name = "window2Panel";
            this.window2Panel.Size = new System.Drawing.Size(112, 42);
            this.window2Panel.TabIndex = 6;
            // 
            // window2XNumeric
            // 
            this.window2XNumeric.Location = new System.Drawing.Point(3, 17);
            this.window2XNumeric.Name = "window2XNumeric";
            this.window2XNumeric.Size = new System.Drawing.Size(50, 20);
            this.window2XNumeric.TabIndex = 4;
            // 
            // window2Label
            // 
            this.window2Label.AutoSize = true;
            this.window2Label.Location = new System.Drawing.Point(3, 0);
            this.window2Label.Name = "window2Label";
            this.window2Label.Size = new System.Drawing.Size(42, 13);
            this.window2Label.TabIndex = 3;
            this.window2Label.Text = "";
            // 
            // window2YNumeric
            // 
            this.window2YNumeric.Location = new System.Drawing.Point(59, 17);
            this.window2YNumeric.Name = "window2YNumeric";
            this.window2YNumeric.Size = new System.Drawing.Size(50, 20);
            this.window2YNumeric.TabIndex = 4;
            // 
            // window3Panel
            // 
            this.window3Panel.Controls.Add(this.window3XNumeric);
            this.window3Panel.Controls.Add(this.window3Label);
            this.window3Panel.Controls.Add(this.window3YNumeric);
            this.window3Panel.Location = new System.Drawing.Point(0, 84);
            this.window3Panel.Margin = new System.Windows.Forms.Padding(0);
            this.window3Panel.Name = "window3Panel";
            this.window3Panel.Size = new System.Drawing.Size(112, 42);
            this.window3Panel.TabIndex = 6;
            // 
            // window3XNumeric
            // 
            this.window3XNumeric.Location = new System.Drawing.Point(3, 17);
            this.window3XNumeric.Name = "window3XNumeric";
            this.window3XNumeric.Size = new System.Drawing.Size(50, 20);
            this.window3XNumeric.TabIndex = 4;
            // 
            // window3Label
            // 
            this.window3Label.AutoSize = true;
            this.window3Label.Location = new System.Drawing.Point(3, 0);
            this.window3Label.Name = "window3Label";
            this.window3Label.Size = new System.Drawing.Size(42, 13);
            this.window3Label.TabIndex = 3;
            this.window3Label.Text = "";
            // 
            // window3YNumeric
            // 
            this.window3YNumeric.Location = new System.Drawing.Point(59, 17);
            this.window3YNumeric.Name = "window3YNumeric";
            this.window3YNumeric.Size = new System.Drawing.Size(50, 20);
            this.window3YNumeric.TabIndex = 4;
            // 
            // window4Panel
            // 
            this.window4Panel.Controls.Add(this.window4XNumeric);
            this.window4Panel.Controls.Add(this.window4Label);
            this.window4Panel.Controls.Add(this.window4YNumeric);
            this.window4Panel.Location = new System.Drawing.Point(0, 126);
            this.window4Panel.Margin = new System.Windows.Forms.Padding(0);
            this.window4Panel.Name = "window4Panel";
            this.window4Panel.Size = new System.Drawing.Size(112, 42);
            this.window4Panel.TabIndex = 6;
            // 
            // window4XNumeric
            // 
            this.window4XNumeric.Location = new System.Drawing.Point(3, 17);
            this.window4XNumeric.Name = "window4XNumeric";
            this.window4XNumeric.Size = new System.Drawing.Size(50, 20);
            this.window4XNumeric.TabIndex = 4;
            // 
            // window4Label
            // 
            this.window4Label.AutoSize = true;
            this.window4Label.Location = new System.Drawing.Point(3, 0);
            this.window4Label.Name = "window4Label";
            this.window4Label.Size = new System.Drawing.Size(42, 13);
            this.window4Label.TabIndex = 3;
            this.window4Label.Text = "";
            // 
            // window4YNumeric
            // 
            this.window4YNumeric.Location = new System.Drawing.Point(59, 17);
            this.window4YNumeric.Name = "window4YNumeric";
            this.window4YNumeric.Size = new System.Drawing.Size(50, 20);
            this.window4YNumeric.TabIndex = 4;
            // 
            // saveWindowsButton
            // 
            this.saveWindowsButton.Location = new System.Drawing.Point(0, 168);
            this.saveWindowsButton.Margin = new System.Windows.Forms.Padding(0);
            this.saveWindowsButton.Name = "saveWindowsButton";
            this.saveWindowsButton.Size = new System.Drawing.Size(75, 23);
            this.saveWindowsButton.TabIndex = 7;
            this.saveWindowsButton.Text = "";
            this.saveWindowsButton.UseVisualStyleBackColor = true;
            this.saveWindowsButton.Click += new System.EventHandler(this.OnSaveWindowsBtnClick);
            // 
            // dac1Numeric
            // 
            this.dac1Numeric.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dac1Numeric.Location = new System.Drawing.Point(151, 32);
            this.dac1Numeric.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.dac1Numeric.Name = "dac1Numeric";
            this.dac1Numeric.Size = new System.Drawing.Size(50, 22);
            this.dac1Numeric.TabIndex = 1;
            this.dac1Numeric.Value = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            // 
            // setDelayButton
            // 
            this.setDelayButton.Location = new System.Drawing.Point(26, 57);
            this.setDelayButton.Name = "setDelayButton";
            this.setDelayButton.Size = new System.Drawing.Size(75, 23);
            this.setDelayButton.TabIndex = 2;
            this.setDelayButton.Text = "";
            this.setDelayButton.UseVisualStyleBackColor = true;
            this.setDelayButton.Click += new System.EventHandler(this.OnNumericValueChanged);
            // 
            // delayNumeric
            // 
            this.delayNumeric.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.delayNumeric.Location = new System.Drawing.Point(26, 32);
            this.delayNumeric.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.delayNumeric.Name = "delayNumeric";
            this.delayNumeric.Size = new System.Drawing.Size(68, 22);
            this.delayNumeric.TabIndex = 1;
            // 
            // setDacButton
            // 
            this.setDacButton.Location = new System.Drawing.Point(163, 57);
            this.setDacButton.Name = "setDacButton";
            this.setDacButton.Size = new System.Drawing.Size(75, 23);
            this.setDacButton.TabIndex = 2;
            this.setDacButton.Text = "";
            this.setDacButton.UseVisualStyleBackColor = true;
            this.setDacButton.Click += new System.EventHandler(this.OnTestButtonClick);
            // 
            // dac2Label
            // 
            this.dac2Label.AutoSize = true;
            this.dac2Label.Location = new System.Drawing.Point(203, 16);
            this.dac2Label.Name = "dac2Label";
            this.dac2Label.Size = new System.Drawing.Size(36, 13);
            this.dac2Label.TabIndex = 0;
            this.dac2Label.Text = "";
            // 
            // dac2Numeric
            // 
            this.dac2Numeric.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dac2Numeric.Location = new System.Drawing.Point(206, 32);
            this.dac2Numeric.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.dac2Numeric.Name = "dac2Numeric";
            this.dac2Numeric.Size = new System.Drawing.Size(50, 22);
            this.dac2Numeric.TabIndex = 1;
            // 
            // boardsGroupBox
            // 
            this.boardsGroupBox.Controls.Add(this.calibrateClockButton);
            this.boardsGroupBox.Controls.Add(this.clockLabel);
            this.boardsGroupBox.Controls.Add(this.clockNumeric);
            this.boardsGroupBox.Controls.Add(this.channelCheckButton);
            this.boardsGroupBox.Controls.Add(this.materialCheckButton);
            this.boardsGroupBox.Location = new System.Drawing.Point(373, 12);
            this.boardsGroupBox.Name = "boardsGroupBox";
            this.boardsGroupBox.Size = new System.Drawing.Size(169, 174);
            this.boardsGroupBox.TabIndex = 11;
            this.boardsGroupBox.TabStop = false;
            this.boardsGroupBox.Text = "";
            // 
            // calibrateClockButton
            // 
            this.calibrateClockButton.Location = new System.Drawing.Point(23, 129);
            this.calibrateClockButton.Name = "calibrateClockButton";
            this.calibrateClockButton.Size = new System.Drawing.Size(75, 23);
            this.calibrateClockButton.TabIndex = 4;
            this.calibrateClockButton.Text = "";
            this.calibrateClockButton.UseVisualStyleBackColor = true;
            this.calibrateClockButton.Click += new System.EventHandler(this.PerformClockCalibrate);
            // 
            // clockLabel
            // 
            this.clockLabel.AutoSize = true;
            this.clockLabel.Location = new System.Drawing.Point(20, 87);
            this.clockLabel.Name = "clockLabel";
            this.clockLabel.Size = new System.Drawing.Size(57, 13);
            this.clockLabel.TabIndex = 3;
            this.clockLabel.Text = "";
            // 
            // clockNumeric
            // 
            this.clockNumeric.Location = new System.Drawing.Point(23, 103);
            this.clockNumeric.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.clockNumeric.Name = "clockNumeric";
            this.clockNumeric.Size = new System.Drawing.Size(50, 20);
            this.clockNumeric.TabIndex = 2;
            this.clockNumeric.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
            // 
            // channelCheckButton
            // 
            this.channelCheckButton.Location = new System.Drawing.Point(23, 51);
            this.channelCheckButton.Name = "channelCheckButton";
            this.channelCheckButton.Size = new System.Drawing.Size(75, 23);
            this.channelCheckButton.TabIndex = 1;
            this.channelCheckButton.Text = "";
            this.channelCheckButton.UseVisualStyleBackColor = true;
            this.channelCheckButton.Click += new System.EventHandler(this.PerformChannelCheckClick);
            // 
            // materialCheckButton
            // 
            this.materialCheckButton.Location = new System.Drawing.Point(23, 22);
            this.materialCheckButton.Name = "materialCheckButton";
            this.materialCheckButton.Size = new System.Drawing.Size(75, 23);
            this.materialCheckButton.TabIndex = 0;
            this.materialCheckButton.Text = "";
            this.materialCheckButton.UseVisualStyleBackColor = true;
            this.materialCheckButton.Click += new System.EventHandler(this.PerformMaterialCheckClick);
            // 
            // XCODeviceControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 345);
            this.Controls.Add(this.boardsGroupBox);
            this.Controls.Add(this.settingsGroupBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "XCODeviceControlForm";
            this.Text = "";
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.supervisorGroupBox.ResumeLayout(false);
            this.supervisorLinkGroupBox.ResumeLayout(false);
            this.windowsFlowPanel.ResumeLayout(false);
            this.window1Panel.ResumeLayout(false);
            this.window1Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window1XNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.window1YNumeric)).EndInit();
            this.window2Panel.ResumeLayout(false);
            this.window2Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window2XNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.window2YNumeric)).EndInit();
            this.window3Panel.ResumeLayout(false);
            this.window3Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window3XNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.window3YNumeric)).EndInit();
            this.window4Panel.ResumeLayout(false);
            this.window4Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.window4XNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.window4YNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dac1Numeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.delayNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dac2Numeric)).EndInit();
            this.boardsGroupBox.ResumeLayout(false);
            this.boardsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clockNumeric)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
