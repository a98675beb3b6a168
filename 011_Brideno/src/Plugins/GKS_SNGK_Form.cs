/*
 * Adapts the inherited spectrum form to one device by supplying its config path, spectrum shift
 * and gain limits. Trackbar moves become gain and threshold bytes, packed into named commands and
 * sent through sendPribor. Incoming RegData re-positions the gain trackbar and shows the impulse
 * count. Calls from OnData that touch controls go through Invoke when they come from another
 * thread.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Channels;
using Brideno.Commands;

#endregion

namespace Brideno.Plugins
{
    public partial class GKS_SNGK_Form : SGSL_2_Form
    {
        /// <summary>
        /// Holds designer components; Dispose releases them only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label2;
        private Label label4;

        #region Constructor

        public GKS_SNGK_Form()
        {
            InitializeComponent();
        }

        private void OnRegCommand(object sender, RegCmdEventArgs e)
        {
        }

        #endregion

        #region PUBLIC FIELDS

        public override string SpecName => "спектр СНГК";

        #endregion

        #region PROTECTED FIELDS

        protected override string ConfigFile
        {
            get
            {
                return @"plugins\GKS_sngk.cfg";
            }
        }

        protected override int SpecShift => 40;

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Reports the stored gain byte, not the trackbar position.
        /// </summary>
        protected override float GetCurrentGain()
        {
            return (float) gain;
        }

        /// <summary>
        /// MaxGain and MinGain set the scale in both Gain1_trackBar_Scroll and UpDateTrackbars, so
        /// changing either moves both mappings.
        /// </summary>
        protected override float MaxGain => 35.0f;

        protected override float MinGain => 4.6f;

        private void ShowStatusText(string text)
        {
            label4.Text = text;
        }

        private void ShowImpulseCount(int count)
        {
            label2.Text = count + " имп";
        }

        protected override void SetGain(float g)
        {
            // The byte cast truncates, so 12.7 is stored as 12 before it is put in the command.
            gain = (byte) g;
            var buf = new List<byte> {0x3f, 0x49, 0x6b, 0x4c, hi(gain)};
            sendPribor(Cmd.GetCommand("GKS_SNGK_set_gain", buf.ToArray()));            
        }

        protected override void UpDateTrackbars()
        {
            base.UpDateTrackbars();
            // With gain 20, Minimum 0 and Maximum 100: (20-0)*100/(35-4.6) is about 65.8, cast to
            // 65, then clamped to the 0..100 range.
            Gain1_trackBar.Value = Math.Max(Gain1_trackBar.Minimum, Math.Min(Gain1_trackBar.Maximum, (int) (
                ((double) gain - Gain1_trackBar.Minimum)
                *Gain1_trackBar.Maximum/(MaxGain - MinGain)
                )));
        }

        protected override void Gain1_trackBar_ValueChanged(object sender, EventArgs e)
        {
            base.Gain1_trackBar_ValueChanged(sender, e);
        }

        protected override void Porog1_trackBar_Scroll(object sender, EventArgs e)
        {
            // Scales the trackbar position to 0..255 before the byte cast. With Maximum 100 and
            // Value 5 the result is 12; with Value 10 it is 25.
            threshold = (byte) ((Porog1_trackBar.Value*byte.MaxValue)/Porog1_trackBar.Maximum);
            var buf = new List<byte> {0x3f, 0x49, 0x6b, 0x4d, hi(threshold)};
            sendPribor(Cmd.GetCommand("GKS_SNGK_set_porog", buf.ToArray()));
            porog1_label.Text = threshold + "";
        }

        protected override void Gain1_trackBar_Scroll(object sender, EventArgs e)
        {
            // With Maximum 100 and Value 50: 50*30.4/101+4.6 is about 19.65, stored as 19; Value
            // 100 gives about 34.7, stored as 34.
            gain = (byte) (
                Gain1_trackBar.Value*(MaxGain - MinGain)/(Gain1_trackBar.Maximum + 1) + MinGain
                );
            gain1_label.Text = gain.ToString();
            var buf = new List<byte> {0x3f, 0x49, 0x6b, 0x4c, hi(gain)};
            sendPribor(Cmd.GetCommand("GKS_SNGK_set_gain", buf.ToArray()));
        }

        protected override void SetNakoplTime()
        {
            var buf = new List<byte> {0x3f, 0x49, 0x6b, 0x40};
            // If nakop_time is 10 the divisor is 1024*10/128 = 80 and the value is 30000/80 = 375.
            buf.AddRange(GetBytesLo((ushort) (30000/(1024*nakop_time/128))));
            ReadNumberImpulse();
        }

        public override void OnData(RegData rd)
        {
            // Status byte 5 is both checked against the stored gain and passed to
            // UpdateIndicators.
            byte g = rd.sost_bytes[5];
            // The resync only runs once z_Ok is true, which the next line sets, and it redraws
            // from the gain field rather than from g.
            if (gain != g && z_Ok)
            {
                if (Gain1_trackBar.InvokeRequired)
                {
                    Gain1_trackBar.Invoke(new Action(UpDateTrackbars));
                }
                else
                {
                    UpDateTrackbars();
                }
            }
            z_Ok = true;
            // Bytes 9 and 10 form a high-then-low 16-bit count, so 0x01 and 0x2C give 300.
            ushort sum_imp = (ushort) ((rd.sost_bytes[9] << 8) + rd.sost_bytes[10]);

            if (label2.InvokeRequired)
            {
                // Invoke runs ShowImpulseCount on the label's UI thread and waits for it.
                label2.Invoke(new Action<int>(ShowImpulseCount), sum_imp);
            }
            else
            {
                ShowImpulseCount(sum_imp);
            }

            UpdateIndicators(f1, g, f2, sum_imp);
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

        #endregion

        #region PRIVATE METHODS

        private void UpdateChart()
        {
        }

        #endregion
    }
}
