/*
 * WPF side panel that lists module statuses and forwards its toggle button to the active plugin.
 * The control is its own data context, so the XAML binds to StatusItems directly, and
 * SetModuleStatuses refreshes the view by refilling that same observable collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Brideno.Plugins.KaskadAsmUviversal;

namespace Brideno.Plugins.KaskadAsmUviversal
{
    /// <summary>
    /// Логика взаимодействия для KaskadAsmUniversalControlWpf.xaml
    /// </summary>
    public partial class KaskadAsmUniversalControlWpf : UserControl, IKaskadAsmUniversalControl
    {
        public ObservableCollection<ModuleStatusItem> StatusItems { get; set; } =
        new ObservableCollection<ModuleStatusItem>();

        public KaskadAsmUniversalControlWpf()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so that bindings to StatusItems resolve against this
            // control.
            DataContext = this;

        }

        public void SetModuleStatuses(List<ModuleStatusItem> items)
        {

                // The collection instance is kept and refilled rather than replaced, because the
                // setter raises no change notification and a new instance would not reach the
                // bindings.
                StatusItems.Clear();
                foreach (var item in items)
                {
                    StatusItems.Add(item);
                }

        }

        private async void ModulesON_OFF_Click(
            object sender, RoutedEventArgs e)
            => await KaskadAsmUniversal.ActivePlugin.ModulesON_OFF_Click();
    }
}
