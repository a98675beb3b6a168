/*
 * A WPF dialog that shows and edits rich text. The constructor or SetPropertyGridValue loads a
 * string into the RichTextBox, and GetPropertyGridValue saves the whole document back out as an
 * RTF string. Read-only mode hides the OK/Cancel panel, and those buttons close the dialog through
 * DialogResult.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;

namespace BrineNor
{
    public partial class RtfEditorWindow : Window
    {
        public RtfEditorWindow()
        {
            InitializeComponent();
        }

        public RtfEditorWindow(string text,bool readOnly=false)
        {
            InitializeComponent();
            this.RichTextBox.IsReadOnly = readOnly;
            if (readOnly)
            {
                this.OkCancelStackPanel.Visibility = Visibility.Hidden;
            }
           
            this.SetRTF(text);
        }

        private void SetRTF(string text)
        {
            var format = DataFormats.Text;
            // Only the first five characters are checked, so "{\rtf1..." loads as RTF, while
            // anything shorter or without "rtf" there loads as plain text.
            if(text.Length>=5 && text.Substring(0, 5).Contains("rtf"))
            {
                format = DataFormats.Rtf;
            }
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(text));
            // The range spans the whole document, so loading into it replaces all existing
            // content.
            var tr = new TextRange(this.RichTextBox.Document.ContentStart, this.RichTextBox.Document.ContentEnd);
            tr.Load(ms, format);
        }

        public object GetPropertyGridValue()
        {
            var textRange = new TextRange(this.RichTextBox.Document.ContentStart, this.RichTextBox.Document.ContentEnd);
            MemoryStream ms = new MemoryStream();
            textRange.Save(ms, DataFormats.Rtf);
            return Encoding.UTF8.GetString(ms.ToArray());

        }

        public Task SetPropertyGridValue(object value)
        {
            // Non-string values are ignored and the document stays unchanged.
            if(value is string)
            {
                this.SetRTF(value.ToString());
            }
            return Task.CompletedTask;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        public string GetValueText(object value)
        {
            return "";
        }
    }
}
