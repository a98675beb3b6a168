/*
 * Parse exception that also records a channel name, set by its constructor.
 */
namespace Brideno
{
    public class ParseExceptionNoChannel : ParseException
    {
        public ParseExceptionNoChannel(string msg, string chName) : base(msg)
        {
            ChName = chName;
        }

        public string ChName { get; set; }
    }
}
