/*
 * A settings panel that loads stored user settings into its controls: two amplitude spin boxes,
 * each clamped to its allowed range, and three option check boxes, each checked when its stored
 * number is nonzero. Changing the ground amplitude rewrites the caption of the middle zone radio
 * button. Toggling the movement-channel check box switches the channel label between "(3-5)" and
 * "3".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class LannolixGGKLPControl : UserControl, ILannolixGGKLPControl
    {
        private IContainer components;
        private GroupBox grpZones;
        private RadioButton rdo1_2;
        private RadioButton rdo2_3;
        private RadioButton rd3_4;
        private GroupBox grpSensib;
        private Button btnSensib;
        private NumericUpDown numSensibGround;
        private Label lblSensibGround;
        private NumericUpDown numSensibDepth;
        private Label lblChannel;
        private GroupBox grpVarious;
        private CheckBox chkChannelZDep;
        private CheckBox chkChannelZMove;
        private CheckBox chkDoubleMagFreq;

        #region Public
        public LannolixGGKLPControl()
        {
            InitializeComponent();
        }

        public LannolixGGKLPControl(RegistredData lastData) : this()
        {
            SetNumeric("groundAmp", numSensibGround, lastData);
            SetNumeric("depthAmp", numSensibDepth, lastData);

            chkChannelZDep.Checked = lastData.GetUserSettingDecimal("channelZDep") != 0;
            chkChannelZMove.Checked = lastData.GetUserSettingDecimal("channelZMove") != 0;
            chkDoubleMagFreq.Checked = lastData.GetUserSettingDecimal("doubleMagFreq") != 0;

            // Setting a spin box Value raises ValueChanged only when the value actually changes,
            // so the handler is called here to refresh the caption even when the stored amplitude
            // equals the default.
            numSensibGround_ValueChanged(numSensibGround, EventArgs.Empty);

            // The option check boxes show their stored state but cannot be edited in this panel.
            grpVarious.Enabled = false;                               
        }
        #endregion

        #region Private
        /// <summary>
        /// Clamps the stored value into Minimum..Maximum before assigning it, because NumericUpDown
        /// throws ArgumentOutOfRangeException for a Value outside that range.
        /// </summary>
        private void SetNumeric(string key, NumericUpDown numericUpDown, RegistredData data)
        {
            var value = data.GetUserSettingDecimal(key);

            if (value < numericUpDown.Minimum)
            {
                value = numericUpDown.Minimum;
            }

            if (value > numericUpDown.Maximum)
            {
                value = numericUpDown.Maximum;
            }

            numericUpDown.Value = value;
        }

        private void chkChannelVl_CheckedChanged(object sender, EventArgs e)
        {
            lblChannel.Text = chkChannelZMove.Checked ? "(3-5)" : "3";
        }

        /// <summary>
        /// The caption shows the ground amplitude limited to 2000..3000. For example, 1500 gives "2
        /// - 3 (A &lt; 2000)", 3500 gives "2 - 3 (A &lt; 3000)", and 2500 stays 2500.
        /// </summary>
        private void numSensibGround_ValueChanged(object sender, EventArgs e)
        {
            var amp = numSensibGround.Value;

            if (amp < 2000)
            {
                amp = 2000;
            }
            else if (amp > 3000)
            {
                amp = 3000;
            }

            rdo2_3.Text = string.Format("2 - 3 (A < {0})", amp);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and wires the two event handlers. Layout is suspended while
        /// the children are added and resumed at the end, so it runs once.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpZones = new GroupBox();
            this.rdo1_2 = new RadioButton();
            this.rdo2_3 = new RadioButton();
            this.rd3_4 = new RadioButton();
            this.grpSensib = new GroupBox();
            this.btnSensib = new Button();
            this.numSensibGround = new NumericUpDown();
            this.lblSensibGround = new Label();
            this.numSensibDepth = new NumericUpDown();
            this.lblChannel = new Label();
            this.grpVarious = new GroupBox();
            this.chkChannelZDep = new CheckBox();
            this.chkChannelZMove = new CheckBox();
            this.chkDoubleMagFreq = new CheckBox();
            this.grpZones.SuspendLayout();
            this.grpSensib.SuspendLayout();
            this.grpVarious.SuspendLayout();
            this.SuspendLayout();

            this.grpZones.Controls.Add(this.rdo1_2);
            this.grpZones.Controls.Add(this.rdo2_3);
            this.grpZones.Controls.Add(this.rd3_4);
            this.grpZones.Name = "grpZones";

            this.rdo1_2.Name = "rdo1_2";
            this.rdo2_3.Name = "rdo2_3";
            this.rd3_4.Name = "rd3_4";

            this.grpSensib.Controls.Add(this.btnSensib);
            this.grpSensib.Controls.Add(this.numSensibGround);
            this.grpSensib.Controls.Add(this.lblSensibGround);
            this.grpSensib.Controls.Add(this.numSensibDepth);
            this.grpSensib.Controls.Add(this.lblChannel);
            this.grpSensib.Name = "grpSensib";

            this.btnSensib.Name = "btnSensib";
            this.numSensibGround.Name = "numSensibGround";
            this.numSensibGround.ValueChanged += new EventHandler(this.numSensibGround_ValueChanged);
            this.lblSensibGround.Name = "lblSensibGround";
            this.numSensibDepth.Name = "numSensibDepth";
            this.lblChannel.Name = "lblChannel";

            this.grpVarious.Controls.Add(this.chkChannelZDep);
            this.grpVarious.Controls.Add(this.chkChannelZMove);
            this.grpVarious.Controls.Add(this.chkDoubleMagFreq);
            this.grpVarious.Name = "grpVarious";

            this.chkChannelZDep.Name = "chkChannelZDep";
            this.chkChannelZMove.Name = "chkChannelZMove";
            this.chkChannelZMove.CheckedChanged += new EventHandler(this.chkChannelVl_CheckedChanged);
            this.chkDoubleMagFreq.Name = "chkDoubleMagFreq";

            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grpZones);
            this.Controls.Add(this.grpSensib);
            this.Controls.Add(this.grpVarious);
            this.Name = "LannolixGGKLPControl";
            this.grpZones.ResumeLayout(false);
            this.grpZones.PerformLayout();
            this.grpSensib.ResumeLayout(false);
            this.grpSensib.PerformLayout();
            this.grpVarious.ResumeLayout(false);
            this.grpVarious.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
