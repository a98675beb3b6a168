using System.Drawing;
using System.Windows.Forms;
using Brideno.Parser;

namespace Brideno.Dialogs.Registrators
{
    /// <summary>The help on channel and curve formulas (Help → Expressions help): the operators and functions the expression parser takes.</summary>
    public class ExpressionsHelpForm : Form
    {
        public ExpressionsHelpForm()
        {
            Text = "Описание формул";
            ClientSize = new Size(360, 480);
            Controls.Add(new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(FontFamily.GenericMonospace, 10f),
                Text = ExpressionParser.Describe()
            });
        }
    }
}
