/*
 * A user control that edits one numbered gain value, whose limit is MaxGain. Every change is
 * reported to bindings and to listeners of PorogGainChanged, tagged with AcGainNum.
 */
using Brideno;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Элемент управления для задания усиления аналогового порога<br/>
    /// (Вулкан-1НТ)
    /// </summary>
    public partial class VulcanAcGainControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Максимальное значение усиления
        /// </summary>
        public float MaxGain { get; set; } = 10;

        public VulcanAcGainControl()
        {
            InitializeComponent();
            // The control is its own binding source.
            this.DataContext = this;
        }

        /// <summary>
        /// Номер усиления
        /// </summary>
        public int AcGainNum { get; set; }

        /// <summary>
        /// Raised on every Gain assignment, even when the value is unchanged, carrying the gain
        /// number, the new value and change type Gain.
        /// </summary>
        public event EventHandler<PorogGainChangedEventArgs> PorogGainChanged;

        float _Gain;
        /// <summary>
        /// Значение усиления
        /// </summary>
        public float Gain
        {
            get => _Gain;
            set
            {
                _Gain = value;
                OnPropertyChanged();
                // Uses AcGainNum as it is at the moment of assignment, so the number must be set
                // before Gain changes for listeners to get the right one.
                PorogGainChanged?.Invoke(this, new PorogGainChangedEventArgs(AcGainNum, Gain, PorogGainChangedType.Gain));
            }
        }
    }
}
