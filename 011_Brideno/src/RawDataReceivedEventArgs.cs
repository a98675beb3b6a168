/*
 * Event data pairing a RegData with a RegistredData, both set once by the constructor and then
 * readable only through getter-only properties.
 */
using System;
using Brideno.Registration;

namespace Brideno
{
    public class RawDataReceivedEventArgs : EventArgs
    {
        private RegData regData;
        private RegistredData registredData;

        /// <summary>
        /// Neither argument is checked, so either may be null.
        /// </summary>
        public RawDataReceivedEventArgs(RegData raw, RegistredData registred)
        {
            regData = raw;
            registredData = registred;
        }

        public RegData RegData
        {
            get { return regData; }
        }

        public RegistredData RegistredData
        {
            get { return registredData; }
        }
    }
}
