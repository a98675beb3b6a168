using System;

using ipp;

namespace BeldeDor.MathLib
{
  /// <summary>
  ///   Wrapper for IIR filter routines in Intel® Integrated Performance primitives for speciefied target processors.
  /// </summary>
  /// <remarks>
  ///   Vector IIR filtering is used, primarily, in digital signal processing and audio signal processing for
  ///   removing unwanted spectral components. It is realized by performing the IIR of the input signal with
  ///   the specified coefficients.
  /// </remarks>
  internal class IppIIR : IDisposable
  {
    private unsafe IppsIIRState_64f* pState;

    #region | IDisposable pattern |

    public void Dispose()
    {
      Dispose(true);
      // The native state is already released, so running the finalizer as well would be redundant.
      GC.SuppressFinalize(this);
    }

    ~IppIIR()
    {
      // This releases the native state only if Dispose was never called.
      Dispose(false);
    }

    /// <summary>
    ///   Dispose
    /// </summary>
    /// <param name="disposing">If true, is called in Dispose, false within finalize</param>
    protected virtual void Dispose(bool disposing)
    {
      unsafe
      {
        if (pState != null)
        {
          // The pointer is cleared after freeing so a later Dispose call or the finalizer never
          // frees it twice.
          sp.ippsIIRFree_64f(pState);
          pState = null;
        }
      }
    }

    #endregion

    /// <summary>
    ///   Create IIR filter
    /// </summary>
    /// <remarks>
    ///   Vector IIR filtering is used, primarily, in digital signal processing and audio signal processing for
    ///   removing unwanted spectral components. It is realized by performing the IIR of the input signal with
    ///   the specified coefficients.
    /// </remarks>
    /// <param name="taps">
    ///   Pointer to the set of real coefficients. The real coefficients are stored in the following order (for details
    ///   see the Example section): taps[2*order] =
    ///   [b<sub>0</sub>,b<sub>1</sub>,...,b<sub>N</sub>,a<sub>0</sub>, a<sub>1</sub>,... a<sub>N</sub>].
    ///   By default, each value a<sub>i</sub>=0, i=0... order.
    ///   IMPORTANT: If taps[0]=0, the operation returns with an error.NOTE: b<sub>i</sub>, a<sub>i</sub> are the coefficients of the transition function.
    ///   See the IIR definition for more information.
    /// </param>
    public IppIIR(double[] taps)
    {
      ThrowHelper.ThrowIfNull(taps, "taps");
      int tapsLen = taps.Length;
      // Taps hold order+1 b values followed by order+1 a values, so 6 taps give order 2. Odd
      // lengths and fewer than 4 taps are rejected.
      order = tapsLen/2 - 1;
      if (tapsLen%2 != 0 || order < 1)
      {
        throw new ArgumentException("taps");
      }

      unsafe
      {
        fixed (double* pTaps = taps)
        {
          // The field's address is pinned so the native routine can store the state pointer it
          // allocates directly into pState.
          fixed (IppsIIRState_64f** ppState = &pState)
          {
            // Passing null for the delay line lets the native routine fill it with zeros.
            IppStatus status = sp.ippsIIRInitAlloc_64f(ppState, pTaps, order, null);
            if (status != IppStatus.ippStsNoErr)
            {
              // On failure pState may still be null. Dispose checks for null before freeing, so
              // finalization stays harmless.
              ThrowHelper.ThrowError(status);
            }
          }
        }
      }
    }

