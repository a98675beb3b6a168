/*
 * Stores NGK and SGK energy bytes plus an accumulated time in seconds, and wraps three fixed
 * command sends through the inherited Send, each with an address-derived third argument.
 */
namespace Brideno.Plugins
{
    public class NGK_SGK_Config : PluginConfig
    {
        private byte ngkEnergy;
        private byte sgkEnergy;
        /// <summary>
        /// Seconds; the control compares it with OfflineInterval in minutes to fill its progress
        /// bar.
        /// </summary>
        private decimal NakoplTimeInSec;

        public byte NgkEnergy
        {
            get
            {
                return this.ngkEnergy;
            }
            set
            {this.ngkEnergy = value; }
        }

        public byte SgkEnergy
        {
            get
            {
                return this.sgkEnergy;
            }
            set
            {this.sgkEnergy = value; }
        }

        public decimal NakoplTime
        {
            get
            {
                return this.NakoplTimeInSec;
            }
            set
            {this.NakoplTimeInSec = value; }
        }


        public void SetSgkEnergy()
        {
            // The address is cast to int and divided by 255 in integer arithmetic, so addresses 0
            // to 254 give 0 and 255 gives 1.
            Send(34816M, (decimal)byte.MaxValue, new decimal((int)this.SgkAdr / 255));
        }

        public void SetNgkEnergy()
        {
            Send(34816M, (decimal)byte.MaxValue, new decimal((int)this.NgkAdr / 255));
        }

        public void SetNakoplTime()
        {
            Send(34820M, 17M, new decimal((int)this.NgkAdr / 255));
        }

        public NGK_SGK_Config() { }
    }
}
