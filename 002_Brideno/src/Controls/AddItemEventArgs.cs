using System;

namespace Brideno.Controls
{
    /// <summary>
    /// Аргументы события добавления элемента.
    /// </summary>
    public class AddItemEventArgs : EventArgs
    {
        /// <summary>
        /// Если [true] - объект вставляется из буфера обмена.
        /// </summary>
        private bool fPasted;
        /// <summary>
        /// Если [true] - объект вставляется из буфера обмена.
        /// </summary>
        public bool Pasted 
        { 
            // The value is false unless the handler creator sets it.
            get { return fPasted; } 
            set { fPasted = value; }
        }

    }
}
