/*
 * Holds six mode settings in one serializable object whose properties read and write their backing
 * fields directly, with no validation or range checks. The constructor supplies starting values,
 * which callers may overwrite in any order.
 */
using System;
using System.Runtime.CompilerServices;

namespace DramenoM
{
    /// <summary>
    /// Field-based serialization stores the private fields by name, so renaming one changes the
    /// serialized form.
    /// </summary>
    [Serializable]
    public class DramenoShModeDesc
    {
        private DramenoShMode mode;
        private int noiseFreq;
        private int noisePoints;
        private int acTime;
        private int acDelta;
        private int winFunc;

        public DramenoShMode Mode
        {
            // NoInlining stops the JIT from inlining this accessor, and every other one in the
            // class, so each property access stays a real method call.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.mode = value;
            }
        }

        public int NoiseFreq
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.noiseFreq;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.noiseFreq = value;
            }
        }

        public int NoisePoints
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.noisePoints;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.noisePoints = value;
            }
        }

        public int AcTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.acTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.acTime = value;
            }
        }

        public int AcDelta
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.acDelta;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.acDelta = value;
            }
        }

        public int WinFunc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.winFunc;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.winFunc = value;
            }
        }

        /// <summary>
        /// Any property a caller never sets keeps the value assigned here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DramenoShModeDesc()
        {
            // Setting Mode to NoiseSpec makes that enum member the starting mode, whatever its
            // numeric value is.
            this.mode = DramenoShMode.NoiseSpec;
            this.noiseFreq = 51200;
            this.noisePoints = 2048;
            this.acTime = 2;
            // winFunc is not assigned, so WinFunc reads 0, the default for int, until a caller
            // sets it.
            this.acDelta = 2;
        }
    }
}
