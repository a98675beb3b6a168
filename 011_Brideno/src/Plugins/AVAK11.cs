/*
 * Defines a BasePlugin subclass that, once activated, publishes itself through a static Current
 * slot and passes each interval-writing callback to a TauProcessor built at construction. The
 * constructor seeds the CLB coefficients, level bounds and counters. Activate runs the base
 * activation first, and only when that succeeds does it mark the instance active and current. Six
 * private accessors read fixed channel positions from the registered measurement data. Two native
 * entry points in calkavak.dll take raw pointers.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace Brideno.Plugins
{
    using Brideno.Wells;
    
    public class AVAK11 : BasePlugin
    {
        private bool m_Flag1;
        private bool m_Flag2;
        private bool m_Flag3;
        /// <summary>
        /// Shared by all instances; it holds whichever instance last got through Activate without
        /// an exception.
        /// </summary>
        private static AVAK11 s_Current;
        private AvakWellInfo m_WellInfo;
        private int m_Index;
        private TauProcessor m_TauProcessor;
        private RegistredData m_Data;
        /// <summary>
        /// Holds 42 coefficients, and only every fourth entry, starting at index 0, is non-zero (11
        /// values). The field is public and mutable, so any holder of the instance can edit it in
        /// place.
        /// </summary>
        public float[] CLB;
        private int m_Count;
        private float m_MinLevel;
        private float m_MaxLevel;
        private float m_Level;
        private bool m_Activated;
        private int m_Position;
        protected const int AcStart = 0x20;
        protected ushort[] ResData;
        private Dictionary<int, ushort[]> m_Waves;

        /// <summary>
        /// Both imports use Cdecl, so the caller cleans the stack. The pointer arguments need an
        /// unsafe context and buffers pinned, for example with fixed, for the whole call.
        /// </summary>
        [DllImport("calkavak.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef(string cPath, int ProbeNum, float* calicoef);
        [DllImport("calkavak.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern unsafe void DefineDeviRota(short* iRaw, float* calicoef, float* T, float* Devi, float* Rota);

        
        /// <summary>
        /// Plain static accessor with no locking; with several instances, each successful Activate
        /// overwrites the previous value.
        /// </summary>
        public static AVAK11 Current
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return s_Current;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                s_Current = value;
            }
        }
        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            try
            {
                // Base activation runs first, so a throw there leaves Current unchanged and
                // m_Activated false, and Msg.Error reports the failure.
                base.Activate(argument, plt, cfg);
                Current = this;
                m_Activated = true;
            }
            catch (Exception exception)
            {
                Msg.Error(GetType().Name, exception.ToString(), Msg.MsgIcon.Exclamation);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            try
            {
                // The interval arguments are ignored; exceptions from the processor are reported
                // rather than rethrown.
                m_TauProcessor.AddStuffedRegisrtyNoteIfNeed();
            }
            catch (Exception exception)
            {
                Msg.Error(GetType().Name, exception.ToString(), Msg.MsgIcon.Exclamation);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private float Channel0Value()
        {
            // This and the five sibling accessors need m_Data set and at least six channels,
            // otherwise they throw.
            return m_Data.Meas.Channels[0].Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private float Channel1Value()
        {
            return m_Data.Meas.Channels[1].Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private float Channel2Value()
        {
            return m_Data.Meas.Channels[2].Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private float Channel3Value()
        {
            return m_Data.Meas.Channels[3].Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private float Channel4Value()
        {
            return m_Data.Meas.Channels[4].Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private float Channel5Value()
        {
            return m_Data.Meas.Channels[5].Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double ScaleValue(double a)
        {
            // A linear map: each unit of a adds 7715.71 / 100000 ≈ 0.0771571, and a = -172.96
            // gives 0. For example, a = 0 gives 172.96 / 100000 × 7715.71 ≈ 13.345.
            return ((172.96 + a) / 100000.0) * 7715.71;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AVAK11()
        {
            m_Index = 0;
            // Created eagerly, so WritingInterval works on an instance even before Activate.
            m_TauProcessor = new TauProcessor();
            CLB = new float[] { 
                0.001987740767f, 0f, 0f, 0f, 0.004249356873f, 0f, 0f, 0f, 0.003262115596f, 0f, 0f, 0f, 0.002699972121f, 0f, 0f, 0f, 0.004796739854f, 0f, 0f, 0f, 
                0.002009621644f, 0f, 0f, 0f, 0.004108813219f, 0f, 0f, 0f, 0.002045449661f, 0f, 0f, 0f, 0.002334623598f, 0f, 0f, 0f, 0.003388816397f, 0f, 
                0f, 0f, 0.002157604275f, 0f
             };
            m_Count = 0;
            // Min starts at 4095 and max at 0, the opposite ends of a 0..4095 range, so a running
            // comparison against any value in that range replaces both bounds.
            m_MinLevel = 4095f;
            m_MaxLevel = 0f;
            m_Level = 0f;
            m_Activated = false;
            m_Position = 0;
        }
    }
}
