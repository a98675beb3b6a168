/*
 * Event data whose Pasted flag always reads true and ignores any value assigned to it.
 */
using System;

namespace Brideno.Controls
{
    public class AddItemEventArgs : EventArgs
    {
        private bool pastedValue;

        public bool Pasted
        {
            get => true;
            set { }
        }
    }
}
