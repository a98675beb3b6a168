/*
 * Sends a gain command to the selected module whose name starts with a fixed prefix, then resends
 * with the parameter code cleared after three seconds. The side panel's button reads the gain and
 * auto flag and passes them to SetGain. SetGain sets the command code and sends it, then starts
 * the timer, whose tick zeroes the code and sends again.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MeltelinSGLP : BasePlugin
    {
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // SetGain starts this timer, so Activate must run before SetGain.
            Timer = new Timer();
            Timer.Interval = 3000;
            Timer.Tick += Timer_Tick;
        }
        Timer Timer;
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes the reset one-shot per SetGain call.
            Timer.Stop();

            if (XasmItem != null)
            {
                XasmItem.SetParamCode = 0;
                MeltelinAsm.CurrentMeltelinAsm.SendAsmToVulcan();
            }
        }
        MeltelinSGLPGainControl _SidePanel;
        string PatternStart;
        public override object GetSidePanelControl()
        {
            if (XasmItem == null)
                return base.GetSidePanelControl();

            // The panel is built once and reused, with the prefix stored in its Tag.
            if (_SidePanel == null)
            {
                _SidePanel = new MeltelinSGLPGainControl();
                _SidePanel.Tag = PatternStart;
                _SidePanel.SetGain_button.Click += SetGain_button_Click;
            }
            return _SidePanel;
        }
        private void SetGain_button_Click(object sender, EventArgs e)
        {
            byte gain = (byte)_SidePanel.Gain_numericUpDown.Value;
            bool auto = _SidePanel.AutoGain_checkBox.Checked;
            SetGain(gain,auto);
        }
        public void SetGain(byte gain,bool auto)
        {
            if (XasmItem != null)
            {
                XasmItem.SetParamCode = 0;

                int SetGainC;
                // Manual gain fills the low byte, so gain 5 gives 0x2C05, while auto sends 0x2E00
                // and ignores gain.
                if (!auto)
                    SetGainC = 0x2C00 | (int)gain;
                else
                    SetGainC = 0x2E00;

                XasmItem.SetParamCode = SetGainC;
                MeltelinAsm.CurrentMeltelinAsm.SendAsmToVulcan();
                Timer.Start();


            }
        }
        MeltelinAsmItemParam XasmItem
        {
            get
            {
                if (MeltelinAsm.CurrentMeltelinAsm == null) return null;
                // The module is looked up on each access, so it follows the current selection and
                // is null when nothing matches.
                return MeltelinAsm.CurrentMeltelinAsm.SelecteModules().FirstOrDefault(x => x.Name.StartsWith(PatternStart));
            }
        }
        public MeltelinSGLP()
        {
            PatternStart = "75B1";
        }
    }

}
