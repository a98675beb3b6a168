/*
 * Hosts a control window for a CSP_CO plugin. Mode radio buttons are read back through
 * SelectedMode; Mode_Changed then enables the matching panels, pushes the mode to plugin.SetMode
 * and raises ModeChanged. Parameter buttons copy numeric fields into plugin.Config, call Save,
 * then ask the plugin to send the matching command. Registrator buttons build text commands for a
 * connected VulcanRegistrator. SetHighV averages incoming readings and, while tracking is checked,
 * steps the gain. Closing only hides the form until RealClose has been called.
 */
using Brideno.Plugins;
using System.Drawing;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// ЭКРАННАЯ ФОРМА (ЦСП-ЦО)
    /// </summary>
    public class CSP_CO_DeviceControlForm : Form
    {
        #region Ui
        /// <summary>
        /// Supplied by the constructor. It holds the Config that every handler reads and writes,
        /// and it receives every mode and parameter command.
        /// </summary>
        CSP_CO plugin;

        CSP_CO_Mode selected_mode = CSP_CO_Mode.Test;

        /// <summary>
        /// Raised only after plugin.SetMode, so subscribers see a mode that has already been
        /// applied.
        /// </summary>
        public event EventHandler<EventArgs> ModeChanged;

        /// <summary>
        /// Wired to CheckedChanged of every mode, channel and izl radio button. One click in a
        /// radio group fires twice, once for the button being unchecked and once for the new one,
        /// so SetMode and ModeChanged run twice. Each run recomputes everything from the current
        /// radio states.
        /// </summary>
        private void Mode_Changed(object sender, EventArgs e)
        {
            bool work = IsWorkModeSelected();
            channel_gb.Enabled = work;
            izl_gb.Enabled = work;
            mode_izl_enable_label.Visible = IzlON;
            if (IzlON) plugin.ShowWarning();
            else plugin.HideWarning();
            // Example: NoGen or any of the four work modes enables the window fields, while Test
            // or TestAn disables them.
            wins_panel.Enabled = SelectedMode == CSP_CO_Mode.NoGen || IsWorkModeSelected();
            // Test is the only mode that disables the gain controls.
            gain_gb.Enabled = SelectedMode != CSP_CO_Mode.Test;
            test_an_gb.Enabled = SelectedMode == CSP_CO_Mode.TestAn;
            this.selected_mode = SelectedMode;
            ApplyMode();
            ModeChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Stays false until RealClose; read by ChannelForm_FormClosing.
        /// </summary>
        bool forceClose = false;

        /// <summary>
        /// InitializeComponent must run first so the controls exist before config values are loaded
        /// into them. No mode is pushed to the plugin here, because the designer's default radio
        /// states are set before the handlers are attached.
        /// </summary>
        public CSP_CO_DeviceControlForm(CSP_CO plugin)
            : base()
        {
            InitializeComponent();

            this.plugin = plugin;

            XCOConfig conf = plugin.Config;

            // NumericUpDown throws ArgumentOutOfRangeException if conf.Gain lies outside
            // set_gain_dt's range of 0 to 255.
            this.set_gain_dt.Value = conf.Gain;

            // The Wins index and X/Y mapping used here must match the one save_params_btn_Click
            // writes back.
            Brideno.UIUtils.SetValue(this.pow_low_manual_dt, conf.Wins[0].X);
            Brideno.UIUtils.SetValue(this.pow_low_auto_dt, conf.Wins[0].Y);
            Brideno.UIUtils.SetValue(this.wait_time_hz_dt, conf.Wins[1].X);
            Brideno.UIUtils.SetValue(this.osc_poz_dt, conf.Wins[1].Y);
            Brideno.UIUtils.SetValue(this.calibr_manual_dt, conf.Wins[2].X);
            Brideno.UIUtils.SetValue(this.wait_time_dt, conf.Wins[2].Y);
            Brideno.UIUtils.SetValue(this.win3_x_dt, conf.Wins[3].X);
            Brideno.UIUtils.SetValue(this.win3_y_dt, conf.Wins[3].Y);

            Brideno.UIUtils.SetValue(this.testing_time_dt, conf.TestTime.X);
            Brideno.UIUtils.SetValue(this.testing_height_dt, conf.TestTime.Y);
            Brideno.UIUtils.SetValue(this.razd_time_2_dt, conf.RazdTime.X);
            Brideno.UIUtils.SetValue(this.razd_high_2_dt, conf.RazdTime.Y);
        }

        private void mode_gb_Enter(object sender, EventArgs e)
        {
        }

        private void pow_low_manual_dt_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The checks run in order, Test first. Work mode also needs a channel; with none checked,
        /// or with no mode checked, it falls back to Test. Example: mode_work, mode_ch2 and izl_on
        /// checked give No2_izl.
        /// </summary>
        public CSP_CO_Mode SelectedMode
        { 
            get
            {
                if (mode_test.Checked) return CSP_CO_Mode.Test;
                else if (mode_test_an.Checked) return CSP_CO_Mode.TestAn;
                else if (mode_nogen.Checked) return CSP_CO_Mode.NoGen;
                else if (mode_work.Checked)
                {
                    if (mode_ch1.Checked) return izl_on.Checked ? CSP_CO_Mode.No1_izl : CSP_CO_Mode.No1;
                    else if (mode_ch2.Checked) return izl_on.Checked ? CSP_CO_Mode.No2_izl : CSP_CO_Mode.No2;
                    else return CSP_CO_Mode.Test;
                }
                else return CSP_CO_Mode.Test;
            }
        }

        /// <summary>
        /// Each Checked assignment can fire Mode_Changed, so the plugin may briefly receive
        /// intermediate modes. For Test, NoGen and TestAn only the main radio changes, and channel
        /// and izl keep their previous state. Values outside the switch change nothing.
        /// </summary>
        public void SetSelectedMode(CSP_CO_Mode mode)
        {
            switch (mode)
            {
                case CSP_CO_Mode.No1:
                    mode_work.Checked = true;
                    mode_ch2.Checked = false;
                    mode_ch1.Checked = true;
                    izl_on.Checked = false;
                    izl_off.Checked = true;
                    break;
                case CSP_CO_Mode.No1_izl:
                    mode_work.Checked = true;
                    mode_ch2.Checked = false;
                    mode_ch1.Checked = true;
                    izl_on.Checked = true;
                    izl_off.Checked = false;
                    break;
                case CSP_CO_Mode.Test:
                    mode_test.Checked = true;
                    break;
                case CSP_CO_Mode.NoGen:
                    mode_nogen.Checked = true;
                    break;
                case CSP_CO_Mode.No2:
                    mode_work.Checked = true;
                    mode_ch2.Checked = true;
                    mode_ch1.Checked = false;
                    izl_on.Checked = false;
                    izl_off.Checked = true;
                    break;
                case CSP_CO_Mode.No2_izl:
                    mode_work.Checked = true;
                    mode_ch2.Checked = true;
                    mode_ch1.Checked = false;
                    izl_on.Checked = true;
                    izl_off.Checked = false;
                    break;
                case CSP_CO_Mode.TestAn:
                    mode_test_an.Checked = true;
                    break;
                default:
                    break;
            }
        }

        bool IsWorkMode(CSP_CO_Mode mode)
        {
            return mode == CSP_CO_Mode.No1 || mode == CSP_CO_Mode.No1_izl || mode == CSP_CO_Mode.No2 || mode == CSP_CO_Mode.No2_izl;
        }

        bool IsWorkModeSelected()
        {
            return IsWorkMode(SelectedMode);
        }

        /// <summary>
        /// True only for the two _izl modes, which require mode_work plus izl_on.
        /// </summary>
        public bool IzlON =>
            (SelectedMode == CSP_CO_Mode.No1_izl) || (SelectedMode == CSP_CO_Mode.No2_izl);

        /// <summary>
        /// Reads SelectedMode from the radios again rather than the cached selected_mode.
        /// </summary>
        void ApplyMode()
        {
            plugin.SetMode(SelectedMode);
        }

        #endregion

        #region Параметры
        /// <summary>
        /// The decimal control values are cast to int. The config is saved before SendWinsCmd, so
        /// the plugin sends the values just stored.
        /// </summary>
        private void save_params_btn_Click(object sender, EventArgs e)
        {
            XCOConfig conf = plugin.Config;

            conf.Wins[0].X = (int)this.pow_low_manual_dt.Value;
            conf.Wins[0].Y = (int)this.pow_low_auto_dt.Value;

            conf.Wins[1].X = (int)this.wait_time_hz_dt.Value;
            conf.Wins[1].Y = (int)this.osc_poz_dt.Value;

            conf.Wins[2].X = (int)this.calibr_manual_dt.Value;
            conf.Wins[2].Y = (int)this.wait_time_dt.Value;

            conf.Wins[3].X = (int)this.win3_x_dt.Value;
            conf.Wins[3].Y = (int)this.win3_y_dt.Value;

            conf.Save();
            plugin.SendWinsCmd();
        }

        /// <summary>
        /// SetHighV also calls this to apply an automatic gain step.
        /// </summary>
        private void send_params_btn_Click(object sender, EventArgs e)
        {
            XCOConfig conf = plugin.Config;
            conf.Gain = (int)this.set_gain_dt.Value;
            conf.Save();
            plugin.SendGainCmd();
        }
        #endregion

       

        #region Регистрация
        /// <summary>
        /// Does nothing unless a registrator is connected and it is a VulcanRegistrator. Null is
        /// passed as the second argument to PerformComand.
        /// </summary>
        void RunVulcanCommand(string cmd)
        {
            if (Brideno.Registrator.CurrentConnected)
            {
                if (Brideno.Registrator.Current is Brideno.VulcanRegistrator)
                {
                    Brideno.VulcanRegistrator vr = Brideno.Registrator.Current as Brideno.VulcanRegistrator;
                    if (vr != null)
                    {
                        Brideno.RegCommand rc = new Brideno.RegCommand(cmd);
                        vr.PerformComand(rc, null);
                    }
                }
            }
        }

        void x_up_btn_Click(object sender, EventArgs e)
        {
            // Example: xa_dt at its default of 128 produces R[CSP_XA]P[128]; the range is 0 to
            // 255.
            int xa = (int)this.xa_dt.Value;
            // The numeric value is appended as typed, and the string is closed with ']'. The
            // recorder receives the text exactly as it is built here.
            RunVulcanCommand("R[CSP_XA]P[" + xa + "]");
        }

        private void x_down_btn_Click(object sender, EventArgs e)
        {
            RunVulcanCommand("R[CSP_XA]P[DOWN]");
        }

        private void XGr_up_btn_Click(object sender, EventArgs e)
        {
            RunVulcanCommand("R[CSP_XAGR]P[UP]");
        }

        /// <summary>
        /// Test and razd values are stored as Point pairs, and the test channel is 0 to 1023.
        /// Saving happens before SetTestAn.
        /// </summary>
        private void param_test_Click(object sender, EventArgs e)
        {
            XCOConfig conf = plugin.Config;
            conf.TestTime = new Point((int)testing_time_dt.Value, (int)testing_height_dt.Value);
            conf.RazdTime = new Point((int)razd_time_2_dt.Value, (int)razd_high_2_dt.Value);
            conf.TestChNum = (int)test_channel_dt.Value;
            conf.Save();
            plugin.SetTestAn();
        }
        #endregion

        #region Измерение высокого напряжения (в "разделки?")
        /// <summary>
        /// Baseline average, captured when tracking is switched on; SetHighV never changes it.
        /// </summary>
        double old_hv = 0;
        /// <summary>
        /// Every reading is added and then trimmed with Limit(10), whether or not tracking is on.
        /// </summary>
        Brideno.Stat high_v_stat = new Brideno.Stat();
        /// <summary>
        /// Counts down qualifying readings before a gain step is applied.
        /// </summary>
        int wait_change_hv_count = 3;

        /// <summary>
        /// Example: old_hv is 100, avg is 110 and hv_dt is 2. The deviation exceeds 5 and avg rose,
        /// so the step is -2 and gain 128 becomes 126. The counter goes 3→2, 2→1, 1→0 on the first
        /// three qualifying calls, each of which returns early. The fourth call applies the gain
        /// and resets the counter to 3. Readings within 5 of the baseline, or with an out-of-range
        /// gain, leave the counter untouched.
        /// </summary>
        public void SetHighV(double hv)
        {
            high_v_stat.Add(hv);
            high_v_stat.Limit(10);

            double avg = high_v_stat.Avg;

            if (!test_high_v_cb.Checked) return;
            if (Math.Abs(avg - old_hv) <= 5) return;

            int new_gain = (int)set_gain_dt.Value;
            int dt = (int)hv_dt.Value;
            if (avg > old_hv) dt *= -1;
            new_gain += dt;

            // Checking against the control's limits keeps the Value setter from throwing.
            if (new_gain <= set_gain_dt.Maximum && new_gain >= set_gain_dt.Minimum)
            {
                if (wait_change_hv_count-- > 0) return;

                set_gain_dt.Value = new_gain;
                // Reuses the button handler, so the new gain is saved to config and sent.
                send_params_btn_Click(this, EventArgs.Empty);
                wait_change_hv_count = 3;
            }
        }

        private void test_high_v_cb_CheckedChanged(object sender, EventArgs e)
        {
            test_high_v_lb.Visible = test_high_v_cb.Checked;
            // Turning tracking on takes the current average as the new baseline.
            if (test_high_v_cb.Checked)
            {
                old_hv = high_v_stat.Avg;
                test_high_v_lb.Text = old_hv.ToString("") + "";
            }
        }
        #endregion

        #region Закрытие формы при закрытии программы
        /// <summary>
        /// Only sets the flag; a later Close call is what actually closes the form.
        /// </summary>
        public void RealClose()
        {
            forceClose = true;
        }
        /// <summary>
        /// Чтобы форма не закрывалаь при каждом сокрытии, при закрытии формы
        /// прячется окно, не закрывается
        /// </summary>
        private void ChannelForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling keeps the instance, its statistics and its controls alive, so Show can
            // bring it back.
            if (!forceClose)
            {
                this.Hide();
                e.Cancel = true;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposed by Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox registrator_gb;
        private Button x_up_btn;
        private Label xa_label;
        private NumericUpDown xa_dt;
        private Button XGr_up_btn;
        private Button x_down_btn;
        private GroupBox main_gb;
        private GroupBox mode_gb;
        private FlowLayoutPanel wins_panel;
        private Panel win0_panel;
        private NumericUpDown pow_low_manual_dt;
        private Label win0_label;
        private NumericUpDown pow_low_auto_dt;
        private Panel win1_panel;
        private NumericUpDown wait_time_hz_dt;
        private Label win1_label;
        private NumericUpDown osc_poz_dt;
        private Panel win2_panel;
        private NumericUpDown calibr_manual_dt;
        private Label win2_label;
        private NumericUpDown wait_time_dt;
        private Panel win3_panel;
        private NumericUpDown win3_x_dt;
        private Label win3_label;
        private NumericUpDown win3_y_dt;
        private Button save_params_btn;
        private NumericUpDown set_gain_dt;
        private Button send_params_btn;
        private RadioButton mode_test;
        private RadioButton mode_nogen;
        private RadioButton mode_test_an;
        private RadioButton mode_work;
        private NumericUpDown razd_time_2_dt;
        private NumericUpDown razd_high_2_dt;
        private NumericUpDown testing_time_dt;
        private Label testing_label;
        private NumericUpDown testing_height_dt;
        private Label razd_label;
        private Label test_channel_label;
        private NumericUpDown test_channel_dt;
        private Button param_test_btn;
        private GroupBox gain_gb;
        private GroupBox test_an_gb;
        private GroupBox channel_gb;
        private RadioButton mode_ch2;
        private RadioButton mode_ch1;
        private GroupBox izl_gb;
        private RadioButton izl_off;
        private RadioButton izl_on;
        private Label mode_izl_enable_label;
        private GroupBox high_v_gb;
        private Label hv_label;
        private NumericUpDown hv_dt;
        private CheckBox test_high_v_cb;
        private Label test_high_v_lb;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// mode_test, mode_ch1 and izl_off start checked before their handlers are attached.
        /// izl_gb, test_an_gb and mode_test_an start hidden, and the channel, gain, window and test
        /// groups start disabled until Mode_Changed runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSP_CO_DeviceControlForm));
            this.registrator_gb = new System.Windows.Forms.GroupBox();
            this.x_up_btn = new System.Windows.Forms.Button();
            this.xa_label = new System.Windows.Forms.Label();
            this.xa_dt = new System.Windows.Forms.NumericUpDown();
            this.XGr_up_btn = new System.Windows.Forms.Button();
            this.x_down_btn = new System.Windows.Forms.Button();
            this.main_gb = new System.Windows.Forms.GroupBox();
            this.high_v_gb = new System.Windows.Forms.GroupBox();
            this.test_high_v_lb = new System.Windows.Forms.Label();
            this.hv_label = new System.Windows.Forms.Label();
            this.hv_dt = new System.Windows.Forms.NumericUpDown();
            this.test_high_v_cb = new System.Windows.Forms.CheckBox();
            this.mode_izl_enable_label = new System.Windows.Forms.Label();
            this.channel_gb = new System.Windows.Forms.GroupBox();
            this.mode_ch2 = new System.Windows.Forms.RadioButton();
            this.mode_ch1 = new System.Windows.Forms.RadioButton();
            this.gain_gb = new System.Windows.Forms.GroupBox();
            this.send_params_btn = new System.Windows.Forms.Button();
            this.set_gain_dt = new System.Windows.Forms.NumericUpDown();
            this.mode_gb = new System.Windows.Forms.GroupBox();
            this.mode_test_an = new System.Windows.Forms.RadioButton();
            this.mode_test = new System.Windows.Forms.RadioButton();
            this.mode_work = new System.Windows.Forms.RadioButton();
            this.mode_nogen = new System.Windows.Forms.RadioButton();
            this.wins_panel = new System.Windows.Forms.FlowLayoutPanel();
            this.win0_panel = new System.Windows.Forms.Panel();
            this.pow_low_manual_dt = new System.Windows.Forms.NumericUpDown();
            this.win0_label = new System.Windows.Forms.Label();
            this.pow_low_auto_dt = new System.Windows.Forms.NumericUpDown();
            this.win1_panel = new System.Windows.Forms.Panel();
            this.wait_time_hz_dt = new System.Windows.Forms.NumericUpDown();
            this.win1_label = new System.Windows.Forms.Label();
            this.osc_poz_dt = new System.Windows.Forms.NumericUpDown();
            this.win2_panel = new System.Windows.Forms.Panel();
            this.calibr_manual_dt = new System.Windows.Forms.NumericUpDown();
            this.win2_label = new System.Windows.Forms.Label();
            this.wait_time_dt = new System.Windows.Forms.NumericUpDown();
            this.win3_panel = new System.Windows.Forms.Panel();
            this.win3_x_dt = new System.Windows.Forms.NumericUpDown();
            this.win3_label = new System.Windows.Forms.Label();
            this.win3_y_dt = new System.Windows.Forms.NumericUpDown();
            this.save_params_btn = new System.Windows.Forms.Button();
            this.izl_gb = new System.Windows.Forms.GroupBox();
            this.izl_off = new System.Windows.Forms.RadioButton();
            this.izl_on = new System.Windows.Forms.RadioButton();
            this.test_an_gb = new System.Windows.Forms.GroupBox();
            this.param_test_btn = new System.Windows.Forms.Button();
            this.test_channel_label = new System.Windows.Forms.Label();
            this.razd_time_2_dt = new System.Windows.Forms.NumericUpDown();
            this.test_channel_dt = new System.Windows.Forms.NumericUpDown();
            this.razd_label = new System.Windows.Forms.Label();
            this.razd_high_2_dt = new System.Windows.Forms.NumericUpDown();
            this.testing_time_dt = new System.Windows.Forms.NumericUpDown();
            this.testing_height_dt = new System.Windows.Forms.NumericUpDown();
            this.testing_label = new System.Windows.Forms.Label();
            this.registrator_gb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xa_dt)).BeginInit();
            this.main_gb.SuspendLayout();
            this.high_v_gb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hv_dt)).BeginInit();
            this.channel_gb.SuspendLayout();
            this.gain_gb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.set_gain_dt)).BeginInit();
            this.mode_gb.SuspendLayout();
            this.wins_panel.SuspendLayout();
            this.win0_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pow_low_manual_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pow_low_auto_dt)).BeginInit();
            this.win1_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wait_time_hz_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.osc_poz_dt)).BeginInit();
            this.win2_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calibr_manual_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wait_time_dt)).BeginInit();
            this.win3_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.win3_x_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.win3_y_dt)).BeginInit();
            this.izl_gb.SuspendLayout();
            this.test_an_gb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.razd_time_2_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.test_channel_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.razd_high_2_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testing_time_dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testing_height_dt)).BeginInit();
            this.SuspendLayout();
            // 
            // registrator_gb
            // 
            this.registrator_gb.Controls.Add(this.x_up_btn);
            this.registrator_gb.Controls.Add(this.xa_label);
            this.registrator_gb.Controls.Add(this.xa_dt);
            this.registrator_gb.Controls.Add(this.XGr_up_btn);
            this.registrator_gb.Controls.Add(this.x_down_btn);
            this.registrator_gb.Location = new System.Drawing.Point(421, 12);
            this.registrator_gb.Name = "registrator_gb";
            this.registrator_gb.Size = new System.Drawing.Size(169, 174);
            this.registrator_gb.TabIndex = 13;
            this.registrator_gb.TabStop = false;
            this.registrator_gb.Text = "";
            // 
            // x_up_btn
            // 
            this.x_up_btn.Location = new System.Drawing.Point(23, 129);
            this.x_up_btn.Name = "x_up_btn";
            this.x_up_btn.Size = new System.Drawing.Size(75, 23);
            this.x_up_btn.TabIndex = 4;
            this.x_up_btn.Text = "";
            this.x_up_btn.UseVisualStyleBackColor = true;
            this.x_up_btn.Click += new System.EventHandler(this.x_up_btn_Click);
            // 
            // xa_label
            // 
            this.xa_label.AutoSize = true;
            this.xa_label.Location = new System.Drawing.Point(20, 87);
            this.xa_label.Name = "xa_label";
            this.xa_label.Size = new System.Drawing.Size(57, 13);
            this.xa_label.TabIndex = 3;
            this.xa_label.Text = "";
            // 
            // xa_dt
            // 
            this.xa_dt.Location = new System.Drawing.Point(23, 103);
            this.xa_dt.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.xa_dt.Name = "xa_dt";
            this.xa_dt.Size = new System.Drawing.Size(50, 20);
            this.xa_dt.TabIndex = 2;
            this.xa_dt.Value = new decimal(new int[] { 128, 0, 0, 0 });
            // 
            // XGr_up_btn
            // 
            this.XGr_up_btn.Location = new System.Drawing.Point(23, 51);
            this.XGr_up_btn.Name = "XGr_up_btn";
            this.XGr_up_btn.Size = new System.Drawing.Size(75, 23);
            this.XGr_up_btn.TabIndex = 1;
            this.XGr_up_btn.Text = "";
            this.XGr_up_btn.UseVisualStyleBackColor = true;
            this.XGr_up_btn.Click += new System.EventHandler(this.XGr_up_btn_Click);
            // 
            // x_down_btn
            // 
            this.x_down_btn.Location = new System.Drawing.Point(23, 22);
            this.x_down_btn.Name = "x_down_btn";
            this.x_down_btn.Size = new System.Drawing.Size(75, 23);
            this.x_down_btn.TabIndex = 0;
            this.x_down_btn.Text = "";
            this.x_down_btn.UseVisualStyleBackColor = true;
            this.x_down_btn.Click += new System.EventHandler(this.x_down_btn_Click);
            // 
            // main_gb
            // 
            this.main_gb.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.main_gb.Controls.Add(this.mode_izl_enable_label);
            this.main_gb.Controls.Add(this.channel_gb);
            this.main_gb.Controls.Add(this.gain_gb);
            this.main_gb.Controls.Add(this.mode_gb);
            this.main_gb.Controls.Add(this.wins_panel);
            this.main_gb.Location = new System.Drawing.Point(12, 12);
            this.main_gb.Name = "main_gb";
            this.main_gb.Size = new System.Drawing.Size(389, 447);
            this.main_gb.TabIndex = 12;
            this.main_gb.TabStop = false;
            this.main_gb.Text = "";
            // 
            // high_v_gb
            // 
            this.high_v_gb.Controls.Add(this.test_high_v_lb);
            this.high_v_gb.Controls.Add(this.hv_label);
            this.high_v_gb.Controls.Add(this.hv_dt);
            this.high_v_gb.Controls.Add(this.test_high_v_cb);
            this.high_v_gb.Location = new System.Drawing.Point(14, 61);
            this.high_v_gb.Name = "high_v_gb";
            this.high_v_gb.Size = new System.Drawing.Size(193, 75);
            this.high_v_gb.TabIndex = 22;
            this.high_v_gb.TabStop = false;
            this.high_v_gb.Text = "";
            // 
            // test_high_v_lb
            // 
            this.test_high_v_lb.AutoSize = true;
            this.test_high_v_lb.Location = new System.Drawing.Point(7, 55);
            this.test_high_v_lb.Name = "test_high_v_lb";
            this.test_high_v_lb.Size = new System.Drawing.Size(13, 13);
            this.test_high_v_lb.TabIndex = 3;
            this.test_high_v_lb.Text = "";
            this.test_high_v_lb.Visible = false;
            // 
            // hv_label
            // 
            this.hv_label.AutoSize = true;
            this.hv_label.Location = new System.Drawing.Point(89, 9);
            this.hv_label.Name = "hv_label";
            this.hv_label.Size = new System.Drawing.Size(27, 13);
            this.hv_label.TabIndex = 2;
            this.hv_label.Text = "";
            // 
            // hv_dt
            // 
            this.hv_dt.Location = new System.Drawing.Point(92, 25);
            this.hv_dt.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.hv_dt.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.hv_dt.Name = "hv_dt";
            this.hv_dt.Size = new System.Drawing.Size(36, 20);
            this.hv_dt.TabIndex = 1;
            this.hv_dt.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // test_high_v_cb
            // 
            this.test_high_v_cb.AutoSize = true;
            this.test_high_v_cb.Location = new System.Drawing.Point(10, 25);
            this.test_high_v_cb.Name = "test_high_v_cb";
            this.test_high_v_cb.Size = new System.Drawing.Size(48, 17);
            this.test_high_v_cb.TabIndex = 0;
            this.test_high_v_cb.Text = "";
            this.test_high_v_cb.UseVisualStyleBackColor = true;
            this.test_high_v_cb.CheckedChanged += new System.EventHandler(this.test_high_v_cb_CheckedChanged);
            // 
            // mode_izl_enable_label
            // 
            this.mode_izl_enable_label.AutoSize = true;
            this.mode_izl_enable_label.Font = new System.Drawing.Font("", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.mode_izl_enable_label.ForeColor = System.Drawing.Color.Red;
            this.mode_izl_enable_label.Location = new System.Drawing.Point(16, 367);
            this.mode_izl_enable_label.Name = "mode_izl_enable_label";
            this.mode_izl_enable_label.Size = new System.Drawing.Size(132, 48);
            this.mode_izl_enable_label.TabIndex = 21;
            this.mode_izl_enable_label.Text = "";
            this.mode_izl_enable_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mode_izl_enable_label.Visible = false;
            // 
            // channel_gb
            // 
            this.channel_gb.Controls.Add(this.mode_ch2);
            this.channel_gb.Controls.Add(this.mode_ch1);
            this.channel_gb.Enabled = false;
            this.channel_gb.Location = new System.Drawing.Point(140, 145);
            this.channel_gb.Name = "channel_gb";
            this.channel_gb.Size = new System.Drawing.Size(230, 71);
            this.channel_gb.TabIndex = 19;
            this.channel_gb.TabStop = false;
            this.channel_gb.Text = "";
            // 
            // mode_ch2
            // 
            this.mode_ch2.AutoSize = true;
            this.mode_ch2.Location = new System.Drawing.Point(14, 45);
            this.mode_ch2.Name = "mode_ch2";
            this.mode_ch2.Size = new System.Drawing.Size(149, 17);
            this.mode_ch2.TabIndex = 1;
            this.mode_ch2.Text = "";
            this.mode_ch2.UseVisualStyleBackColor = true;
            this.mode_ch2.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // mode_ch1
            // 
            this.mode_ch1.AutoSize = true;
            this.mode_ch1.Checked = true;
            this.mode_ch1.Location = new System.Drawing.Point(14, 22);
            this.mode_ch1.Name = "mode_ch1";
            this.mode_ch1.Size = new System.Drawing.Size(150, 17);
            this.mode_ch1.TabIndex = 0;
            this.mode_ch1.TabStop = true;
            this.mode_ch1.Text = "";
            this.mode_ch1.UseVisualStyleBackColor = true;
            this.mode_ch1.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // gain_gb
            // 
            this.gain_gb.Controls.Add(this.high_v_gb);
            this.gain_gb.Controls.Add(this.send_params_btn);
            this.gain_gb.Controls.Add(this.set_gain_dt);
            this.gain_gb.Enabled = false;
            this.gain_gb.Location = new System.Drawing.Point(6, 222);
            this.gain_gb.Name = "gain_gb";
            this.gain_gb.Size = new System.Drawing.Size(364, 142);
            this.gain_gb.TabIndex = 18;
            this.gain_gb.TabStop = false;
            this.gain_gb.Text = "";
            // 
            // send_params_btn
            // 
            this.send_params_btn.Location = new System.Drawing.Point(67, 19);
            this.send_params_btn.Name = "send_params_btn";
            this.send_params_btn.Size = new System.Drawing.Size(75, 23);
            this.send_params_btn.TabIndex = 2;
            this.send_params_btn.Text = "";
            this.send_params_btn.UseVisualStyleBackColor = true;
            this.send_params_btn.Click += new System.EventHandler(this.send_params_btn_Click);
            // 
            // set_gain_dt
            // 
            this.set_gain_dt.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.set_gain_dt.Location = new System.Drawing.Point(11, 20);
            this.set_gain_dt.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.set_gain_dt.Name = "set_gain_dt";
            this.set_gain_dt.Size = new System.Drawing.Size(50, 22);
            this.set_gain_dt.TabIndex = 1;
            this.set_gain_dt.Value = new decimal(new int[] { 128, 0, 0, 0 });
            // 
            // mode_gb
            // 
            this.mode_gb.Controls.Add(this.mode_test_an);
            this.mode_gb.Controls.Add(this.mode_test);
            this.mode_gb.Controls.Add(this.mode_work);
            this.mode_gb.Controls.Add(this.mode_nogen);
            this.mode_gb.Location = new System.Drawing.Point(140, 19);
            this.mode_gb.Name = "mode_gb";
            this.mode_gb.Size = new System.Drawing.Size(230, 121);
            this.mode_gb.TabIndex = 12;
            this.mode_gb.TabStop = false;
            this.mode_gb.Text = "";
            this.mode_gb.Enter += new System.EventHandler(this.mode_gb_Enter);
            // 
            // mode_test_an
            // 
            this.mode_test_an.AutoSize = true;
            this.mode_test_an.Location = new System.Drawing.Point(14, 88);
            this.mode_test_an.Name = "mode_test_an";
            this.mode_test_an.Size = new System.Drawing.Size(113, 17);
            this.mode_test_an.TabIndex = 2;
            this.mode_test_an.TabStop = true;
            this.mode_test_an.Text = "";
            this.mode_test_an.UseVisualStyleBackColor = true;
            this.mode_test_an.Visible = false;
            this.mode_test_an.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // mode_test
            // 
            this.mode_test.AutoSize = true;
            this.mode_test.Checked = true;
            this.mode_test.Location = new System.Drawing.Point(14, 19);
            this.mode_test.Name = "mode_test";
            this.mode_test.Size = new System.Drawing.Size(102, 17);
            this.mode_test.TabIndex = 1;
            this.mode_test.TabStop = true;
            this.mode_test.Text = "";
            this.mode_test.UseVisualStyleBackColor = true;
            this.mode_test.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // mode_work
            // 
            this.mode_work.AutoSize = true;
            this.mode_work.Location = new System.Drawing.Point(14, 65);
            this.mode_work.Name = "mode_work";
            this.mode_work.Size = new System.Drawing.Size(197, 17);
            this.mode_work.TabIndex = 0;
            this.mode_work.Text = "";
            this.mode_work.UseVisualStyleBackColor = true;
            this.mode_work.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // mode_nogen
            // 
            this.mode_nogen.AutoSize = true;
            this.mode_nogen.Location = new System.Drawing.Point(14, 42);
            this.mode_nogen.Name = "mode_nogen";
            this.mode_nogen.Size = new System.Drawing.Size(201, 17);
            this.mode_nogen.TabIndex = 0;
            this.mode_nogen.Text = "";
            this.mode_nogen.UseVisualStyleBackColor = true;
            this.mode_nogen.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // wins_panel
            // 
            this.wins_panel.Controls.Add(this.win0_panel);
            this.wins_panel.Controls.Add(this.win1_panel);
            this.wins_panel.Controls.Add(this.win2_panel);
            this.wins_panel.Controls.Add(this.win3_panel);
            this.wins_panel.Controls.Add(this.save_params_btn);
            this.wins_panel.Enabled = false;
            this.wins_panel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.wins_panel.Location = new System.Drawing.Point(11, 19);
            this.wins_panel.Name = "wins_panel";
            this.wins_panel.Size = new System.Drawing.Size(116, 197);
            this.wins_panel.TabIndex = 5;
            // 
            // win0_panel
            // 
            this.win0_panel.Controls.Add(this.pow_low_manual_dt);
            this.win0_panel.Controls.Add(this.win0_label);
            this.win0_panel.Controls.Add(this.pow_low_auto_dt);
            this.win0_panel.Location = new System.Drawing.Point(0, 0);
            this.win0_panel.Margin = new System.Windows.Forms.Padding(0);
            this.win0_panel.Name = "win0_panel";
            this.win0_panel.Size = new System.Drawing.Size(112, 42);
            this.win0_panel.TabIndex = 6;
            // 
            // pow_low_manual_dt
            // 
            this.pow_low_manual_dt.Enabled = false;
            this.pow_low_manual_dt.Location = new System.Drawing.Point(3, 17);
            this.pow_low_manual_dt.Name = "pow_low_manual_dt";
            this.pow_low_manual_dt.Size = new System.Drawing.Size(50, 20);
            this.pow_low_manual_dt.TabIndex = 4;
            this.pow_low_manual_dt.ValueChanged += new System.EventHandler(this.pow_low_manual_dt_ValueChanged);
            // 
            // win0_label
            // 
            this.win0_label.AutoSize = true;
            this.win0_label.Location = new System.Drawing.Point(3, 0);
            this.win0_label.Name = "win0_label";
            this.win0_label.Size = new System.Drawing.Size(96, 13);
            this.win0_label.TabIndex = 3;
            this.win0_label.Text = "";
            // 
            // pow_low_auto_dt
            // 
            this.pow_low_auto_dt.Location = new System.Drawing.Point(59, 17);
            this.pow_low_auto_dt.Name = "pow_low_auto_dt";
            this.pow_low_auto_dt.Size = new System.Drawing.Size(50, 20);
            this.pow_low_auto_dt.TabIndex = 4;
            // 
            // win1_panel
            // 
            this.win1_panel.Controls.Add(this.wait_time_hz_dt);
            this.win1_panel.Controls.Add(this.win1_label);
            this.win1_panel.Controls.Add(this.osc_poz_dt);
            this.win1_panel.Location = new System.Drawing.Point(0, 42);
            this.win1_panel.Margin = new System.Windows.Forms.Padding(0);
            this.win1_panel.Name = "win1_panel";
            this.win1_panel.Size = new System.Drawing.Size(112, 42);
            this.win1_panel.TabIndex = 6;
            // 
            // wait_time_hz_dt
            // 
            this.wait_time_hz_dt.Location = new System.Drawing.Point(3, 17);
            this.wait_time_hz_dt.Name = "wait_time_hz_dt";
            this.wait_time_hz_dt.Size = new System.Drawing.Size(50, 20);
            this.wait_time_hz_dt.TabIndex = 4;
            // 
            // win1_label
            // 
            this.win1_label.AutoSize = true;
            this.win1_label.Location = new System.Drawing.Point(3, 0);
            this.win1_label.Name = "win1_label";
            this.win1_label.Size = new System.Drawing.Size(80, 13);
            this.win1_label.TabIndex = 3;
            this.win1_label.Text = "";
            // 
            // osc_poz_dt
            // 
            this.osc_poz_dt.Location = new System.Drawing.Point(59, 17);
            this.osc_poz_dt.Name = "osc_poz_dt";
            this.osc_poz_dt.Size = new System.Drawing.Size(50, 20);
            this.osc_poz_dt.TabIndex = 4;
            // 
            // win2_panel
            // 
            this.win2_panel.Controls.Add(this.calibr_manual_dt);
            this.win2_panel.Controls.Add(this.win2_label);
            this.win2_panel.Controls.Add(this.wait_time_dt);
            this.win2_panel.Location = new System.Drawing.Point(0, 84);
            this.win2_panel.Margin = new System.Windows.Forms.Padding(0);
            this.win2_panel.Name = "win2_panel";
            this.win2_panel.Size = new System.Drawing.Size(112, 42);
            this.win2_panel.TabIndex = 6;
            // 
            // calibr_manual_dt
            // 
            this.calibr_manual_dt.Location = new System.Drawing.Point(3, 17);
            this.calibr_manual_dt.Name = "calibr_manual_dt";
            this.calibr_manual_dt.Size = new System.Drawing.Size(50, 20);
            this.calibr_manual_dt.TabIndex = 4;
            // 
            // win2_label
            // 
            this.win2_label.AutoSize = true;
            this.win2_label.Location = new System.Drawing.Point(3, 0);
            this.win2_label.Name = "win2_label";
            this.win2_label.Size = new System.Drawing.Size(78, 13);
            this.win2_label.TabIndex = 3;
            this.win2_label.Text = "";
            // 
            // wait_time_dt
            // 
            this.wait_time_dt.Location = new System.Drawing.Point(59, 17);
            this.wait_time_dt.Name = "wait_time_dt";
            this.wait_time_dt.Size = new System.Drawing.Size(50, 20);
            this.wait_time_dt.TabIndex = 4;
            // 
            // win3_panel
            // 
            this.win3_panel.Controls.Add(this.win3_x_dt);
            this.win3_panel.Controls.Add(this.win3_label);
            this.win3_panel.Controls.Add(this.win3_y_dt);
            this.win3_panel.Location = new System.Drawing.Point(0, 126);
            this.win3_panel.Margin = new System.Windows.Forms.Padding(0);
            this.win3_panel.Name = "win3_panel";
            this.win3_panel.Size = new System.Drawing.Size(112, 42);
            this.win3_panel.TabIndex = 6;
            // 
            // win3_x_dt
            // 
            this.win3_x_dt.Location = new System.Drawing.Point(3, 17);
            this.win3_x_dt.Name = "win3_x_dt";
            this.win3_x_dt.Size = new System.Drawing.Size(50, 20);
            this.win3_x_dt.TabIndex = 4;
            // 
            // win3_label
            // 
            this.win3_label.AutoSize = true;
            this.win3_label.Location = new System.Drawing.Point(3, 0);
            this.win3_label.Name = "win3_label";
            this.win3_label.Size = new System.Drawing.Size(79, 13);
            this.win3_label.TabIndex = 3;
            this.win3_label.Text = "";
            // 
            // win3_y_dt
            // 
            this.win3_y_dt.Location = new System.Drawing.Point(59, 17);
            this.win3_y_dt.Name = "win3_y_dt";
            this.win3_y_dt.Size = new System.Drawing.Size(50, 20);
            this.win3_y_dt.TabIndex = 4;
            // 
            // save_params_btn
            // 
            this.save_params_btn.Location = new System.Drawing.Point(0, 168);
            this.save_params_btn.Margin = new System.Windows.Forms.Padding(0);
            this.save_params_btn.Name = "save_params_btn";
            this.save_params_btn.Size = new System.Drawing.Size(75, 23);
            this.save_params_btn.TabIndex = 7;
            this.save_params_btn.Text = "";
            this.save_params_btn.UseVisualStyleBackColor = true;
            this.save_params_btn.Click += new System.EventHandler(this.save_params_btn_Click);
            // 
            // izl_gb
            // 
            this.izl_gb.Controls.Add(this.izl_off);
            this.izl_gb.Controls.Add(this.izl_on);
            this.izl_gb.Enabled = false;
            this.izl_gb.Location = new System.Drawing.Point(477, 275);
            this.izl_gb.Name = "izl_gb";
            this.izl_gb.Size = new System.Drawing.Size(195, 70);
            this.izl_gb.TabIndex = 20;
            this.izl_gb.TabStop = false;
            this.izl_gb.Text = "";
            this.izl_gb.Visible = false;
            // 
            // izl_off
            // 
            this.izl_off.AutoSize = true;
            this.izl_off.Checked = true;
            this.izl_off.Location = new System.Drawing.Point(14, 44);
            this.izl_off.Name = "izl_off";
            this.izl_off.Size = new System.Drawing.Size(57, 17);
            this.izl_off.TabIndex = 1;
            this.izl_off.TabStop = true;
            this.izl_off.Text = "";
            this.izl_off.UseVisualStyleBackColor = true;
            this.izl_off.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // izl_on
            // 
            this.izl_on.AutoSize = true;
            this.izl_on.Location = new System.Drawing.Point(14, 20);
            this.izl_on.Name = "izl_on";
            this.izl_on.Size = new System.Drawing.Size(47, 17);
            this.izl_on.TabIndex = 0;
            this.izl_on.Text = "";
            this.izl_on.UseVisualStyleBackColor = true;
            this.izl_on.CheckedChanged += new System.EventHandler(this.Mode_Changed);
            // 
            // test_an_gb
            // 
            this.test_an_gb.Controls.Add(this.param_test_btn);
            this.test_an_gb.Controls.Add(this.test_channel_label);
            this.test_an_gb.Controls.Add(this.razd_time_2_dt);
            this.test_an_gb.Controls.Add(this.test_channel_dt);
            this.test_an_gb.Controls.Add(this.razd_label);
            this.test_an_gb.Controls.Add(this.razd_high_2_dt);
            this.test_an_gb.Controls.Add(this.testing_time_dt);
            this.test_an_gb.Controls.Add(this.testing_height_dt);
            this.test_an_gb.Controls.Add(this.testing_label);
            this.test_an_gb.Enabled = false;
            this.test_an_gb.Location = new System.Drawing.Point(477, 356);
            this.test_an_gb.Name = "test_an_gb";
            this.test_an_gb.Size = new System.Drawing.Size(185, 198);
            this.test_an_gb.TabIndex = 17;
            this.test_an_gb.TabStop = false;
            this.test_an_gb.Text = "";
            this.test_an_gb.Visible = false;
            // 
            // param_test_btn
            // 
            this.param_test_btn.Location = new System.Drawing.Point(16, 161);
            this.param_test_btn.Margin = new System.Windows.Forms.Padding(0);
            this.param_test_btn.Name = "param_test_btn";
            this.param_test_btn.Size = new System.Drawing.Size(75, 23);
            this.param_test_btn.TabIndex = 17;
            this.param_test_btn.Text = "";
            this.param_test_btn.UseVisualStyleBackColor = true;
            this.param_test_btn.Click += new System.EventHandler(this.param_test_Click);
            // 
            // test_channel_label
            // 
            this.test_channel_label.AutoSize = true;
            this.test_channel_label.Location = new System.Drawing.Point(13, 25);
            this.test_channel_label.Name = "test_channel_label";
            this.test_channel_label.Size = new System.Drawing.Size(80, 13);
            this.test_channel_label.TabIndex = 2;
            this.test_channel_label.Text = "";
            // 
            // razd_time_2_dt
            // 
            this.razd_time_2_dt.Location = new System.Drawing.Point(16, 128);
            this.razd_time_2_dt.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.razd_time_2_dt.Name = "razd_time_2_dt";
            this.razd_time_2_dt.Size = new System.Drawing.Size(50, 20);
            this.razd_time_2_dt.TabIndex = 5;
            // 
            // test_channel_dt
            // 
            this.test_channel_dt.Location = new System.Drawing.Point(16, 41);
            this.test_channel_dt.Maximum = new decimal(new int[] { 1023, 0, 0, 0 });
            this.test_channel_dt.Name = "test_channel_dt";
            this.test_channel_dt.Size = new System.Drawing.Size(53, 20);
            this.test_channel_dt.TabIndex = 1;
            // 
            // razd_label
            // 
            this.razd_label.AutoSize = true;
            this.razd_label.Location = new System.Drawing.Point(13, 112);
            this.razd_label.Name = "razd_label";
            this.razd_label.Size = new System.Drawing.Size(129, 13);
            this.razd_label.TabIndex = 2;
            this.razd_label.Text = "";
            // 
            // razd_high_2_dt
            // 
            this.razd_high_2_dt.Location = new System.Drawing.Point(72, 128);
            this.razd_high_2_dt.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.razd_high_2_dt.Name = "razd_high_2_dt";
            this.razd_high_2_dt.Size = new System.Drawing.Size(50, 20);
            this.razd_high_2_dt.TabIndex = 6;
            // 
            // testing_time_dt
            // 
            this.testing_time_dt.Location = new System.Drawing.Point(16, 83);
            this.testing_time_dt.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.testing_time_dt.Name = "testing_time_dt";
            this.testing_time_dt.Size = new System.Drawing.Size(50, 20);
            this.testing_time_dt.TabIndex = 5;
            // 
            // testing_height_dt
            // 
            this.testing_height_dt.Location = new System.Drawing.Point(72, 83);
            this.testing_height_dt.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.testing_height_dt.Name = "testing_height_dt";
            this.testing_height_dt.Size = new System.Drawing.Size(50, 20);
            this.testing_height_dt.TabIndex = 6;
            // 
            // testing_label
            // 
            this.testing_label.AutoSize = true;
            this.testing_label.Location = new System.Drawing.Point(13, 67);
            this.testing_label.Name = "testing_label";
            this.testing_label.Size = new System.Drawing.Size(133, 13);
            this.testing_label.TabIndex = 2;
            this.testing_label.Text = "";
            // 
            // CSP_CO_DeviceControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(662, 555);
            this.Controls.Add(this.registrator_gb);
            this.Controls.Add(this.izl_gb);
            this.Controls.Add(this.main_gb);
            this.Controls.Add(this.test_an_gb);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "CSP_CO_DeviceControlForm";
            this.Text = "";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChannelForm_FormClosing);
            this.registrator_gb.ResumeLayout(false);
            this.registrator_gb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xa_dt)).EndInit();
            this.main_gb.ResumeLayout(false);
            this.main_gb.PerformLayout();
            this.high_v_gb.ResumeLayout(false);
            this.high_v_gb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hv_dt)).EndInit();
            this.channel_gb.ResumeLayout(false);
            this.channel_gb.PerformLayout();
            this.gain_gb.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.set_gain_dt)).EndInit();
            this.mode_gb.ResumeLayout(false);
            this.mode_gb.PerformLayout();
            this.wins_panel.ResumeLayout(false);
            this.win0_panel.ResumeLayout(false);
            this.win0_panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pow_low_manual_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pow_low_auto_dt)).EndInit();
            this.win1_panel.ResumeLayout(false);
            this.win1_panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wait_time_hz_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.osc_poz_dt)).EndInit();
            this.win2_panel.ResumeLayout(false);
            this.win2_panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calibr_manual_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wait_time_dt)).EndInit();
            this.win3_panel.ResumeLayout(false);
            this.win3_panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.win3_x_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.win3_y_dt)).EndInit();
            this.izl_gb.ResumeLayout(false);
            this.izl_gb.PerformLayout();
            this.test_an_gb.ResumeLayout(false);
            this.test_an_gb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.razd_time_2_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.test_channel_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.razd_high_2_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testing_time_dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testing_height_dt)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
