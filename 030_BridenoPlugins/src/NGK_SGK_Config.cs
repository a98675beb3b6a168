/*
 * Holds the NGK and SGK energy levels and the accumulation time as a PluginConfig, which NGK_GK
 * loads from XML. Each Set method pushes one value to the device through Registrator.SendParam. It
 * passes an encoded value first, a fixed parameter number second and the plain value third. Both
 * energies default to 128 and the time defaults to 1.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno;


namespace Brideno.Plugins
{
    public class NGK_SGK_Config : PluginConfig
    {
        
        
        
        private byte ngkEnergy;

        
        
        
        private byte sgkEnergy;

        
        
        
        private decimal nakoplTime;

        
        public byte NgkEnergy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ngkEnergy;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ngkEnergy = value;
            }
        }

        
        public byte SgkEnergy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return sgkEnergy;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                sgkEnergy = value;
            }
        }

        
        public decimal NakoplTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return nakoplTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                nakoplTime = value;
            }
        }

        
        /// <summary>SGK address and command shown on the panel (SetSgkEnergy sends to address 164, code 3).</summary>
        public byte SgkAdr { get; set; } = 164;

        public byte SgkCmd { get; set; } = 3;

        /// <summary>Interval, in minutes, that the panel's bar measures the accumulation time against.</summary>
        public decimal OfflineInterval { get; set; } = 1m;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSgkEnergy()
        {
            // The energy goes in the high byte and 3 in the low byte, so an energy of 128 gives
            // 128 << 8 | 3 = 32771. That value is sent with parameter 164.
            Registrator.SendParam((SgkEnergy << 8 | 3), 164m, SgkEnergy);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetNgkEnergy()
        {
            // This uses the same packing with 1 as the low byte, so an energy of 128 gives 32769.
            // That value is sent with parameter 166.
            Registrator.SendParam((NgkEnergy << 8 | 1), 166m, NgkEnergy);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetNakoplTime()
        {
            int time;
            // The registrator's accumulation time is updated only while connected, but the
            // parameter below is sent in either case.
            if (Registrator.CurrentConnected)
            {
                // The int cast drops the fraction, so a time of 2.7 becomes 2.
                Registrator.Current.CurrentSpecAcumTime = (int)NakoplTime;
            }
            // The time is scaled by 40 before truncating, so 2.7 gives 108 and 1 gives 40. The
            // same number is passed as both the encoded and the plain argument.
            time = (int)(NakoplTime * 40m);
            Registrator.SendParam(time, 165m, time);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NGK_SGK_Config()
        {
            // These are the starting values whenever no settings file is loaded.
            ngkEnergy = 128;
            sgkEnergy = 128;
            nakoplTime = 1m;
        }
    }
}
