using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Dialog of Kaskad60.ParseCurves: the curve name prefix, the mnemonic prefix and the pasted
    /// curve list; OK accepts them.
    /// </summary>
    public class ParseForm : Form
    {
        public TextBox Name_textBox = new TextBox { Dock = DockStyle.Top };
        public TextBox Mnen_textBox = new TextBox { Dock = DockStyle.Top };
        public TextBox Curves_textBox = new TextBox { Multiline = true, AcceptsTab = true, AcceptsReturn = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public ParseForm()
        {
            Text = "Кривые";
            Controls.Add(Curves_textBox);
            Controls.Add(Mnen_textBox);
            Controls.Add(Name_textBox);
            Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom });
        }
    }
}
