/*
 * Dialog that edits a Reg3Config in a property grid and tracks whether any value changed. Closing
 * without OK after a change asks whether to save. The answer becomes the DialogResult, and
 * dismissing the question keeps the window open.
 */
using System.Windows;
using System.ComponentModel;
using Brideno;
using RalnoRia;

namespace BrineNor;

public partial class Reg3ConfigWindow : Window
{
    /// <summary>
    /// Set by any grid edit and never cleared, so the save question appears only after at least one
    /// change.
    /// </summary>
    bool Changed;
    public Reg3ConfigWindow(Reg3Config config)
    {
        InitializeComponent();
        OpenWindowsHelper.LimitWindowHeight(this);
        propertyGrid.SelectedObject = config;
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        this.DialogResult = true;
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        this.DialogResult = false;
    }

    private void propertyGrid_PropertyValueChanged(object sender, Xceed.Wpf.Toolkit.PropertyGrid.PropertyValueChangedEventArgs e)
    {
        Changed = true;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        if (!this.DialogResult.GetValueOrDefault() && Changed)
        {
            var v = MessageBoxWindow.Question(StringExtentions.Loc("Save changes?", "Сохранить изменения?", "Dəyişikliklər saxıanılsın?"),
                this.Title, MessageBoxWindow.IconImage.Question, true);
            // A null answer cancels the close entirely.
            if (v == null)
            {
                e.Cancel = true;
                return;
            }
            DialogResult = v;
        }
    }
}
