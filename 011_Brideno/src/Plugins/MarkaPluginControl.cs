using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Brideno.Controls;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Operator panel that holds the calibration, measurement and status controls and routes values
    /// from the plugin into them.
    /// </summary>
    public class MarkaPluginControl : UserControl
    {
        Marka markaPlugin;
        public Marka MarkaPlugin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return markaPlugin; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { markaPlugin = value; }
        }
        /// <summary>
        /// Created empty in the constructor and filled nowhere in this class, so both loops over it
        /// do nothing until entries are added.
        /// </summary>
        List<MarkaSpecWinControl> specWinControls;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCounter(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Sets every registered control whose Name equals name, so duplicate names all receive the
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetWinControlValue(string name, int val)
        {
            foreach (MarkaSpecWinControl w in specWinControls)
            {
                if (w.Control.Name == name)
                    switch (w.HoleType)
                    {
                        case ControlHoleType.Numeric:
                            // Clamps to the control's range first, because setting a NumericUpDown
                            // Value outside Minimum..Maximum throws. With Minimum 0 and Maximum
                            // 1000, an input of 1500 shows 1000.
                            if (val < w.Control.Minimum)
                                w.Control.Value = w.Control.Minimum;
                            else if (val > w.Control.Maximum)
                                w.Control.Value = w.Control.Maximum;
                            else
                                w.Control.Value = val;
                            break;
                        // SpecialInt and SpecialBool controls are left unchanged by this method.
                        case ControlHoleType.SpecialInt:
                            break;
                        case ControlHoleType.SpecialBool:
                            break;
                    }
            }
        }
        Brideno.Registration.Planshet planshet;

        public Brideno.Registration.Planshet Planshet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return planshet; }
        }

        MarkaGeneratorForm generatorForm = null;

        MarkaCalibrationForm calibrationForm = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button Calibration_button;
        private System.Windows.Forms.Panel Calibration_panel;
        private System.Windows.Forms.GroupBox Calibration_groupBox;
        private ValueItemControl Calibr_ADC_button;
        private ValueItemControl Calibr_factor_ADC_button;
        private ValueItemControl Calibr_INGKS_button;
        private ValueItemControl Calibr_GKS_button;
        private ValueItemControl Calibr_GEN_button;
        private ValueItemControl Calibr_HV_button;
        private ValueItemControl Calibr_CFC_button;
        private ValueItemControl Calibr_resistor_ref_button;
        private System.Windows.Forms.ProgressBar Calibration_progressBar;
        private System.Windows.Forms.GroupBox Measure_groupBox;
        private System.Windows.Forms.Button AdcMeas_button;
        private ValueItemControl Ok_button;
        private ValueItemControl Cancel_button;
        private System.Windows.Forms.GroupBox Status_groupBox;
        public System.Windows.Forms.Label INGKS_RECEIVE_label;
        public System.Windows.Forms.Label GKS_RECEIVE_label;
        private System.Windows.Forms.Label IP_label;
        public System.Windows.Forms.GroupBox GKSInfo_groupBox;
        public System.Windows.Forms.GroupBox InGKSInfo_groupBox;
        public System.Windows.Forms.Label RecordedFrames_label;
        private System.Windows.Forms.NumericUpDown Frames_numericUpDown;
        private System.Windows.Forms.Label FramesInFile_label;
        public System.Windows.Forms.NumericUpDown Nakopl_numericUpDown;
        private ValueItemControl Plugin_button;
        private ValueItemControl Generator_button;
        private ValueItemControl Normalization_button;
        private ValueItemControl SaveStorage_button;
        public System.Windows.Forms.Button GeneratorControl_button;
        private System.Windows.Forms.Button GeneratorInit_button;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkaPluginControl(Marka marka, Brideno.Registration.Planshet plt)
        {
            // Must run first, because every control assigned below is created inside
            // InitializeComponent and is null until then.
            InitializeComponent();
            markaPlugin = marka;
            planshet = plt;

            specWinControls = new List<MarkaSpecWinControl>();

            Calibr_ADC_button.Text = UserHelper.StringByLanguageID("Calibr_ADC_btn_cal_adc", "전기접속시험ADC교정"); ;
            Calibr_factor_ADC_button.Text = UserHelper.StringByLanguageID("Calibr_factor_ADC_btn_cal_adc_krip", "시뮬레이터전기접점교정");
            Calibr_INGKS_button.Text = UserHelper.StringByLanguageID("Calibr_INGKS_btn_cal_ingks", "INGKS교정");
            Calibr_GKS_button.Text = UserHelper.StringByLanguageID("Calibr_GKS_btn_cal_gks", "GKS교정");
            Calibr_GEN_button.Text = UserHelper.StringByLanguageID("CALIBR_GEN_btn_cal2", "임시교정"); ;
            Calibr_HV_button.Text = UserHelper.StringByLanguageID("Calibr_HV_btn_cal_hv", "전압교정");
            Calibr_CFC_button.Text = UserHelper.StringByLanguageID("Calibr_CFC_btn_cal_cfc", "온도교정");
            Calibr_resistor_ref_button.Text = UserHelper.StringByLanguageID("Calibr_resistor_ref_btn_cal_reistor_ref", "G1기준저항교정");
            Ok_button.Text = UserHelper.StringByLanguageID("INIT_TEST_OS_SCREEN_btn_ok", "확인");
            Cancel_button.Text = UserHelper.StringByLanguageID("Common_String_Cancel", "취소");

            INGKS_RECEIVE_label.Text = UserHelper.StringByLanguageID("Marka_INGKS", "INGKS");
            GKS_RECEIVE_label.Text = UserHelper.StringByLanguageID("Marka_GKS", "GKS");
            // With AutoSize off, the labels keep their 20x20 designer size however long the
            // localized text is.
            INGKS_RECEIVE_label.AutoSize = false;
            // A transparent fore colour hides the text, so each label shows only its back colour.
            INGKS_RECEIVE_label.ForeColor = Color.Transparent;
            GKS_RECEIVE_label.AutoSize = false;
            GKS_RECEIVE_label.ForeColor = Color.Transparent;

            // Starts the display at zero seconds, before any call to SetTime.
            RecordedFrames_label.Text = UserHelper.StringByLanguageID("Marka_record_time", "기록 시간:") + " " + 0.ToString() + " " + UserHelper.StringByLanguageID("Marka_sec", "초");

            IP_label.Text = "IP:";

            GKSInfo_groupBox.Text = UserHelper.StringByLanguageID("Marka_signal_GKS", "지상 GKS 신호");
            InGKSInfo_groupBox.Text = UserHelper.StringByLanguageID("Marka_signal_INGKS", "INGKS 신호");
            // The bar accepts 0..100, so SetClbStatus must pass a count in that range. Step 2
            // means each PerformStep adds 2, and 50 steps fill the bar.
            Calibration_progressBar.Minimum = 0;
            Calibration_progressBar.Maximum = 100;
            Calibration_progressBar.Step = 2;
            Calibration_progressBar.Style = ProgressBarStyle.Blocks;
            Calibration_progressBar.Value = 0;

            Generator_button.Text = UserHelper.StringByLanguageID("Marka_generator", "발생기");
            Normalization_button.Text = UserHelper.StringByLanguageID("Marka_normalization", "정규화");
            SaveStorage_button.Text = UserHelper.StringByLanguageID("marka_save_storage", "저장하기");
            FramesInFile_label.Text = UserHelper.StringByLanguageID("Marka_stored_frames", "저장될 프레임수");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnIngksModeClick(object a, EventArgs b) { }
        #region PUBLICMETHODS

        /// <summary>
        /// Expects r and markaPlugin.GKS to be non-null, since both are dereferenced without
        /// checks.
        /// </summary>
#if ORIGINAL_API // an older record and plug-in (OneStepRecord.I0m..I70m and .marka, Marka.GKS.KU) no file holds; nothing calls it
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetStatusInfo(OneStepRecord r)
        {
            SetGKSStatus(markaPlugin.GKS.KU);

            // Packs the four record fields in a fixed order, I0m, I30m, I60m and then I70m, so
            // readers of the array depend on that order.
            SetIngksStatus(new float[4] { r.I0m, r.I30m, r.I60m, r.I70m });

            foreach (MarkaSpecWinControl w in specWinControls)
            {
                // Looks controls up by hard-coded name. A registered control with any other name
                // is skipped.
                if (w.Control.Name == "KU_count")
                    w.Control.Value = r.marka.KU_gks_count;
                else if (w.Control.Name == "INGKSCount")
                    w.Control.Value = r.marka.INGKS_count;
                else if (w.Control.Name == "IGKSCount")
                    w.Control.Value = r.marka.IGKS_count;
            }
        }
#endif

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetGKSStatus(float[] data)
        {

            // Called from a non-UI thread, this re-enters itself on the UI thread through Invoke
            // and blocks until that call returns.
            if (this.InvokeRequired)
            {
                Invoker.DInvoke p = new Invoker.DInvoke(SetGKSStatus);
                // The array goes in as the params argument list, so it must match the delegate's
                // parameters.
                this.Invoke(p, data);
            }
            else
                if (markaPlugin.Variables.ShowState)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIngksStatus(float[] data)
        {
            if (this.InvokeRequired)
            {
                Invoker.DInvoke p = new Invoker.DInvoke(SetIngksStatus);
                // Uses the same marshalling rule as SetGKSStatus, with Invoke blocking the caller.
                this.Invoke(p, data);
            }
            else
                if (markaPlugin.Variables.ShowState)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRecording(bool recording)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConnectionStateTick(object a, EventArgs b)
        {
        }

        /// <summary>
        /// Touches the label with no InvokeRequired check, so it must be called on the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTime(int timeS)
        {
            // The label text depends on CanIGenerate. When the plugin cannot generate yet, the
            // time shows as a generator wait rather than a recording time.
#if ORIGINAL_API // no file says when Marka may generate: nothing sets CanIGenerate, no file gives the generator's commands
            if (!markaPlugin.CanIGenerate)
                RecordedFrames_label.Text = UserHelper.StringByLanguageID("Marka_gen_wait", "발생기 대기: ") + timeS + UserHelper.StringByLanguageID("Marka_sec", "초");
            else
#endif
                RecordedFrames_label.Text = UserHelper.StringByLanguageID("Marka_record", "기록  : ") + timeS + UserHelper.StringByLanguageID("Marka_sec", "초");
        }
        #endregion
        #region EVENTS

        /// <summary>
        /// Locks out the same six controls as a measurement does, so only one procedure can run at
        /// a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCalibrationStarted(object a, EventArgs b)
        {
            GeneratorControl_button.Enabled = false;
            Calibr_CFC_button.Enabled = false;
            Calibr_GKS_button.Enabled = false;
            Calibr_INGKS_button.Enabled = false;
            Calibr_resistor_ref_button.Enabled = false;
            Calibration_button.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMeasureStarted(object a, EventArgs b)
        {
            GeneratorControl_button.Enabled = false;
            Calibr_CFC_button.Enabled = false;
            Calibr_GKS_button.Enabled = false;
            Calibr_INGKS_button.Enabled = false;
            Calibr_resistor_ref_button.Enabled = false;
            Calibration_button.Enabled = false;
        }

        /// <summary>
        /// Re-enables exactly the controls that OnCalibrationStarted disabled. Keep both lists in
        /// step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCalibrationFinished(object a, EventArgs b)
        {
            GeneratorControl_button.Enabled = true;
            Calibr_CFC_button.Enabled = true;
            Calibr_GKS_button.Enabled = true;
            Calibr_INGKS_button.Enabled = true;
            Calibr_resistor_ref_button.Enabled = true;
            Calibration_button.Enabled = true;
        }

        /// <summary>
        /// Mirrors OnMeasureStarted. The two lists must stay the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMeasureFinished(object a, EventArgs b)
        {
            GeneratorControl_button.Enabled = true;
            Calibr_CFC_button.Enabled = true;
            Calibr_GKS_button.Enabled = true;
            Calibr_INGKS_button.Enabled = true;
            Calibr_resistor_ref_button.Enabled = true;
            Calibration_button.Enabled = true;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetClbStatus(int count)
        {
            // Throws ArgumentOutOfRangeException for a count outside 0..100. The call is also not
            // marshalled, so it must run on the UI thread.
            Calibration_progressBar.Value = count;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndCalibration()
        {
            // calibrationForm is null until it is assigned elsewhere, and calling this before then
            // throws NullReferenceException.
            calibrationForm.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, never from the finalizer path.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Calibration_button = new System.Windows.Forms.Button();
            this.Calibration_panel = new System.Windows.Forms.Panel();
            this.Calibration_groupBox = new System.Windows.Forms.GroupBox();
            this.Calibr_ADC_button = new ValueItemControl();
            this.Calibr_factor_ADC_button = new ValueItemControl();
            this.Calibr_INGKS_button = new ValueItemControl();
            this.Calibr_GKS_button = new ValueItemControl();
            this.Calibr_GEN_button = new ValueItemControl();
            this.Calibr_HV_button = new ValueItemControl();
            this.Calibr_CFC_button = new ValueItemControl();
            this.Calibr_resistor_ref_button = new ValueItemControl();
            this.Calibration_progressBar = new System.Windows.Forms.ProgressBar();
            this.Measure_groupBox = new System.Windows.Forms.GroupBox();
            this.AdcMeas_button = new System.Windows.Forms.Button();
            this.Ok_button = new ValueItemControl();
            this.Cancel_button = new ValueItemControl();
            this.Status_groupBox = new System.Windows.Forms.GroupBox();
            this.INGKS_RECEIVE_label = new System.Windows.Forms.Label();
            this.GKS_RECEIVE_label = new System.Windows.Forms.Label();
            this.IP_label = new System.Windows.Forms.Label();
            this.GKSInfo_groupBox = new System.Windows.Forms.GroupBox();
            this.InGKSInfo_groupBox = new System.Windows.Forms.GroupBox();
            this.RecordedFrames_label = new System.Windows.Forms.Label();
            this.Frames_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.FramesInFile_label = new System.Windows.Forms.Label();
            this.Nakopl_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Plugin_button = new ValueItemControl();
            this.Generator_button = new ValueItemControl();
            this.Normalization_button = new ValueItemControl();
            this.SaveStorage_button = new ValueItemControl();
            this.GeneratorControl_button = new System.Windows.Forms.Button();
            this.GeneratorInit_button = new System.Windows.Forms.Button();
            this.Calibration_panel.SuspendLayout();
            this.Calibration_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Frames_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).BeginInit();
            this.SuspendLayout();

            this.Calibration_button.Dock = System.Windows.Forms.DockStyle.Top;
            this.Calibration_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Calibration_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            this.Calibration_button.Location = new System.Drawing.Point(0, 50);
            this.Calibration_button.Name = "GAZkI3bhIdQ";
            this.Calibration_button.Size = new System.Drawing.Size(200, 35);
            this.Calibration_button.TabIndex = 6;
            this.Calibration_button.Text = "교정";
            // 
            // Calibration_panel
            // 
            this.Calibration_panel.Controls.Add(this.Calibration_groupBox);
            this.Calibration_panel.Controls.Add(this.Calibration_progressBar);
            this.Calibration_panel.Controls.Add(this.Status_groupBox);
            this.Calibration_panel.Controls.Add(this.RecordedFrames_label);
            this.Calibration_panel.Controls.Add(this.Frames_numericUpDown);
            this.Calibration_panel.Controls.Add(this.FramesInFile_label);
            this.Calibration_panel.Controls.Add(this.Nakopl_numericUpDown);
            this.Calibration_panel.Controls.Add(this.Measure_groupBox);
            this.Calibration_panel.Controls.Add(this.GeneratorInit_button);
            this.Calibration_panel.Dock = System.Windows.Forms.DockStyle.None;
            this.Calibration_panel.Location = new System.Drawing.Point(202, 50);
            this.Calibration_panel.Name = "H7UkIiX4vYK";
            this.Calibration_panel.Size = new System.Drawing.Size(460, 460);
            this.Calibration_panel.TabIndex = 8;
            this.Calibration_panel.Visible = false;
            // 
            // Calibration_groupBox
            // 
            this.Calibration_groupBox.Controls.Add(this.Calibr_ADC_button);
            this.Calibration_groupBox.Controls.Add(this.Calibr_factor_ADC_button);
            this.Calibration_groupBox.Controls.Add(this.Calibr_INGKS_button);
            this.Calibration_groupBox.Controls.Add(this.Calibr_GKS_button);
            this.Calibration_groupBox.Controls.Add(this.Calibr_GEN_button);
            this.Calibration_groupBox.Controls.Add(this.Calibr_HV_button);
            this.Calibration_groupBox.Controls.Add(this.Calibr_CFC_button);
            this.Calibration_groupBox.Controls.Add(this.Calibr_resistor_ref_button);
            this.Calibration_groupBox.Location = new System.Drawing.Point(6, 3);
            this.Calibration_groupBox.Name = "groupBox1";
            this.Calibration_groupBox.Size = new System.Drawing.Size(451, 87);
            this.Calibration_groupBox.TabIndex = 13;
            this.Calibration_groupBox.TabStop = false;
            this.Calibration_groupBox.Text = "교정";
            // 
            // Calibr_ADC_button
            // 
            this.Calibr_ADC_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_ADC_button.Location = new System.Drawing.Point(13, 17);
            this.Calibr_ADC_button.Name = "vlBordersUC1";
            this.Calibr_ADC_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_ADC_button.TabIndex = 11;
            this.Calibr_ADC_button.Text = "valueItemControl1";
            // 
            // Calibr_factor_ADC_button
            // 
            this.Calibr_factor_ADC_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_factor_ADC_button.Location = new System.Drawing.Point(74, 17);
            this.Calibr_factor_ADC_button.Name = "vlBordersUC2";
            this.Calibr_factor_ADC_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_factor_ADC_button.TabIndex = 16;
            this.Calibr_factor_ADC_button.Text = "valueItemControl2";
            // 
            // Calibr_INGKS_button
            // 
            this.Calibr_INGKS_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_INGKS_button.Location = new System.Drawing.Point(139, 17);
            this.Calibr_INGKS_button.Name = "vlBordersUC3";
            this.Calibr_INGKS_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_INGKS_button.TabIndex = 17;
            this.Calibr_INGKS_button.Text = "valueItemControl3";
            // 
            // Calibr_GKS_button
            // 
            this.Calibr_GKS_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_GKS_button.Location = new System.Drawing.Point(200, 17);
            this.Calibr_GKS_button.Name = "vlBordersUC4";
            this.Calibr_GKS_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_GKS_button.TabIndex = 18;
            this.Calibr_GKS_button.Text = "valueItemControl4";
            // 
            // Calibr_GEN_button
            // 
            this.Calibr_GEN_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_GEN_button.Location = new System.Drawing.Point(263, 17);
            this.Calibr_GEN_button.Name = "vlBordersUC5";
            this.Calibr_GEN_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_GEN_button.TabIndex = 19;
            this.Calibr_GEN_button.Text = "valueItemControl5";
            // 
            // Calibr_HV_button
            // 
            this.Calibr_HV_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_HV_button.Location = new System.Drawing.Point(322, 17);
            this.Calibr_HV_button.Name = "vlBordersUC6";
            this.Calibr_HV_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_HV_button.TabIndex = 14;
            this.Calibr_HV_button.Text = "valueItemControl6";
            // 
            // Calibr_CFC_button
            // 
            this.Calibr_CFC_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_CFC_button.Location = new System.Drawing.Point(388, 17);
            this.Calibr_CFC_button.Name = "vlBordersUC7";
            this.Calibr_CFC_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_CFC_button.TabIndex = 15;
            this.Calibr_CFC_button.Text = "valueItemControl7";
            // 
            // Calibr_resistor_ref_button
            // 
            this.Calibr_resistor_ref_button.BackColor = System.Drawing.Color.Transparent;
            this.Calibr_resistor_ref_button.Location = new System.Drawing.Point(256, 17);
            this.Calibr_resistor_ref_button.Name = "vlBordersUC8";
            this.Calibr_resistor_ref_button.Size = new System.Drawing.Size(50, 50);
            this.Calibr_resistor_ref_button.TabIndex = 17;
            this.Calibr_resistor_ref_button.Text = "valueItemControl3";
            // 
            // Calibration_progressBar
            // 
            this.Calibration_progressBar.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Calibration_progressBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Calibration_progressBar.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.Calibration_progressBar.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.Calibration_progressBar.Location = new System.Drawing.Point(6, 95);
            this.Calibration_progressBar.Name = "binPBar";
            this.Calibration_progressBar.Size = new System.Drawing.Size(451, 10);
            this.Calibration_progressBar.TabIndex = 12;
            // 
            // Measure_groupBox
            // 
            this.Measure_groupBox.Controls.Add(this.AdcMeas_button);
            this.Measure_groupBox.Controls.Add(this.Ok_button);
            this.Measure_groupBox.Controls.Add(this.Cancel_button);
            this.Measure_groupBox.Location = new System.Drawing.Point(6, 253);
            this.Measure_groupBox.Name = "groupBox2";
            this.Measure_groupBox.Size = new System.Drawing.Size(451, 190);
            this.Measure_groupBox.TabIndex = 8;
            this.Measure_groupBox.TabStop = false;
            this.Measure_groupBox.Text = "groupBox2";
            // 
            // AdcMeas_button
            // 
            this.AdcMeas_button.Location = new System.Drawing.Point(22, 25);
            this.AdcMeas_button.Name = "button1";
            this.AdcMeas_button.Size = new System.Drawing.Size(100, 100);
            this.AdcMeas_button.TabIndex = 0;
            this.AdcMeas_button.Text = "button1";
            // 
            // Ok_button
            // 
            this.Ok_button.BackColor = System.Drawing.Color.Transparent;
            this.Ok_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Ok_button.Location = new System.Drawing.Point(139, 25);
            this.Ok_button.Name = "自動コントロール";
            this.Ok_button.Size = new System.Drawing.Size(100, 100);
            this.Ok_button.TabIndex = 3;
            this.Ok_button.Text = "valueItemControl9";
            // 
            // Cancel_button
            // 
            this.Cancel_button.BackColor = System.Drawing.Color.Transparent;
            this.Cancel_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cancel_button.Location = new System.Drawing.Point(255, 25);
            this.Cancel_button.Name = "コントロールキャンセル";
            this.Cancel_button.Size = new System.Drawing.Size(100, 100);
            this.Cancel_button.TabIndex = 4;
            this.Cancel_button.Text = "valueItemControl10";
            // 
            // Status_groupBox
            // 
            this.Status_groupBox.Controls.Add(this.INGKS_RECEIVE_label);
            this.Status_groupBox.Controls.Add(this.GKS_RECEIVE_label);
            this.Status_groupBox.Controls.Add(this.IP_label);
            this.Status_groupBox.Controls.Add(this.GKSInfo_groupBox);
            this.Status_groupBox.Controls.Add(this.InGKSInfo_groupBox);
            this.Status_groupBox.Location = new System.Drawing.Point(7, 114);
            this.Status_groupBox.Name = "groupBox3";
            this.Status_groupBox.Size = new System.Drawing.Size(450, 133);
            this.Status_groupBox.TabIndex = 7;
            this.Status_groupBox.TabStop = false;
            this.Status_groupBox.Text = "groupBox3";
            // 
            // INGKS_RECEIVE_label
            // 
            this.INGKS_RECEIVE_label.BackColor = System.Drawing.Color.Red;
            this.INGKS_RECEIVE_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.INGKS_RECEIVE_label.Location = new System.Drawing.Point(414, 16);
            this.INGKS_RECEIVE_label.Name = "INGKS_RECEIVE_label";
            this.INGKS_RECEIVE_label.Size = new System.Drawing.Size(20, 20);
            this.INGKS_RECEIVE_label.TabIndex = 2;
            this.INGKS_RECEIVE_label.Text = "label1";
            this.INGKS_RECEIVE_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GKS_RECEIVE_label
            // 
            this.GKS_RECEIVE_label.BackColor = System.Drawing.Color.Red;
            this.GKS_RECEIVE_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.GKS_RECEIVE_label.Location = new System.Drawing.Point(387, 16);
            this.GKS_RECEIVE_label.Name = "GKS_RECEIVE_label";
            this.GKS_RECEIVE_label.Size = new System.Drawing.Size(20, 20);
            this.GKS_RECEIVE_label.TabIndex = 1;
            this.GKS_RECEIVE_label.Text = "label1";
            this.GKS_RECEIVE_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // IP_label
            // 
            this.IP_label.AutoSize = true;
            this.IP_label.Location = new System.Drawing.Point(13, 22);
            this.IP_label.Name = "label3";
            this.IP_label.Size = new System.Drawing.Size(63, 12);
            this.IP_label.TabIndex = 19;
            this.IP_label.Text = "IP";
            // 
            // GKSInfo_groupBox
            // 
            this.GKSInfo_groupBox.Location = new System.Drawing.Point(212, 39);
            this.GKSInfo_groupBox.Name = "GKSInfo_groupBox";
            this.GKSInfo_groupBox.Size = new System.Drawing.Size(232, 84);
            this.GKSInfo_groupBox.TabIndex = 0;
            this.GKSInfo_groupBox.TabStop = false;
            this.GKSInfo_groupBox.Text = "지상 GKS 신호";
            // 
            // InGKSInfo_groupBox
            // 
            this.InGKSInfo_groupBox.Location = new System.Drawing.Point(13, 39);
            this.InGKSInfo_groupBox.Name = "InGKSInfo_groupBox";
            this.InGKSInfo_groupBox.Size = new System.Drawing.Size(189, 84);
            this.InGKSInfo_groupBox.TabIndex = 7;
            this.InGKSInfo_groupBox.TabStop = false;
            this.InGKSInfo_groupBox.Text = "INGKS 신호";
            // 
            // RecordedFrames_label
            // 
            this.RecordedFrames_label.Location = new System.Drawing.Point(143, 257);
            this.RecordedFrames_label.Name = "RecordedFrames_label";
            this.RecordedFrames_label.Size = new System.Drawing.Size(143, 25);
            this.RecordedFrames_label.TabIndex = 0;
            this.RecordedFrames_label.Text = "기록 시간: 0초";
            this.RecordedFrames_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Frames_numericUpDown
            // 
            this.Frames_numericUpDown.Location = new System.Drawing.Point(297, 257);
            this.Frames_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.Frames_numericUpDown.Name = "FramesNumericUpDown";
            this.Frames_numericUpDown.Size = new System.Drawing.Size(100, 25);
            this.Frames_numericUpDown.TabIndex = 3;
            this.Frames_numericUpDown.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // FramesInFile_label
            // 
            this.FramesInFile_label.AutoSize = true;
            this.FramesInFile_label.Location = new System.Drawing.Point(11, 263);
            this.FramesInFile_label.Name = "C1";
            this.FramesInFile_label.Size = new System.Drawing.Size(110, 12);
            this.FramesInFile_label.TabIndex = 1;
            this.FramesInFile_label.Text = "저장될 프레임 수:";
            // 
            // Nakopl_numericUpDown
            // 
            this.Nakopl_numericUpDown.Location = new System.Drawing.Point(13, 292);
            this.Nakopl_numericUpDown.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.Nakopl_numericUpDown.Name = "StepNumericUpDown";
            this.Nakopl_numericUpDown.ReadOnly = true;
            this.Nakopl_numericUpDown.Size = new System.Drawing.Size(100, 21);
            this.Nakopl_numericUpDown.TabIndex = 2;
            this.Nakopl_numericUpDown.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // Plugin_button
            // 
            this.Plugin_button.BackColor = System.Drawing.Color.Transparent;
            this.Plugin_button.Location = new System.Drawing.Point(139, 17);
            this.Plugin_button.Name = "button1";
            this.Plugin_button.Size = new System.Drawing.Size(85, 85);
            this.Plugin_button.AdditionalText = "플러그인 좌표";
            this.Plugin_button.TabIndex = 19;
            this.Plugin_button.Text = "윈도우 위치";
            // 
            // Generator_button
            // 
            this.Generator_button.BackColor = System.Drawing.Color.Transparent;
            this.Generator_button.Location = new System.Drawing.Point(1, 17);
            this.Generator_button.Name = "button2";
            this.Generator_button.Size = new System.Drawing.Size(85, 85);
            this.Generator_button.TabIndex = 20;
            this.Generator_button.Text = "계측";
            // 
            // Normalization_button
            // 
            this.Normalization_button.BackColor = System.Drawing.Color.Transparent;
            this.Normalization_button.Location = new System.Drawing.Point(139, 100);
            this.Normalization_button.Name = "button3";
            this.Normalization_button.Size = new System.Drawing.Size(85, 85);
            this.Normalization_button.AdditionalText = "계측기 정규화 좌표";
            this.Normalization_button.TabIndex = 21;
            this.Normalization_button.Text = "프로세스 설정";
            // 
            // SaveStorage_button
            // 
            this.SaveStorage_button.BackColor = System.Drawing.Color.Transparent;
            this.SaveStorage_button.Location = new System.Drawing.Point(139, 100);
            this.SaveStorage_button.Name = "button4";
            this.SaveStorage_button.Size = new System.Drawing.Size(85, 85);
            this.SaveStorage_button.AdditionalText = "파일 저장 위치";
            this.SaveStorage_button.TabIndex = 22;
            this.SaveStorage_button.Text = "파일 저장";
            // 
            // GeneratorControl_button
            // 
            this.GeneratorControl_button.Location = new System.Drawing.Point(273, 17);
            this.GeneratorControl_button.Name = "button9";
            this.GeneratorControl_button.Size = new System.Drawing.Size(85, 85);
            this.GeneratorControl_button.TabIndex = 7;
            this.GeneratorControl_button.Text = "Exit";
            //
            // GeneratorInit_button
            //
            this.GeneratorInit_button.Location = new System.Drawing.Point(360, 17);
            this.GeneratorInit_button.Name = "button8";
            this.GeneratorInit_button.Size = new System.Drawing.Size(85, 85);
            this.GeneratorInit_button.TabIndex = 5;
            this.GeneratorInit_button.Text = "Init";
            // 
            // MarkaPluginControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Calibration_button);
            this.Controls.Add(this.Calibration_panel);
            this.Name = "MarkaPluginControl";
            this.Size = new System.Drawing.Size(665, 515);
            this.Calibration_panel.ResumeLayout(false);
            this.Calibration_panel.PerformLayout();
            this.Calibration_groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Frames_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
