/*
 * Edits the curve constants of one DeviceConstants, held in the Constants dependency property.
 * Adding offers only the Planshet curves that have no constants entry yet, matched by name. Each
 * new entry is seeded from the matching LineCurve's constants. Deleting asks for confirmation
 * first.
 */
using Brideno;
using Brideno.Registration;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RalnoRia;

namespace BrineNor
{
    public partial class ConstantsEditorControl : UserControl
    {
        /// <summary>
        /// Registered as "Constants" with the same type as the CLR wrapper below, so XAML can bind
        /// to it.
        /// </summary>
        public static DependencyProperty ConstantsDependencyProperty = DependencyProperty.Register("Constants", typeof(DeviceConstants), typeof(ConstantsEditorControl));

        public ConstantsEditorControl()
        {
            InitializeComponent();
            // DataContext is the control itself, so inner bindings resolve through Constants.
            DataContext = this;
        }

        public Planshet Planshet { get; set; }

        public DeviceConstants Constants
        {
            get => (DeviceConstants)GetValue(ConstantsDependencyProperty);
            set => SetValue(ConstantsDependencyProperty, value);
        }

        private void ItemsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListButtonsControl.UpdateSelection();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var cc = CurvesListBox.SelectedItem as CurveConstants;
            if (cc != null)
            {
                // The entry is removed only if the user confirms.
                if (MessageBoxWindow.Question(Window.GetWindow(this), $"Удалить {cc}?", "Подтверждение", MessageBoxWindow.IconImage.Question) == true)
                {
                    Constants.Collection.Remove(cc);
                    CurvesListBox.Items.Refresh();
                }
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Without a Constants object there is nothing to add to.
            if (Constants == null) return;
            var allItems = new List<Curve>();
            if (Planshet != null)
            {
                foreach (var c in Planshet.Curves)
                {
                    // E.g. with curves A, B and C and existing constants for B, only A and C are
                    // offered.
                    var isExist = false;
                    foreach (CurveConstants cc in Constants.Collection)
                    {
                        if (cc.Name == c.Name)
                        {
                            isExist = true;
                        }
                    }
                    if (!isExist)
                    {
                        allItems.Add(c);
                    }
                }
            }
            // Returns without a dialog when there is no Planshet or every curve already has
            // constants.
            if (allItems.Count == 0)
            {
                return;
            }
            var w = new ItemsSelectionWindow(allItems, false)
            {
                Title = "Select curves".Loc("Выберите кривые", "Əyriləri seç"),
            };
            if (w.ShowDialog() == true)
            {
                foreach (var item in w.SelectedObjects)
                {
                    var name = (item as Curve).Name;
                    var cc = new CurveConstants(name);
                    LineCurve curve = null;
                    if (Planshet != null)
                    {
                        // Values are copied only for LineCurve; for any other curve the new entry
                        // keeps what its constructor gave it.
                        curve = Planshet.Curves.GetItem(name) as LineCurve;
                    }
                    if (curve != null)
                    {
                        // Values are carried over through the curve's string-list form.
                        cc.Collection = CurveConstants.FromStringList(curve.Constants.ToStringList()).Collection;
                    }
                    Constants.Collection.Add(cc);
                }
                CurvesListBox.Items.Refresh();
            }
        }
    }
}
