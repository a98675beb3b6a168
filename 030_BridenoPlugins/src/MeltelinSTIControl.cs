using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MeltelinSTIEventArgs : EventArgs
    {
        public bool ON { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Turns the STI of one module on or off.
    /// </summary>
    public class MeltelinSTIControl : UserControl
    {
        private readonly MeltelinAsmItemParam prm;
        private readonly CheckBox onCheckBox = new CheckBox();

        public event EventHandler<MeltelinSTIEventArgs> STIAction;

        public MeltelinSTIControl(MeltelinAsmItemParam prm)
        {
            this.prm = prm;
            onCheckBox.Text = "СТИ " + prm.Name;
            onCheckBox.AutoSize = true;
            onCheckBox.CheckedChanged += (s, e) =>
                STIAction?.Invoke(this, new MeltelinSTIEventArgs { ON = onCheckBox.Checked, Name = this.prm.Name });
            Controls.Add(onCheckBox);
            AutoSize = true;
        }
    }
}
