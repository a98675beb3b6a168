/*
 * Holds one frame's reading of four angles, Zenit, Azimut, N and Vizir, found by channel-name
 * suffix; each property can also be overwritten after construction.
 */
using System;
using System.Linq;

namespace Brideno.Plugins
{
    public class PelnovelTestPoint
    {
        private double zenit;
        private double azimut;
        private double n;
        private double vizir;

        private double GetChannelValue(RegistredData a, string suffix)
        {
            // Keys are matched by ending rather than full name, so for chSuf "1" the N lookup also
            // accepts a key such as "ZN1"; when several keys match, the first in the dictionary's
            // enumeration order is used.
            string channelKey = a.Chanels.Keys.FirstOrDefault(k => k.EndsWith(suffix));
            // A missing channel yields NaN rather than an exception.
            return channelKey != null ? a.Chanels[channelKey] : double.NaN;
        }

        /// <summary>
        /// Reads one frame's four angles from the channels named Zenit, Azimuth, N and Vizir
        /// followed by chSuf; an angle whose channel the frame lacks is NaN.
        /// </summary>
        public PelnovelTestPoint(RegistredData a, string chSuf)
        {
            zenit = GetChannelValue(a, "Zenit" + chSuf);
            azimut = GetChannelValue(a, "Azimuth" + chSuf);
            n = GetChannelValue(a, "N" + chSuf);
            vizir = GetChannelValue(a, "Vizir" + chSuf);
        }

        public double Zenit
        {
            get { return zenit; }
            set
            {
                zenit = value;
            }
        }
        public double Azimut
        {
            get { return azimut; }
            set
            {
                azimut = value;
            }
        }
        public double N
        {
            get { return n; }
            set
            {
                n = value;
            }
        }

        public double Vizir
        {
            get {return vizir; }
            set
            {
                vizir = value;
            }
        }
    }
}
