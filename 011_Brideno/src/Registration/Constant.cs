/*
 * Stores a named numeric constant and converts it to and from the text form name=value through
 * IStringEditable. ToString and ConvertToString both produce that form, and ConvertFromString
 * parses it back, falling back to expression evaluation when the right side is not a plain number.
 */
using System;
using System.ComponentModel;

namespace Brideno.Registration
{
    [Serializable]
    [TypeConverter(typeof(ObjectInListTypeConverter))]
    public class Constant : IStringEditable
    {
        private string _Name;
        private double _Value;

        public Constant()
        {
        }
        public Constant(string name, double val)
        {
            _Name = name;
            _Value = val;
        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public double Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        public override string ToString()
        {
            return _Name + "=" + _Value.ToString();
        }

        #region IStringEditable Members

        public string Expression
        {
            get { return _Name + "= "; }
        }

        public bool CanConvertFromString()
        {
            return true;
        }

        public string ConvertToString()
        {
            return _Name.ToString() + "=" + _Value.ToString();
        }

        public void ConvertFromString(string str)
        {
            // The text must contain "="; with none, IndexOf gives -1 and the Substring call
            // throws.
            int i = str.IndexOf("=");
            _Name = str.Substring(0, i).Trim();

            string s = str.Substring(i + 1).Trim();

            // A failed TryParse has already set _Value to 0, so if CalcExpression also throws, the
            // error is shown and the value stays 0; "k = 2.5" gives Name "k" and Value 2.5.
            if (!double.TryParse(s, out _Value))
            {
                try
                {
                    _Value = ScriptProcessorBase.CalcExpression(s);
                }
                catch (Exception e)
                {
                    Global.ShowError(e.Message);
                }
            }
        }

        #endregion
    }
}
