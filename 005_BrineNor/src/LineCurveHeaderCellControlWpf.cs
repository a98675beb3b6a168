using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Brideno;
using Brideno.Registration;

namespace BrineNor
{
    /// <summary>
    /// Table cell of a line curve in the registration panel: the name and unit, the current value
    /// and, in the full table, the ruler marks every 2 cm, all in the curve's colour.
    /// </summary>
    public class LineCurveHeaderCellControlWpf : UserControl, ICurveTableCellBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected readonly TextBlock NameTextBlock = new TextBlock() { FontWeight = FontWeights.Bold, TextTrimming = TextTrimming.CharacterEllipsis };
        protected readonly TextBlock ValueTextBlock = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Right };
        protected readonly Canvas MarksCanvas = new Canvas() { Height = 16, ClipToBounds = true };

        public LineCurveHeaderCellControlWpf(LineCurve curve, UnitConvert unitConvert)
        {
            Curve = curve;
            UnitConvert = unitConvert;
            var panel = new StackPanel();
            panel.Children.Add(NameTextBlock);
            panel.Children.Add(ValueTextBlock);
            panel.Children.Add(MarksCanvas);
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

        public void Render()
        {
            if (Curve == null || UnitConvert == null)
                return;
            var brush = new SolidColorBrush(MainReg3PanelWPF.ToMediaColor(Curve.LineColor));
            NameTextBlock.Text = Curve.Name + (Curve.Unit.Trim().Length > 0 ? ", " + Curve.Unit : "");
            NameTextBlock.Foreground = ValueTextBlock.Foreground = brush;
            MarksCanvas.Children.Clear();
            // Small cells and cells of 2 cm or less show no ruler.
            MarksCanvas.Visibility = SmallMode ? Visibility.Collapsed : Visibility.Visible;
            decimal widthCm = UnitConvert.PointsToCM((int)(ActualWidth * UnitConvert.ScaleFactor));
            if (SmallMode || widthCm <= 2m)
                return;
            // Marks run from 0 to the width in 2 cm steps, the last one right-aligned.
            const decimal markStep = 2m;
            int count = (int)(widthCm / markStep) + 1;
            for (int i = 0; i < count; i++)
            {
                var mark = new TextBlock() { Text = Curve.GetRulerLabelText(i, count), Foreground = brush };
                mark.Measure(new Size(double.MaxValue, double.MaxValue));
                double x = UnitConvert.CmToPoints(i * markStep) / UnitConvert.ScaleFactor;
                Canvas.SetLeft(mark, i == 0 ? 0 : System.Math.Min(x - mark.DesiredSize.Width / 2, ActualWidth - mark.DesiredSize.Width));
                MarksCanvas.Children.Add(mark);
            }
        }

        public void SetData(OneStepRecord data)
        {
        }
    }

    /// <summary>
    /// The compact table's cell of a line curve: name and value only.
    /// </summary>
    public class LineCurveHeaderCellControlSmallWpf : LineCurveHeaderCellControlWpf
    {
        public LineCurveHeaderCellControlSmallWpf(LineCurve curve, UnitConvert unitConvert) : base(curve, unitConvert)
        {
            SmallMode = true;
            Render();
        }
    }
}
