/*
 * Runs a two-point back-and-forth loop from a small WinForms panel. Go sends a command built from
 * the X value and waits the first delay, then sends one built from the Y value and waits the
 * second delay, and repeats. DoMotionStep is the single step, re-entered each time timerMotion
 * fires once; the running and secondPosition flags decide which command goes out and whether the
 * loop ends. A separate one-second timer redraws two progress bars from the time since the last
 * send. Commands reach Registrator only while it reports a connection, but the timing runs either
 * way.
 */
using Brideno;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using IGN43Lib;



namespace Brideno.Plugins
{
    public class IEM36_Control : UserControl
    {
        // Variabel
        bool running;
        /// <summary>
        /// True once the X command has gone out and the Y command is next; DoMotionStep flips it
        /// after each send.
        /// </summary>
        bool secondPosition;
        /// <summary>
        /// Local time of the last send, read by TimerStop_Tick to fill the progress bars.
        /// </summary>
        DateTime moveStarted;

        public IEM36_Control()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label5;
        private NumericUpDown nUDXPos;
        private Label label6;
        private NumericUpDown nUDYPos;
        private Button btnGo;
        private Button btnStop;
        private Label label7;
        private NumericUpDown numericUpDown3;
        private Label label8;
        private NumericUpDown numericUpDown4;
        private Timer timerMotion;
        private Timer timerStop;
        private ProgressBar complete;
        private ProgressBar process;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnGo_Click(object sender, EventArgs e)
        {
            // The first step runs at once rather than after a timer wait. timerStop is already
            // enabled at construction, so starting it here matters only after DoMotionStep stopped
            // it on an earlier halt.
            running = true;
            SetEnabled(btnGo, false);
            SetEnabled(btnStop, true);
            DoMotionStep();
            StartTimer(timerStop);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnStop_Click(object sender, EventArgs e)
        {
            // Only the flag changes here; DoMotionStep re-enables Go when the loop actually halts.
            running = false;
            SetEnabled(btnStop, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoMotionStep()
        {
            // Both command texts are formatted from the current numeric values on every step, so
            // edits made during a run take effect at the next send.
            string xCommand = (string)FormatString(GetString(59546), GetNumericValue(nUDXPos));

            string yCommand = (string)FormatString(GetString(59660), GetNumericValue(nUDYPos));

            string command =
                secondPosition ? yCommand : xCommand;

            // The wait comes from the command being sent: after X it is numericUpDown3 seconds (12
            // gives 12000 ms), after Y it is numericUpDown4. Math.Max keeps a zero delay at 1 ms,
            // because Timer.Interval rejects values below 1.
            timerMotion.Interval = Math.Max(1, secondPosition
             ? ToInt(Multiply(GetNumericValue(numericUpDown4), 1000m))
             : ToInt(Multiply(GetNumericValue(numericUpDown3), 1000m)));

            // Halting is allowed only before an X send, so a cycle is never left between X and Y.
            // The interval is already set at this point, but the timer is not restarted.
            if (!running && !secondPosition)
            {
                SetEnabled(btnGo, true);
                StopTimer(timerStop);
                return;
            }

            if (IsConnected())
            {
                Registrator.SendRegComand(new RegCommand(command), null);
            }

            // The start time and the toggle follow the send, so the progress timer measures the
            // wait that has just begun.
            moveStarted = GetNow();
            StartTimer(timerMotion);
            secondPosition = !secondPosition;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TimerMotion_Tick(object sender, EventArgs e)
        {
            // Stopping first makes timerMotion fire once per step; DoMotionStep restarts it with
            // the next interval.
            StopTimer(timerMotion);
            DoMotionStep();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TimerStop_Tick(object sender, EventArgs e)
        {
            if (IsControlDisposed(this)) return;

            // Idle state, which also covers every tick before Go is first pressed, because the
            // timer starts enabled. Both bars are cleared.
            if (!running && !secondPosition)
            {
                process.Value = 0;
                SetProgressValue(complete, 0);
                return;
            }

            var elapsed = Subtract(GetNow(), moveStarted);
            // The difference is truncated to whole seconds. DateTime.Now is local time, so a clock
            // change can make it negative, and the seconds < 0 checks skip that case.
            int seconds = (int)elapsed.TotalSeconds;

            // True means X was just sent and the numericUpDown3 wait is running, so the complete
            // bar tracks it; otherwise the process bar tracks the numericUpDown4 wait. The other
            // bar is reset on each tick.
            if (secondPosition)
            {
                SetProgressValue(process, 0);
                SetProgressMaximum(complete, ToInt(GetNumericValue(numericUpDown3)));
                if (seconds < 0) return;
                // Values at or above Maximum are skipped, so a 12-second wait shows 0 to 11 and
                // Value never leaves the bar's range.
                if (seconds >= GetProgressMaximum(complete)) return;
                SetProgressValue(complete, seconds);
            }
            else
            {
                SetProgressValue(complete, 0);
                SetProgressMaximum(process, ToInt(GetNumericValue(numericUpDown4)));
                if (seconds < 0) return;
                if (seconds >= GetProgressMaximum(process)) return;
                SetProgressValue(process, seconds);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components holds both timers, so disposing it releases them along with the control.
            if (disposing && (components != null))
            {
                DisposeObject(components);
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Labels, the four numeric inputs and both bars stack top-down in flowLayoutPanel1, while
        /// Go and Stop sit directly on the control below it. X and Y are limited to 1–150 with
        /// defaults of 30 and 25, and the delays default to 12 and 3. Layout and numeric
        /// initialization are suspended before the properties are set and resumed at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            flowLayoutPanel1 = new FlowLayoutPanel();
            label5 = new Label();
            nUDXPos = new NumericUpDown();
            label6 = new Label();
            nUDYPos = new NumericUpDown();
            label7 = new Label();
            numericUpDown3 = new NumericUpDown();
            label8 = new Label();
            numericUpDown4 = new NumericUpDown();
            btnGo = new Button();
            btnStop = new Button();
            timerMotion = new System.Windows.Forms.Timer(components);
            timerStop = new System.Windows.Forms.Timer(components);
            complete = new ProgressBar();
            process = new ProgressBar();
            SuspendPanelLayout(flowLayoutPanel1);
            BeginInitialize(nUDXPos);
            BeginInitialize(nUDYPos);
            ((System.ComponentModel.ISupportInitialize)numericUpDown3).BeginInit();
            BeginInitialize(numericUpDown4);
            SuspendOwnLayout(this);
            AddControl(GetControls(flowLayoutPanel1), label5);
            AddControl(GetControls(flowLayoutPanel1), nUDXPos);
            AddControl(flowLayoutPanel1.Controls, label6);
            AddControl(GetControls(flowLayoutPanel1), nUDYPos);
            AddControl(GetControls(flowLayoutPanel1), label7);
            AddControl(GetControls(flowLayoutPanel1), numericUpDown3);
            AddControl(flowLayoutPanel1.Controls, complete);
            AddControl(GetControls(flowLayoutPanel1), label8);
            AddControl(GetControls(flowLayoutPanel1), numericUpDown4);
            AddControl(GetControls(flowLayoutPanel1), process);
            flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            SetName(flowLayoutPanel1, GetString(1512));
            flowLayoutPanel1.Size = new System.Drawing.Size(131, 195);
            SetTabIndex(flowLayoutPanel1, 0);
            SetWrapContents(flowLayoutPanel1, false);
            SetAutoSize(label5, true);
            label5.Location = new System.Drawing.Point(3, 0);
            SetName(label5, GetString(1418));
            SetSize(label5, new System.Drawing.Size(34, 13));
            SetTabIndex(label5, 0);
            label5.Text = (string)GetString(59774);
            nUDXPos.Location = new System.Drawing.Point(3, 16);
            SetMaximum(nUDXPos, new decimal(new int[] { 150, 0, 0, 0 }));
            SetMinimum(nUDXPos, new decimal(new int[] { 1, 0, 0, 0 }));
            SetName(nUDXPos, GetString(59788));
            nUDXPos.Size = new System.Drawing.Size(120, 20);
            SetTabIndex(nUDXPos, 1);
            SetNumericValue(nUDXPos, new decimal(new int[] { 30, 0, 0, 0 }));
            SetAutoSize(label6, true);
            SetLocation(label6, new System.Drawing.Point(3, 39));
            label6.Name = (string)GetString(2336);
            SetSize(label6, new System.Drawing.Size(34, 13));
            SetTabIndex(label6, 2);
            SetText(label6, GetString(59824));
            nUDYPos.Location = new System.Drawing.Point(3, 55);
            SetMaximum(nUDYPos, new decimal(new int[] { 150, 0, 0, 0 }));
            SetMinimum(nUDYPos, new decimal(new int[] { 1, 0, 0, 0 }));
            SetName(nUDYPos, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(59838));
            SetSize(nUDYPos, new System.Drawing.Size(120, 20));
            nUDYPos.TabIndex = 3;
            SetNumericValue(nUDYPos, new decimal(new int[] { 25, 0, 0, 0 }));
            SetAutoSize(label7, true);
            SetLocation(label7, new System.Drawing.Point(3, 78));
            SetName(label7, GetString(2826));
            SetSize(label7, new System.Drawing.Size(96, 13));
            SetTabIndex(label7, 6);
            SetText(label7, GetString(59874));
            SetLocation(numericUpDown3, new System.Drawing.Point(3, 94));
            SetName(numericUpDown3, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(59910));
            SetSize(numericUpDown3, new System.Drawing.Size(120, 20));
            numericUpDown3.TabIndex = 7;
            SetNumericValue(numericUpDown3, new decimal(new int[] { 12, 0, 0, 0 }));
            SetAutoSize(label8, true);
            SetLocation(label8, new System.Drawing.Point(3, 133));
            SetName(label8, GetString(2882));
            SetSize(label8, new System.Drawing.Size(57, 13));
            SetTabIndex(label8, 8);
            SetText(label8, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(59956));
            numericUpDown4.Location = new System.Drawing.Point(3, 149);
            SetName(numericUpDown4, GetString(59978));
            SetSize(numericUpDown4, new System.Drawing.Size(120, 20));
            SetTabIndex(numericUpDown4, 9);
            SetNumericValue(numericUpDown4, new decimal(new int[] { 3, 0, 0, 0 }));
            SetLocation(btnGo, new System.Drawing.Point(0, 209));
            SetMargin(btnGo,
            new System.Windows.Forms.Padding(3, 8, 3, 3));
            btnGo.Name =
           (string)GetString(36462);
            btnGo.Size = new System.Drawing.Size(75, 23);
            btnGo.TabIndex = 4;
            btnGo.Text =
            (string)GetString(11224);
            SetUseVisualStyleBackColor(btnGo, true);
            AddClickHandler(btnGo,
            new System.EventHandler(BtnGo_Click));
            SetLocation(btnStop, new System.Drawing.Point(0, 236));
            btnStop.Name =
            (string)GetString(36544);
            SetSize(btnStop, new System.Drawing.Size(75, 23));
            SetTabIndex(btnStop, 5);
            SetText(btnStop, GetString(36570));
            SetUseVisualStyleBackColor(btnStop, true);
            AddClickHandler(btnStop,
            new System.EventHandler(BtnStop_Click));
            AddTickHandler(timerMotion, new System.EventHandler(TimerMotion_Tick));
            SetTimerEnabled(timerStop, true);
            timerStop.Interval = 1000;
            timerStop.Tick += new System.EventHandler(TimerStop_Tick);
            SetLocation(complete, new System.Drawing.Point(3, 120));
            SetName(complete, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(60022));
            SetSize(complete, new System.Drawing.Size(120, 10));
            SetTabIndex(complete, 10);
            SetLocation(process, new System.Drawing.Point(3, 175));
            SetName(process, GetString(60064));
            SetSize(process, new System.Drawing.Size(120, 10));
            SetTabIndex(process, 10);
            SetVisible(process, false);
            SetAutoScaleDimensions(this, new System.Drawing.SizeF(6F, 13F));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AddControl(this.Controls, flowLayoutPanel1);
            AddControl(GetChildControls(this), btnGo);
            AddControl(GetChildControls(this), btnStop);
            SetControlName(this, GetString(60098));
            this.Size = new System.Drawing.Size(142, 265);
            ResumeControlLayout(flowLayoutPanel1, false);
            PerformControlLayout(flowLayoutPanel1);
            ((System.ComponentModel.ISupportInitialize)nUDXPos).EndInit();
            EndInitialize(nUDYPos);
            ((System.ComponentModel.ISupportInitialize)numericUpDown3).EndInit();
            EndInitialize(numericUpDown4);
            ResumeOwnLayout(this, false);
        }
       
        internal static DateTime GetNow() => DateTime.Now;

        /// <summary>
        /// These wrappers cast their object argument to the expected type; an argument of the wrong
        /// type throws InvalidCastException.
        /// </summary>
        internal static void SetEnabled(object a, bool b) => ((Control)a).Enabled = b;

        internal static void StartTimer(object a) => ((Timer)a).Start();

        /// <summary>
        /// All display and command texts pass through this lookup by integer key.
        /// </summary>
        internal static object GetString(int a) => HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(a);

        internal static decimal GetNumericValue(object a) => ((NumericUpDown)a).Value;

        /// <summary>
        /// The fetched text is used as the format string, so it must be valid for string.Format
        /// with one argument, or a FormatException is thrown.
        /// </summary>
        internal static object FormatString(object a, object b) => string.Format((string)a, b);

        internal static decimal Multiply(decimal a, decimal b) => a * b;

        /// <summary>
        /// The explicit decimal-to-int conversion drops the fraction toward zero and throws
        /// OverflowException outside the int range.
        /// </summary>
        internal static int ToInt(decimal a) => (int)a;

        internal static void StopTimer(object a) => ((Timer)a).Stop();

        internal static bool IsConnected() => Registrator.CurrentConnected;

        internal static bool IsControlDisposed(object a) => ((Control)a).IsDisposed;

        internal static TimeSpan Subtract(DateTime a, DateTime b) => a - b;

        /// <summary>
        /// ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, which the
        /// checks in TimerStop_Tick guard against.
        /// </summary>
        internal static void SetProgressValue(object a, int b) => ((ProgressBar)a).Value = b;

        internal static void SetProgressMaximum(object a, int b) => ((ProgressBar)a).Maximum = b;

        internal static int GetProgressMaximum(object a) => ((ProgressBar)a).Maximum;

        internal static void DisposeObject(object a) => ((IDisposable)a).Dispose();

        internal static void SuspendPanelLayout(object a) => ((Control)a).SuspendLayout();

        internal static void BeginInitialize(object a) => ((System.ComponentModel.ISupportInitialize)a).BeginInit();

        internal static void SuspendOwnLayout(object a) => ((Control)a).SuspendLayout();

        internal static object GetControls(object a) => ((Control)a).Controls;

        internal static void AddControl(object a, object b) => ((Control.ControlCollection)a).Add((Control)b);

        internal static void SetName(object a, object b) => ((Control)a).Name = (string)b;

        internal static void SetTabIndex(object a, int b) => ((Control)a).TabIndex = b;

        internal static void SetWrapContents(object a, bool b) => ((FlowLayoutPanel)a).WrapContents = b;

        internal static void SetAutoSize(object a, bool b) => ((Control)a).AutoSize = b;

        internal static void SetSize(object a, Size b) => ((Control)a).Size = b;

        internal static void SetMaximum(object a, decimal b) => ((NumericUpDown)a).Maximum = b;

        internal static void SetMinimum(object a, decimal b) => ((NumericUpDown)a).Minimum = b;

        internal static void SetNumericValue(object a, decimal b) => ((NumericUpDown)a).Value = b;

        internal static void SetLocation(object a, Point b) => ((Control)a).Location = b;

        internal static void SetText(object a, object b) => ((Control)a).Text = (string)b;

        internal static void SetMargin(object a, Padding b) => ((Control)a).Margin = b;

        internal static void SetUseVisualStyleBackColor(object a, bool b) => ((ButtonBase)a).UseVisualStyleBackColor = b;

        internal static void AddClickHandler(object a, object b) => ((Control)a).Click += (EventHandler)b;

        internal static void AddTickHandler(object a, object b) => ((Timer)a).Tick += (EventHandler)b;

        internal static void SetTimerEnabled(object a, bool b) => ((Timer)a).Enabled = b;

        internal static void SetVisible(object a, bool b) => ((Control)a).Visible = b;

        internal static void SetAutoScaleDimensions(object a, SizeF b) => ((ContainerControl)a).AutoScaleDimensions = b;

        internal static object GetChildControls(object a) => ((Control)a).Controls;

        internal static void SetControlName(object a, object b) => ((Control)a).Name = (string)b;

        internal static void ResumeControlLayout(object a, bool b) => ((Control)a).ResumeLayout(b);

        internal static void PerformControlLayout(object a) => ((Control)a).PerformLayout();

        internal static void EndInitialize(object a) => ((System.ComponentModel.ISupportInitialize)a).EndInit();

        internal static void ResumeOwnLayout(object a, bool b) => ((Control)a).ResumeLayout(b);
    }

}
