/*
 * COM-visible, read-only settings of one data channel: name, source, mask and three integer codes.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IChanelInfo
  {
    string ChanelName { get; }

    string ChanelSource { get; }

    string Mask { get; }

    int ProcType { get; }

    int IntrerpType { get; }

    int TauValue { get; }
  }
}
