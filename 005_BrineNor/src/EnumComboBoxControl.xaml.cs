/*
 * A combo box that presents the members of whatever enum type its bound Value holds, using
 * EnumTypeConverter display names. The first Value change fixes the enum type and fills the list.
 * After that, choosing an item maps the display name back to the enum value, writes it to Value
 * and raises SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Brideno;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для EnumComboBoxControl.xaml
    /// </summary>
    public partial class EnumComboBoxControl : UserControl
    {
        /// <summary>
        /// Both fields stay null until the first non-null Value arrives. The item list is built
        /// once and not rebuilt later.
        /// </summary>
        Type EnumType;
        List<object> EnumValues;

        public EnumComboBoxControl()
        {
            InitializeComponent();

            // Only the inner combo box gets this control as its data context, so the control's own
            // DataContext stays free for outside bindings.
            ComboBox.DataContext = this;
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(EnumComboBoxControl), new PropertyMetadata(null, OnValueChanged));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EnumComboBoxControl)?.OnUpdateValue();
        }

        /// <summary>
        /// All the work happens only while EnumType is null, so later Value changes do not update
        /// the selected item here.
        /// </summary>
        public void OnUpdateValue()
        {
            if (EnumType == null)
            {
                EnumType = Value.GetType();

                EnumValues = Enum.GetValues(EnumType).Cast<object>().ToList();

                var items = EnumValues.Select(v => EnumTypeConverter.GetEnumName(v)).ToList();

                ComboBox.Items.Clear();

                object selItem = null;
                foreach (var item in items)
                {
                    // Items are matched by display name. The selection ends up on the item whose
                    // name equals the current Value's name, or on nothing if none matches.
                    if (EnumTypeConverter.GetEnumName(Value) == item)
                        selItem = item;

                    ComboBox.Items.Add(item);
                    ComboBox.SelectedItem = selItem;
                }
            }
        }

        public event EventHandler<EventArgs> SelectionChanged;

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The display name is mapped back to an enum value. If two values share a name, the
            // first one in Enum.GetValues order wins, and a null selection leaves Value unchanged.
            var selected = EnumValues.FirstOrDefault(v => EnumTypeConverter.GetEnumName(v) == ComboBox.SelectedItem?.ToString());

            if (selected != null)
                Value = selected;

            SelectionChanged?.Invoke(this, e);
        }
    }
}
