/*
 * Parameter editor control that keeps the passed parameter object, selects its first item in the
 * list box when there is one, and then binds to itself.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins.KaskadAsmUviversal
{
    /// <summary>
    /// Логика взаимодействия для KaskadParamsEditorСontrol.xaml
    /// </summary>
    public partial class KaskadParamsEditorСontrol : UserControl
    {
        public KaskadParamsEditorСontrol(KaskadAsmUniversalAsmItemParams prms)
        {
            this.InitializeComponent();

            Prms = prms;
            // With an empty item list nothing is selected.
            if (prms.Items.Any())
                MainListBox.SelectedItem = prms.Items.First();

            DataContext = this;
            
        }

        public KaskadAsmUniversalAsmItemParams Prms { get; }

    }
}
