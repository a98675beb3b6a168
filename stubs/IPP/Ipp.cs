// Stand-in for the outside Intel IPP signal-processing library (MathLib.SignalProcessing.dll) that
// BeldeDor's IppIIR calls through the partial class ipp.sp: IIR filter state, in-place IIR
// filtering and Butterworth lowpass/highpass design, written in managed code.
using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ipp
{
    internal enum IppStatus
    {
        ippStsNoErr = 0,
        ippStsSizeErr,
        ippStsNullPtrErr,
        ippStsIIROrderErr,
        ippStsFilterFrequencyErr,
        ippStsFilterTypeErr,
        ippStsDivByZeroErr,
    }

    /// <summary>
    /// State of an order-N IIR filter: taps b0..bN, a0..aN and the delay line (N+1 past inputs,
    /// then N+1 past outputs, newest first).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct IppsIIRState_64f
    {
        public int order;
        public double* taps;
        public double* dly;
    }

    internal unsafe class IppLibraryVersion
    {
        public IppLibraryVersion(int* version)
        {
            Major = version == null ? 0 : version[0];
            Minor = version == null ? 0 : version[1];
        }

        public int Major { get; }
        public int Minor { get; }
    }

    internal partial class sp
    {
        public static unsafe IppStatus ippsIIRInitAlloc_64f(IppsIIRState_64f** ppState, double* pTaps, int order, double* pDlyLine)
        {
            if (ppState == null || pTaps == null)
                return IppStatus.ippStsNullPtrErr;
            if (order < 1)
                return IppStatus.ippStsIIROrderErr;
            if (pTaps[order + 1] == 0)
                return IppStatus.ippStsDivByZeroErr;
            int n = 2 * (order + 1);
            var state = (IppsIIRState_64f*)Marshal.AllocHGlobal(sizeof(IppsIIRState_64f));
            state->order = order;
            state->taps = (double*)Marshal.AllocHGlobal(n * sizeof(double));
            state->dly = (double*)Marshal.AllocHGlobal(n * sizeof(double));
            for (int i = 0; i < n; i++)
            {
                state->taps[i] = pTaps[i];
                state->dly[i] = pDlyLine == null ? 0.0 : pDlyLine[i];
            }
            *ppState = state;
            return IppStatus.ippStsNoErr;
        }

        public static unsafe IppStatus ippsIIRFree_64f(IppsIIRState_64f* pState)
        {
            if (pState == null)
                return IppStatus.ippStsNullPtrErr;
            Marshal.FreeHGlobal((IntPtr)pState->taps);
            Marshal.FreeHGlobal((IntPtr)pState->dly);
            Marshal.FreeHGlobal((IntPtr)pState);
            return IppStatus.ippStsNoErr;
        }

        /// <summary>
        /// Direct form: a0*y[n] = sum(b[k]*x[n-k]) - sum(a[k]*y[n-k], k >= 1), in place.
        /// </summary>
        public static unsafe IppStatus ippsIIR_64f_I(double* pSrcDst, int len, IppsIIRState_64f* pState)
        {
            if (pSrcDst == null || pState == null)
                return IppStatus.ippStsNullPtrErr;
            if (len <= 0)
                return IppStatus.ippStsSizeErr;
            int order = pState->order;
            double* b = pState->taps;
            double* a = pState->taps + order + 1;
            double* xs = pState->dly;
            double* ys = pState->dly + order + 1;
            for (int n = 0; n < len; n++)
            {
                for (int k = order; k > 0; k--)
                    xs[k] = xs[k - 1];
                xs[0] = pSrcDst[n];
                double acc = 0;
                for (int k = 0; k <= order; k++)
                    acc += b[k] * xs[k];
                for (int k = 1; k <= order; k++)
                    acc -= a[k] * ys[k - 1];
                double y = acc / a[0];
                for (int k = order; k > 0; k--)
                    ys[k] = ys[k - 1];
                ys[0] = y;
                pSrcDst[n] = y;
            }
            return IppStatus.ippStsNoErr;
        }

        public static unsafe IppStatus ippsIIRGenLowpass_64f(double rFreq, double rp, int order, double* pTaps, IppsIIRFilterType filterType)
            => GenButterworth(rFreq, order, pTaps, filterType, false);

        public static unsafe IppStatus ippsIIRGenHighpass_64f(double rFreq, double rp, int order, double* pTaps, IppsIIRFilterType filterType)
            => GenButterworth(rFreq, order, pTaps, filterType, true);

        /// <summary>
        /// Butterworth design by the bilinear transform; rFreq is the cutoff as a part of the
        /// sampling rate (0 .. 0.5). Gain is 1 at zero frequency (lowpass) or at Nyquist (highpass).
        /// </summary>
        private static unsafe IppStatus GenButterworth(double rFreq, int order, double* pTaps, IppsIIRFilterType filterType, bool highpass)
        {
            if (pTaps == null)
                return IppStatus.ippStsNullPtrErr;
            if (order < 1)
                return IppStatus.ippStsIIROrderErr;
            if (rFreq <= 0 || rFreq >= 0.5)
                return IppStatus.ippStsFilterFrequencyErr;
            if (filterType != IppsIIRFilterType.ippButterworth)
                return IppStatus.ippStsFilterTypeErr;

            double wc = Math.Tan(Math.PI * rFreq);
            var poles = new Complex[order];
            for (int k = 0; k < order; k++)
            {
                Complex s = Complex.FromPolarCoordinates(1.0, Math.PI * (2 * k + order + 1) / (2.0 * order));
                s = highpass ? wc / s : wc * s;
                poles[k] = (1 + s) / (1 - s);
            }
            var zeros = new Complex[order];
            for (int k = 0; k < order; k++)
                zeros[k] = highpass ? 1 : -1;

            Complex[] num = Poly(zeros);
            Complex[] den = Poly(poles);
            Complex z = highpass ? -1 : 1;
            Complex gain = Eval(den, z) / Eval(num, z);
            for (int i = 0; i <= order; i++)
            {
                pTaps[i] = (num[i] * gain).Real;
                pTaps[order + 1 + i] = den[i].Real;
            }
            return IppStatus.ippStsNoErr;
        }

        // Coefficients of prod(1 - r*z^-1), in powers of z^-1.
        private static Complex[] Poly(Complex[] roots)
        {
            var c = new Complex[roots.Length + 1];
            c[0] = 1;
            foreach (Complex r in roots)
                for (int i = c.Length - 1; i > 0; i--)
                    c[i] -= r * c[i - 1];
            return c;
        }

        private static Complex Eval(Complex[] c, Complex z)
        {
            Complex acc = 0;
            for (int i = 0; i < c.Length; i++)
                acc += c[i] * Complex.Pow(z, -i);
            return acc;
        }
    }
}
