/*
 * WinForms panel for the spectrum accumulation time. The numeric box value is stored in the
 * config's SpecAcumTimeS and sent to the registrator under parameter 165 as 40 times that value,
 * which also becomes the progress bar maximum. Init binds the config and applies its stored value;
 * without it the button still sends the time but saves nothing. The counter methods then move the
 * progress bar as accumulation proceeds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno;
using IK5Wrapper;

namespace Brideno.Plugins
{
    public class StdSpecSumControl : System.Windows.Forms.UserControl, IStdSpecSumControl
    {
        public Brideno.PriborConfig CFG { get; set; }
        public bool V2 { get; set; }

        #region Management

        public void Init(PriborConfig cfg, bool v2)
        {
            this.CFG = cfg;
            this.V2 = v2;

            if (CFG != null)
            {
                // A stored 0 becomes 1, the numeric box's lowest designer value.
                if (CFG.SpecAcumTimeS == 0)
                    CFG.SpecAcumTimeS = 1;

                Brideno.UIUtils.SetValue(this.Nakopl_numericUpDown, this.CFG.SpecAcumTimeS);
                this.SetNakoplTime();
            }
        }

        public StdSpecSumControl()
        {
            InitializeComponent();
        }

        public void SetMinMax(int min, int max)
        {
            Nakopl_numericUpDown.Minimum = min;
            Nakopl_numericUpDown.Maximum = max;
        }

        private void SetNakopl_button_Click(object sender, EventArgs e)
        {

            if (CFG != null)
            {
                CFG.SpecAcumTimeS = (int)Nakopl_numericUpDown.Value;
                CFG.Save();
            }

            SetNakoplTime();
        }

        /// <summary>
        /// With V2 the command depends on the registrator type: Gektor gets a plain parameter,
        /// Vulcan a SetParamV2 command, and any other type gets nothing. Without V2 the value is
        /// passed as both the first and the last argument.
        /// </summary>
        protected virtual void SendTimeCmd(int timeVal)
        {
            if (V2 == true)
            {
                if (Brideno.Registrator.Current is Brideno.GektorRegistrator)
                    Registrator.SendParam(0, 165, timeVal);
                else
                    if (Brideno.Registrator.Current is Brideno.VulcanRegistrator)
                    Registrator.SendRegComand(new Brideno.RegCommand(RegCommandType.SetParamV2, new decimal[] { 165, timeVal }), this);
            }
            else
                Brideno.Registrator.SendParam(timeVal, 165, timeVal);
        }

        private void SetNakoplTime()
        {
            // Example: 5 in the box sends 200 and sets the progress bar maximum to 200.
            int tim = (int)(Nakopl_numericUpDown.Value * 40);

            progressBar.Maximum = tim;

            SendTimeCmd(tim);

            if (Brideno.Registrator.CurrentConnected == true)
                Brideno.Registrator.Current.CurrentSpecAcumTime = (int)Nakopl_numericUpDown.Value;
        }

        /// <summary>
        /// Ignores values at or above the maximum, whereas OnCounter also accepts a value equal to
        /// it.
        /// </summary>
        public void SetCounter(int c)
        {
            if (c < progressBar.Maximum)
                this.progressBar.Value = c;
        }

        /// <summary>
        /// Takes the counter from the current registrator instead of an argument, so it can be
        /// attached to any EventHandler event.
        /// </summary>
        public void OnCounter(object sender, System.EventArgs e)
        {
            if (Brideno.Registrator.Current != null)
                if (Brideno.Registrator.Current.CurrentCouner <= progressBar.Maximum)
                    this.progressBar.Value = Brideno.Registrator.Current.CurrentCouner;
        }

        #endregion Management


        #region Component Designer generated code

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

        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StdSpecSumControl));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.SetNakopl_button = new System.Windows.Forms.Button();
            this.Nakopl_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Maximum = 40;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.SetNakopl_button);
            this.groupBox3.Controls.Add(this.Nakopl_numericUpDown);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // SetNakopl_button
            // 
            resources.ApplyResources(this.SetNakopl_button, "SetNakopl_button");
            this.SetNakopl_button.Name = "SetNakopl_button";
            this.SetNakopl_button.UseVisualStyleBackColor = true;
            this.SetNakopl_button.Click += new System.EventHandler(this.SetNakopl_button_Click);
            // 
            // Nakopl_numericUpDown
            // 
            resources.ApplyResources(this.Nakopl_numericUpDown, "Nakopl_numericUpDown");
            this.Nakopl_numericUpDown.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.Nakopl_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Nakopl_numericUpDown.Name = "Nakopl_numericUpDown";
            this.Nakopl_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // StdSpecSumControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.groupBox3);
            this.Name = "StdSpecSumControl";
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designe generated code

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button SetNakopl_button;
        private System.Windows.Forms.NumericUpDown Nakopl_numericUpDown;

        #region IStdSpecSumControl Members

        /// <summary>
        /// Explicit interface member that forwards to the control's own Enabled property.
        /// </summary>
        bool IStdSpecSumControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        #endregion
    }
}
