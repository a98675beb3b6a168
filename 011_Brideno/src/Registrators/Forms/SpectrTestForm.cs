/*
 * Builds a test window for a SpectrRegistrator with an exchange indicator, a RegDataInfoControl
 * and two KBKAListControl plots. The constructor lays out the controls first and then stores the
 * device.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Registrators;
using Brideno.Controls;
using Brideno.Controls.Registration;

namespace Brideno.Registrators.Forms
{
    public class SpectrTestForm : Form
    {
        private SpectrRegistrator dev;
        private System.ComponentModel.IContainer components;
        private Telbetec.Controls.RegDataInfoControl waveFormAnalysis1;
        private Brideno.Controls.ExchangeIndicator exchIndicator;
        /// <summary>
        /// These two plots are protected so that derived forms can reach them.
        /// </summary>
        protected Brideno.Controls.Registration.KBKAListControl DataA_Control;
        protected Brideno.Controls.Registration.KBKAListControl DataB_Control;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public SpectrTestForm(SpectrRegistrator spectr)
        {
            InitializeComponent();
            dev = spectr;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DataA sits at y 32 with height 241, ending at 273, and DataB starts at 279 just below
        /// it. Each Gain array is the decimal constructor's lo, mid, hi and flags parts, so it is
        /// 40 with no scale. BeginInit and EndInit bracket the plots' setup.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrTestForm));
            this.exchIndicator = new ExchangeIndicator();
            this.waveFormAnalysis1 = new Telbetec.Controls.RegDataInfoControl();
            this.DataA_Control = new KBKAListControl();
            this.DataB_Control = new KBKAListControl();
            ((System.ComponentModel.ISupportInitialize)(this.DataA_Control)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataB_Control)).BeginInit();
            this.SuspendLayout();
            // 
            // exchIndicator
            // 
            this.exchIndicator.BackColor = System.Drawing.Color.White;
            this.exchIndicator.Color1 = System.Drawing.Color.Green;
            this.exchIndicator.Location = new System.Drawing.Point(43, 61);
            this.exchIndicator.Name = "exchIndicator";
            this.exchIndicator.Size = new System.Drawing.Size(14, 13);
            this.exchIndicator.TabIndex = 1;
            this.exchIndicator.Text = "exchangeIndicator1";
            // 
            // waveFormAnalysis1
            // 
            this.waveFormAnalysis1.ControlName = "waveFormAnalysis1";
            this.waveFormAnalysis1.EnableRoentgenSettings = false;
            this.waveFormAnalysis1.Label = "";
            this.waveFormAnalysis1.Location = new System.Drawing.Point(8, 155);
            this.waveFormAnalysis1.Maximum = 75F;
            this.waveFormAnalysis1.Midline = 45F;
            this.waveFormAnalysis1.Minimum = 15F;
            this.waveFormAnalysis1.Min_dB = 30;
            this.waveFormAnalysis1.Min_Freq = 0;
            this.waveFormAnalysis1.Name = "waveFormAnalysis1";
            this.waveFormAnalysis1.NetAmperageRegUpdateMillisecDelay = 1000;
            this.waveFormAnalysis1.NetExposureRegUpdateMillisecDelay = 500;
            this.waveFormAnalysis1.PersantOfAirForSpectr = 50;
            this.waveFormAnalysis1.RegisterAmperage = true;
            this.waveFormAnalysis1.RegisterAnode = true;
            this.waveFormAnalysis1.RegisterExposure = true;
            this.waveFormAnalysis1.RegisterFocus = true;
            this.waveFormAnalysis1.RegisterGrid = true;
            this.waveFormAnalysis1.RegisterKv = true;
            this.waveFormAnalysis1.RegisterMode = true;
            this.waveFormAnalysis1.RegisterPressure = true;
            this.waveFormAnalysis1.RegisterPulses = true;
            this.waveFormAnalysis1.RegisterTube = true;
            this.waveFormAnalysis1.Size = new System.Drawing.Size(225, 100);
            this.waveFormAnalysis1.TabIndex = 2;
            this.waveFormAnalysis1.TransferSpectrBandHighBound = 0;
            this.waveFormAnalysis1.TransferSpectrBandLowBound = 0;
            // 
            // dataAControl
            // 
            this.DataA_Control.Gain = new System.Decimal(new int[] {
            40,
            0,
            0,
            0});
            this.DataA_Control.Location = new System.Drawing.Point(195, 32);
            this.DataA_Control.Name = "dataAControl";
            this.DataA_Control.PointSpacing = 9F;
            this.DataA_Control.Size = new System.Drawing.Size(511, 241);
            this.DataA_Control.TabIndex = 3;
            this.DataA_Control.TimeAxisLengthSecond = 1;
            // 
            // dataBControl
            // 
            this.DataB_Control.Gain = new System.Decimal(new int[] {
            40,
            0,
            0,
            0});
            this.DataB_Control.Location = new System.Drawing.Point(195, 279);
            this.DataB_Control.Name = "dataBControl";
            this.DataB_Control.PointSpacing = 9F;
            this.DataB_Control.Size = new System.Drawing.Size(511, 226);
            this.DataB_Control.TabIndex = 4;
            this.DataB_Control.TimeAxisLengthSecond = 1;
            // 
            // SpectrTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1285, 883);
            this.Controls.Add(this.DataB_Control);
            this.Controls.Add(this.DataA_Control);
            this.Controls.Add(this.waveFormAnalysis1);
            this.Controls.Add(this.exchIndicator);
            this.Name = "SpectrTestForm";
            this.Text = "SpectrTestForm";
            ((System.ComponentModel.ISupportInitialize)(this.DataA_Control)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataB_Control)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
