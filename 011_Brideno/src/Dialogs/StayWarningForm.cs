/*
 * Times how long the depth readings stay unchanged, and warns when that stay lasts too long.
 * Registration_RawDataReceived is subscribed from outside. It hides the window when the depth
 * jumps by more than 50, then moves lastTime forward on every later change. tmrUpdate_Tick runs
 * every 250 ms: it shows the window after 3 s without change, displays the elapsed time and beeps
 * once the minute limit is passed. The two handlers share lastTime.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Dialogs
{
    public class StayWarningForm : Form
    {
        // Fields
        private int lastDepth;
        private DateTime lastTime;
        private bool startReceived;
        private System.Media.SoundPlayer beepPlayer;
        private DateTime alarmTime;
        private IContainer components;
        private Brideno.Controls.Registration.BigValueControl lblWaitTimer;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown nudTimeoutMinutes;
        private System.Windows.Forms.Timer tmrUpdate;
       
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StayWarningForm()
        {         
            this.lastTime = DateTime.Now;
            this.beepPlayer = new System.Media.SoundPlayer(RegPaths.SoundsPath + @"\beep.wav");
            this.alarmTime = DateTime.Now;

            this.InitializeComponent();

            // This must run after InitializeComponent, which creates the control and sets Text,
            // the first part of the storage key. nudTimeoutMinutes_ValueChanged saves under the
            // same key.
            Utils.LoadValue(this.nudTimeoutMinutes, this.Text + "nudTimeoutMinutes");
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Registration_RawDataReceived(object sender, RawDataReceivedEventArgs e)
        {           
            int depth = e.RegData.DepthCM;
            int depthChange = Math.Abs(depth - this.lastDepth);

            if (!startReceived)
            {
                // While waiting, lastDepth is not updated, so the jump is measured from the depth
                // kept before the reset. For example, a kept depth of 200 and a reading of 260
                // give 60, which starts tracking.
                if (depthChange <= 50)
                    return;

                startReceived = true;
                this.lastTime = DateTime.Now;

                Hide();
                return;
            }

            if (depthChange > 0)
            {
                this.lastTime = DateTime.Now;
            }

            TimeSpan span = DateTime.Now - this.lastTime;

            // Any change sets lastTime to now just above, so this resets only after more than 3 s
            // of identical depth. The handler then goes back to waiting for a jump.
            if (span.TotalSeconds > 3.0)
            {
                startReceived = false;
            }

            this.lastDepth = depth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            TimeSpan span = DateTime.Now - this.lastTime;

            if (span.TotalSeconds > 3.0)
            {
                Show();
            }

            // Hours leaves out whole days, so a span over 24 h wraps back to 00.
            this.lblWaitTimer.Value =
                span.Hours.ToString("00") + ":" +
                span.Minutes.ToString("00") + ":" +
                span.Seconds.ToString("00");

            // For example, a limit of 5 and a span of 5 min 1 s give TotalMinutes of about 5.02,
            // which is over the limit.
            bool isTooLongStay = (span.TotalMinutes > (double)this.nudTimeoutMinutes.Value);

            this.lblWaitTimer.Color = (isTooLongStay ? Color.Red : Color.Green);            

            this.lblWaitTimer.ValueName = (isTooLongStay ? "Število odvečno izpostavljenih oseb:" : "Čas do odvečne izpostavljenosti:");

            if (isTooLongStay)
            {
                TimeSpan ts = DateTime.Now - this.alarmTime;

                // alarmTime limits the beep and activation to once every 5 s while over the limit,
                // although the tick fires every 250 ms.
                if (ts.TotalSeconds > 5)
                {
                    this.beepPlayer.Play();
                    Utils.ActivateWindow(this);
                    this.alarmTime = DateTime.Now;
                }
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StayWarningForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((MessageBox.Show(
                "Ali res želite zapreti okno kontrole časa izpostavljenosti?",
                this.Text,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation) == DialogResult.Yes))
            {
                // Stopping the timer keeps further ticks from calling Show on the closing form.
                this.tmrUpdate.Stop();
            }
            else
            {
                e.Cancel = true;
            }            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void nudTimeoutMinutes_ValueChanged(object sender, EventArgs e)
        {
            Utils.SaveValue(this.nudTimeoutMinutes, this.Text + "nudTimeoutMinutes");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StayWarningForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudTimeoutMinutes = new System.Windows.Forms.NumericUpDown();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.lblWaitTimer = new Brideno.Controls.Registration.BigValueControl();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeoutMinutes)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudTimeoutMinutes);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 50);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Trajnost detekcije";
            // 
            // nudTimeoutMinutes
            // 
            this.nudTimeoutMinutes.Location = new System.Drawing.Point(6, 19);
            this.nudTimeoutMinutes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTimeoutMinutes.Name = "nudTimeoutMinutes";
            this.nudTimeoutMinutes.Size = new System.Drawing.Size(67, 20);
            this.nudTimeoutMinutes.TabIndex = 0;
            this.nudTimeoutMinutes.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudTimeoutMinutes.ValueChanged += new System.EventHandler(this.nudTimeoutMinutes_ValueChanged);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Enabled = true;
            this.tmrUpdate.Interval = 250;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // lblWaitTimer
            // 
            this.lblWaitTimer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblWaitTimer.Color = System.Drawing.Color.Green;
            this.lblWaitTimer.Location = new System.Drawing.Point(12, 68);
            this.lblWaitTimer.Name = "lblWaitTimer";
            this.lblWaitTimer.Size = new System.Drawing.Size(301, 76);
            this.lblWaitTimer.TabIndex = 0;
            this.lblWaitTimer.Value = "";
            this.lblWaitTimer.ValueName = "Čas do odvečne izpostavljenosti:";
            this.lblWaitTimer.WingValue = "";
            // 
            // StayWarningForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(325, 151);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblWaitTimer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "StayWarningForm";
            this.Text = "Kontrola časa izpostavljenosti";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StayWarningForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeoutMinutes)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
