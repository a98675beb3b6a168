/*
 * Builds a control panel around a MeltelinAsm object and forwards user actions to it. The
 * constructor adds one child control to flowLayoutPanel5 for each selected module with the
 * OpenClose, CanChangeSpeed or STI flag, and subscribes to each child's event. Those handlers pass
 * the event's values and module name to the matching MeltelinAsm method, and do nothing while
 * MeltelinAsm is null. The button handlers read the numeric inputs and send the values to
 * MeltelinAsm, while SetAcGainState writes values back into those inputs.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public partial class MeltelinControl : UserControl
    {
        /// <summary>
        /// Set only in the constructor from Ac2KU; it decides whether btnSetMode_Click packs the
        /// second input into the gain value.
        /// </summary>
        private bool _is24v;
        public MeltelinAsm MeltelinAsm;


        /// <summary>
        /// Leaves MeltelinAsm null, so no module controls are added and the forwarding handlers
        /// skip their calls.
        /// </summary>
        public MeltelinControl()
        {
            InitializeComponent();
        }

        public MeltelinControl(MeltelinAsm meltelinAsm)
        {
            InitializeComponent();
            MeltelinAsm = meltelinAsm;
            gbSelectPowerType.Visible = MeltelinAsm.SupurtPowerType;
            // A module with several flags gets one child per flag, added in the order open/close,
            // speed, STI after the three designer group boxes.
            foreach (var item in MeltelinAsm.SelecteModules().Where(i => i.OpenClose))
            {
                var c = new MeltelinOpenCloseControl(item);
                c.OpenCloseAction += pBtnControl_OpenCloseAction;
                flowLayoutPanel5.Controls.Add(c);
            }
            foreach (var item in MeltelinAsm.SelecteModules().Where(i => i.CanChangeSpeed))
            {
                MeltelinSpeedControl c = new MeltelinSpeedControl(item);
                c.OnSetSpeed += C_OnSetSpeed;
                flowLayoutPanel5.Controls.Add(c);
            }
            foreach (var item in MeltelinAsm.SelecteModules().Where(i => i.STI))
            {
                MeltelinSTIControl c = new MeltelinSTIControl(item);
                c.STIAction += C_STIAction;
                flowLayoutPanel5.Controls.Add(c);
            }
            gbSTI.Visible = meltelinAsm.HasAc();
            gbSetAsmMode.Visible = meltelinAsm.HasMode();
            // The chained assignment gives both visibility flags and _is24v the same result.
            lblPortPState.Visible = nudPortPState.Visible = _is24v = meltelinAsm.Ac2KU();
            // Runs after MeltelinAsm is set, because it reads the current power type from it.
            SetButtonText();
        }

        private void C_OnSetSpeed(object sender, MeltelinSpeedEventArgs e)
        {
            if (sender is MeltelinSpeedControl)
            {
                if (MeltelinAsm != null)
                {
                    MeltelinAsm.ChangeItemSpeed(e.HiSpeed, e.Name);
                }
            }
        }

        private void C_STIAction(object sender, MeltelinSTIEventArgs e)
        {
            if (MeltelinAsm != null)
            {
                MeltelinAsm.STIAction(e.ON, e.Name);
            }
        }

        private void SetButtonText()
        {
            // When the power type is unsupported or unset, both labels keep their designer text
            // "-".
            if (MeltelinAsm.SupurtPowerType && MeltelinAsm.CurrentMeltelinPowerType != null)
            {
                lblPowerType.Text = MeltelinAsm.CurrentMeltelinPowerType.Name;
                lblPowerDesc.Text = ((MeltelinPowerType)MeltelinAsm.CurrentMeltelinPowerType).Desc;
            }
        }

        private void pBtnControl_OpenCloseAction(object sender, MeltelinOpenCloseEventArgs e)
        {
            if (MeltelinAsm != null)
            {
                MeltelinAsm.OpenCloseAction(e.Action, e.Name);
            }
        }

        private void btnSendAsm_Click(object sender, EventArgs e)
        {
            if (MeltelinAsm != null)
            {
                MeltelinAsm.SendAsmToVulcan(0);
            }
        }

        private void btnShowParams_Click(object sender, EventArgs e)
        {
            MeltelinAsm.ShowParams();
        }

        /// <summary>
        /// УПРАВЛЕНИЕ ДПМ
        /// </summary>
        public MeltelinOpenCloseControl[] GetOpenCloseControls()
        {
            // Returns only the open/close children added by the constructor, in panel order.
            return flowLayoutPanel5.Controls.Cast<Control>().Where(c => c is MeltelinOpenCloseControl).Select(c => c as MeltelinOpenCloseControl).ToArray();
        }

        private void btnSetMode_Click(object sender, EventArgs e)
        {
            // Both inputs top out at 7, so gain fills bits 0–2 and the second value bits 3–5; for
            // example gain 5 and value 3 give 5 | 24 = 29.
            int g = 0;
            g = Convert.ToInt32(nudGain.Value);
            if (_is24v)
            {
                g |= Convert.ToInt32(nudPortPState.Value) << 3;
            }
            MeltelinAsm.SetAcGain(g);
            // Receives both raw input values whether or not the packed value included the second
            // one.
            MeltelinAsm.SetAcGainControlState(Convert.ToInt32(nudGain.Value), Convert.ToInt32(nudPortPState.Value));
        }

        public void SetAcGainState(int g1, int g2)
        {
            nudGain.SetValue(g1);
            nudPortPState.SetValue(g2);
        }

        private void btnSelectPowerMode_Click(object sender, EventArgs e)
        {
            // The current power type is cast, not checked with as, so any type other than
            // MeltelinPowerType throws here.
            var f = new LornelioSelectPowerModeForm((MeltelinPowerType)MeltelinAsm.CurrentMeltelinPowerType, false);
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f.SelectedPower != null)
                {
                    // The labels refresh after ChangePowerType so they show the new type, then the
                    // parameters are saved.
                    MeltelinAsm.ChangePowerType(f.SelectedPower);
                    SetButtonText();
                    MeltelinAsm.MeltelinParams.Save();
                }
            }
        }

        private void lblAcGainTitle_Click(object sender, EventArgs e)
        {

        }

        private void btnSetAsmMode_Click(object sender, System.EventArgs e)
        {
            // The input ranges 0–15, so the sent value lies between 6224 and 6239.
            var a = 6224 + Convert.ToInt32(nudAsmMode.Value);
            MeltelinAsm.SendAsmToVulcan(a);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
