/*
 * A view model holds the mode list and the current selection for the AKP90SHU panel. Setting
 * SelectedMode only notifies bindings; ModeChanged, which sends the command, fires only when
 * RaiseModeChanged is called.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class Meltelin_AKP90SHUControlModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged == null)
                return;
            propertyChanged((object)this, new PropertyChangedEventArgs(propertyName));
        }

        private Meltelin_AKP90SHU_ModeItem _SelectedMode;

        public Meltelin_AKP90SHU_ModeItem SelectedMode
        {
            get
            {
                return this._SelectedMode;
            }
            set
            {
                // Raises PropertyChanged on every set, even when the value does not change.
                this._SelectedMode = value;
                this.OnPropertyChanged("SelectedMode");
            }
        }

        public event EventHandler<EventArgs> ModeChanged;

        /// <summary>
        /// Passes SelectedMode as the sender, which Meltelin_AKP90SHU relies on; nothing here raises
        /// it on selection.
        /// </summary>
        public void RaiseModeChanged()
        {
            EventHandler<EventArgs> modeChanged = this.ModeChanged;
            if (modeChanged == null)
                return;
            modeChanged((object)this.SelectedMode, EventArgs.Empty);
        }

        public void SetCurrentMode(Meltelin_AKP90SHU_Mode mode)
        {
            // Selects the first item with that Mode, or null if none matches. ModeChanged is not
            // raised, so no command goes out.
            SelectedMode = this.Modes.FirstOrDefault<Meltelin_AKP90SHU_ModeItem>((Func<Meltelin_AKP90SHU_ModeItem, bool>)(m => m.Mode == mode));
        }

        /// <summary>
        /// The same static array is shared by every model, so SelectedMode is always one of those
        /// shared items or null.
        /// </summary>
        public Meltelin_AKP90SHU_ModeItem[] Modes { get; } = Meltelin_AKP90SHU_ModeItem.Modes;
    }
}
