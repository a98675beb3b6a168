using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MeltelinSpeedEventArgs : EventArgs
    {
        public bool HiSpeed { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Switches one module between normal and high speed.
    /// </summary>
    public class MeltelinSpeedControl : UserControl
    {
        private readonly MeltelinAsmItemParam prm;
        private readonly CheckBox hiSpeedCheckBox = new CheckBox();

        public event EventHandler<MeltelinSpeedEventArgs> OnSetSpeed;

        public MeltelinSpeedControl(MeltelinAsmItemParam prm)
        {
            this.prm = prm;
            hiSpeedCheckBox.Text = prm.Name + ": высокая скорость";
            hiSpeedCheckBox.AutoSize = true;
            hiSpeedCheckBox.Checked = prm.HiSpeedMode;
            hiSpeedCheckBox.CheckedChanged += (s, e) =>
                OnSetSpeed?.Invoke(this, new MeltelinSpeedEventArgs { HiSpeed = hiSpeedCheckBox.Checked, Name = this.prm.Name });
            Controls.Add(hiSpeedCheckBox);
            AutoSize = true;
        }
    }
}
