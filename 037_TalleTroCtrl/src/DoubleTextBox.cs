/*
 * Keeps a double Value and the box's text in step in both directions: setting Value writes the
 * text with two decimals, and typing parsable text sets Value. The _textEvent counter stops the
 * echo, so text written by the setter is not parsed back, and parsing does not rewrite text the
 * user is still typing.
 */
using System;
using System.Windows.Forms;

namespace TalleTro.Ctrl
{
    internal class DoubleTextBox : TextBox
    {
        private int _textEvent;

        private double ValueField;

        public event EventHandler ValueChanged;

        public double Value
        {
            get
            {
                return ValueField;
            }
            set
            {
                if (!ValueField.Equals(value))
                {
                    ValueField = value;
                    OnValueChanged();
                    if (_textEvent <= 0)
                    {
                        try
                        {
                            _textEvent++;
                            Text = value.ToString("F2");
                        }
                        finally
                        {
                            _textEvent--;
                        }
                    }
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // While the setter is writing text, base.OnTextChanged is skipped as well, so no
            // TextChanged is raised for that write.
            if (_textEvent <= 0)
            {
                try
                {
                    _textEvent++;
                    // Text that does not parse, such as an empty box or a lone minus sign, is
                    // ignored and Value stays unchanged; parsing uses the current culture.
                    if (!double.TryParse(Text, out double result))
                    {
                        return;
                    }
                    Value = result;
                    base.OnTextChanged(e);
                    OnValueChanged();
                }
                finally
                {
                    _textEvent--;
                }
            }
        }

        protected virtual void OnValueChanged()
        {
            this.ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
