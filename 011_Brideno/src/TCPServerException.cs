/*
 * An exception type with no members beyond those of Exception.
 */
using System;

namespace Brideno
{
    public class TCPServerException : Exception
    {
    }
}
