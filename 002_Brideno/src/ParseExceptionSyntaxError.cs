/*
 * Parse exception carrying a message plus a settable ChName property.
 */
namespace Brideno
{
    public class ParseExceptionSyntaxError : ParseException
    {
        public ParseExceptionSyntaxError(string msg) : base(msg)
        {
        }

        public string ChName { get; set; }
    }
}
