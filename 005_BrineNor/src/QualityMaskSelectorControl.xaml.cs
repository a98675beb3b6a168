/*
 * Combo box editor that binds a list of masks and writes the chosen item straight back to the grid
 * property's value. On creation it preselects the entry whose Name equals the current value's
 * Name. Matching by name lets a mask freshly read from file match the stored instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Brideno;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Brideno.Registration;

namespace BrineNor;

public partial class QualityMaskSelectorControl: UserControl
{
    public List<QualityMask> Masks = new List<QualityMask>();
    public QualityMaskSelectorControl(List<QualityMask> masks, PropertyItem propertyItem)
    {
        InitializeComponent();
        this.Masks = masks;
        MainComboBox.ItemsSource = masks;
        PropertyItem = propertyItem;
        // Both casts require the grid to pass a CustomPropertyItem; any other PropertyItem throws
        // InvalidCastException.
        if (((CustomPropertyItem)propertyItem).Value is QualityMask)
        {
            QualityMask smask = (QualityMask)((CustomPropertyItem)propertyItem).Value;
            // With no name match FirstOrDefault returns null and nothing is selected.
            var mask = masks.FirstOrDefault(m => m.Name == smask.Name);
            MainComboBox.SelectedItem = mask;
        }
    }
    public PropertyItem PropertyItem
    {
        get;
    }
    private void MainComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ((CustomPropertyItem)PropertyItem).Value = MainComboBox.SelectedItem;
    }
}
