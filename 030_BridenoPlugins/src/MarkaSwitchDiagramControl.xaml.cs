/*
 * Two buttons send four-byte commands through Marka.SendV3Data. They differ only in the second
 * byte, which selects the command named in each handler's comment.
 */
using Brideno.Plugins;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    /// <summary>
    /// Логика взаимодействия для MarkaSwitchDiagramControl.xaml
    /// </summary>
    public partial class MarkaSwitchDiagramControl : UserControl
    {
        public MarkaSwitchDiagramControl()
        {
            InitializeComponent();
        }

        private void SetActDiagramButton_Click(object sender, RoutedEventArgs e)
        {
            // Установить Активный. Команда "SD"
            Marka.SendV3Data(new byte[] { 0, 0x53, 255, 6 });
        }

        private void SetSpecDiagramButton_Click(object sender, RoutedEventArgs e)
        {
            // Установить Выбранный. Команда "KD"
            Marka.SendV3Data(new byte[] { 0, 0x4b, 255, 6 });
        }
    }
}
