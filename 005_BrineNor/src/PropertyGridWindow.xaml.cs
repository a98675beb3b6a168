/*
 * Dialog that shows any object in an Xceed property grid and reports OK or Cancel through
 * DialogResult. The grid edits the given object's properties directly. Callers read the object
 * back with GetPropertyGridValue after the dialog closes.
 */
using System.Threading.Tasks;
using System.Windows;

namespace BrineNor;

public partial class PropertyGridWindow : Window
{
    private object SelectedObject;

    public PropertyGridWindow()
    {
        InitializeComponent();
        OpenWindowsHelper.LimitWindowHeight(this);
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one does not limit the window height.
    /// </summary>
    public PropertyGridWindow(object value, bool showCategory = false)
    {
        InitializeComponent();
        propertyGrid.SelectedObject = value;
        propertyGrid.IsCategorized = showCategory;
    }

    public object GetPropertyGridValue()
    {
        return propertyGrid.SelectedObject;
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult closes a window opened with ShowDialog.
        DialogResult = false;
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }

    public string GetValueText(object value)
    {
        return value?.ToString() ?? "";
    }

    /// <summary>
    /// Completes synchronously: the returned Task is already finished.
    /// </summary>
    public Task SetPropertyGridValue(object value)
    {
        propertyGrid.SelectedObject = value;
        return Task.CompletedTask;
    }

    private void propertyGrid_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
    }

    private void propertyGrid_PropertyValueChanged(object sender, Xceed.Wpf.Toolkit.PropertyGrid.PropertyValueChangedEventArgs e)
    {
    }
}
