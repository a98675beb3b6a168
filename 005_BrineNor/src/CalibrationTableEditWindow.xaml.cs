/*
 * Property-grid editors and the dialog they open for curve calibration tables and curve constants.
 * Each editor derives from ThreeDotsTypeEditorBase: GetValueText builds the summary shown in the
 * grid cell, and OnButtonClick opens a modal window on the current value. The value is turned into
 * text for editing and parsed back into a new object. The new object replaces propertyItem.Value
 * only when the dialog returns true, so Cancel leaves the property untouched.
 */
using Brideno;
using Brideno.Registration;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для CalibrationTableEditWindow.xaml
    /// </summary>
    public partial class CalibrationTableEditWindow : Window
    {
        public bool ClbEnabled { get; set; }
        public string ClbText { get; set; }

        public CalibrationTableEditWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor sets DataContext, so window bindings to ClbEnabled and ClbText
        /// work only when it is used. OK and Cancel just set DialogResult, and the caller reads the
        /// two properties afterwards.
        /// </summary>
        public CalibrationTableEditWindow(bool clbEnabled, string clbText)
        {
            InitializeComponent();
            ClbEnabled = clbEnabled;
            ClbText = clbText;

            DataContext = this;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }

    public class CalibrationTablePropertyGridEditor : ThreeDotsTypeEditorBase
    {
        protected override string GetValueText(object value)
        {
            // A value of any other type, including null, falls through and shows an empty cell.
            if (value is CurveClb)
            {
                CurveClb clb = (CurveClb)value;
                // As a side effect, this remembers the calibration's name so OnButtonClick can
                // rebuild the table under the same name.
                Name = clb.Name;


                if (!clb.Enabled)
                {
                    return "Выключена";
                }
                else
                {
                    // The cell shows the state, plus the number of entries in CalibrationInfo when
                    // the table is enabled.
                    return $"Включена (Точек: {clb.CalibrationInfo.Length})";
                }
            }
            return "";
        }
        string Name { get; set; }

        protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
        {
            if (propertyItem.Value is CurveClb)
            {
                CurveClb clb = (CurveClb)propertyItem.Value;

                CalibrationTableEditWindow window = new CalibrationTableEditWindow(clb.Enabled, clb.ToStringList());

                window.Owner = Window.GetWindow(sender);
                window.Title = propertyItem.DisplayName;

                if (window.ShowDialog() == true)
                {
                    // The owning LineCurve's name, when there is one, overrides whatever name
                    // GetValueText last cached.
                    if(propertyItem.Instance is LineCurve)
                        Name = ((propertyItem.Instance as LineCurve).Name);
                    
                    // A new CurveClb is built from the edited text rather than changing the old
                    // one. Its Enabled flag is then copied from the dialog's checkbox state.
                    CurveClb q = CurveClb.FromStringList(Name, window.ClbText);
                    q.Enabled = window.ClbEnabled;

                    propertyItem.Value = q;
                }
            }
        }
    }

    public class ConstantsPropertyGridEditor : ThreeDotsTypeEditorBase
    {
        protected override string GetValueText(object value)
        {
            if (value is CurveConstants)
            {
                CurveConstants clb = (CurveConstants)value;
                // The cell shows only how many constants the collection holds, with the label
                // localised through Loc.
                return "Count: ".Loc("Количество: ") + clb.Collection.Count.ToString();
            }
            return "";
        }

        protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
        {
            if (propertyItem.Value is CurveConstants)
            {
                CurveConstants clb = (CurveConstants)propertyItem.Value;

                BigStringEditorWindow window = new BigStringEditorWindow(clb.ToStringList());

                window.Owner = Window.GetWindow(sender);
                window.Title = propertyItem.DisplayName;

                if (window.ShowDialog() == true)
                {
                    // The edited text is parsed into a fresh CurveConstants, which replaces the
                    // value only when OK was pressed.
                    propertyItem.Value = CurveConstants.FromStringList(window.SelectedText);
                }
            }
        }
    }

}
