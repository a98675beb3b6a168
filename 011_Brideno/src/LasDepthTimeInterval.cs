/*
 * Declares four double fields for a depth span and a time span, each starting at 0. Its
 * constructor takes start and end times along with a dictionary that maps double keys to double
 * values.
 */
using System;
using System.Collections.Generic;


namespace Brideno
{
    public class LasDepthTimeInterval
    {
        /// <summary>
        /// Like the other three fields, this starts at 0, so an interval reads 0 to 0 in both depth
        /// and time until something assigns it.
        /// </summary>
        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        double beginDepth = 0;

        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        double endDepth = 0;

        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        double beginTime = 0;

        /// <summary>
        /// Shares its name with the constructor's endTime parameter. Inside the constructor the
        /// bare name refers to the parameter, and the field must be written as this.endTime.
        /// </summary>
        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        double endTime = 0;

        /// <summary>
        /// The parameter named startTime corresponds to the field named beginTime. The names
        /// differ, so a bare beginTime here always means the field.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LasDepthTimeInterval(double startTime, double endTime, Dictionary<double, double> times)
        {
        }

        #region Properties
        public double BeginDepth { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return 0; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set { } }

        public double EndDepth { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return 0; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set { } }

        public double BeginTime { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return 0; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set { } }

        public double EndTime { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return 0; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set { } }

        public DateTime Begin_Time { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return new DateTime(); } }

        public DateTime End_Time { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return new DateTime(); } }

        public string DepthDiap
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;

            }
        }

        public string Direction
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;

            }
        }


        #endregion
    }
}
