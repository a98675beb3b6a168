/*
 * Holds one current, voltage and KZ reading and wraps it as event arguments for subscribers.
 */
using System;

namespace Brideno.Registrators
{
    public class ACPowerData
    {
        public int I { get; set; }
        public int U { get; set; }
        public bool KZ { get; set; }
    }
    public class AcPowerDataEventArgs : EventArgs
    {
        public ACPowerData Data { get; set; }
    }
}
