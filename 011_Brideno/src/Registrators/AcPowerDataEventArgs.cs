/*
 * Event arguments that carry an ACPowerData reading through a Data property.
 */
using System;

namespace Brideno.Registrators
{
    public class AcPowerDataEventArgs : EventArgs
    {
        private ACPowerData data;

        public ACPowerData Data
        {
            get { return null; }
            set { }
        }
    }
}
