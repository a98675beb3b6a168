/*
 * Holds extra state reported for one registrator: gain and threshold arrays, two driver strings,
 * relay, reverse, depth mode, type, a status text and the integers U and I. Callers write the
 * public fields directly, while the read-only properties hand out the arrays, the type as an
 * integer and the AC gain percent, as the implemented interface requires. The constructor sizes
 * the arrays and gives the strings empty values instead of null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno
{
    [Serializable]
    [ComVisible(true)]
    public class AdditionalRegistratorData : IAdditionalRegistratorData
    {
        /// <summary>
        /// Three entries, allocated by the constructor; CurrentGain returns this same array, so
        /// writes through it change this object.
        /// </summary>
        public float[] _CurrentGain;

        /// <summary>
        /// Six entries; CurrentPorog returns this array itself, not a copy.
        /// </summary>
        public float[] _CurrentPorog;

        public string CurrentDriverA;

        public string CurrentDriverB;

        public short CurrentParamB;

        public int CurrentRele;

        public int CurrentRevers;

        public ImmMode CurrentDepthMode;

        public RegistratorType Type;

        public int _AcGainPercent;

        public string Status;

        public int U;

        public int I;

        public float[] CurrentGain
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _CurrentGain;
            }
        }

        public float[] CurrentPorog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _CurrentPorog;
            }
        }

        public int RegType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Casts the enum to its underlying integer value.
                return (int)Type;
            }
        }

        public int AcGainPercent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _AcGainPercent;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AdditionalRegistratorData()
        {
            // Fixed sizes of three gain and six threshold values; indexing past them throws
            // IndexOutOfRangeException.
            _CurrentGain = new float[3];
            _CurrentPorog = new float[6];
            CurrentDriverA = "";
            CurrentDriverB = "";
            CurrentDepthMode = ImmMode.Off;
            Status = "";
        }
    }
}
