using System;

namespace Brideno
{
    /// <summary>
    /// Serializable so the last settings can be saved and restored.
    /// </summary>
    [Serializable]
    public class UIState
    {
        /// <summary>
        /// The current setting starts at 10 and the voltage at 0 until the operator changes them.
        /// </summary>
        private decimal mU = 0M, mI = 10.0M;

        public decimal U
        {
            get { return mU; }
            set { mU = value; }
        }

        public decimal I
        {
            get { return mI; }
            set { mI = value; }
        }
    }
}
