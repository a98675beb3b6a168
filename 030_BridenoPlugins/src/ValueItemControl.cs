using System.Windows.Forms;

namespace Brideno.Controls
{
    /// <summary>
    /// One named value: the caption on the left, the value text on the right.
    /// </summary>
    public class ValueItemControl : UserControl
    {
        private readonly Label captionLabel = new Label { Dock = DockStyle.Left, AutoSize = true };
        private readonly Label valueLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight };

        public ValueItemControl()
        {
            Controls.Add(valueLabel);
            Controls.Add(captionLabel);
            Height = 16;
        }

        public string Caption
        {
            get { return captionLabel.Text; }
            set { captionLabel.Text = value; }
        }

        /// <summary>
        /// The name the item is shown under; the same text as Caption.
        /// </summary>
        public string ItemName
        {
            get { return Caption; }
            set { Caption = value; }
        }

        public string Value
        {
            get { return valueLabel.Text; }
            set { valueLabel.Text = value; }
        }

        /// <summary>
        /// A second line of text shown with the item; the same text as Value.
        /// </summary>
        public string AdditionalText
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
