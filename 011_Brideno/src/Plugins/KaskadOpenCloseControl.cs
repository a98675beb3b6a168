using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Brideno.Registration;
using ik2Ware;

namespace Brideno.Plugins
{

    #region Open/Close Control
    /// <summary>
    /// One instance per ModuleName, shared through the static dictionary in KaskadOpenClose.
    /// </summary>
    public class KaskadOpenCloseControl : UserControl
    {
        public KaskadOpenClose KaskadOpenClose;
        private bool finished;
        
        public KaskadOpenCloseControl(KaskadOpenClose kaskadOpenClose)
        {
            InitializeComponent();
            KaskadOpenClose = kaskadOpenClose;
        }
        
        public void SetSate(KaskadLevState levState, KaskadMotorState motorState, bool kz, bool err)
        {
            // BeginInvoke moves the updates to the UI thread, because ChannelsCalculated may run
            // on another thread; this requires the control's handle to exist.
            BeginInvoke((MethodInvoker)delegate {
                // A null level state counts as not Off, so the label turns lime.
                lLev.BackColor = (levState != KaskadLevState.Off) ? Color.Lime : SystemColors.Control;
                lLevVal.Text = (levState == null) ? "неопределено" : levState.Error?"ошибка":levState.ToText();
                lLevVal.BackColor = (levState == null) ? SystemColors.Control : Color.Lime;
                lErrVal.Text = err ? "ошибка" : "норма";
                lErrVal.BackColor = !err ? SystemColors.Control : Color.Red;
                lMotorVal.Text = (motorState == null) ? "неопределено" : motorState.Error ? "ошибка" : motorState.ToText();
                lMotorVal.BackColor = (motorState == null) ? SystemColors.Control : Color.Lime;
                bMotorOff.BackColor = bMotorOn.BackColor = lMotor.BackColor = (motorState == null || motorState.Error) ? SystemColors.Control : Color.Lime;
                // With an unknown motor state only the On button shows, so the motor can still be
                // switched on.
                bMotorOn.Visible = motorState == null || !motorState.On;
                bMotorOff.Visible = motorState != null && motorState.On;
            });
        }

        public void Finish()
        {
            this.Enabled = false;
        }

        private void bMotorOn_Click(object sender, EventArgs e)
        {
            Kaskad2GGKPOpenClose ggk = KaskadOpenClose as Kaskad2GGKPOpenClose;
            // If the plugin is not a Kaskad2GGKPOpenClose, ggk is null; that error and any SendCmd
            // failure are swallowed, so the click silently does nothing.
            try { KaskadOpenClose.SendCmd(ggk.MotorOnCode); } catch {}
        }

