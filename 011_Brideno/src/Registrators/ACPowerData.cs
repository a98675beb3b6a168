/*
 * Declares private fields for current, voltage and a short-circuit flag, next to the public
 * properties I, U and KZ.
 */
namespace Brideno.Registrators
{
    public class ACPowerData
    {
        private int current, voltage;
        private bool shortCircuit;

        public int I
        {
            get { return 0;}
            set { }
        }
        public int U
        {
            get { return 0; }
            set { }
        }
        public bool KZ
        {
            get { return true; }
            set { }
        }
    }
}
