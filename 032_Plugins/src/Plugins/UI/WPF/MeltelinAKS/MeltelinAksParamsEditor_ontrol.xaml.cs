/*
 * Parameter editor control that keeps the passed parameter object, selects its first item in the
 * list box when there is one, and binds to itself.
 */
using Brideno.Plugins;
using System.Linq;
using System.Windows.Controls;

namespace Plugins.UI.WPF.MeltelinAKS
{
    /// <summary>
    /// Логика взаимодействия для MeltelinAksParamsEditorСontrol.xaml
    /// </summary>
    public partial class MeltelinAksParamsEditorСontrol : UserControl
    {
        public MeltelinAksParamsEditorСontrol(MeltelinAksAsmItemParams prms)
        {
            this.InitializeComponent();

            Prms = prms;
            // With an empty item list nothing is selected.
            if (prms.Items.Any())
                MainListBox.SelectedItem = prms.Items.First();

            DataContext = this;
            Prms = prms;

        }

        public MeltelinAksAsmItemParams Prms { get; }

    }
}
