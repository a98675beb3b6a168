// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit.dll, the WPF code editor; not served on NuGet here):
// the TextEditor that CSharpCodeEditorWindow shows, its XAML namespace and the highlighting lookup it calls.
// The code is edited as plain text in a TextBox; a highlighting definition is kept by name only.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : UserControl
    {
        readonly TextBox Box = new TextBox
        {
            AcceptsReturn = true,
            AcceptsTab = true,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
        };

        public TextEditor()
        {
            Content = Box;
        }

        public string Text
        {
            get { return Box.Text; }
            set { Box.Text = value; }
        }

        public bool ShowLineNumbers { get; set; }

        public IHighlightingDefinition SyntaxHighlighting { get; set; }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>
    /// Definitions by language name ("C#", ...), made on first request.
    /// </summary>
    public class HighlightingManager
    {
        class Definition : IHighlightingDefinition
        {
            public string Name { get; set; }
        }

        readonly Dictionary<string, IHighlightingDefinition> Definitions = new Dictionary<string, IHighlightingDefinition>();

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public IHighlightingDefinition GetDefinition(string name)
        {
            if (name == null)
                return null;
            if (!Definitions.TryGetValue(name, out var d))
                Definitions[name] = d = new Definition { Name = name };
            return d;
        }
    }
}
