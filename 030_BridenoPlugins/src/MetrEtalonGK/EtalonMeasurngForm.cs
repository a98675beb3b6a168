/*
 * Runs a timed measurement of a reference sample: readings pushed in through SetValue are averaged
 * over a user-chosen window and compared with the reference value entered in UD0. Start clears old
 * readings and starts a one-second timer, and SetValue keeps readings only while that run is
 * active. When the window ends, the run stops; if any readings arrived, the average and percent
 * deviation are shown and OK is enabled, which sets DialogResult. The reference value is stored
 * per curve name and the window length is stored globally, both loaded at construction and saved
 * on closing.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Brideno;

namespace Brideno.Plugins.MetrEtalonGK
{
    public class EtalonMeasurngForm : Form
    {
        #region Properties

        string curveName;

        public string CurveName
        {
            get { return curveName; }
            set { curveName = value; }
        }

        public DateTime Time
        {
            get { return timestamp; }
            set { timestamp = value; }
        }
        DateTime timestamp;

        public bool Complited
        {
            get { return complete; }
            set { complete = value; }
        }
        bool complete;

        /// <summary>
        /// Locks the Start button and both inputs while a run is active, and enables Cancel and the
        /// timer only then, so the settings cannot change mid-run.
        /// </summary>
        bool Running
        {
            get { return run; }
            set
            {
                run = value;
                okbutton.Enabled = !run;
                cancelbutton.Enabled = run;
                timer1.Enabled = run;
                ty2.Enabled = UD0.Enabled = !run;
            }
        }


        List<double> vals = new List<double>();

        /// <summary>
        /// Readings outside a run are dropped, so nothing from before Start or after the window
        /// enters the average.
        /// </summary>
        public void SetValue(double val)
        {
            if (Running == false)
                return;
            vals.Add(val);
        }


        /// <summary>
        /// NaN until a run has completed with at least one reading.
        /// </summary>
        public double Result
        {
            get
            {

                if (!Complited)
                    return double.NaN;

                if (vals.Count <= 0)
                    return double.NaN;


                return vals.Average();
            }

        }


        public double Etalon
        {
            get
            {
                return (double)UD0.Value;
            }
        }


         /// <summary>
         /// Percent deviation of the average from the reference; for example, Result 101 with
         /// Etalon 100 gives 1. A NaN Result carries through as NaN.
         /// </summary>
         public double Diff
        {
            get
            {
                return Math.Abs(Result - Etalon)/Etalon*100;
            }
          
        }

        #endregion

        bool run;
        int timerLength;
        int timeononds;

        private IContainer components = null;
        private Label label2;
        private ProgressBar progressBar1;
        private Button cancelbutton;
        private Button okbutton;
        private Timer timer1;
        private Label label1;
        private Label label3;
        private Button button3;
        private NumericUpDown UD0;
        private NumericUpDown ty2;
        private Label label4;

        // constructors
        public EtalonMeasurngForm(string curveName) 
        {
            InitializeComponent();

            timerLength = 10;

            vals = new List<double>();

            this.CurveName = curveName;

            UIUtils.LoadValue(ty2, "EtalonMeasurngForm.timerLength");
            UIUtils.LoadValue(UD0, "EtalonMeasurngForm.EtalonValue_" + this.CurveName);
        }

        #region Methods
        //EventHandler

        private void okbutton_Click(object sender, EventArgs e)
        {
            if (double.IsNaN(Etalon))
            {
               MessageBox.Show("Измеренное значение эталона 0", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Resets all per-run state before the timer starts, so earlier readings never mix into
            // a new average.
            timerLength = (int)ty2.Value;
            label1.Text = "0";
            progressBar1.Value = 0;
            vals.Clear();
            timeononds = 0;
            progressBar1.Maximum = timerLength;
            Running = true;
            button3.Enabled = false;
        }

        void timer1EventHandler(object sender, EventArgs e)
        {
            timeononds += 1;
            // With a 60 s window, ticks 1 to 60 fill the bar and tick 61 ends the run.
            if (timeononds <= progressBar1.Maximum)
            {
                progressBar1.Value = timeononds;
                return;
            }

            Running = false;
            progressBar1.Value = 0;

            // With no readings, the run ends without a shown result and OK stays disabled.
            if (vals.Count <= 0)
                return;
            Complited = true;

            label1.Text = Result.ToString() + " \t" + Diff.ToString() +"%";
            button3.Enabled = true;
            Time = DateTime.Now;

        }



        void cancebutton_Click(object sender, EventArgs e)
        {
            // Stops the run without marking it complete, so OK stays disabled.
            Running = false;
            progressBar1.Value = 0;
        }
         #endregion

        private void EtalonMeasurngForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while a run is active, but the settings are saved on every
            // closing attempt.
            e.Cancel = Running;
            UIUtils.SaveValue(UD0, "EtalonMeasurngForm.EtalonValue_" + this.CurveName);
            UIUtils.SaveValue(ty2, "EtalonMeasurngForm.timerLength");
        }
        private void button3_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally.
            this.DialogResult = DialogResult.OK;
        }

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
        /// The window length accepts 5 to 1000 s, defaulting to 60. The reference value accepts
        /// ±1,000,000 with two decimals, defaulting to 100.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EtalonMeasurngForm));
            this.label2 = new Label();
            this.progressBar1 = new ProgressBar();
            this.cancelbutton = new Button();
            this.okbutton = new Button();
            this.timer1 = new Timer(this.components);
            this.label1 = new Label();
            this.label3 = new Label();
            this.button3 = new Button();
            this.UD0 = new NumericUpDown();
            this.ty2 = new NumericUpDown();
            this.label4 = new Label();
            ((ISupportInitialize)(this.UD0)).BeginInit();
            ((ISupportInitialize)(this.ty2)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 11);
            this.label2.Name = "label2";
            this.label2.Size = new Size(43, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Эталон";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar1.Location = new Point(12, 115);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(440, 23);
            this.progressBar1.TabIndex = 7;
            // 
            // cancelbutton
            // 
            this.cancelbutton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelbutton.Enabled = false;
            this.cancelbutton.Location = new Point(282, 83);
            this.cancelbutton.Name = "cancelbutton";
            this.cancelbutton.Size = new Size(75, 23);
            this.cancelbutton.TabIndex = 6;
            this.cancelbutton.Text = "Отмена";
            this.cancelbutton.UseVisualStyleBackColor = true;
            this.cancelbutton.Click += new EventHandler(this.cancebutton_Click);
            // 
            // okbutton
            // 
            this.okbutton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.okbutton.Location = new Point(12, 83);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new Size(75, 23);
            this.okbutton.TabIndex = 5;
            this.okbutton.Text = "Старт";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new EventHandler(this.okbutton_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1EventHandler);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new Point(279, 35);
            this.label1.Name = "label1";
            this.label1.Size = new Size(18, 16);
            this.label1.TabIndex = 10;
            this.label1.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(279, 11);
            this.label3.Name = "label3";
            this.label3.Size = new Size(118, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Результат";
            // 
            // button3
            // 
            this.button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button3.Enabled = false;
            this.button3.Location = new Point(377, 83);
            this.button3.Name = "button3";
            this.button3.Size = new Size(75, 23);
            this.button3.TabIndex = 12;
            this.button3.Text = "OK";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // UD0
            // 
            this.UD0.DecimalPlaces = 2;
            this.UD0.Location = new Point(15, 31);
            this.UD0.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.UD0.Minimum = new decimal(new int[] { 1000000, 0, 0, int.MinValue });
            this.UD0.Name = "UD0";
            this.UD0.Size = new Size(72, 20);
            this.UD0.TabIndex = 13;
            this.UD0.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // ty2
            // 
            this.ty2.Location = new Point(119, 31);
            this.ty2.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.ty2.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.ty2.Name = "ty2";
            this.ty2.Size = new Size(51, 20);
            this.ty2.TabIndex = 14;
            this.ty2.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(116, 11);
            this.label4.Name = "label4";
            this.label4.Size = new Size(111, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Время измерения, с";
            // 
            // EtalonMeasurngForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(464, 150);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ty2);
            this.Controls.Add(this.UD0);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.cancelbutton);
            this.Controls.Add(this.okbutton);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EtalonMeasurngForm";
            this.Text = "Измерение эталона";
            this.FormClosing += new FormClosingEventHandler(this.EtalonMeasurngForm_FormClosing);
            ((ISupportInitialize)(this.UD0)).EndInit();
            ((ISupportInitialize)(this.ty2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
