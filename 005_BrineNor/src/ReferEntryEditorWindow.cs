/*
 * A dialog that edits a ReferEntry in place through data binding, with the name field optionally
 * locked. It only sets DialogResult, so the caller decides whether to keep or save the changes.
 */
using Brideno;
using Brideno.Registration;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BrineNor
{
    /// <summary>
    /// Окно задания имени и типа данных файла<br/>
    /// (северность/непроработка/вхsr/дефекты)
    /// </summary>
    public partial class ReferEntryEditorWindow : Window
    {
        /// <summary>
        /// The entry is the caller's object and is changed directly; disableName true makes
        /// NameEnabled false, so the name is shown but cannot be edited.
        /// </summary>
        public ReferEntryEditorWindow(ReferEntry referEntry, bool disableName)
        {
            InitializeComponent();

            OpenWindowsHelper.LimitWindowHeight(this);

            ReferEntry = referEntry;
            NameEnabled = !disableName;

            this.DataContext = this;
        }

        public string RefersPath { get; set; }

        /// <summary>
        /// Every value of the LasParamSection enum, rebuilt as a new list on each read.
        /// </summary>
        public List<LasParamSection> LasParamSectionVariants => Enum.GetValues(typeof(LasParamSection)).Cast<LasParamSection>().ToList();

        public ReferEntry ReferEntry { get; }
        public bool NameEnabled { get; }


        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void EditVariantsButton_Click(object sender, RoutedEventArgs e)
        {
            // Works on an XML clone, so the list editor cannot alter the entry unless the user
            // confirms.
            var clone = ReferEntry.Variants.CloneXml() as List<string>;
            StringArrayEditorWindow wnd = new StringArrayEditorWindow(clone.ToArray());
            wnd.Owner = this;
            wnd.Title = "Список вариантов";
            if (wnd.ShowDialog().GetValueOrDefault())
            {
                ReferEntry.Variants.Clear();
                ReferEntry.Variants.AddRange(wnd.SelectedStrings);
                // Variants is changed in place and announces nothing, so the items control is
                // refreshed by hand.
                VariantsItemsControl.Items.Refresh();
            }
        }
    }
}
