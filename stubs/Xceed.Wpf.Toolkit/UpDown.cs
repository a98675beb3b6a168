// Stand-in for the Xceed WPF toolkit's numeric up/down boxes (Xceed.Wpf.Toolkit.Primitives.UpDownBase<T>,
// IntegerUpDown, DecimalUpDown): a text box with two step buttons, written from the windows that use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// Value with optional Minimum/Maximum; typing or the step buttons change it, and ValueChanged tells of it.
    /// </summary>
    public abstract class UpDownBase<T> : UserControl where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((UpDownBase<T>)d).OnValueChanged(e), (d, v) => ((UpDownBase<T>)d).Clamp((T?)v)));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata(null, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata(null, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        readonly TextBox _text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        protected UpDownBase()
        {
            var up = new RepeatButton { Content = "▲", FontSize = 7, Padding = new Thickness(2, 0, 2, 0) };
            var down = new RepeatButton { Content = "▼", FontSize = 7, Padding = new Thickness(2, 0, 2, 0) };
            up.Click += (s, e) => Step(true);
            down.Click += (s, e) => Step(false);
            var buttons = new UniformGrid { Rows = 2, Columns = 1 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel.SetDock(buttons, Dock.Right);
            var panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(_text);
            Content = panel;
            _text.LostKeyboardFocus += (s, e) => CommitText();
            _text.KeyDown += (s, e) => { if (e.Key == Key.Enter) CommitText(); };
            _text.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Up) { Step(true); e.Handled = true; }
                else if (e.Key == Key.Down) { Step(false); e.Handled = true; }
            };
            GotKeyboardFocus += (s, e) => { if (e.NewFocus == this) _text.Focus(); };
            Focusable = true;
        }

        public T? Value { get => (T?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public T? Minimum { get => (T?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public T? Maximum { get => (T?)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        protected abstract T Add(T value, bool up);
        protected abstract bool TryParse(string text, out T value);
        protected virtual string Format(T value) => Convert.ToString(value, CultureInfo.CurrentCulture);

        object Clamp(T? v)
        {
            if (v == null) return null;
            var x = v.Value;
            if (Minimum.HasValue && x.CompareTo(Minimum.Value) < 0) x = Minimum.Value;
            if (Maximum.HasValue && x.CompareTo(Maximum.Value) > 0) x = Maximum.Value;
            return x;
        }

        void Step(bool up) => Value = Add(Value ?? Minimum ?? default(T), up);

        void CommitText()
        {
            if (string.IsNullOrWhiteSpace(_text.Text)) Value = null;
            else if (TryParse(_text.Text.Trim(), out var v)) Value = v;
            _text.Text = Value.HasValue ? Format(Value.Value) : "";
        }

        void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            _text.Text = e.NewValue is T v ? Format(v) : "";
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    using Xceed.Wpf.Toolkit.Primitives;

    public class IntegerUpDown : UpDownBase<int>
    {
        protected override int Add(int value, bool up) => up ? value + 1 : value - 1;
        protected override bool TryParse(string text, out int value) => int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
    }

    public class DecimalUpDown : UpDownBase<decimal>
    {
        protected override decimal Add(decimal value, bool up) => up ? value + 1m : value - 1m;
        // Either decimal separator is taken, so "1.5" and "1,5" both read as one and a half.
        protected override bool TryParse(string text, out decimal value) =>
            decimal.TryParse(text.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
    }
}
