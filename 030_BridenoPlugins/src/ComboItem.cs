/*
 * Pairs a display name with two integers, and ToString returns Name so list controls show it.
 */
using System;

namespace Brideno.Plugins
{
    public class ComboItem
    {

        public string Name { get; set; }

        public int Cmd { get; set; }

        public int Index { get; set; }

        public override string ToString()
        {
            return Name;
        }

    }
}
