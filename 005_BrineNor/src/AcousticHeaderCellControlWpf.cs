using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Brideno;
using Brideno.Registration;

namespace BrineNor
{
    /// <summary>
    /// Table cell of an acoustic curve: its name and, in the full table, the wave at the cursor
    /// depth drawn across the cell in the wave colour.
    /// </summary>
    public class AcousticHeaderCellControlWpf : UserControl, ICurveTableCellBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        readonly TextBlock NameTextBlock = new TextBlock() { FontWeight = FontWeights.Bold };
        readonly TextBlock ValueTextBlock = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Right };
        readonly Polyline WaveLine = new Polyline() { StrokeThickness = 1 };
        readonly Canvas WaveCanvas = new Canvas() { Height = 60, ClipToBounds = true };
        ushort[] LastData;

        public AcousticHeaderCellControlWpf(Acoustic curve, UnitConvert unitConvert, bool fullTable)
        {
            Curve = curve;
            UnitConvert = unitConvert;
            SmallMode = !fullTable;
            WaveCanvas.Children.Add(WaveLine);
            var panel = new StackPanel();
            panel.Children.Add(NameTextBlock);
            panel.Children.Add(ValueTextBlock);
            panel.Children.Add(WaveCanvas);
            Content = new Border() { BorderThickness = new Thickness(0, 0, 0, 1), BorderBrush = Brushes.Gray, Child = panel };
            SizeChanged += (s, e) => Render();
            Render();
        }

        public Curve Curve { get; set; }

        public UnitConvert UnitConvert { get; private set; }

        bool _Selected;
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; Background = value ? Brushes.LightBlue : Brushes.Transparent; }
        }

        public bool SmallMode { get; set; }

        public string Value
        {
            get { return ValueTextBlock.Text; }
            set { ValueTextBlock.Text = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The wave is scaled to the cell: samples across the width, values from min to max down
        /// the height.
        /// </summary>
        public void SetAcData(ushort[] data)
        {
            LastData = data;
            WaveLine.Points.Clear();
            if (data == null || data.Length < 2 || ActualWidth <= 0)
                return;
            double min = data.Min(v => (double)v), range = System.Math.Max(1, data.Max(v => (double)v) - min);
            for (int i = 0; i < data.Length; i++)
                WaveLine.Points.Add(new Point(ActualWidth * i / (data.Length - 1), WaveCanvas.Height * (1 - (data[i] - min) / range)));
        }

        public void Render()
        {
            var ac = Curve as Acoustic;
            if (ac == null)
                return;
            NameTextBlock.Text = ac.Name + (ac.Unit.Trim().Length > 0 ? ", " + ac.Unit : "");
            NameTextBlock.Foreground = ValueTextBlock.Foreground = WaveLine.Stroke = new SolidColorBrush(MainReg3PanelWPF.ToMediaColor(ac.WaveLineColor));
            WaveCanvas.Visibility = SmallMode ? Visibility.Collapsed : Visibility.Visible;
            SetAcData(LastData);
        }

        public void SetData(OneStepRecord data)
        {
            if (data != null && data.AcData.ContainsKey(Curve.Name))
                SetAcData(data.AcData[Curve.Name]);
        }
    }
}