        private void bMotorOff_Click(object sender, EventArgs e)
        {
            Kaskad2GGKPOpenClose ggk = KaskadOpenClose as Kaskad2GGKPOpenClose;
            try { KaskadOpenClose.SendCmd(ggk.MotorOffCode); } catch {}
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            KaskadOpenClose.DoCancel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bCancel = new System.Windows.Forms.Button();
            this.lMotor = new System.Windows.Forms.Label();
            this.lLev = new System.Windows.Forms.Label();
            this.bMotorOff = new System.Windows.Forms.Button();
            this.bMotorOn = new System.Windows.Forms.Button();
            this.lMotorVal = new System.Windows.Forms.Label();
            this.lLevVal = new System.Windows.Forms.Label();
            this.lErrVal = new System.Windows.Forms.Label();
            this.lErr = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(20, 130);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(240, 31);
            this.bCancel.TabIndex = 13;
            this.bCancel.Text = "Остановить";
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // lMotor
            // 
            this.lMotor.AutoSize = true;
            this.lMotor.Location = new System.Drawing.Point(38, 22);
            this.lMotor.Name = "lMotor";
            this.lMotor.Size = new System.Drawing.Size(84, 16);
            this.lMotor.TabIndex = 12;
            this.lMotor.Text = "ЭлДвигатель";
            // 
            // lLev
            // 
            this.lLev.AutoSize = true;
            this.lLev.Location = new System.Drawing.Point(38, 78);
            this.lLev.Name = "lLev";
            this.lLev.Size = new System.Drawing.Size(50, 16);
            this.lLev.TabIndex = 10;
            this.lLev.Text = "Уровни";
            // 
            // bMotorOff
            // 
            this.bMotorOff.Location = new System.Drawing.Point(175, 103);
            this.bMotorOff.Name = "bMotorOff";
            this.bMotorOff.Size = new System.Drawing.Size(85, 34);
            this.bMotorOff.TabIndex = 8;
            this.bMotorOff.Text = "Выкл";
            this.bMotorOff.Click += new System.EventHandler(this.bMotorOff_Click);
            // 
            // bMotorOn
            // 
            this.bMotorOn.Location = new System.Drawing.Point(175, 17);
            this.bMotorOn.Name = "bMotorOn";
            this.bMotorOn.Size = new System.Drawing.Size(85, 40);
            this.bMotorOn.TabIndex = 7;
            this.bMotorOn.Text = "Вкл";
            this.bMotorOn.Click += new System.EventHandler(this.bMotorOn_Click);
            // 
            // lMotorVal
            // 
            this.lMotorVal.BackColor = System.Drawing.SystemColors.Control;
            this.lMotorVal.Location = new System.Drawing.Point(130, 22);
            this.lMotorVal.Name = "lMotorVal";
            this.lMotorVal.Size = new System.Drawing.Size(117, 16);
            this.lMotorVal.TabIndex = 6;
            this.lMotorVal.Text = "выкл";
            this.lMotorVal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lLevVal
            // 
            this.lLevVal.BackColor = System.Drawing.SystemColors.Control;
            this.lLevVal.Location = new System.Drawing.Point(130, 78);
            this.lLevVal.Name = "lLevVal";
            this.lLevVal.Size = new System.Drawing.Size(117, 16);
            this.lLevVal.TabIndex = 4;
            this.lLevVal.Text = "оба";
            this.lLevVal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lErrVal
            // 
            this.lErrVal.BackColor = System.Drawing.SystemColors.Control;
            this.lErrVal.Location = new System.Drawing.Point(129, 104);
            this.lErrVal.Name = "lErrVal";
            this.lErrVal.Size = new System.Drawing.Size(117, 16);
            this.lErrVal.TabIndex = 15;
            this.lErrVal.Text = "норма";
            this.lErrVal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lErr
            // 
            this.lErr.AutoSize = true;
            this.lErr.Location = new System.Drawing.Point(38, 108);
            this.lErr.Name = "lErr";
            this.lErr.Size = new System.Drawing.Size(57, 16);
            this.lErr.TabIndex = 14;
            this.lErr.Text = "Ошибка";
            // 
            // KaskadOpenCloseControl
            // 
            this.Controls.Add(this.lErrVal);
            this.Controls.Add(this.lErr);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.lMotor);
            this.Controls.Add(this.lLev);
            this.Controls.Add(this.bMotorOff);
            this.Controls.Add(this.bMotorOn);
            this.Controls.Add(this.lMotorVal);
            this.Controls.Add(this.lLevVal);
            this.MinimumSize = new System.Drawing.Size(283, 175);
            this.Name = "KaskadOpenCloseControl";
            this.Size = new System.Drawing.Size(283, 175);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Label lMotor;
        private System.Windows.Forms.Label lLev;
        private System.Windows.Forms.Button bMotorOff;
        private System.Windows.Forms.Button bMotorOn;
        private System.Windows.Forms.Label lMotorVal;
        private System.Windows.Forms.Label lLevVal;
		private System.Windows.Forms.Label lErrVal;
        private System.Windows.Forms.Label lErr;
        private System.ComponentModel.IContainer components;
    }
    #endregion
}
