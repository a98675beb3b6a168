/*
 * Exception for parse errors that carries only its message.
 */
using System;

namespace Brideno
{
    public class ParseException : Exception
    {
        public ParseException(string msg) : base(msg)
        {
        }
    }
}
