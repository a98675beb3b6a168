/*
 * Edits constant collections in tabs, with one ConstantManagerControl per collection, and every
 * edited collection is kept in Modules so OK or the save command can write them all back. One
 * constructor loads a single file, and the other builds one tab for each device that a Planshet's
 * curves draw on. Each collection is sorted when loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для MertologyWindow.xaml
    /// </summary>
    public partial class MertologyWindow : Window
    {
        /// <summary>
        /// Holds every collection opened by either constructor, and both saving paths go through
        /// this list.
        /// </summary>
        List<Brideno.Registration.ConstantsCollection> Modules = new List<Brideno.Registration.ConstantsCollection>();

        public MertologyWindow(string fileName)
        {
            InitializeComponent();

            var constants = Brideno.Registration.ConstantsCollection.FromFile(fileName);

            // Sorting before the control is built means the tab lists entries in sorted order from
            // the start.
            constants.SortByNymbers();

            Modules.Add(constants);

            var manager = new ConstantManagerControl(constants, null, constants.Name);
            TabItem t = new TabItem() { Header = constants.Name };
            MainTabControl.Items.Add(t);
            t.Content = manager;

            // In single-file mode, saving is done through the File menu, so the OK and Cancel
            // buttons are hidden.
            FileMenu.Visibility = Visibility.Visible;
            ButtonsStackPanel.Visibility = Visibility.Collapsed;

            // DataContext is set so that menu bindings can reach SaveCmd.
            this.DataContext = this;
        }

        public WindowCommand SaveCmd
        {
            get
            {
                // A new command is made on each get, and it saves every collection in Modules to
                // its own source.
                return new WindowCommand(() =>
                {
                    foreach (var mod in Modules)
                        mod.Save();
                }, null);
            }
        }

        public MertologyWindow(Brideno.Registration.Planshet plt)
        {
            InitializeComponent();

            Planshet = plt;

            Init();
        }

        private void Init()
        {
            var plt = Planshet;

            // If no variable devices are found, every line curve is pointed at the planshet's own
            // device name and the list is fetched again, so at least that device can get a tab.
            var pribors = plt.GetVariblePribors();

            if(pribors.Length == 0)
            {
                foreach(var curve in plt.LineCurves)
                {
                    curve.ConstantSourse = plt.PriborName;
                }

                pribors = plt.GetVariblePribors();
            }

            foreach (var element in pribors)
            {
                // For example, the element "abc" maps to ConstPath + "abc.constants".
                var file = Brideno.RegPaths.ConstPath + element + ".constants";

                Brideno.Registration.ConstantsCollection constants;

                if (System.IO.File.Exists(file))
                {
                    constants = Brideno.Registration.ConstantsCollection.FromFile(file);
                }
                else
                {
                    // A missing file is replaced with an empty collection that is saved right
                    // away, so the file exists before any edits are made.
                    constants = new Brideno.Registration.ConstantsCollection();
                    constants.Save(file);
                }

                constants.SortByNymbers();

                Modules.Add(constants);

                var manager = new ConstantManagerControl(constants, plt, element);
                // The header is shown in upper case, while the control gets the name as it was
                // given.
                TabItem t = new TabItem() { Header = element.ToUpper() };
                MainTabControl.Items.Add(t);
                t.Content = manager;
            }
        }
        public Brideno.Registration.Planshet Planshet { get; }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // All collections are written to disk before the dialog closes with true.
            foreach (var mod in Modules)
                mod.Save();

            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
