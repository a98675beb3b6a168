/*
 * Declares an exception type with no members of its own, derived directly from Exception.
 */
using System;

namespace Brideno
{
    public class CRCException : Exception
    {
    }
}
