/*
 * Exception subtype whose parameterless constructor passes an empty message.
 */
using System;

namespace Brideno
{
    public class INIException : Exception
    {
        public INIException(string message) : base(message) { }
        public INIException() : base("") { }
    }
}
