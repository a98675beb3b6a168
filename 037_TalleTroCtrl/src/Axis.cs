/*
 * Holds the range, tick step and unit label of an axis over a generic value type, with an abstract
 * Offset that subclasses supply to map a value of T to a double position. Each setter stores a
 * value only when it differs. It then raises PropertyChanged with the property name, followed by
 * the broader Changed event, so listeners of either event already see the new value.
 */
using System;
using System.ComponentModel;

namespace TalleTro.Ctrl
{
    internal abstract class Axis<T> : INotifyPropertyChanged
    {
        private T MinField;

        private T MaxField;

        private string UnitField;

        private T TickField;

        public event EventHandler Changed;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The base class never calls this; the mapping, including its range and how Min and Max
        /// enter it, is left to subclasses.
        /// </summary>
        public abstract double Offset(T value);

        public T Min
        {
            get
            {
                return MinField;
            }
            set
            {
                // object.Equals allows null on either side, so a reference-type T may be set to
                // null without throwing; setting an equal value raises no event.
                if (!object.Equals(MinField, value))
                {
                    MinField = value;
                    OnPropertyChanged("Min");
                    OnChanged();
                }
            }
        }

        public T Max
        {
            get
            {
                return MaxField;
            }
            set
            {
                if (!object.Equals(MaxField, value))
                {
                    MaxField = value;
                    OnPropertyChanged("Max");
                    OnChanged();
                }
            }
        }

        public T Tick
        {
            get
            {
                return TickField;
            }
            set
            {
                if (!object.Equals(TickField, value))
                {
                    TickField = value;
                    OnPropertyChanged("Tick");
                    OnChanged();
                }
            }
        }

        public string Unit
        {
            get
            {
                return UnitField;
            }
            set
            {
                // The comparison is ordinal, so a change of letter case alone counts as a change
                // and raises both events.
                if (!string.Equals(UnitField, value, StringComparison.Ordinal))
                {
                    UnitField = value;
                    OnPropertyChanged("Unit");
                    OnChanged();
                }
            }
        }

        protected virtual void OnChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
