/*
 * Holds a block of macro function text in one settable string.
 */
using System.Xml.Serialization;

namespace Brideno
{
    public class MacroFunctions
    {
        string macro;

        public string Functions
        {
            get { return macro; }
            set { macro = value; }
        }
    }
}
