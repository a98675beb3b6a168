/*
 * Shows gain and threshold (Porog) values as two slider lists and reports changes to the owner.
 * SetGainsPorogs refills the two GainPorogItemsModel collections, binds them to the items controls
 * and hooks their ValueChanged events. Those handlers, and the slider mouse-down handlers, turn
 * item changes and clicks into PorogGainChanged or PorogGainClicked events. Each event carries the
 * item's number, its value and whether it is a gain or a threshold. No change events fire until
 * SetGainsPorogs has run.
 */
using Brideno;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace BrineNor
{
    public partial class GainsPorogsControl : UserControl
    {
        /// <summary>
        /// These instances last as long as the control; SetGainsPorogs clears and refills them
        /// rather than replacing them.
        /// </summary>
        public GainPorogItemsModel GainItems { get; set; } = new GainPorogItemsModel();
        public GainPorogItemsModel PorogItems { get; set; } = new GainPorogItemsModel();

        public GainsPorogsControl()
        {
            InitializeComponent();
        }
        // Событие, возникающее при изменении значения порога или усиления
        public event EventHandler<PorogGainChangedEventArgs> PorogGainChanged;
        /// <summary>
        /// Raised when a slider is pressed, before any value change, and carries the item's current
        /// value.
        /// </summary>
        public event EventHandler<PorogGainChangedEventArgs> PorogGainClicked;
        // Метод для установки значений порогов и усиления
        public void SetGainsPorogs(float[] gain, float[] porogs)
        {
            // Clearing first lets the method be called again without doubling the three gain
            // items.
            GainItems.Items.Clear();
            GainItems.SetData(gain);
            GainItems.Add("1", 0, 10);
            GainItems.Add("2", 1, 10);
            GainItems.Add("3", 2, 10);
            GainsItemsControl.ItemsSource = GainItems.Items;
            GainsItemsControl.Items.Refresh();
            // Removing the handler before adding it keeps a single subscription when
            // SetGainsPorogs is called repeatedly, so each change raises PorogGainChanged once.
            GainItems.ValueChanged -= GainItems_ValueChanged;
            GainItems.ValueChanged += GainItems_ValueChanged;

            PorogItems.Items.Clear();
            PorogItems.SetData(porogs);
            // Six threshold items, a + and - pair for each of the labels 1 to 3, at positions 0 to
            // 5.
            PorogItems.Add("1+",0, 5);
            PorogItems.Add("1-", 1, 5);
            PorogItems.Add("2+", 2, 5);
            PorogItems.Add("2-", 3, 5);
            PorogItems.Add("3+", 4, 5);
            PorogItems.Add("3-", 5, 5);
            PorogItems.ValueChanged -= PorogItems_ValueChanged;
            PorogItems.ValueChanged += PorogItems_ValueChanged;
            PorogsItemsControl.ItemsSource = PorogItems.Items;
            PorogsItemsControl.Items.Refresh();
        }
        private void PorogItems_ValueChanged(object? sender, EventArgs e)
        {
            // Only events whose sender is a single item are forwarded; any other sender is
            // ignored.
            if (sender is GainPorogItemModel model)
            {
                PorogGainChanged?.Invoke(this, new PorogGainChangedEventArgs(model.Num, model.Value, PorogGainChangedType.Porog));
            }
        }
        private void GainItems_ValueChanged(object? sender, EventArgs e)
        {
            if (sender is GainPorogItemModel model)
            {
                PorogGainChanged?.Invoke(this, new PorogGainChangedEventArgs(model.Num, model.Value, PorogGainChangedType.Gain));
            }
        }

        private void PorogSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Slider slider)
            {
                // The item is read from the slider's Tag; a slider whose Tag holds no item raises
                // nothing.
                if (slider.Tag is GainPorogItemModel model)
                {
                    PorogGainClicked?.Invoke(this, new PorogGainChangedEventArgs(model.Num, model.Value, PorogGainChangedType.Porog));
                }
            }
        }

        private void GainSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Slider slider)
            {
                if (slider.Tag is GainPorogItemModel model)
                {
                    PorogGainClicked?.Invoke(this, new PorogGainChangedEventArgs(model.Num, model.Value, PorogGainChangedType.Gain));
                }
            }
        }
    }
}
