using System.Windows.Forms.Integration;
using BrineNor;

namespace Registration3
{
    /// <summary>
    /// The main form's CLS editor menu item: opens the project's CLS editor, BrineNor's WPF
    /// CLSEditorWindow, as a modeless window of this WinForms program.
    /// </summary>
    public class CLSEditorForm
    {
        private readonly CLSEditorWindow window = new CLSEditorWindow();

        public void Show()
        {
            ElementHost.EnableModelessKeyboardInterop(window);
            window.Show();
        }
    }
}
