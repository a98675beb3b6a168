/*
 * Wraps a status byte from the registrator and decodes its low three bits: bit 1 is power, bit 2
 * is charge, and bit 0 is checked against both for consistency.
 */
using System.Runtime.CompilerServices;

namespace Brideno
{
    public class HorizRegStatus
    {
        private int status;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HorizRegStatus(byte st)
        {
            Status = st;
        }

        public int Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => status;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => status = value;
        }

        public bool PowerOn
        {
            // The shift binds tighter than &, so this isolates bit 1.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Status >> 1 & 1) == 1;
        }

        public bool ChargeOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Status >> 2 & 1) == 1;
        }

        /// <summary>
        /// Bit 0 must equal bit 1 AND bit 2. Status 7 or 0 passes. Status 6 fails because both
        /// flags are set but bit 0 is clear, and status 1 fails because bit 0 is set alone.
        /// </summary>
        public bool Correct
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Status & 1) == (Status >> 1 & 1 & (Status >> 2 & 1));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return "vПитание = " + PowerOn.ToString() + "\0vЗаряд = " + ChargeOn.ToString();
        }
    }
}
