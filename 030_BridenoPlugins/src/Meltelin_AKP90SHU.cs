/*
 * A plugin supplies a mode-selection side panel. When the panel's model raises ModeChanged, it
 * sends the chosen mode's CmdCode as a one-time command through MeltelinAsm.CurrentMeltelinAsm, if
 * that is set.
 */
using Brideno.Registration;
using Registration3;
using System;

namespace Brideno.Plugins
{
    public class Meltelin_AKP90SHU : BasePlugin
    {
        private IMeltelin_AKP90SHUControl Control;

        public override object GetSidePanelControl()
        {
            // Every call builds a new control and replaces the stored one; the model starts on S1
            // before the handler is attached.
            this.Control = new Meltelin_AKP90SHUControl();
            this.Control.Model.SetCurrentMode(Meltelin_AKP90SHU_Mode.S1);
            this.Control.Model.ModeChanged += new EventHandler<EventArgs>(this.Control_ModeChanged);
            return (object)this.Control;
        }

        private void Control_ModeChanged(object sender, EventArgs e)
        {
            // The model raises ModeChanged with the selected mode item as sender; any other sender
            // is ignored.
            Meltelin_AKP90SHU_ModeItem shuModeItem = sender as Meltelin_AKP90SHU_ModeItem;
            if (shuModeItem == null)
                return;
            MeltelinAsm.CurrentMeltelinAsm?.SendAsmToVulcan(shuModeItem.CmdCode);
        }
    }
}
