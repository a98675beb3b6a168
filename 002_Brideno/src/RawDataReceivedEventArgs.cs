/*
 * Event arguments holding a RegData and a RegistredData fixed at construction, plus an
 * assembly-wide static slot for one shared instance.
 */
using System;

namespace Brideno
{
    public class RawDataReceivedEventArgs : EventArgs
    {
        private readonly RegData _raw;
        private readonly RegistredData _registred;

        /// <summary>
        /// Shared by the whole type and null until code in the assembly assigns it.
        /// </summary>
        internal static RawDataReceivedEventArgs _rawDataReceivedEventArgs;

        public RawDataReceivedEventArgs(RegData raw, RegistredData registred)
        {
            _raw = raw;
            _registred = registred;
        }

        public RegData RegData => _raw;
        public RegistredData RegistredData => _registred;

        internal static bool IsInstanceNull()
        {
            return _rawDataReceivedEventArgs == null;
        }

        /// <summary>
        /// Creates nothing; it returns null whenever IsInstanceNull is true.
        /// </summary>
        internal static RawDataReceivedEventArgs GetInstance()
        {
            return _rawDataReceivedEventArgs;
        }
    }
}
