/*
 * A KaskadDllBase plugin that holds an SGK1024 control, a processing object, and counters for
 * steps, frames, errors and timeouts, plus the last frame time. Each override is a no-op or
 * returns a default: ToolAdress gives 0, GetControl and ClbFile give null, and the registration,
 * channel, SK and raw data callbacks do nothing.
 */
using Brideno;
using Brideno.Controls;
using Brideno.Helpers;
using Brideno.Registration;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class KaskadSgk1024 : KaskadDllBase
    {
        private KaskadSGK1024Control _control;

        private SGK1024Processing _processing;

        private int _stepCount;

        private int _frameCount;

        private int _errorCount;

        private int _timeoutCount;

        private DateTime _lastFrameTime;

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
        }

        /// <summary>
        /// Returns null for any param, so callers that host the returned object must handle a null
        /// control.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param)
        {
            return null;
        }

        public string ClbFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SkDataReceived(OneStepRecord data)
        {
        }

        /// <summary>
        /// Returns null whatever array it gets, including null or empty input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ushort[] ConvertToWords(float[] fArr)
        {
            return null;
        }

        /// <summary>
        /// Returns 0 for every input value and reads no instance state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ushort SwapBytes(ushort value)
        {
            return 0;
        }

        /// <summary>
        /// Static, so it can be called without a plugin instance. Its body is empty, so the cmd
        /// value has no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendCmd(ushort cmd)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadSgk1024()
        {
        }
    }
}
