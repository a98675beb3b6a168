using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrineNor
{
    /// <summary>
    /// One slider of GainsPorogsControl: channel number Num, its value taken from the data array,
    /// and the slider's maximum.
    /// </summary>
    public class GainPorogItemModel : INotifyPropertyChanged
    {
        double _Value;

        public string Name { get; set; }
        public int Num { get; set; }
        public double Maximum { get; set; }

        public double Value
        {
            get { return _Value; }
            set
            {
                if (_Value == value)
                    return;
                _Value = value;
                OnPropertyChanged();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ValueChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The sliders of one kind (gains or thresholds). SetData keeps the device's array; Add makes
    /// a slider for element num of it. ValueChanged is raised with the changed item as sender.
    /// </summary>
    public class GainPorogItemsModel
    {
        float[] Data = new float[0];

        public ObservableCollection<GainPorogItemModel> Items { get; } = new ObservableCollection<GainPorogItemModel>();

        public event EventHandler ValueChanged;

        public void SetData(float[] data)
        {
            Data = data ?? new float[0];
        }

        public GainPorogItemModel Add(string name, int num, double maximum)
        {
            var item = new GainPorogItemModel
            {
                Name = name,
                Num = num,
                Maximum = maximum,
            };
            if (num < Data.Length)
                item.Value = Data[num];
            item.ValueChanged += (s, e) => ValueChanged?.Invoke(s, e);
            Items.Add(item);
            return item;
        }
    }
}
