// Stand-in for the Xceed WPF toolkit's DateTimePicker and ColorPicker: a date-time text box and a colour
// swatch that opens the Windows Forms colour dialog, written from the windows and property grids that use them.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class DateTimePicker : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).ShowValue()));

        readonly TextBox _text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        public DateTimePicker()
        {
            Content = _text;
            _text.LostKeyboardFocus += (s, e) => Commit();
            _text.KeyDown += (s, e) => { if (e.Key == Key.Enter) Commit(); };
        }

        public DateTime? Value { get => (DateTime?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        void Commit()
        {
            if (string.IsNullOrWhiteSpace(_text.Text)) Value = null;
            else if (DateTime.TryParse(_text.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d)) Value = d;
            ShowValue();
        }

        void ShowValue() => _text.Text = Value?.ToString("G", CultureInfo.CurrentCulture) ?? "";
    }

    public class ColorPicker : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).OnSelectedColorChanged(e)));
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorPicker));

        readonly Border _swatch = new Border { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), MinHeight = 16 };

        public ColorPicker()
        {
            var button = new Button { Content = _swatch, Padding = new Thickness(2), HorizontalContentAlignment = HorizontalAlignment.Stretch };
            button.Click += (s, e) => Pick();
            Content = button;
        }

        public Color? SelectedColor { get => (Color?)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add => AddHandler(SelectedColorChangedEvent, value);
            remove => RemoveHandler(SelectedColorChangedEvent, value);
        }

        void Pick()
        {
            using (var dlg = new System.Windows.Forms.ColorDialog { FullOpen = true })
            {
                var c = SelectedColor ?? Colors.Black;
                dlg.Color = System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    SelectedColor = Color.FromArgb(dlg.Color.A, dlg.Color.R, dlg.Color.G, dlg.Color.B);
            }
        }

        void OnSelectedColorChanged(DependencyPropertyChangedEventArgs e)
        {
            _swatch.Background = e.NewValue is Color c ? new SolidColorBrush(c) : null;
            RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, (Color?)e.NewValue, SelectedColorChangedEvent));
        }
    }
}
