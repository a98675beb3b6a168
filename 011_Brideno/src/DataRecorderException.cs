/*
 * Exception type for data recording errors; it carries no message.
 */
using System;

namespace Brideno
{
    public class DataRecorderException : Exception
    {
        public DataRecorderException() { }
         
    }
}
