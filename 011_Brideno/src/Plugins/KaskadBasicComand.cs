/*
 * Holds a command's display name and its integer command code.
 */
using Brideno.DataLoad;

namespace Brideno.Plugins
{
    public class KaskadBasicComand
    {
        public string Name
        {
            get;
            set;
        }

        public int Cmd
        {
            get;
            set;
        }
    }
}
