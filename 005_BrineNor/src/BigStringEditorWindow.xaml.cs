/*
 * A modal dialog for editing a long piece of text. The text passed to the constructor fills the
 * text box, and the OK and Cancel buttons close the dialog by setting DialogResult. The caller
 * reads SelectedText after ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для BigStringEditorWindow.xaml
    /// </summary>
    public partial class BigStringEditorWindow : Window
    {
        public BigStringEditorWindow()
        {
            InitializeComponent();
        }

        public BigStringEditorWindow(string text)
        {
            InitializeComponent();

            textBox.Text = text;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// The null-conditional makes this return null, rather than throw, if the text box has not
        /// been created.
        /// </summary>
        public string SelectedText { get { return textBox?.Text; } }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
