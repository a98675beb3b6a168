/*
 * Carries two decimal values, U and I, as event data; the constructor assigns both through
 * properties that read and write their backing fields unchecked.
 */
using System;

namespace Brideno.Controls.Registrators
{
    public class UISetEventArgs : EventArgs
    {
        private decimal u;
        private decimal i;

        public UISetEventArgs(decimal u, decimal i)
        {
            U = u;
            I = i;
        }

        public decimal I
        {
            get { return i; }
            set { i = value; }
        }

        public decimal U
        {
            get { return u; }
            set { u = value; }
        }
    }
}
