/*
 * Shows a named value in large labels, with an optional extra text beside it. Each property passes
 * straight through to a label, and Color tints both the value and the extra text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
	public partial class BigValueControl : UserControl
	{
        public BigValueControl()
		{
			InitializeComponent();
            Wing_label.Text = "";
        }

        public string ValueName { get { return Name_label.Text; } set { Name_label.Text=value; } }
        public string Value { get { return Value_label.Text; } set { Value_label.Text=value; } }
        public Color Color { get { return Value_label.ForeColor; } set {  Wing_label.ForeColor=Value_label.ForeColor = value; } }

        public string WingValue { get { return Wing_label.Text; } set { Wing_label.Text = value; } }

    }
}
