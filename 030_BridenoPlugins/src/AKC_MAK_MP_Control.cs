/*
 * Shows a device's wave configuration and work modes, and lets the user edit each one in a modal
 * dialog. SetState stores the configuration and mode array, enables each button only when its
 * value is non-null, and fills the two labels. Each button handler opens its dialog on the stored
 * value. On OK, it turns the result into an int array, sends it through AksAsm.Current when that
 * is set, and resets its label to "No connection" until SetState runs again.
 */
using Brideno.Standard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AKC_MAK_MP_Control : UserControl
    {


        private AKC_MAK_MP_WavesCfg waves;
        private AKC_MAK_MP_WorkMode[] modes;

        public AKC_MAK_MP_Control()
        {
            InitializeComponent();
        }

        public void SetState(AKC_MAK_MP_WavesCfg cfg, AKC_MAK_MP_WorkMode[] modes)
        {
            this.waves = cfg;
            this.modes = modes;
            btnWaves.Enabled = cfg != null;
            btnModes.Enabled = modes != null;
            if (cfg == null) { lblStatus.Text = "No connection"; }
            else { lblStatus.Text = cfg.ToString(); }
            if (modes == null) { lblModes.Text = "No connection"; return; }
            // Each mode's string form is appended with a trailing space, so two modes give "A B "
            // and an empty array leaves the label blank.
            string s = "";
            foreach (AKC_MAK_MP_WorkMode m in modes)
                s += String.Format("{0} ", m);
            lblModes.Text = s;
        }

        private void BtnWaves_Click(object sender, EventArgs e)
        {
            if (waves == null) return;
            AKC_MAK_MP_WaveSelector_Form frm = new AKC_MAK_MP_WaveSelector_Form();
            frm.SetWavesCfg(waves);
            if (frm.ShowDialog() != DialogResult.OK) return;
            int[] cmd = frm.GetWavesCfg().GetCmd();
            if (AksAsm.Current != null) AksAsm.Current.SendCmd(cmd);
            lblStatus.Text = "No connection";
        }

        private void BtnModes_Click(object sender, EventArgs e)
        {

            if (modes == null) return;
            AKC_MAK_MP_MODE_Form frm = new AKC_MAK_MP_MODE_Form();
            frm.SetModes(modes);
            if (frm.ShowDialog() != DialogResult.OK) return;
            AKC_MAK_MP_WorkMode[] newModes = frm.GetModes();
            int[] cmds = ModesToInts(newModes);
            if (AksAsm.Current != null) AksAsm.Current.SendCmd(cmds);
            lblModes.Text = "No connection";
        }

        /// <summary>
        /// Puts three fixed leading values first, then each mode's ToCmd output in array order; an
        /// empty array yields only those three values.
        /// </summary>
        private int[] ModesToInts(AKC_MAK_MP_WorkMode[] modes)
        {
            List<int> v = new List<int>();
            v.Add(26583);
            v.Add(0);
            v.Add(20);
            for (int a = 0; a < modes.Length; a++)
            {
                AKC_MAK_MP_WorkMode m = modes[a];
                v.AddRange(m.ToCmd());
            }
            return v.ToArray();
        }

        private void GbStartStop_Enter(object sender, EventArgs e)
        {

        }
    }
}
