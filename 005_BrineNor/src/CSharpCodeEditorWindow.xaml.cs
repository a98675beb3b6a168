/*
 * A modal window holding an AvalonEdit editor, loaded with the given code and C# highlighting.
 * Code reads the editor's live text, and the caller reads it after ShowDialog returns. The OK and
 * Cancel handlers set DialogResult, which closes the window and tells the caller whether to keep
 * the edit.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for CSharpCodeEditorWindow.xaml
    /// </summary>
    public partial class CSharpCodeEditorWindow : Window
    {
        public string Code
        {
            get => CodeTextEditor.Text;
        }

        public CSharpCodeEditorWindow(string code)
        {
            InitializeComponent();

            CodeTextEditor.Text = code;
            // Uses the highlighting definition registered under the name "C#".
            CodeTextEditor.SyntaxHighlighting = ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance.GetDefinition("C#");

            this.DataContext = this;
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
}
