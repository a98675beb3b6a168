/*
 * Library-specific exception with the three usual constructors, each passing its message and inner
 * exception to Exception.
 */
using System;

namespace BeldeDor.MathLib
{
  internal class MathLibException : Exception
  {
    public MathLibException()
    {
    }

    public MathLibException(string messsage)
      : base(messsage)
    {
    }

    public MathLibException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
