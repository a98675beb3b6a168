/*
 * Exception subclass that only passes its message to the base.
 */
using System;

namespace Brideno.Registration
{
    public class ClbCalculateException : Exception
    {
        public ClbCalculateException(string msg) : base(msg)
        {
        }

    }
}
