/*
 * Event data that carries an index, a double value and a PorogGainChangedType kind. The
 * constructor sets all three, and each stays writable through its property, so a handler can
 * change the values it receives.
 */
using System;

namespace Brideno
{
    public class PorogGainChangedEventArgs : EventArgs
    {
        private PorogGainChangedType _Type;
        private int _Num;
        private double _Value;

        public PorogGainChangedEventArgs(int num, double value, PorogGainChangedType type)
        {
            this._Num = num;
            this._Value = value;
            this._Type = type;
        }

        public PorogGainChangedType Type                                        // Type property
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public int Num                                        // Number property
        {
            get { return _Num; }
            set { _Num = value; }
        }

        public double Value                                        // Value property
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }
}