    /// <summary>
    ///   Create IIR filter
    /// </summary>
    /// <remarks>
    ///   Vector IIR filtering is used, primarily, in digital signal processing and audio signal processing for
    ///   removing unwanted spectral components. It is realized by performing the IIR of the input signal with
    ///   the specified coefficients.
    /// </remarks>
    /// <param name="taps">
    ///   Pointer to the set of real coefficients. The real coefficients are stored in the following order (for details
    ///   see the Example section): taps[2*order] =
    ///   [b<sub>0</sub>,b<sub>1</sub>,...,b<sub>N</sub>,a<sub>0</sub>, a<sub>1</sub>,... a<sub>N</sub>].
    ///   By default, each value a<sub>i</sub>=0, i=0... order.
    ///   IMPORTANT: If taps[0]=0, the operation returns with an error.NOTE: b<sub>i</sub>, a<sub>i</sub> are the coefficients of the transition function.
    ///   See the IIR definition for more information.
    /// </param>
    /// <param name="dlyLine">
    ///   Pointer to the delay line samples or NULL.
    ///   First 2*order values denote the delay line samples initialization (shift line); last value denotes the total
    ///   number of delay elements order in the filter. The dlyline[2*order] can have an arbitrary value. The operation OR
    ///   DISREGARDS THE LAST 2*order samples of the delay line,
    ///   initializes the first order samples via the first order taps values and initializes the second order samples via
    ///   the taps values (or fills them with zero in some
    ///   cases). If dlyline=NULL, the first 2*order samples of the delay line are filled with zeroes.
    /// </param>
    public IppIIR(double[] taps, double[] dlyLine)
    {
      ThrowHelper.ThrowIfNull(taps, "taps");
      ThrowHelper.ThrowIfNull(dlyLine, "dlyLine");
      int tapsLen = taps.Length;
      order = tapsLen/2 - 1;
      if (tapsLen%2 != 0 || order < 1)
      {
        throw new ArgumentException("taps");
      }
      // The delay line must be exactly as long as taps. Any other length is rejected before the
      // native call.
      if (tapsLen != dlyLine.Length)
      {
        throw new ArgumentException("tapsLen != dlyLine.Length", "dlyLine");
      }

      unsafe
      {
        fixed (double* pTaps = taps)
        {
          fixed (double* pDlyLine = dlyLine)
          {
            fixed (IppsIIRState_64f** ppState = &pState)
            {
              IppStatus status = sp.ippsIIRInitAlloc_64f(ppState, pTaps, order, pDlyLine);
              if (status != IppStatus.ippStsNoErr)
              {
                ThrowHelper.ThrowError(status);
              }
            }
          }
        }
      }
    }

    public static unsafe double[] GenerateLowpass(int order, double rFreq, IppsIIRFilterType filterType, double ripple)
    {
      double[] taps = new double[2 * (order + 1)];
      fixed (double* pTaps = taps)
      {
        IppStatus status = sp.ippsIIRGenLowpass_64f(rFreq, ripple, order, pTaps, filterType);
        if (status != IppStatus.ippStsNoErr)
        {
          ThrowHelper.ThrowError(status);
        }
      }
      return taps;
    }

    public static unsafe double[] GenerateHighpass(int order, double rFreq, IppsIIRFilterType filterType, double ripple)
    {
      double[] taps = new double[2 * (order + 1)];
      fixed (double* pTaps = taps)
      {
        IppStatus status = sp.ippsIIRGenHighpass_64f(rFreq, ripple, order, pTaps, filterType);
        if (status != IppStatus.ippStsNoErr)
        {
          ThrowHelper.ThrowError(status);
        }
      }
      return taps;
    }

    /// <summary>
    /// Filters a copy of the source; the source stays as it is.
    /// </summary>
    public double[] Filter(double[] source)
    {
      ThrowHelper.ThrowIfNull(source, "source");
      double[] result = (double[])source.Clone();
      Filter(ref result);
      return result;
    }

    public int Order
    {
      get { return order; }
    }
    
    private readonly int order;

    /// <summary>
    ///   Apply IIR filter in-place
    /// </summary>
    /// <param name="sourceResult">
    ///   Input vector, which is overwritten with the result.
    /// </param>
    public unsafe void Filter(ref double[] sourceResult)
    {
      ThrowHelper.ThrowIfNull(sourceResult, "sourceResult");
      int n = sourceResult.Length;
      // The array is pinned so the garbage collector cannot move it while the native routine
      // overwrites it.
      fixed (double* pSrcRes = sourceResult)
      {
        // The same native state is reused for every call to Filter.
        IppStatus status = sp.ippsIIR_64f_I(pSrcRes, n, pState);
        if (status != IppStatus.ippStsNoErr)
        {
          ThrowHelper.ThrowError(status);
        }
      }
    }
  }
}
