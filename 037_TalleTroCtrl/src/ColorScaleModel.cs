/*
 * Holds an editable color scale: a value range with end colors, a list of color stops positioned
 * by Offset, and at most one selected stop. Most setters compare against the current value and
 * return early, so unchanged assignments raise no PropertyChanged, while list edits raise
 * "Offsets". SelectedAmplitude, SelectedOffset and SelectedColor are views of the stop at
 * SelectedIndex. SelectedAmplitude maps that stop's offset into MinValue..MaxValue, which is why
 * range and selection changes also announce it. ToDescreteScale hands the range, end colors and
 * stops to a builder to produce a finished scale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using TalleTro.Foundation;

namespace TalleTro.Ctrl
{
    internal class ColorScaleModel : IEnumerable<ColorStop<Offset>>, INotifyPropertyChanged
    {
        /// <summary>
        /// Stops are kept in insertion order. Add returns the index a stop receives, and later
        /// stops move down one index after Remove.
        /// </summary>
        readonly List<ColorStop<Offset>> _stops = new List<ColorStop<Offset>>();

        double _minValue;
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue == value)
                    return;
                _minValue = value;
                // Stops store offsets rather than values, so moving the range changes the selected
                // stop's amplitude. Listeners hear about that before MinValue itself.
                OnPropertyChanged("SelectedAmplitude");
                OnPropertyChanged("MinValue");
            }
        }

        /// <summary>
        /// Until a caller or Default() replaces them, the range is 0..10 with end colors
        /// Transparent to Red.
        /// </summary>
        double _maxValue = 10;
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue == value)
                    return;
                _maxValue = value;
                OnPropertyChanged("SelectedAmplitude");
                OnPropertyChanged("MaxValue");
            }
        }

        Color _minColor = Color.Transparent;
        public Color MinColor
        {
            get { return _minColor; }
            set
            {
                if (_minColor == value)
                    return;
                _minColor = value;
                OnPropertyChanged("MinColor");
            }
        }

        Color _maxColor = Color.Red;
        public Color MaxColor
        {
            get { return _maxColor; }
            set
            {
                if (_maxColor == value)
                    return;
                _maxColor = value;
                OnPropertyChanged("MaxColor");
            }
        }

        int _size = 100;
        public int Size
        {
            get { return _size; }
            set
            {
                if (_size == value)
                    return;
                _size = value;
                OnPropertyChanged("Size");
            }
        }

        /// <summary>
        /// Replacing a stop writes it in place and raises "Offsets" so views redraw.
        /// </summary>
        public ColorStop<Offset> this[int index]
        {
            get { return _stops[index]; }
            set
            {
                _stops[index] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Offsets"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True only for an index inside the list; -1 marks no selection.
        /// </summary>
        public bool HasSelection { get { return SelectedIndex >= 0 && SelectedIndex < _stops.Count; } }

        int _selectedIndex = -1;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            private set
            {
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                // One index change affects every property derived from the selection, so each is
                // announced here. The setter is private, so changes go through Select or
                // ClearSelection.
                OnPropertyChanged("HasSelection");
                OnPropertyChanged("SelectedAmplitude");
                OnPropertyChanged("SelectedOffset");
                OnPropertyChanged("SelectedColor");
                OnPropertyChanged("SelectedIndex");
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double SelectedAmplitude
        {
            // Reads NaN with no selection. Because NaN never equals anything, assigning NaN in
            // that state still passes the check below and raises the notification.
            get { return HasSelection ? SelectedOffset.ToDouble(MinValue, MaxValue) : double.NaN; }
            set
            {
                if (SelectedAmplitude == value)
                    return;
                // The value is converted to an Offset against the current range and stored through
                // SelectedOffset, so the stop keeps its color.
                if (HasSelection)
                    SelectedOffset = Offset.FromValue(value, MinValue, MaxValue);
                OnPropertyChanged("SelectedAmplitude");
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Offset SelectedOffset
        {
            get { return HasSelection ? _stops[SelectedIndex].Value : Offset.Min; }
            set
            {
                // The stop is rebuilt with the new offset and written back into the list. Only the
                // selection properties are announced here, not "Offsets".
                if (HasSelection)
                    _stops[SelectedIndex] = _stops[SelectedIndex].With(value);
                OnPropertyChanged("SelectedAmplitude");
                OnPropertyChanged("SelectedOffset");
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color SelectedColor
        {
            get { return HasSelection ? _stops[SelectedIndex].Color : Color.Transparent; }
            set
            {
                if (SelectedColor == value)
                    return;
                if (HasSelection)
                    _stops[SelectedIndex] = _stops[SelectedIndex].WithColor(value);
                OnPropertyChanged("SelectedColor");
            }
        }

        /// <summary>
        /// Returns the first stop in list order whose offset lies in offsetMin..offsetMax, both
        /// ends inclusive. On a miss, index is 0, so callers must check the result before using it.
        /// </summary>
        public bool FindOffsetInRange(Offset offsetMin, Offset offsetMax, out int index)
        {
            for (int i = 0; i < _stops.Count; i++)
            {
                if (_stops[i].Value < offsetMin || _stops[i].Value > offsetMax)
                    continue;
                index = i;
                return true;
            }
            index = 0;
            return false;
        }

        public void Select(int index)
        {
            // Negative indices throw before the selection changes.
            if (index < 0 || index > _stops.Count)
                throw new ArgumentOutOfRangeException("index");
            SelectedIndex = index;
        }

        public void ClearSelection()
        {
            SelectedIndex = -1;
        }

        public void Clear()
        {
            _stops.Clear();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Offsets"));
        }

        public int Add(Offset offset, Color color)
        {
            var index = _stops.Count;
            _stops.Add(new ColorStop<Offset>(offset, color));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Offsets"));
            return index;
        }

        public void Remove(int index)
        {
            // The selection is cleared after a removal because the remaining stops shift down, and
            // the old index may now name a different stop or none.
            _stops.RemoveAt(index);
            ClearSelection();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Offsets"));
        }

        public IEnumerator<ColorStop<Offset>> GetEnumerator()
        {
            return _stops.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IColorScale ToDescreteScale(int size)
        {
            // Builds a DiscreteColorScale of the given size from the current range, end colors and
            // stops.
            return new DiscreteColorScale.Builder(size)
                                    .Min(MinValue, MinColor)
                                    .Max(MaxValue, MaxColor)
                                    .Offsets(_stops)
                                    .Build();
        }

        public static ColorScaleModel Default()
        {
            // Five stops are spread evenly inside the range at offset (i + 1) / 6: Purple sits at
            // 1/6 and Yellow at 5/6, with White and Red as the end colors.
            Color[] colors = { Color.Purple, Color.Blue, Color.Cyan, Color.Green, Color.Yellow };
            var result = new ColorScaleModel
                             {
                                 MaxColor = Color.Red,
                                 MinColor = Color.White,
                                 MinValue = -60,
                                 MaxValue = 0
                             };

            int i = 0;
            foreach (var color in colors)
            {
                result.Add(new Offset((i + 1.0)/(colors.Length + 1)), color);
                ++i;
            }
            return result;
        }

        /// <summary>
        /// Virtual, so subclasses can extend notification. The handler is copied to a local first,
        /// so an unsubscribe between the check and the call cannot leave it null.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
